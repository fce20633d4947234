/*
 * Collects the options for narrowing a timeline: one Show flag per record kind plus
 * ShowPrivateNotes, a Year, a FromDate and ToDate pair, and lists of tracker, tracker-note and
 * condition Ids. Every Show flag starts false, FromDate starts at DateTimeUtility.MinDate and
 * ToDate at null.
 */
using Jalvoria.Core.Helpers.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class TimelineFilter
    {
        public TimelineFilter()
        {
            ShowAllergies = false;
            ShowAppointments = false;
            ShowConditions = false;
            ShowDevices = false;
            ShowImmunisations = false;
            ShowJournals = false;
            ShowLabTests = false;
            ShowObservations = false;
            ShowProcedures = false;
            ShowSideEffects = false;
            ShowSymptoms = false;
            ShowTrackers = false;
            ShowMedicines = false;
            FromDate = DateTimeUtility.MinDate;
            ToDate = null;
            TrackerFilteredIds = new List<string>();
            ConditionFilteredIds = new List<string>();
        }

        [DefaultValue(false)]
        public bool ShowAllergies { get; set; }
        [DefaultValue(false)]
        public bool ShowAppointments { get; set; }
        [DefaultValue(false)]
        public bool ShowConditions { get; set; }
        [DefaultValue(false)]
        public bool ShowDevices { get; set; }
        [DefaultValue(false)]
        public bool ShowImmunisations { get; set; }
        [DefaultValue(false)]
        public bool ShowJournals { get; set; }
        [DefaultValue(false)]
        public bool ShowLabTests { get; set; }
        [DefaultValue(false)]
        public bool ShowObservations { get; set; }
        [DefaultValue(false)]
        public bool ShowProcedures { get; set; }
        [DefaultValue(false)]
        public bool ShowSideEffects { get; set; }
        [DefaultValue(false)]
        public bool ShowSymptoms { get; set; }
        [DefaultValue(false)]
        public bool ShowTrackers { get; set; }
        [DefaultValue(false)]
        public bool ShowMedicines { get; set; }
        /// <summary>
        /// ShowPrivateNotes is not assigned in the constructor but, as a bool, still starts false.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowPrivateNotes { get; set; }

        /// <summary>
        /// The constructor leaves Year unset, so it starts null rather than the 0 this attribute
        /// records.
        /// </summary>
        [DefaultValue(0)]
        public int? Year { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public List<string> TrackerFilteredIds { get; set; }
        /// <summary>
        /// Unlike the two lists around it, TrackerNotesFilteredIds is not created by the
        /// constructor and stays null until assigned, so check it before iterating.
        /// </summary>
        public List<string> TrackerNotesFilteredIds { get; set; }
        public List<string> ConditionFilteredIds { get; set; }
    }
}

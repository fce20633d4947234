/*
 * HealthRecordView describes a named, shareable view of a user's health record. It holds sharing
 * text and codes, expiry settings, the options that choose what the view shows, and the users it
 * is shared with. The constructor gives each string an empty value and each list an empty
 * instance, and starts the sharing flags as not active and never shared. ViewName is marked
 * Required while starting as an empty string, so data-annotations validation fails until a name is
 * set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class HealthRecordView
    {
        public HealthRecordView()
        {
            Id = string.Empty;
            ViewName = string.Empty;
            Description = string.Empty;
            Message = string.Empty;
            ReferenceNumber = string.Empty;
            AuthenticationCode = string.Empty;
            ExpiryOption = HealthRecordExpiryOption.NoExpiry;
            ActiveSharing = false;
            NeverShared = true;
            ViewOptions = new List<HealthRecordViewOption>();
            SharedViewUsers = new List<HealthRecordSharedViewUser>();
            ExportToPDFUrl = string.Empty;
        }

        public string Id { get; set; }

        /// <summary>
        /// The constructor does not set UserId, and serializers that honor IgnoreDataMember leave
        /// it out.
        /// </summary>
        [IgnoreDataMember]
        public string UserId { get; set; }

        //Health Record View Properties

        [DefaultValue("")]
        [Required]
        public string ViewName { get; set; }

        [DefaultValue("")]
        public string Description { get; set; }

        [DefaultValue("")]
        public string Message { get; set; }

        [DefaultValue("")]
        public string ReferenceNumber { get; set; }

        [DefaultValue("")]
        public string AuthenticationCode { get; set; }

        public DateTime? ExpiryDate { get; set; }

        /// <summary>
        /// ExpiryOption starts as NoExpiry. ExpiryDate and GuestExpiryDate are nullable and start
        /// as null.
        /// </summary>
        public HealthRecordExpiryOption ExpiryOption { get; set; }
        public DateTime? GuestExpiryDate { get; set; }
        public bool ActiveSharing { get; set; }
        public bool NeverShared { get; set; }

        public List<HealthRecordViewOption> ViewOptions { get; set; }
        public List<HealthRecordSharedViewUser> SharedViewUsers { get; set; }
        /// <summary>
        /// Because of the internal setters, only this assembly can set these audit dates.
        /// </summary>
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
        public string ExportToPDFUrl { get; set; }
    }
}

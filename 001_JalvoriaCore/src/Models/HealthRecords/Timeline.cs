/*
 * Describes one display row of a health timeline: a MedicalHistoryType and date, title, subtitle
 * and description text, a reading with its unit, a coloured tag, private notes, and a list of
 * TimelineChartPoint values with ChartMinValue and ChartMaxValue bounds. The constructor gives
 * every string an empty value and the chart an empty list, so consumers can read any of them on a
 * fresh object without a null check. The chart bounds start at 1 and 10.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class Timeline
    {
        public Timeline()
        {
            Id = string.Empty;
            // Carries the local time of construction until the caller sets RecordDate.
            RecordDate = DateTime.Now;
            Icon = string.Empty;
            TitleColour = string.Empty;
            Title = string.Empty;
            SubTitle = string.Empty;
            Description = string.Empty;
            Reading = string.Empty;
            ReadingUnit = string.Empty;
            TagColour = string.Empty;
            TagReading = string.Empty;
            TagTitle = string.Empty;
            PrivateNotes = string.Empty;
            Chart = new List<TimelineChartPoint>();
            ChartMaxValue = 10;
            ChartMinValue = 1;
        }

        public string Id { get; set; }
        public MedicalHistoryType RecordType { get; set; }
        public DateTime RecordDate { get; set; }
        /// <summary>
        /// DefaultValue only records a default for tools such as serializers; the constructor is
        /// what actually assigns the empty string.
        /// </summary>
        [DefaultValue("")]
        public string Icon { get; set; }
        [DefaultValue("")]
        public string Title { get; set; }
        [DefaultValue("")]
        public string TitleColour { get; set; }
        [DefaultValue("")]
        public string SubTitle { get; set; }
        [DefaultValue("")]
        public string Description { get; set; }
        [DefaultValue("")]
        public string Reading { get; set; }
        [DefaultValue("")]
        public string ReadingUnit { get; set; }
        [DefaultValue("")]
        public string TagColour { get; set; }
        [DefaultValue("")]
        public string TagReading { get; set; }
        [DefaultValue("")]
        public string TagTitle { get; set; }
        [DefaultValue("")]
        public string PrivateNotes { get; set; }
        public List<TimelineChartPoint> Chart { get; set; }
        [DefaultValue(10)]
        public int ChartMaxValue { get; set; }
        [DefaultValue(1)]
        public int ChartMinValue { get; set; }
    }

    public class TimelineChartPoint
    {
        public TimelineChartPoint()
        {
            Value = 0;
            // A new point has a grey hex colour, a value of 0, an empty title and a circle shape.
            Colour = "#cccccc";
            Title = string.Empty;
            PointShape = TimelineChartPointShape.Circle;
        }

        public double Value { get; set; }
        public string Colour { get; set; }
        public string Title { get; set; }
        public TimelineChartPointShape PointShape { get; set; }
    }
}

/*
 * Plain chart data model: a Chart has a title, an optional date range and a collection of Series,
 * and each Series carries a goal, unit names and a collection of Points with value, date, tooltip
 * and colour. Constructors set strings to empty, numbers to zero and collections to empty
 * instances, so a fresh object needs no null checks until a caller assigns null.
 */
namespace Jalvoria.Core.Models.Charts
{
    using System;
    using System.Collections.ObjectModel;

    public class Chart
    {
        /// <summary>
        /// Creates an empty chart with no series.
        /// </summary>
        public Chart()
        {
        }

        public string Title { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        private Collection<Series> _series = new Collection<Series>();
        public Collection<Series> Series
        {
            get
            {
                return this._series;
            }
            set
            {
                // The setter accepts null, which replaces the empty default collection.
                this._series = value;
            }
        }

    }

    public class Point
    {
        public Point()
        {
            Tooltip = string.Empty;
            Colour = string.Empty;
            Value = 0;
            // The default date comes from DateTimeUtility.MinDate, not DateTime.MinValue.
            Date = Helpers.Utility.DateTimeUtility.MinDate;
        }

        public string Tooltip { get; set; }

        public string Colour { get; set; }

        public double Value { get; set; }

        public DateTime Date { get; set; }
    }

    public class Series
    {

        public Series()
        {
            Id = string.Empty;
            Name = string.Empty;
            Goal = 0;
            SelectedUnit = string.Empty;
            MetricUnit = string.Empty;
            ImperialUnit = string.Empty;
            Points = new Collection<Point>();
        }
        public string Id { get; set; }
        public string Name { get; set; }
        public double Goal { get; set; }
        public string SelectedUnit { get; set; }
        public string MetricUnit { get; set; }
        public string ImperialUnit { get; set; }
        public Collection<Point> Points { get; set; }
    }

}

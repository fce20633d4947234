/*
 * Read-only inner row for a health record, with the same severity handling as UIHRDataItem but no
 * margin or nested groups. A level of 0 or more replaces the caller's title with a band label and
 * sets an "n/10" caption, slider length and colour; a level below 0 keeps the title and marks the
 * item as having no severity.
 */
namespace Jalvoria.Core.Models.Generic
{
    using System;
    using Jalvoria.Core.ViewModels.Base;

    public class UIHRInnerDataItem : ViewModelBase
    {
        private readonly string _date;
        private readonly string _year;
        private readonly string _title;
        private readonly string _subTitle;
        private readonly string _shortDescription;
        private readonly string _description;
        private readonly bool _isSeverityLevel;
        private readonly string _sliderTitle;
        private readonly int _sliderSeverityLevel;
        /// <summary>
        /// Initialisers run first; the constructor then overwrites _severityLevel with the
        /// argument.
        /// </summary>
        private readonly int _severityLevel = -1;
        private readonly string _sliderSeverityColor = "#ffffff";

        public UIHRInnerDataItem(
                    string date,
                    string year,
                    string title,
                    string subTitle,
                    string shortDescription,
                    string description,
                    int severityLevel)
        {
            this._date = date;
            this._year = year;
            this._title = title;
            this._subTitle = subTitle;
            this._shortDescription = shortDescription;
            this._description = description;
            this._severityLevel = severityLevel;

            if (severityLevel > -1)
            {
                this._isSeverityLevel = true;
                this._sliderTitle = severityLevel.ToString() + "/10";
                if (severityLevel > 0)
                {
                    // The int division runs before the decimal cast, giving 15 slider units per
                    // level: level 3 gives 300/10 = 30, then 30*150/100 = 45. Level 0 skips this
                    // and keeps 0.
                    decimal per = (decimal)(((severityLevel * 100)) / 10);
                    this._sliderSeverityLevel = Convert.ToInt32(per) * (150) / 100;
                }

                // Each band returns early, which matches an else-if chain only because nothing
                // follows it in the constructor; any setup added below would be skipped for levels
                // 0 to 7.
                if (severityLevel == 0)
                {
                    this._title = "None";
                    this._sliderSeverityColor = "#94C01E";
                    return;
                }
                if (severityLevel > 0 && severityLevel <= 3)
                {
                    this._title = "Mild Severity";
                    this._sliderSeverityColor = "#FFCD00";
                    return;
                }
                if (severityLevel > 3 && severityLevel <= 7)
                {
                    this._title = "Moderate Severity";
                    this._sliderSeverityColor = "#FF8F02";
                    return;
                }
                if (severityLevel > 7)
                {
                    this._title = "Severe Severity";
                    this._sliderSeverityColor = "#F9564F";
                }
            }
            else
            {
                this._isSeverityLevel = false;
                this._sliderTitle = string.Empty;
            }
        }

        public string Date => this._date;
        public string Year => this._year;
        public string Title => this._title;
        public string SubTitle => this._subTitle;
        public string ShortDescription => this._shortDescription;
        public string Description => this._description;
        public int SeverityLevel => this._severityLevel;
        public string SliderTitle => this._sliderTitle;
        public bool IsSeverityLevel => this._isSeverityLevel;
        public int SliderSeverityLevel => this._sliderSeverityLevel;
        public string SliderSeverityColor => this._sliderSeverityColor;
    }
}

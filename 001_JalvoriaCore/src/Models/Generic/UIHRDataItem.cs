/*
 * Read-only display row for a health record, built entirely in the constructor. A severity level
 * of 0 or more replaces the caller's title with a severity label and sets an "n/10" slider
 * caption, a slider length and a colour; a level below 0 keeps the title and marks the item as
 * having no severity. The second-level flag only changes the margin string, and the
 * HRInnerDataGroup list starts empty for callers to fill.
 */
namespace Jalvoria.Core.Models.Generic
{
    using Jalvoria.Core.ViewModels.Base;
    using System;
    using System.Collections.Generic;


    public class UIHRDataItem : ViewModelBase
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
        /// Field initialisers run before the constructor body, which overwrites _severityLevel with
        /// the argument; the colour and margin defaults hold unless a branch replaces them.
        /// </summary>
        private readonly int _severityLevel = -1;
        private readonly string _sliderSeverityColor = "#ffffff";
        private readonly string _listItemMarginValue = "25,0,0,25";
        private readonly List<UIHRInnerDataGroup> _hRInnerDataGroup = new List<UIHRInnerDataGroup>();

        public UIHRDataItem(
                    string date,
                    string year,
                    string title,
                    string subTitle,
                    string shortDescription,
                    string description,
                    int severityLevel,
                    bool isSecondLevel = false)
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
                // Level 0 skips this calculation, leaving _sliderSeverityLevel at its default 0.
                if (severityLevel > 0)
                {
                    // The division runs in int before the decimal cast, and the result is scaled
                    // by 150/100, giving 15 slider units per level: level 7 gives 700/10 = 70,
                    // then 70*150/100 = 105, and level 10 gives 150. Nothing caps the input, so
                    // level 12 gives 180.
                    decimal per = (decimal)(((severityLevel * 100)) / 10);
                    this._sliderSeverityLevel = Convert.ToInt32(per) * (150) / 100;
                }

                // Bands: 0 is None, 1 to 3 Mild, 4 to 7 Moderate, 8 and above Severe.
                if (severityLevel == 0)
                {
                    this._title = "None";
                    this._sliderSeverityColor = "#94C01E";
                }
                else if (severityLevel > 0 && severityLevel <= 3)
                {
                    this._title = "Mild Severity";
                    this._sliderSeverityColor = "#FFCD00";
                }
                else if (severityLevel > 3 && severityLevel <= 7)
                {
                    this._title = "Moderate Severity";
                    this._sliderSeverityColor = "#FF8F02";
                }
                else if (severityLevel > 7)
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

            if (isSecondLevel)
            {
                this._listItemMarginValue = "45,0,0,25";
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
        public List<UIHRInnerDataGroup> HRInnerDataGroup => this._hRInnerDataGroup;
        public string ListItemMarginValue => this._listItemMarginValue;
    }
}

/*
 * View data for one tracker tile: flags that choose which visual parts to show, readings with
 * units, colours, and a chart trend made of Microcharts entries. ShowButtons is the only property
 * that raises change notification, so it alone updates a bound view when it changes later. The
 * other values should be filled in before binding. IsCompactView is not stored; it reads the
 * global setting on each access.
 */
using System.Collections.Generic;
using Jalvoria.Core.ViewModels.Base;
using Microcharts;
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers.Ui.Trackers
{
    public class UiTrackerTile : ExtendedBindableObject
    {
        private bool _showButtons;

        public UiTrackerTile()
            : base(false)
        {
        }

        public bool ShowTick { get; set; }

        public bool ShowTickNoData { get; set; }

        public bool ShowChart { get; set; }

        public bool ShowCircle { get; set; }

        public bool ShowSquare { get; set; }

        public bool ShowChartNoData { get; set; }

        public bool ShowInsightsOption { get; set; }

        public bool ShowTextResult { get; set; }

        public bool ShowReading { get; set; }

        public bool ShowProgressbar { get; set; }

        public double CompletionProgress { get; set; }

        public bool HasData { get; set; }

        public bool IsDevice { get; set; }

        public Color RagColor { get; set; }

        public Color ChartColor { get; set; }

        public Color ThemeColor { get; set; }

        public string UpdatedDate { get; set; }

        public string Period { get; set; }

        public string Id { get; set; } = string.Empty;

        public string InsightId { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public string Reading { get; set; } = string.Empty;

        public string Reading1 { get; set; } = string.Empty;

        public string ReadingUnit1 { get; set; } = string.Empty;

        public string Reading2 { get; set; } = string.Empty;

        public string ReadingUnit2 { get; set; } = string.Empty;

        public string Result { get; set; } = string.Empty;

        public string Icon { get; set; } = string.Empty;

        public string DeviceLogo { get; set; } = string.Empty;

        public List<ChartEntry> Trend { get; set; } = new List<ChartEntry>();

        /// <summary>
        /// Both trend bounds default to 4, the same value. They are not computed from Trend here,
        /// so a caller must set them to match the entries.
        /// </summary>
        public float MaxTrendValue { get; set; } = 4;

        public float MinTrendValue { get; set; } = 4;

        public string RelatedCategories { get; set; } = string.Empty;

        /// <summary>
        /// Each read returns the current Settings.IsTrackerCompactView. No change event is raised
        /// when that setting changes, so a bound view keeps its old value until it reads again.
        /// </summary>
        public bool IsCompactView => Settings.IsTrackerCompactView;

        public bool ShowButtons
        {
            get
            {
                return this._showButtons;
            }

            set
            {
                // The equality check means that assigning the current value raises no
                // PropertyChanged event, so bound views are only refreshed on a real change.
                if (this._showButtons != value)
                {
                    this._showButtons = value;
                    this.RaisePropertyChanged(() => this.ShowButtons);
                }
            }
        }
    }
}

/*
 * Builds a fixed set of eight dashboard tiles and turns a tap on a tile into navigation to a
 * matching page. Each tile's Title comes from the localized resource strings. ItemAction picks the
 * destination by comparing the tapped tile's Title against those same strings, so the list and the
 * matching must read the same resources. LoadData runs from the constructor and again on every
 * culture change, replacing the whole list so that titles follow the new language and still match.
 * Navigation failures are caught and written to the event log rather than thrown.
 */
using System.Collections.Generic;
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.Dashboard
{
    public class DashboardMultipleTilesViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Replaced as a whole by LoadData rather than changed in place, so the view learns of new
        /// tiles only through the DashboardMultipleTilesList setter.
        /// </summary>
        private List<DashboardMultipleTileItem> _dashboardMultipleTilesList;
        /// <summary>
        /// Typed as the non-generic Command but holds a Command&lt;DashboardMultipleTileItem&gt;,
        /// which derives from it, so the tapped tile arrives as the command parameter.
        /// </summary>
        private readonly Xamarin.Forms.Command _itemCommand;

        #endregion

        public DashboardMultipleTilesViewModel()
        {
            // The command is created before LoadData runs, so it already exists when the tiles are
            // first published to the view.
            _itemCommand = new Xamarin.Forms.Command<DashboardMultipleTileItem>(ItemAction);
            LoadData();
        }

        /// <summary>
        /// Declared async void so the command can call it without awaiting; nothing upstream
        /// observes its exceptions, so they must be caught here. A null item, or a Title that
        /// matches none of the strings below, does nothing.
        /// </summary>
        private async void ItemAction(DashboardMultipleTileItem item)
        {
            try
            {
                if (item != null)
                {
                    // Uses ordinal string equality against the current resource values. A tile
                    // built under one culture would stop matching if the culture changed without
                    // LoadData running again.
                    if (item.Title == Resx.AppResources.NavigationStringViewHealthRecord)
                    {
                        await NavigationService.NavigateToAsync<HealthRecord.HealthRecordDetailViewModel>();

                        return;
                    }

                    if (item.Title == Resx.AppResources.NavigationStringEditHealthRecord)
                    {
                        await NavigationService.NavigateToAsync<HealthRecord.ManageHealthRecordViewModel>();

                        return;
                    }

                    if (item.Title == Resx.AppResources.NavigationStringTrackers)
                    {
                        await NavigationService.NavigateToAsync<Trackers.TrackerViewModel>();

                        return;
                    }

                    if (item.Title == Resx.AppResources.NavigationStringLabResults)
                    {
                        await NavigationService.NavigateToAsync<LabTests.LabTestViewModel>();

                        return;
                    }
                    if (item.Title == Resx.AppResources.TORMETONavigationConditionsInsights)
                    {
                        await NavigationService.NavigateToAsync<Trends.InsightsMenuViewModel>();

                        return;
                    }
                    if (item.Title == Resx.AppResources.TORMETONavigationAboutUs)
                    {
                        await NavigationService.NavigateToAsync<Tormeto.AboutUsMenuViewModel>();

                        return;
                    }
                    if (item.Title == Resx.AppResources.NavigationStringHelp)
                    {
                        await NavigationService.NavigateToAsync<Help.HelpViewModel>();

                        return;
                    }

                    // This is the last case, so it needs no return. It opens the same detail view
                    // model as the view-record tile but passes "ShowShareTab" as navigation data.
                    if (item.Title == Resx.AppResources.NavigationShareHealthRecord)
                    {
                        await NavigationService.NavigateToAsync<HealthRecord.HealthRecordDetailViewModel>("ShowShareTab");
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Logs the full exception text under a fixed source label and swallows the
                // exception, so a failed navigation leaves the user on the dashboard.
                await Helpers.EventLogHelper.LogEvent("DashboardMultipleTilesViewModel - NavigateToView", ex.ToString(), Helpers.EventLogSeverity.Error);
            }
        }

        #region Properties

        public System.Windows.Input.ICommand ItemCommand
        {
            get
            {
                return _itemCommand;
            }
        }

        /// <summary>
        /// Assigning a new list raises PropertyChanged for this property, which is how LoadData's
        /// rebuilt tiles reach the view.
        /// </summary>
        public List<DashboardMultipleTileItem> DashboardMultipleTilesList
        {
            get
            {
                return _dashboardMultipleTilesList;
            }
            set
            {
                _dashboardMultipleTilesList = value;
                RaisePropertyChanged(() => DashboardMultipleTilesList);
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds the tiles so their Titles come from the new culture's resources, keeping
        /// ItemAction's comparisons in step.
        /// </summary>
        protected override void OnCultureChanged(System.Globalization.CultureInfo culture)
        {
            LoadData();
        }
        private void LoadData()
        {
            // Tiles appear in this order. The share and help tiles take Avatar from
            // UsersImagesList[2], so that list needs at least three entries or the indexer throws
            // here, and LoadData has no catch of its own. Every tile starts with Badge 0 and
            // IsNotification false.
            DashboardMultipleTilesList = new List<DashboardMultipleTileItem>
            {
                new DashboardMultipleTileItem
                {
                    Title = Resx.AppResources.NavigationStringEditHealthRecord,
                    Body = "",
                    Avatar = "",
                    BackgroundColor = "#AC2B81",
                    ShowBackgroundColor = true,
                    IsNotification = false,
                    BackgroundImage = "",
                    Icon = "\uEA17",
                    Badge = 0
                },
                new DashboardMultipleTileItem
                {
                    Title = Resx.AppResources.NavigationStringViewHealthRecord,
                    Body = "",
                    Avatar = "",
                    BackgroundColor = "#eaaa00",
                    ShowBackgroundColor = true,
                    IsNotification = false,
                    BackgroundImage = "",
                    Icon = "\uEB09",
                    Badge = 0
                },
                new DashboardMultipleTileItem
                {
                    Title = Resx.AppResources.NavigationStringTrackers,
                    Body = "",
                    Avatar = "",
                    BackgroundColor = "#45AEB1",
                    ShowBackgroundColor = true,
                    IsNotification = false,
                    BackgroundImage = "",
                    Icon = "\uEAE1",
                    Badge = 0
                },
                new DashboardMultipleTileItem
                {
                    Title = Resx.AppResources.NavigationStringLabResults,
                    Body = "",
                    Avatar = "",
                    BackgroundColor = "#D62598",
                    ShowBackgroundColor = true,
                    IsNotification = false,
                    BackgroundImage = "",
                    Icon = "\uEBA3",
                    Badge = 0
                },
                new DashboardMultipleTileItem
                {
                    Title = Resx.AppResources.TORMETONavigationConditionsInsights,
                    Body = "",
                    Avatar = "",
                    BackgroundColor = "#78BE20",
                    ShowBackgroundColor = true,
                    IsNotification = false,
                    BackgroundImage = "",
                    Icon = "\uEA77",
                    Badge = 0
                },
                new DashboardMultipleTileItem
                {
                    Title = Resx.AppResources.NavigationShareHealthRecord,
                    Body = "",
                    Avatar = Helpers.UIData.UsersImagesList[2],
                    BackgroundColor = "#ed8b00",
                    ShowBackgroundColor = true,
                    IsNotification = false,
                    BackgroundImage = "",
                    Icon = "\uEB69",
                    Badge = 0
                },
                new DashboardMultipleTileItem
                {
                    Title = Resx.AppResources.TORMETONavigationAboutUs,
                    Body = "",
                    Avatar = "",
                    BackgroundColor = "#772583",
                    ShowBackgroundColor = true,
                    IsNotification = false,
                    BackgroundImage = "",
                    Icon = "\uEBA1",
                    Badge = 0
                },
                new DashboardMultipleTileItem
                {
                    Title = Resx.AppResources.NavigationStringHelp,
                    Body = "",
                    Avatar = Helpers.UIData.UsersImagesList[2],
                    BackgroundColor = "#169fce",
                    ShowBackgroundColor = true,
                    IsNotification = false,
                    BackgroundImage = "",
                    Icon = "\uEB1C",
                    Badge = 0
                },
            };
        }
    }
    /// <summary>
    /// A plain settable data holder with no change notification, so editing a tile's properties
    /// after the list is published will not refresh the view. LoadData instead replaces the whole
    /// list.
    /// </summary>
    public class DashboardMultipleTileItem
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string Avatar { get; set; }
        public string BackgroundColor { get; set; }
        public string BackgroundImage { get; set; }
        public bool ShowBackgroundColor { get; set; }
        public bool IsNotification { get; set; }
        public string Icon { get; set; }
        public int Badge { get; set; }
    }
}

/*
 * Builds a fixed set of nine dashboard cards from localized resource strings, image slots and
 * colors, and turns a tapped card into navigation to the screen for that card. The constructor
 * creates the item command and fills DashboardCardsList at once, so the list exists before any
 * binding reads it. A culture change rebuilds the whole list so every resource string is read
 * again under the new culture. ItemAction picks the target view model from the card's CardItemType
 * alone, and DashboardCardItem is the plain data holder that the list and the command share.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Devices.Providers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Devices;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.ViewModels.Trends;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Dashboard
{
    public class DashboardCardsViewModel : ViewModelBase
    {
        #region Properties
        List<DashboardCardItem> _dashboardCardsList;
        /// <summary>
        /// A List raises no change events of its own, so replacing the whole list is how a change
        /// reaches the view; the setter raises the property change for the new instance.
        /// </summary>
        public List<DashboardCardItem> DashboardCardsList
        {
            get { return _dashboardCardsList; }
            set
            {
                _dashboardCardsList = value;
                RaisePropertyChanged(() => DashboardCardsList);
            }
        }

        #endregion

        #region Commands
        private readonly Command _itemCommand;
        #endregion

        #region Fields and Services
        #endregion

        #region Constructor

        public DashboardCardsViewModel()
        {
            // The command is created before LoadData so the instance is complete when the
            // constructor returns; LoadData does no I/O and runs synchronously.
            _itemCommand = new Command<DashboardCardItem>(ItemAction);

            LoadData();
        }
        #endregion

        #region Initialization

        //Command
        private async void ItemAction(DashboardCardItem item)
        {
            // Async void because a Command delegate cannot be awaited, so any failure is caught
            // and logged here. A null parameter, or a card type with no branch below, falls
            // through without navigating.
            try
            {
                if (item != null)
                {
                    if (item.CardItemType == DashBoardCardItemType.Dashboard)
                    {
                        // The Dashboard card opens a screen that depends on width: at 768 or more
                        // (for example 1024) it goes to MyHealthViewModel, and below that (for
                        // example 375) to DashboardViewModel; exactly 768 takes the wide branch.
                        if (App.DisplayScreenWidth >= 768d)
                        {
							await NavigationService.NavigateToAsync<MyHealthViewModel>();
						}
						else
						{
							await NavigationService.NavigateToAsync<DashboardViewModel>();
						}
                    }

                    else if (item.CardItemType == DashBoardCardItemType.Timeline)
                    {                       
                        // Each remaining card type maps to one view model, and no navigation data
                        // is passed.
                        await NavigationService.NavigateToAsync<MyHealthTimelineViewModel>();
                    }

                    else if (item.CardItemType == DashBoardCardItemType.HealthRecord)
                    {
                        await NavigationService.NavigateToAsync<HealthRecordDetailViewModel>();
                    }

                    else if (item.CardItemType == DashBoardCardItemType.ManageHealthRecord)
                    {
                        await NavigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                    }

                    else if (item.CardItemType == DashBoardCardItemType.Trackers)
                    {
                        await NavigationService.NavigateToAsync<TrackerViewModel>();
                    }

                    else if (item.CardItemType == DashBoardCardItemType.LabResults)
                    {
                        await NavigationService.NavigateToAsync<LabTests.LabTestViewModel>();
                    }

                    else if (item.CardItemType == DashBoardCardItemType.AppsAndDevices)
                    {
                        await NavigationService.NavigateToAsync<DeviceViewModel>();
                    }

                    else if (item.CardItemType == DashBoardCardItemType.ConditionInsights)
                    {
                        await NavigationService.NavigateToAsync<InsightsMenuViewModel>();
                    }

                    else if (item.CardItemType == DashBoardCardItemType.Trends)
                    {
                        await NavigationService.NavigateToAsync<TrendsMenuViewModel>();
                    }
                }

            }
            catch (Exception ex)
            {

                // The full exception text is logged with error severity, and the user stays on the
                // cards screen.
                await EventLogHelper.LogEvent("ManageHealthRecordViewModel - NavigateToView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        protected override void OnCultureChanged(CultureInfo culture)
        {
            // Rebuilds all nine cards so Body and Section pick up the resource strings for the new
            // culture; the assignment replaces the list and raises the property change.
            LoadData();
        }

        public ICommand ItemCommand => _itemCommand;

        public override async Task InitializeAsync(object navigationData)
        {
            // Adds nothing to the base initialization because the constructor has already filled
            // the list.
            await base.InitializeAsync(navigationData);
        }

        // Load data
        private void LoadData()
        {
            // Each card reads its image by position from UIData.DashboardJalvoriaImagesList,
            // indices 0 through 8, so that list must hold at least nine entries or the constructor
            // throws. Section carries the localized heading and Body carries the text, while
            // Title, Author and Avatar stay empty. The order here is the list order handed to the
            // view, and a new card also needs a matching CardItemType branch in ItemAction.
            DashboardCardsList = new List<DashboardCardItem>
            { 
                // 0 - Dashboard
                new DashboardCardItem { Body = DataResources.DashboardCardsDashboardBody, Title=string.Empty, Section=DataResources.DashboardCardsDashboardTitle, Author = string.Empty, BackgroundImage = UIData.DashboardJalvoriaImagesList[0], Avatar = string.Empty, BackgroundColor="#d81b60", CardItemType= DashBoardCardItemType.Dashboard },
                // 1 - Timeline
                new DashboardCardItem { Body = DataResources.DashboardCardsTimelineBody, Title=string.Empty, Section=DataResources.DashboardCardsTimelineTitle, Author = string.Empty, BackgroundImage = UIData.DashboardJalvoriaImagesList[1], Avatar = string.Empty, BackgroundColor="#c2185b", CardItemType= DashBoardCardItemType.Timeline },
                // 2 - Health record
                new DashboardCardItem { Body = DataResources.DashboardCardsHealthRecordBody, Title=string.Empty, Section=DataResources.DashboardCardsHealthRecordTitle, Author = string.Empty, BackgroundImage = UIData.DashboardJalvoriaImagesList[2], Avatar = string.Empty, BackgroundColor="#56329A", CardItemType= DashBoardCardItemType.HealthRecord  },
                // 3 - Edit health record
                new DashboardCardItem { Body = DataResources.DashboardCardsEditHealthRecordBody, Title=string.Empty, Section=DataResources.DashboardCardsEditHealthRecordTitle, Author = string.Empty, BackgroundImage = UIData.DashboardJalvoriaImagesList[3], Avatar = string.Empty, BackgroundColor="#4B436E", CardItemType= DashBoardCardItemType.ManageHealthRecord  },
                // 4 - Trakers
                new DashboardCardItem { Body = DataResources.DashboardCardsTrackersBody, Title=string.Empty, Section=DataResources.DashboardCardsTrackersTitle, Author = string.Empty, BackgroundImage = UIData.DashboardJalvoriaImagesList[4], Avatar = string.Empty, BackgroundColor="#1e88e5", CardItemType= DashBoardCardItemType.Trackers },
                // 5 - Lab results
                new DashboardCardItem { Body = DataResources.DashboardCardsLabResultsBody, Title=string.Empty, Section=DataResources.DashboardCardsLabResultsTitle, Author = string.Empty, BackgroundImage = UIData.DashboardJalvoriaImagesList[5], Avatar = string.Empty, BackgroundColor="#1565c0", CardItemType= DashBoardCardItemType.LabResults },
                // 6 - APPS / Devices
                new DashboardCardItem { Body = DataResources.DashboardCardsAppsAndDevicesBody, Title=string.Empty, Section=DataResources.DashboardCardsAppsAndDevicesTitle, Author = string.Empty, BackgroundImage = UIData.DashboardJalvoriaImagesList[6], Avatar = string.Empty, BackgroundColor="#0097a7", CardItemType= DashBoardCardItemType.AppsAndDevices   },
                // 7 - Condition Insights
                new DashboardCardItem { Body = DataResources.DashboardCardsConditionInsightsBody, Title=string.Empty, Section=DataResources.DashboardCardsConditionInsightsTitle, Author = string.Empty, BackgroundImage = UIData.DashboardJalvoriaImagesList[7], Avatar = string.Empty, BackgroundColor="#00838f", CardItemType= DashBoardCardItemType.ConditionInsights },
                // 8 - Trends
                new DashboardCardItem { Body = DataResources.DashboardCardsTrendsBody, Title=string.Empty,  Section=DataResources.DashboardCardsTrendsTitle, Author = string.Empty, BackgroundImage = UIData.DashboardJalvoriaImagesList[8], Avatar = string.Empty, BackgroundColor="#2e7d32", CardItemType= DashBoardCardItemType.Trends }
            };
        }

        #endregion
    }

    /// <summary>
    /// Plain settable data for one card that raises no change events, so edits to a card already in
    /// the list reach the view only when the list is replaced.
    /// </summary>
    public class DashboardCardItem
    {
        #region Properties
        public DashBoardCardItemType CardItemType { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public string Section { get; set; }
        public string Author { get; set; }
        public string Avatar { get; set; }
        public string BackgroundImage { get; set; }
        public string BackgroundColor { get; set; }
        #endregion

    }
}

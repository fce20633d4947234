/*
 * Hosts the web page for entering a new lab test result and the more menu that leads to its
 * history and chart. InitializeAsync reads the lab test id, either directly or from Today
 * navigation arguments, and builds the entry and chart URLs. It then loads the test details and
 * sets the entry source and the menu. Saving runs a script in the page through
 * EvaluateNewJavascript. On a success result it shows a confirmation, marks the lab test page
 * behind it for reload, closes the modal and reloads whatever page is now current. Cancel only
 * closes the modal.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Resx;

using Jalvoria.Core.Services.Goals;
using Xamarin.Forms;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Services.LabTests;
using Jalvoria.Core.Models.LabTests;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.LabTests
{
	public class LabTestEntryViewModel : ViewModelBase
    {
        /// <summary>
        /// Delegate that runs a script in the entry page and returns the result as text. It is
        /// assigned from outside and must be set before the save command runs, because it is called
        /// without a check.
        /// </summary>
        public Func<string, Task<string>> EvaluateNewJavascript { get; set; }

        /// <summary>
        /// Set only when the page is opened with Today navigation arguments; it is handed back to
        /// the Today feed when that feed reloads after a save.
        /// </summary>
        public TodayNavigationArgs TodayNavArgs { get; set; }

		private ILabTestService _labTestService;

        public string _newEntrySource = string.Empty;
        public string _chartSource = string.Empty;
        public string _newEntryUrl = string.Empty;
        public string _chartUrl = string.Empty;
        public string _labTestId = string.Empty;
		private LabTest _labTestInfo;

        private List<CustomMenuItem> _moreMenu;

        public LabTestEntryViewModel(ILabTestService labTestService)
		{
			_labTestService = labTestService;
		}

		public List<CustomMenuItem> MoreMenu
        {
            get { return _moreMenu; }
            set
            {
                _moreMenu = value;
                RaisePropertyChanged(() => MoreMenu);
            }
        }

        public string NewEntrySource
        {
            get { return _newEntrySource; }

            set
            {
                _newEntrySource = value;
                RaisePropertyChanged(() => NewEntrySource);
            }
        }

        public string ChartSource
        {
            get { return _chartSource; }

            set
            {
                _chartSource = value;
                RaisePropertyChanged(() => ChartSource);
            }
        }

        public string NewEntryUrl
        {
            get { return _newEntryUrl; }
            set { _newEntryUrl = value; }
        }

        public string ChartUrl
        {
            get { return _chartUrl; }

            set { _chartUrl = value; }
        }

        public string LabTestId
        {
            get { return _labTestId; }
            set { _labTestId = value; }
        }

		public LabTest LabTestInfo
		{
			get { return _labTestInfo; }
			set
			{
				_labTestInfo = value;
				RaisePropertyChanged(() => LabTestInfo);
			}
		}

		/// <summary>
		/// Forwards to Navigating, the same target as NavigatingCommand.
		/// </summary>
		public ICommand CurrentPageChangedCommand
		{
			get
			{
				return new Command<WebNavigatingEventArgs>(async (param) =>
				{
					await Navigating(param);
				});
			}
		}

        public ICommand NavigateToViewCommand
        {
            get
            {
                return new Command<CustomMenuItem>(async (item) =>
                {
                    await NavigateToView(item);
                });
            }
        }

        public ICommand NavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>(async (param) =>
                {
                    await Navigating(param);
                });
            }
        }

        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async (param) =>
                {
                    await Navigated(param);
                });
            }
        }

        /// <summary>
        /// IsClicked makes a second tap return at once while a save is running. Any result text
        /// that contains success counts as saved. Any other result leaves the page open and clears
        /// both flags, so the user can try again.
        /// </summary>
        public ICommand JsActionNewSaveCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsBusy = true;
                    try
                    {
                        var result = await EvaluateNewJavascript("actionSave();");
                        if (result != null && result.Contains("success"))
                        {
                            await ShowSuccess();
                            RefreshLabResultsOnBack();
                            await NavigateToListing();
                        }
                    }
                    catch (Exception ex)
                    {
                        await Helpers.EventLogHelper.LogEvent("LabTestEntryViewModel - JsActionNewSave", ex.ToString(), Helpers.EventLogSeverity.Error);
                    }
                    finally
                    {
                        IsClicked = false;
                        IsBusy = false;
                    }
                });
            }
        }

        /// <summary>
        /// Closes the modal without running any script in the page.
        /// </summary>
        public ICommand JsActionCancelCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await NavigationService.RemoveModalAsync();
                });
            }
        }

		public async override Task InitializeAsync(object navigationData)
		{
            // Navigation data of any other type leaves LabTestId unchanged, which is an empty
            // string on a new instance.
            if (navigationData is string)
            {
                LabTestId = navigationData as string;
            }
            else if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                LabTestId = TodayNavArgs.Id;
            }

            // Both URLs append the id as the LabTestId query value. Only NewEntrySource is set
            // from them here, so the entry page is the one that loads.
            NewEntryUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/LabTestEntry.aspx?LabTestId=" + LabTestId;
            ChartUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/LabTestChart.aspx?LabTestId=" + LabTestId;

            // The test details are awaited before the source is set, so the page starts loading
            // only after LabTestInfo is available.
            LabTestInfo = await _labTestService.GetLabTestById(LabTestId);
			NewEntrySource = NewEntryUrl;
            FillMoreMenu();

            await base.InitializeAsync(navigationData);
		}

        /// <summary>
        /// Builds the menu with history first (Index 1) and chart second (Index 2), both opened
        /// modally. The last entry, here the chart, is flagged with IsLastItem.
        /// </summary>
        void FillMoreMenu()
        {
            List<CustomMenuItem> temp = new List<CustomMenuItem>();

            temp.Add(new CustomMenuItem
            {
                Name = AppResources.StringHistory,
                PageType = typeof(LabTestHistoryViewModel),
                IsModal = true,
                Image = "tracker_more_menu_history.png",
                Description = AppResources.StringHistoryDescription,
                Index = 1
            });

            temp.Add(new CustomMenuItem
            {
                Name = AppResources.StringCharts,
                PageType = typeof(LabTestChartViewModel),
                IsModal = true,
                Image = "tracker_more_menu_charts.png",
                Description = AppResources.StringChartsDescription,
                Index = 2
            });

            if (temp.Count > 0)
                temp[temp.Count - 1].IsLastItem = true;

            MoreMenu = temp;
        }

        void RefreshLabResultsOnBack()
        {
            //Find lab test detail page in backstack and refresh it on back
            var previousVM = NavigationService.PreviousPageViewModel;
            // Only a LabTestViewModel that sits directly beneath this page is flagged; clearing
            // IsLoaded marks it as not yet loaded.
            if (previousVM != null && previousVM is LabTestViewModel)
            {
                (previousVM as LabTestViewModel).IsLoaded = false;
            }
        }

		async Task Navigating(WebNavigatingEventArgs param)
		{
		}

        async Task Navigated(WebNavigatedEventArgs param)
        {
			try
			{
				IsBusy = false;
				IsLoaded = true;

            }
            catch (Exception ex)
            {
                await Helpers.EventLogHelper.LogEvent("LabTestEntryViewMode - Navigated", ex.ToString(), Helpers.EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// The modal is removed first, so the view model read next belongs to the page underneath:
        /// the top modal if one is still open, otherwise the current page. The Today feed reloads
        /// with the stored navigation arguments. A NoData page is replaced by navigating forward to
        /// the lab test page and then removing the last back-stack entry. Any other page reloads
        /// with no arguments.
        /// </summary>
        async Task NavigateToListing()
        {
            await NavigationService.RemoveModalAsync();
            var currentVM = NavigationService.CurrentModalPageViewModel;
            if (currentVM == null)
                currentVM = NavigationService.CurrentPageViewModel;

            switch (currentVM.GetType().Name)
            {
                case nameof(TodayFeedViewModel):
                    await currentVM.Reload(TodayNavArgs);
                    break;

                case nameof(Utility.NoDataViewModel):
                    await NavigationService.NavigateToAsync<LabTestViewModel>();
                    await NavigationService.RemoveLastFromBackStackAsync();
                    break;

                default:
                    await currentVM.Reload();
                    break;
            }
        }

        /// <summary>
        /// The history and chart view models receive LabTestId as a string, which takes their
        /// plain-id branch. IsClicked blocks a second open until the first navigation returns.
        /// </summary>
        public async Task NavigateToView(CustomMenuItem item)
        {
            if (IsClicked)
                return;

            IsClicked = true;
            await NavigationService.NavigateToModalByType(item.PageType, LabTestId);
            IsClicked = false;
        }
    }
}

/*
 * Shows the chart web page for one lab test. InitializeAsync takes the lab test id as navigation
 * data and fetches the test from the lab test service to get the page title. It then builds the
 * chart URL with the id as a query value and sets the bound source, which the web view loads. When
 * the page reports it has navigated, the busy state is cleared and the page is marked as loaded.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Resx;

using Jalvoria.Core.Services.Goals;
using Xamarin.Forms;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Services.LabTests;
using Jalvoria.Core.Models.LabTests;
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.LabTests
{
    public class LabTestChartViewModel : ViewModelBase
    {
        private ILabTestService _labTestService;

        private string _labTestChartSource = string.Empty;
        private string _labTestChartUrl = string.Empty;
        private string _labTestId = string.Empty;
        private string _pageTitle = string.Empty;

        public LabTestChartViewModel(IGoalService goalService)
        {
            // The lab test service comes from the view model locator rather than from the
            // constructor arguments.
            _labTestService = ViewModelLocator.Resolve<ILabTestService>();
        }

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }

            set
            {
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }
        }

        public string LabTestChartSource
        {
            get
            {
                return _labTestChartSource;
            }

            set
            {
                _labTestChartSource = value;
                RaisePropertyChanged(() => LabTestChartSource);
            }
        }

        /// <summary>
        /// This property raises no change notification; the view binds LabTestChartSource, which is
        /// set from this value.
        /// </summary>
        public string LabTestChartUrl
        {
            get
            {
                return _labTestChartUrl;
            }

            set
            {
                _labTestChartUrl = value;
            }
        }

        public string LabTestId
        {
            get
            {
                return _labTestId;
            }

            set
            {
                _labTestId = value;
                RaisePropertyChanged(() => LabTestId);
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

        public override async Task InitializeAsync(object navigationData)
        {
            // The navigation data must be the lab test id as a string; the as cast gives null for
            // any other type.
            LabTestId = navigationData as string;
            // The service call is awaited before the source is set, so the title is in place
            // before the web view starts loading.
            PageTitle = (await _labTestService.GetLabTestById(LabTestId)).Name;
            LabTestChartUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/LabTestChart.aspx?LabTestId=" + LabTestId;
            LabTestChartSource = LabTestChartUrl; 

            await base.InitializeAsync(navigationData);
        }

        async Task Navigating(WebNavigatingEventArgs param)
        {
        }

        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Navigated only clears the busy state and marks the page as loaded; any exception
                // here is logged as an error event.
                IsBusy = false;
                IsLoaded = true;

            }
            catch (Exception ex)
            {
                await Helpers.EventLogHelper.LogEvent(nameof(LabTestChartViewModel) + " - Navigated", ex.ToString(), Helpers.EventLogSeverity.Error);
            }

        }
    }
}

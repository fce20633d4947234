/*
 * Hosts the health record filter web form in a web view and hands the result back to the health
 * record detail modal. InitializeAsync builds the form address from GlobalSetting.WebsiteUrl and
 * an optional view id. EvalJS asks the page to submit itself through the EvaluateJavascript
 * delegate that the view supplies. Navigating watches page loads and passes a matching URL to
 * HealthRecordDetailViewModel.Reload before closing this modal.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using UXDivers.Grial;
using Xamarin.Forms;
using Jalvoria.Core.Helpers.Utility;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.Views.Dashboard;
using System.Linq;
using Jalvoria.Core.Views.HealthRecord;
using Xamanimation;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class HealthRecordFiltersWebViewModel : ViewModelBase
    {
        /// <summary>
        /// The view must assign this before EvalJS runs, because invoking a null delegate throws
        /// NullReferenceException.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        public string _healthRecordFiltersViewSource = string.Empty;
        private string _healthRecordFiltersViewUrl = string.Empty;

        public HealthRecordFiltersWebViewModel()
        {

        }

        public string HealthRecordFiltersViewSource
        {
            get { return _healthRecordFiltersViewSource; }
            set
            {
                _healthRecordFiltersViewSource = value;
                RaisePropertyChanged(() => HealthRecordFiltersViewSource);
            }
        }
        public string HealthRecordFiltersViewUrl
        {
            get { return _healthRecordFiltersViewUrl; }
            set
            {
                _healthRecordFiltersViewUrl = value;
                RaisePropertyChanged(() => HealthRecordFiltersViewUrl);
            }
        }

        public ICommand ApplyFiltersCommand => new Command(async () => await ApplyFilters());

        public ICommand CancelCommand => new Command(async () => await Cancel());

        /// <summary>
        /// Each read returns a new Command that calls the page's submitWebViewForm() function, with
        /// IsBusy set while the call is awaited.
        /// </summary>
        public ICommand EvalJS
        {
            get
            {
                return new Command(async () => 
                {
                    IsBusy = true;
                    await EvaluateJavascript("submitWebViewForm();");
                    IsBusy = false;
                });
            }
        }    

        public ICommand NavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
            }
        }
        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));
            }
        }

        /// <summary>
        /// Base initialisation runs first here. Only a non-empty string argument adds a ViewId
        /// query value, and the id is appended as given. For example, a view id of "42" gives an
        /// address ending in HealthRecordFilters.aspx?ViewId=42. Null, a non-string or an empty
        /// string gives the address without a query.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            await base.InitializeAsync(navigationData);
            string viewId = string.Empty;
            if (navigationData is string)
            {
                viewId = (string)navigationData;
            }
            if (string.IsNullOrEmpty(viewId))
            {
                HealthRecordFiltersViewUrl = GlobalSetting.WebsiteUrl + "/MonoX/Mobile/HealthRecord/HealthRecordFilters.aspx";
            }
            else
            {
                HealthRecordFiltersViewUrl = GlobalSetting.WebsiteUrl + "/MonoX/Mobile/HealthRecord/HealthRecordFilters.aspx?ViewId=" + viewId;
            }
            // Reads the backing field that was just assigned, so Source and Url hold the same
            // string. Source is set last, so its change notification follows the one for Url.
            HealthRecordFiltersViewSource = _healthRecordFiltersViewUrl;
        }

        private async Task Cancel()
        {
            await NavigationService.RemoveModalAsync();
        }       

        private async Task ApplyFilters()
        {
        }

        protected override async void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;
            IsBusy = false;            
        }


        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                IsBusy = true;
                // Only a navigation whose URL contains "/health-record?ViewId=" is handled; other
                // loads just toggle IsBusy. On a match, the detail modal found on the back stack
                // reloads with that URL. A fixed 100 ms pause follows, and then this filter modal
                // is removed.
                if (param.Url.Contains("/health-record?ViewId="))
                {
                    // If no HealthRecordDetailViewModel is found, or the as-cast yields null, the
                    // Reload call throws NullReferenceException. The catch logs it, and IsClicked
                    // is still reset below.
                    var healthRecordModalViewModel = NavigationService.FindViewModelFromModalBackStack<HealthRecordDetailViewModel>() as HealthRecordDetailViewModel;
                    await healthRecordModalViewModel.Reload(param.Url);                        
                    await Task.Delay(100);
                    await NavigationService.RemoveModalAsync();
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("HealthRecordFiltersWebViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("HealthRecordFiltersWebViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }


    }
}

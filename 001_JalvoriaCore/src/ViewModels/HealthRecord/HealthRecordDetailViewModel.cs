/*
 * Backs a health-record screen built from web views by holding their URLs and source strings, the
 * selected saved view and the active tab. NavigatingCommand and NavigatedCommand take WebView
 * navigation event args. Navigating cancels each web navigation and dispatches on URL substrings
 * to run page script, open the filters modal, close this modal, open a PDF page outside the app,
 * switch views or move to the sharing page. InitializeAsync turns its navigation string into the
 * starting URL and tab. SetViewSelection fetches view details from IHealthRecordService only when
 * the view id changes. The EvaluateJavascript delegates must be assigned before anything that
 * calls them runs, and IsClicked keeps handlers from overlapping.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.CircleOfCare;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class HealthRecordDetailViewModel : ViewModelBase
    {
        #region [Variables]
        /// <summary>
        /// These URL properties raise no change notification; a URL reaches a web view only once it
        /// is copied into one of the notifying *Source properties.
        /// </summary>
        private string _healthRecordViewUrl = string.Empty;
        private string _savedViewUrl = string.Empty;
        private string _shareViewUrl = string.Empty;

        public int _currentTabIndex;
        public string _healthRecordViewSource = string.Empty;
        public string _shareViewSource = string.Empty;
        public string _savedViewSource = string.Empty;
        /// <summary>
        /// Last view id parsed from a URL; NavigateToFilterView passes it to the filters modal when
        /// it is not empty.
        /// </summary>
        public string _viewId = string.Empty;

        /// <summary>
        /// Current saved view; SetViewSelection compares its Id to avoid refetching the same view.
        /// </summary>
        public HealthRecordViewSimple _selectedView;

        private readonly IHealthRecordService _healthRecordService;

        #endregion

        /// <summary>
        /// Runs script in the main web page and returns its result; used by Navigating's PDF
        /// branch, SetSelectedView and EvalJS, which invoke it directly.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }

        /// <summary>
        /// Counterpart for the second web page, used by EvalHealthRecordJS, EvalDateRangeJS and
        /// EvalSaveJS.
        /// </summary>
        public Func<string, Task<string>> EvaluateHealthRecordJavascript { get; set; }

        public HealthRecordViewSimple SelectedView
        {
            get
            {
                return _selectedView;
            }
            set
            {
                _selectedView = value;
                RaisePropertyChanged(() => SelectedView);
            }
        }

        public int CurrentTabIndex
        {
            get
            {
                return _currentTabIndex;
            }
            set
            {
                _currentTabIndex = value;
                RaisePropertyChanged(() => CurrentTabIndex);
            }
        }

        public string HealthRecordViewSource
        {
            get
            {
                return _healthRecordViewSource;
            }
            set
            {
                _healthRecordViewSource = value;
                RaisePropertyChanged(() => HealthRecordViewSource);
            }
        }

        public string SavedViewSource
        {
            get
            {
                return _savedViewSource;
            }
            set
            {
                _savedViewSource = value;
                RaisePropertyChanged(() => SavedViewSource);
            }
        }

        public string ShareViewSource
        {
            get
            {
                return _shareViewSource;
            }
            set
            {
                _shareViewSource = value;
                RaisePropertyChanged(() => ShareViewSource);
            }
        }

        public string HealthRecordViewUrl
        {
            get
            {
                return _healthRecordViewUrl;
            }
            set
            {
                _healthRecordViewUrl = value;
            }
        }

        public string SavedViewUrl
        {
            get
            {
                return _savedViewUrl;
            }
            set
            {
                _savedViewUrl = value;
            }
        }

        public string ShareViewUrl
        {
            get
            {
                return _shareViewUrl;
            }
            set
            {
                _shareViewUrl = value;
            }
        }

        public HealthRecordDetailViewModel(IHealthRecordService healthRecordService)
        {
            _healthRecordService = healthRecordService;

            // Starts with an empty-Id placeholder, so the first SetViewSelection with any
            // non-empty id triggers a fetch.
            SelectedView = new HealthRecordViewSimple
            {
                Id = string.Empty,
                ViewName = "Default View",
                Shared = false
            };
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

        public ICommand NavigateToFilterViewCommand
        {
            get
            {
                return new Command(async () => await NavigateToFilterView());
            }
        }

        public ICommand SelectAViewCommand
        {
            get
            {
                return new Command(async () => await NavigateToViewSelectionView());
            }
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Each finished page load clears the busy flag that Navigating may have set.
                IsBusy = false;

                // IsLoaded becomes true only once a health-record source has been set.
                if (!string.IsNullOrWhiteSpace(HealthRecordViewSource))
                {
                    IsLoaded = true;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("HealthRecordDetailViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            // To prevent navigating to the browse externally on link clicks
            param.Cancel = true;

            try
            {
                // Drops a navigation that arrives while another is being handled; the finally
                // block still runs and clears both flags.
                if (IsClicked)
                {
                    return;
                }

                IsBusy = true;

                IsClicked = true;

                // Branches are tested in order and the first matching substring wins; this one
                // asks the page's own script to build a PDF of its content.
                if (param.Url.Contains("/pwa/health-record/navigatetopdf")) // Print PDF version of the page using HTML Content
                {
                    await EvaluateJavascript("window.healthRecordViewReference.zone.run(() => {window.healthRecordViewReference.createPdfFunction();});");
                }
                else if (param.Url.Contains("/pwa/healthrecord/filters"))
                {
                    // The id starts 8 characters after the "?ViewId=" marker begins (the marker's
                    // length) and is taken as 36 characters; with the marker at index 40 the id is
                    // characters 48 to 83. A shorter remainder throws and is logged below.
                    int indexOfViewId = param.Url.IndexOf("?ViewId=");
                    _viewId = param.Url.Substring((indexOfViewId + 8), 36);
                    // NavigateToFilterView returns at once while IsClicked is set, so the flag set
                    // above is cleared first.
                    IsClicked = false;
                    await NavigateToFilterView();
                    await SetViewSelection(_viewId);
                }
                else if (param.Url.Contains("/pwa/closehealthrecordviewdetailmodal"))
                {
                    // The sharing page behind this modal is reloaded before the modal is removed.
                    await ReloadBasePage();
                    await NavigationService.RemoveModalAsync();
                }
                else if (param.Url.Contains("/Pages/HealthRecord/PDFConverterMobile.aspx"))
                {
                    // Adds a call_navigating flag with the right separator: "x.aspx?id=1" becomes
                    // "x.aspx?id=1&call_navigating", and "x.aspx" becomes
                    // "x.aspx?call_navigating". Device.OpenUri opens it outside the web view.
                    Device.OpenUri(new Uri(param.Url.Contains("?") ? param.Url + "&call_navigating" : param.Url + "?call_navigating"));
                }
                else if (param.Url.Contains("/pwa/ion-select-change"))
                {
                    int indexOfViewId = param.Url.IndexOf("?ViewId=");
                    _viewId = param.Url.Substring((indexOfViewId + 8), 36);
                    // Rebuilding the source with the new id makes the bound web view load that
                    // view, and SetViewSelection then brings SelectedView in line.
                    _healthRecordViewUrl = string.Concat(GlobalSetting.IonicAppUrl + "/health-record?ViewId=", _viewId);
                    HealthRecordViewSource = _healthRecordViewUrl;
                    await SetViewSelection(_viewId);
                }
                else if (param.Url.Contains("health-record?ViewId="))
                {
                    // A view link: the URL is stored, the first tab selected, and this modal
                    // closed before the sharing page is pushed.
                    HealthRecordViewUrl = param.Url;
                    CurrentTabIndex = 0;

                    await NavigationService.RemoveModalAsync();
                    await NavigationService.NavigateToAsync<HealthRecordSharingViewModel>();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("HealthRecordDetailViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                // Runs on every path, including the early return, so both flags end cleared.
                IsBusy = false;
                IsClicked = false;
            }
        }

        /// <summary>
        /// Evaluate a Javascript method
        /// </summary>
        public ICommand EvalJS
        {
            get
            {
                return new Command(async () =>
                {
                    // Any result containing "success" moves to tab 1; a null result leaves the tab
                    // unchanged.
                    var javascriptResult = await EvaluateJavascript("submitWebViewForm();");

                    if (javascriptResult != null && javascriptResult.Contains("success"))
                        CurrentTabIndex = 1;
                });
            }
        }

        /// <summary>
        /// Evaluate a Javascript method
        /// </summary>
        public ICommand EvalHealthRecordJS
        {
            get
            {
                return new Command(async () =>
                {
                    // Same check against the second page, moving to tab 2 on success.
                    var javascriptResult = await EvaluateHealthRecordJavascript("submitWebViewForm();");

                    if (javascriptResult != null && javascriptResult.Contains("success"))
                        CurrentTabIndex = 2;
                });
            }
        }

        /// <summary>
        /// Navigate to the filter view of the Health Record
        /// </summary>
        /// <returns></returns>
        private async Task NavigateToFilterView()
        {
            try
            {
                if (IsClicked)
                    return;

                IsClicked = true;

                // Passes the last parsed view id as navigation data when one exists, otherwise
                // null.
                if (string.IsNullOrEmpty(_viewId))
                    await NavigationService.NavigateToModalByType(typeof(HealthRecordFiltersWebViewModel), null);
                else
                    await NavigationService.NavigateToModalByType(typeof(HealthRecordFiltersWebViewModel), _viewId);
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("HealthRecordDetailViewModel - NavigateToFilterView", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }

        /// <summary>
        /// Navigate to the view selection page
        /// </summary>
        /// <returns></returns>
        private async Task NavigateToViewSelectionView()
        {
            try
            {
                if (IsClicked)
                    return;

                IsClicked = true;

                // Hands the current SelectedView to the selection page as navigation data.
                await NavigationService.NavigateToModalAsync<HealthRecordViewSelectionViewModel>(SelectedView);
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("HealthRecordDetailViewModel - NavigateToViewSelectionView", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }

        /// <summary>
        /// Evaluate a Javascript method
        /// </summary>
        public ICommand EvalDateRangeJS
        {
            get
            {
                return new Command(async () =>
                {
                    // Opens the date-range panel in the second page; tab 2 on success.
                    var javascriptResult = await EvaluateHealthRecordJavascript("showDateRangePanel();");

                    if (javascriptResult != null && javascriptResult.Contains("success"))
                        CurrentTabIndex = 2;
                });
            }
        }

        /// <summary>
        /// Evaluate a Javascript method
        /// </summary>
        public ICommand EvalSaveJS
        {
            get
            {
                return new Command(async () =>
                {
                    // Opens the save panel in the second page; same success rule and target tab.
                    var javascriptResult = await EvaluateHealthRecordJavascript("showSavePanel();");

                    if (javascriptResult != null && javascriptResult.Contains("success"))
                        CurrentTabIndex = 2;
                });
            }
        }

        public override async Task InitializeAsync(object navigationData)
        {
            string param = string.Empty;

            // Non-string navigation data leaves param empty, which selects tab 0 and the plain
            // health-record URL.
            if (navigationData is string)
            {
                param = navigationData as string;
            }

            HealthRecordViewUrl = GlobalSetting.IonicAppUrl + "/health-record";
            SavedViewUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/SavedView.aspx";
            ShareViewUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/ShareView.aspx";

            // A view link becomes the URL itself, with "&IsSharedWithMe=true" added when it
            // mentions IsSharedWithMe. This branch leaves CurrentTabIndex at its previous value.
            if (param.Contains("health-record?ViewId="))
            {
                if (param.Contains("IsSharedWithMe"))
                {
                    HealthRecordViewUrl = param + "&IsSharedWithMe=true";
                }
                else
                {
                    HealthRecordViewUrl = param;
                }

                int indexOfViewId = param.IndexOf("?ViewId=");
                _viewId = param.Substring((indexOfViewId + 8), 36);

                await SetViewSelection(_viewId);
            }
            else if (param == "ShowMyViewsTab")
            {
                CurrentTabIndex = 1;
            }
            else if (param == "ShowShareTab")
            {
                CurrentTabIndex = 2;
            }
            else
            {
                CurrentTabIndex = 0;
            }

            // Tested apart from the chain above; a match loads the base URL plus "?", the constant
            // and "=1".
            if (param == Consts.IsDefaultView)
            {
                HealthRecordViewSource = HealthRecordViewUrl + "?" + Consts.IsDefaultView + "=1";
            }
            else
            {
                // _healthRecordViewUrl is the field behind HealthRecordViewUrl, so this loads
                // whichever URL was chosen above.
                HealthRecordViewSource = _healthRecordViewUrl;
            }

            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Re-runs the whole initialization with the given data, then calls the parameterless base
        /// Reload.
        /// </summary>
        public override async Task Reload(object viewId)
        {
            IsBusy = true;

            await InitializeAsync(viewId);

            IsBusy = false;

            await base.Reload();
        }

        protected override async void OnCultureChanged(CultureInfo culture)
        {
            await LoadData();
        }

        private async Task LoadData()
        {
        }

        /// <summary>
        /// Reload the HealthRecordSharing Page if it is the current page view model
        /// </summary>
        ///
        /// <returns></returns>
        public async Task ReloadBasePage()
        {
            ViewModelBase previousModalViewModel = NavigationService.CurrentPageViewModel;

            // Exact type comparison: only a HealthRecordSharingViewModel itself is reloaded, not a
            // subclass.
            if (previousModalViewModel.GetType() == typeof(HealthRecordSharingViewModel))
            {
                await previousModalViewModel.Reload();
            }
        }

        public async Task SetSelectedView(HealthRecordViewSimple selectedView)
        {
            SelectedView = selectedView;
            // Pushes the new id into the main page's script, placing it between single quotes in
            // the script text.
            await EvaluateJavascript("window.healthRecordSelectedViewReference.zone.run(() => {window.healthRecordSelectedViewReference.setSelectedViewFunction('" + selectedView.Id + "');});");
        }

        public async Task SetViewSelection(string viewId)
        {
            // Fetches only when the id differs from the current one, so repeated links to the same
            // view make no service call.
            if (SelectedView.Id != viewId)
            {
                SelectedView = await _healthRecordService.GetHealthRecordSimpleViewById(viewId);
            }
        }
    }
}

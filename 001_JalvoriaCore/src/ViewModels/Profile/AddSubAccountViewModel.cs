/*
 * Hosts the add-sub-account web form in a WebView. EvalJS runs the page's submitWebViewForm script
 * through EvaluateJavascript, stores the returned text in IsSaved and shows the success message.
 * When the page moves to the account or sub-account management page, Navigating cancels that load,
 * closes the modal and sends "RefreshContributingViewData". EvalJS and Navigating share IsClicked,
 * so while EvalJS holds it, Navigating cancels any navigation.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class AddSubAccountViewModel : ViewModelBase
    {
        readonly IUserService _userService;

        /// <summary>
        /// Function to invoke a javascript function from webview
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }

        #region Fields


        public string _isSaved = string.Empty;

        /// <summary>
        /// InitializeAsync copies this into AddSubAccountSource, which the WebView binds.
        /// </summary>
        public string _addSubAccountUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/AddSubAccount.aspx";

        public string _addSubAccountSource = string.Empty;

        
        public string _profileId = string.Empty;

        string _viewTitle = AppResources.AddSubAccountViewTitle;
        #endregion

        public AddSubAccountViewModel(IUserService userService)
        {
            _userService = userService;
        }

        #region Properties        

        public string ViewTitle
        {
            get { return _viewTitle; }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        public string IsSaved
        {
            get { return _isSaved; }
            set
            {
                _isSaved = value;
                RaisePropertyChanged(() => IsSaved);
            }
        }

        public string AddSubAccountSource
        {
            get
            {
                return _addSubAccountSource;
            }
            set
            {
                _addSubAccountSource = value;
                RaisePropertyChanged(() => AddSubAccountSource);
            }
        }
        #endregion

        #region Commands      

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));
      

        public ICommand EvalJS => new Command(async () =>
        {
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;
            IsBusy = true;
            // ShowSuccess runs next without checking the returned text.
            IsSaved = await EvaluateJavascript("submitWebViewForm();");            
            await ShowSuccess();
   
            IsClicked = false;
            IsBusy = false;
        });

        async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While IsClicked is set by EvalJS or by an earlier redirect, this navigation is
                // cancelled.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }

                IsBusy = true;

                // Both sides are lowercased. The second pattern has no leading slash, so it also
                // matches at the end of a longer path segment.
                if (param.Url.ToLower().IndexOf("/Pages/MyAccount.aspx".ToLower()) >= 0 || param.Url.ToLower().IndexOf("Pages/ManageSubAccounts.aspx".ToLower()) >= 0)
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    // Uses the base NavigationService property, because this class keeps no static
                    // copy.
                    await NavigationService.RemoveModalAsync();

                    // The message is sent after the modal is gone, so the listening screen
                    // refreshes once it is visible again.
                    MessagingCenter.Send((App)Application.Current, "RefreshContributingViewData");

                    IsClicked = false;
                }


                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"{this.GetType().Name} - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Runs after every completed load and always marks the screen as loaded.
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"{this.GetType().Name} - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion

        /// <summary>
        /// Sets the bound source so the WebView loads the form page.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {

            AddSubAccountSource = _addSubAccountUrl;

            await base.InitializeAsync(navigationData);
        }
    }
}

/*
 * Hosts the add-contributor web form in a WebView and saves it by running the page's
 * submitWebViewForm script through EvaluateJavascript, which the view must assign before any save.
 * A returned string containing "success" sends "OnContributorCreated" through MessagingCenter.
 * Navigating cancels every page navigation. When the target is the manage-contributors page, it
 * shows success, closes the modal and sends the same message. EvalJS is a second save path that
 * moves to SwitchProfileViewModel on success.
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
    public class AddContributorViewModel : ViewModelBase
    {
        readonly IUserService _userService;
        bool _isLoaded;
        static INavigationService _navigationService;

        /// <summary>
        /// Function to invoke a javascript function from webview
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }

        #region Fields


        /// <summary>
        /// Holds the raw text the script returned, exposed through IsSaved.
        /// </summary>
        public string _isSaved = string.Empty;

        /// <summary>
        /// InitializeAsync copies this into AddContributorSource, which is what the WebView binds.
        /// </summary>
        public string _addContributorUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/AddContributor.aspx";

        public string _addContributorSource = string.Empty;


        public string _contributorId = string.Empty;

        /// <summary>
        /// The title is read from resources when the instance is created.
        /// </summary>
        string _viewTitle = AppResources.AddContributorViewTitle;

        #endregion

        public AddContributorViewModel(IUserService userService)
        {
            _userService = userService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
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

        public string AddContributorSource
        {
            get
            {
                return _addContributorSource;
            }
            set
            {
                _addContributorSource = value;
                RaisePropertyChanged(() => AddContributorSource);
            }
        }
        #endregion

        #region Commands      

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));
        public ICommand SaveCommand => new Command(async () => await SaveRecordCommand());

        public ICommand CancelCommand => new Command(async () => await Cancel());

        async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }

        async Task SaveRecordCommand()
        {

            try
            {
                // While a save is running, a repeated tap returns at once, so one tap sends at
                // most one message.
                if (IsClicked)
                {
                    return;
                }

                IsClicked = true;
                IsBusy = true;

                // The returned text is checked by a case-sensitive substring search, so "success"
                // anywhere in it counts.
                var result = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = result;

                if (result.Contains("success"))
                {
                    MessagingCenter.Send((App)Application.Current, "OnContributorCreated");
                }

              
                // If the script call throws, the catch logs and resets these flags as well.
                IsBusy = false;
                IsClicked = false;

            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"{this.GetType().Name} - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
                IsBusy = false;
                IsClicked = false;
            }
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
                await EventLogHelper.LogEvent($"{this.GetType().Name} - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }


        async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                
                IsBusy = true;


                // Both sides are lowercased, so the match ignores case.
                if (param.Url.ToLower().IndexOf("/Pages/ManageContributors.aspx".ToLower()) >= 0 )
                {
                    param.Cancel = true;
                    // The order is: show success, remove the modal, then notify listeners, so
                    // listeners refresh after the form has closed.
                    await ShowSuccess();
                    await _navigationService.RemoveModalAsync();
                    MessagingCenter.Send((App)Application.Current, "OnContributorCreated");
                }    
                else
                {
                    // All other navigations are cancelled as well.
                    param.Cancel = true;
                }


                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"{this.GetType().Name} - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }


        /// <summary>
        /// Unlike SaveCommand, this path sends no message. On success it shows
        /// the success message and then moves to the listing.
        /// </summary>
        public ICommand EvalJS => new Command(async () =>
        {
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;
            IsBusy = true;

            try
            {
                var result = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = result;
                if (result.Contains("success"))
                {              
                    await ShowSuccess();

                    await NavigateToListing();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"{this.GetType().Name} - EvalJS", ex.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
            IsBusy = false;
        });

        private async Task NavigateToListing()
        {
            // Passed to SwitchProfileViewModel together with true. What they select is decided in
            // that screen.
            int index = 1;
            await NavigationService.NavigateToAsync<SwitchProfileViewModel>(index, true);
        }

        #endregion

        public override async Task InitializeAsync(object navigationData)
        {
            // Sets the bound source so the WebView loads the form page.
            AddContributorSource = _addContributorUrl;

            await base.InitializeAsync(navigationData);
        }
    }
}

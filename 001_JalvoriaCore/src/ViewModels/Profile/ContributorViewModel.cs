/*
 * Shows the contributors web page in a WebView and offers a command that pushes the
 * add-contributor screen. The page URL is fixed and copied into ContributorSource at
 * initialization. Navigated clears the busy state and marks the screen as loaded after each load.
 * Navigating has an empty body, so every link in the page loads in place.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.Validations;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class ContributorViewModel : ViewModelBase
    {
        readonly IUserService _userService;

        #region Fields


        /// <summary>
        /// InitializeAsync copies this into ContributorSource, which the WebView binds.
        /// </summary>
        public string _contributorUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/Contributor.aspx";

        public string _contributorSource = string.Empty;


        /// <summary>
        /// Stays empty, because nothing in this class sets the title.
        /// </summary>
        string _viewTitle = string.Empty;
        #endregion

        public ContributorViewModel(IUserService userService)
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

        public string ContributorSource { 
            get
            {
                return _contributorSource;
            }
            set
            {
                _contributorSource = value;
                RaisePropertyChanged(() => ContributorSource);
            }
        }
        #endregion

        #region Commands      
        public ICommand NavigateToAddContributorCommand => new Command(async () => await NavigateToAddContributor());
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

    
        
   

        /// <summary>
        /// Pushes AddContributorViewModel with no navigation data, so that screen falls back to its
        /// own fixed form URL.
        /// </summary>
        async Task NavigateToAddContributor()
        {
            try
            {
                IsBusy = true;
                // IsLoaded is set before the push, so the screen counts as loaded even if the push
                // throws.
                IsLoaded = true;
                await NavigationService.NavigateToAsync<AddContributorViewModel>();
                
                // Skipped if the push throws, because the catch only logs.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"{this.GetType().Name} - NavigateToAddContributor", ex.ToString(), EventLogSeverity.Error);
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


        /// <summary>
        /// Has no await and no body, so it completes at once and never cancels a navigation.
        /// </summary>
        async Task Navigating(WebNavigatingEventArgs param)
        {

        }
        #endregion

        public override async Task InitializeAsync(object navigationData)
        {

            // Assigning the property raises the change notification that makes the WebView load
            // the page.
            ContributorSource = _contributorUrl;

            await base.InitializeAsync(navigationData);
        }
    }
}

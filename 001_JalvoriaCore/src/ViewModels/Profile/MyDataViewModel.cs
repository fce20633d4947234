/*
 * Shows the server's data-management page in a web view and passes its download links to the
 * device. InitializeAsync sets MyDataSource to the page address. While the user browses,
 * Navigating cancels any link to the download page and opens it with Device.OpenUri, so the file
 * is handled outside the web view. Navigated clears the busy flag after each page load.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;


namespace Jalvoria.Core.ViewModels.Profile
{

    public class MyDataViewModel : ViewModelBase
    {
        private IUserService _userService;
        /// <summary>
        /// Assignable delegate for running script in the page. This class only declares it.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        public string _isSaved = string.Empty;
		public string _myDataUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/ManageMyData.aspx";
		public string _myDataSource = string.Empty;
		public string _profileId = string.Empty;
		private string _viewTitle = AppResources.MyDataViewTitle;

		public MyDataViewModel(IUserService userService)
        {
            _userService = userService;
        }

		public string ViewTitle
		{
			get => _viewTitle;
			set
			{
				_viewTitle = value;
				RaisePropertyChanged(() => ViewTitle);
			}
		}

		public string IsSaved
        {
            get => _isSaved;
            set
            {
                _isSaved = value;
                RaisePropertyChanged(() => IsSaved);
            }
        }

        public string MyDataSource
		{
			get => _myDataSource;
			set
			{
				_myDataSource = value;
				RaisePropertyChanged(() => MyDataSource);
			}
		}

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) =>
        {
            await Navigating(param);
        });

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) =>
        {
            await Navigated(param);
        });

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While IsClicked is set by a link that is still being handled, every further
                // navigation is cancelled, which blocks repeated taps.
                if (IsClicked) { param.Cancel = true; return; }
				IsBusy = true;

                var navigatedUrl = param.Url;
                // This is a case-sensitive substring test on the full address, so a query string
                // after the path still matches.
                if (navigatedUrl.Contains("/Pages/ManageDownloadData.aspx"))
				{
					IsClicked = true;
					IsLoaded = true;
                    param.Cancel = true;
					string dataURL = param.Url;
					// Hands the full link to the platform. The Cancel set above keeps the web view
					// on the current page.
					Device.OpenUri(new Uri(dataURL));
					IsClicked = false;
				}

				IsBusy = false;
			}
			catch (Exception ex)
			{
                await EventLogHelper.LogEvent("MyDataViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Clears the IsBusy set in Navigating once a page finishes loading.
                IsBusy = false;

	            IsLoaded = true;

            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyDataViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task NavigateToView()
        {
            await NavigationService.RemoveLastFromBackStackAsync();
            await NavigationService.NavigateToAsync<SwitchProfileViewModel>();
            await NavigationService.RemoveLastFromBackStackAsync();
        }

        public override async Task InitializeAsync(object navigationData)
        {
            MyDataSource = _myDataUrl;
            await base.InitializeAsync(navigationData);
        }
	}
}

/*
 * Sets up the home menu page once, at construction: the view model and the toolbar username; the
 * fade-in runs from the XAML Appearing trigger.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services.AppSettings;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Navigation;

namespace Jalvoria.Core.Views.Navigation
{
	public partial class HomeMenuView : BaseContentPage
	{

		IUserService _userService;
		
		IAppSettingService _appSettingService;
		public HomeMenuView()
		{
			InitializeComponent();

			// A binding context that is already set is kept; a new HomeMenuViewModel is created
			// only when none exists.
			if (BindingContext == null)
			{
				var viewModel = new HomeMenuViewModel();
				BindingContext = viewModel;

			}
			
			NavigationPage.SetBackButtonTitle(this, "");
			
			_userService = ViewModelLocator.Resolve<IUserService>();

			// This is read once in the constructor, so the toolbar item stays blank when no
			// sub-account is set, and a later change appears only on a new page instance.
			if(Settings.SubUsername != string.Empty)
			{
				ContributorSubAccountUsernameLabel.Text = Settings.SubUsername;
			}
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
		}

	}
}

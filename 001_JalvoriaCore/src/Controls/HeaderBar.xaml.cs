/*
 * Code-behind for the header strip, whose XAML binds to the bindable properties below through the
 * Root reference. The constructor picks the logo source from app settings. GetProfilePhoto fills
 * ProfilePhoto through the user service, which updates the avatar image through its binding. Both
 * tap handlers use a flag to ignore further taps while an earlier one is still running.
 */
using FFImageLoading.Forms;
using Jalvoria.Core.Helpers;
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.Models.Users;

using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
	public partial class HeaderBar : ContentView
	{
		/// <summary>
		/// Set while OnCloseButtonClicked runs, so taps that arrive during its awaited work are
		/// dropped.
		/// </summary>
		private bool _clicked;
		private bool _defaultShowProfilePhoto;
        /// <summary>
        /// Set while the profile modal navigation is awaited, so extra avatar taps during it do
        /// nothing.
        /// </summary>
        private bool _isClicked = false;
        public static BindableProperty UsernameProperty =
            BindableProperty.Create("Username", typeof(string), typeof(HeaderBar), "", BindingMode.TwoWay);

		/// <summary>
		/// One-way with an empty default; the avatar's Source binds to it and GetProfilePhoto
		/// assigns it.
		/// </summary>
		public static BindableProperty ProfilePhotoProperty =
			BindableProperty.Create("ProfilePhoto", typeof(string), typeof(HeaderBar), string.Empty, BindingMode.OneWay);
        
		public static BindableProperty ShowProfilePhotoProperty =
			BindableProperty.Create("ShowProfilePhoto", typeof(bool), typeof(HeaderBar), true, BindingMode.TwoWay);

		public static BindableProperty ShowBackProperty =
			BindableProperty.Create("ShowBack", typeof(bool), typeof(HeaderBar), false, BindingMode.TwoWay);

		public static BindableProperty LogoProperty =
			BindableProperty.Create("Logo", typeof(string), typeof(HeaderBar), string.Empty, BindingMode.TwoWay);

		/// <summary>
		/// Drives logoImage.IsVisible; Logo supplies that image's Source.
		/// </summary>
		public static BindableProperty ShowLogoProperty =
			BindableProperty.Create("ShowLogo", typeof(bool), typeof(HeaderBar), true, BindingMode.TwoWay);

		public HeaderBar()
		{
			InitializeComponent();

			if (!IsVisible) return;

            // The study's own logo URL is used only when the setting is on and the app is
            // StudyApp; every other case falls back to the bundled image file name.
            if (Settings.BasicAppInfoShowSettingLogo && GlobalSetting.Instance.AppIdentifier == AppIdentifiers.StudyApp)
                Logo = Settings.BasicAppInfoLogoUrl;
            else
                Logo = "green_black_logo.png";

			ShowProfilePhoto = false;

			if (ShowProfilePhoto)
			{
				_defaultShowProfilePhoto = true;

				// The fetch runs only when no photo was supplied, and it is posted to the main
				// thread so the later ProfilePhoto assignment happens on the UI thread.
				if (string.IsNullOrWhiteSpace(ProfilePhoto))
				{
					Device.BeginInvokeOnMainThread(async () => 
					{
						await GetProfilePhoto();
					});
				}
									
				var tgr = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				tgr.Tapped += Tgr_Tapped;
				avatar.GestureRecognizers.Add(tgr);				
			}
		}

		public string Username
		{
			get => (string)GetValue(UsernameProperty);
			set => SetValue(UsernameProperty, value);
		}

		public string ProfilePhoto
		{
			get => (string)GetValue(ProfilePhotoProperty);
			set => SetValue(ProfilePhotoProperty, value);
		}

		public bool ShowProfilePhoto
		{
			get => (bool)GetValue(ShowProfilePhotoProperty);
			set => SetValue(ShowProfilePhotoProperty, value);
		}

		public bool ShowBack
		{
			get => (bool)GetValue(ShowBackProperty);
			set => SetValue(ShowBackProperty, value);
		}

		public string Logo
		{
			get => (string)GetValue(LogoProperty);
			set => SetValue(LogoProperty, value);
		}

		public bool ShowLogo
		{
			get => (bool)GetValue(ShowLogoProperty);
			set => SetValue(ShowLogoProperty, value);
		}

		/// <summary>
		/// On a null result ProfilePhoto is left as it was; any exception is logged and not
		/// rethrown, so callers never see a failure.
		/// </summary>
		public async Task GetProfilePhoto()
        {
            var result = new ProfilePhoto();
            try
            {
                result = await ViewModelLocator.Resolve<IUserService>().GetProfilePhoto();
                if (result != null)
                {
                    ProfilePhoto = result.Url;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("HeaderBar - GetProfilePhoto", ex.ToString(), EventLogSeverity.Error);
            }
        }

		private async void Tgr_Tapped(object sender, EventArgs e)
        {
            if (_isClicked)
                return;

            _isClicked = true;
            await ViewModelLocator.Resolve<INavigationService>().NavigateToModalAsync<UserLoginProfileViewModel>();
            _isClicked = false;
        }

		private async void OnCloseButtonClicked(object sender, EventArgs args)
		{
			try
			{
				// Taps are ignored unless ShowBack is true, or while an earlier tap is still being
				// handled.
				if (_clicked || !ShowBack)
					return;

				_clicked = true;

				var navigationService = ViewModelLocator.Resolve<INavigationService>();

				if (navigationService.CurrentModalPageViewModel == BindingContext)
				{
					await navigationService.RemoveModalAsync();
				}
				else
				{
					await navigationService.RemoveCurrentFromBackStackAsync();
				}
			}
			catch (Exception ex)
			{
				await EventLogHelper.LogEvent("PageTitle - Back", ex.ToString(), EventLogSeverity.Error);
			}
			finally
			{
				// Runs on every path, including the early return, so the flag never stays set.
				_clicked = false;
			}
		}
	}
}

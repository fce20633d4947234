/*
 * Backs the modal "more" menu. Its sections come from UIDataDefinition.MoreMenu, and when
 * Settings.MoreMenuItemSubscriptionPlan is set the second section is replaced by a subscription
 * plan entry. AppVersion is composed once, in the constructor. InitializeAsync loads the menu,
 * Reload refreshes the profile photo and CloseViewCommand dismisses the modal. Service and
 * navigation failures are logged through EventLogHelper.
 */
namespace Jalvoria.Core.ViewModels.Navigation
{
    using Services.Users;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;
    using Resx;
    using Jalvoria.Core.ViewModels.Base;
    using Jalvoria.Core.Helpers.Ui;
    using Jalvoria.Core.Helpers;
    using Jalvoria.Core.Models.Users;
    using Xamarin.Essentials;
    using Helpers.Utility;

    public class MoreMenuViewModel : ViewModelBase
    {
        private IUserService _userService;
        private ObservableCollection<CustomMenu> _menu;
        private string _appVersion;
        private string _profilePhoto = string.Empty;

        public MoreMenuViewModel(IUserService userService)
        {
            // On iOS the static menu is shown at construction; other platforms have no Menu until
            // LoadMenu runs.
            if (Device.RuntimePlatform == "iOS")
            {
                Menu = new ObservableCollection<CustomMenu>(UIDataDefinition.MoreMenu);
            }
            _userService = userService;

            // The data source appears in the version text only outside Live, or on Live for the
            // sampleuser account, compared in lower case. The study id is added whenever it is
            // set. Example: a non-Live source with a study id gives the version label and number
            // followed by "(source, study id)"; on Live for any other user without a study id, the
            // text is just the label and number.
            if (GlobalSetting.DataSourceIdentifier != "Live" || (GlobalSetting.DataSourceIdentifier == "Live" && Settings.ParentUsername.ToLower() == "sampleuser"))
            {
                if (!string.IsNullOrWhiteSpace(Settings.StudyId))
                {
                    _appVersion = string.Format("{0} {1} ({2}, {3})", AppResources.StringVersion, VersionTracking.CurrentVersion, GlobalSetting.DataSourceIdentifier, Settings.StudyId);
                }
                else
                {
                    _appVersion = string.Format("{0} {1} ({2})", AppResources.StringVersion, VersionTracking.CurrentVersion, GlobalSetting.DataSourceIdentifier);
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(Settings.StudyId))
                {
                    _appVersion = string.Format("{0} {1} ({2})", AppResources.StringVersion, VersionTracking.CurrentVersion, Settings.StudyId);
                }
                else
                {
                    _appVersion = string.Format("{0} {1}", AppResources.StringVersion, VersionTracking.CurrentVersion);
                }
            }
        }

        public string ProfilePhoto
        {
            get { return _profilePhoto; }
            set
            {
                _profilePhoto = value;
                RaisePropertyChanged(() => ProfilePhoto);
            }
        }

        public string AppVersion
        {
            get { return _appVersion; }
            set
            {
                _appVersion = value;
                RaisePropertyChanged(() => AppVersion);
            }
        }

        public ObservableCollection<CustomMenu> Menu
        {
            get { return _menu; }
            set
            {
                _menu = value;
                RaisePropertyChanged(() => Menu);
            }
        }

        public ICommand CloseViewCommand => new Command(async item =>
        {
            await CloseView();
        });

        public override async Task InitializeAsync(object navigationData)
        {
            await LoadMenu();
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Passing a subscriptionStatus skips the service call; when it is null, the status is
        /// fetched for the current platform, Android or otherwise iOS.
        /// </summary>
        public async Task LoadMenu(UserSubscriptionStatus subscriptionStatus = null)
        {
            try
            {
                IsBusy = true;
                // A new collection is built on every call, so replacing section 1 leaves
                // UIDataDefinition.MoreMenu itself unchanged, and Menu is assigned once at the
                // end.
                var menu = new ObservableCollection<CustomMenu>(UIDataDefinition.MoreMenu);

                if (Settings.MoreMenuItemSubscriptionPlan)
                {
                    IsBusy = true;
                    List<CustomMenuItem> itemsSubscription = new List<CustomMenuItem>();
                    if (subscriptionStatus == null)
                    {
                        subscriptionStatus = await _userService.GetSubscriptionStatus(Device.RuntimePlatform == "Android" ? Models.Platform.Android : Models.Platform.Ios);
                    }
                    CustomMenuItem itemSubscription = new CustomMenuItem(subscriptionStatus.PlanName, AppSettingHelper.GetNavigationIcon(PrimaryNavigation.SubscriptionPlan), AppSettingHelper.GetNavigationPage(PrimaryNavigation.SubscriptionPlan), false, true, false, null, isEnabled: true);
                    if (subscriptionStatus.IsTrial)
                    {
                        // A trial with 1 or fewer days left, including 0, uses the singular label,
                        // and 2 or more uses the plural. Example: 3 remaining gives "3 " +
                        // StringDaysRemainingDescription.
                        if (subscriptionStatus.TrialDaysRemaining <= 1)
                        {
                            itemSubscription.Description = string.Format("{0} {1}", subscriptionStatus.TrialDaysRemaining, AppResources.StringDayRemainingDescription);
                        }
                        else
                        {
                            itemSubscription.Description = string.Format("{0} {1}", subscriptionStatus.TrialDaysRemaining, AppResources.StringDaysRemainingDescription);
                        }
                    }
                    else
                    {
                        itemSubscription.Description = subscriptionStatus.PlanDescription;
                    }
                    itemsSubscription.Add(itemSubscription);

                    // Section index 1 is swapped for a subscription section holding only this
                    // item. MoreMenu needs at least two sections; otherwise RemoveAt throws, the
                    // error is logged and Menu keeps its previous value.
                    menu.RemoveAt(1);
                    menu.Insert(1, new CustomMenu { Name = AppResources.NavigationStringSubscriptionPlan, Items = itemsSubscription });
                }

                Menu = menu;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MainMenuViewModel - GetSubscriptionPlan", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                // Runs on both success and failure, so the busy indicator is cleared after every
                // call.
                IsBusy = false;
            }
        }

        private async Task CloseView()
        {
            try
            {
                // IsClicked blocks repeated taps while the modal is being removed; the catch
                // resets it, so a failed close does not block later attempts.
                if (IsClicked)
                {
                    return;
                }

                IsClicked = true;
                await NavigationService.RemoveModalAsync();
                IsClicked = false;
            }
            catch (Exception ex)
            {
                IsClicked = false;
                await EventLogHelper.LogEvent("OptionsMenuViewModel - CloseView", ex.ToString(), Helpers.EventLogSeverity.Error);
            }
        }

        public override async Task Reload()
        {
            // Only the photo is refreshed before the base reload; the menu itself is not rebuilt
            // here.
            await GetProfilePhoto();
            await base.Reload();
        }

        public async Task GetProfilePhoto()
        {
            ProfilePhoto profilePhoto = new ProfilePhoto();
            try
            {
                // Resolves IUserService from ViewModelLocator for this call rather than using the
                // field set in the constructor. A null result leaves ProfilePhoto unchanged, as
                // does an exception, which is logged.
                profilePhoto = await ViewModelLocator.Resolve<IUserService>().GetProfilePhoto();
                if (profilePhoto != null)
                {
                    ProfilePhoto = profilePhoto.Url;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MoreMenuViewModel - GetProfilePhoto", ex.ToString(), EventLogSeverity.Error);
                return;
            }
        }
    }
}

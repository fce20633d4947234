/*
 * Builds the home screen's tile model: four grouped tiles in HomeMenuGroupedItemsList and two
 * single tiles, each carrying a target view-model type and an enabled flag derived from the
 * current profile's permissions in Settings. The constructor and every culture change rebuild the
 * tiles through LoadData. When navigated to with the string InitializeMenu or ResetReminders,
 * InitializeMenu first clears the sub-account and contributor settings and refreshes the shared UI
 * data and the side menu's MainMenuViewModel. It then rebuilds the tiles, so they reflect the
 * owner profile. The navigation commands set IsBusy around their NavigationService calls.
 */
namespace Jalvoria.Core.ViewModels.Navigation
{
    using Helpers;
    using Helpers.Ui;
    using Helpers.Utility;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;
    using Resx;
    using Jalvoria.Core.ViewModels.Base;
    using Jalvoria.Core.Views.Navigation;

    public class HomeMenuViewModel : ViewModelBase
    {
        /// <summary>
        /// These backing fields are public, so assigning them directly skips RaisePropertyChanged;
        /// use the properties for changes a bound view must see.
        /// </summary>
        public string _healthRecordBackgroundColor = "#00828F";
        public string _menuItemOpacity = "0.50";
        /// <summary>
        /// Starts true; NavigateUpdateHealthRecord navigates only while this is true.
        /// </summary>
        public bool _healthRecordEnabled = true;

        private List<HomeMenuItem> _homeMenuGroupedItemsList;
        private HomeMenuItem _homeMenuSingleItem1;
        private HomeMenuItem _homeMenuSingleItem2;
        /// <summary>
        /// Created once in the constructor, unlike the expression-bodied commands below, which
        /// build a new Command on each read.
        /// </summary>
        private readonly Command _itemCommand;

        public string HealthRecordBackgroundColor
        {
            get { return _healthRecordBackgroundColor; }
            set
            {
                _healthRecordBackgroundColor = value;
                RaisePropertyChanged(() => HealthRecordBackgroundColor);
            }
        }
        public bool HealthRecordEnabled
        {
            get { return _healthRecordEnabled; }
            set 
            { 
                _healthRecordEnabled = value;
                RaisePropertyChanged(() => HealthRecordEnabled);
            }
        }
        public string MenuItemOpacity
        {
            get { return _menuItemOpacity; }
            set
            {
                _menuItemOpacity = value;
                RaisePropertyChanged(() => MenuItemOpacity);
            }
        }
        public HomeMenuViewModel()
        {
            _homeMenuGroupedItemsList = new List<HomeMenuItem>();
            _itemCommand = new Command<HomeMenuItem>(ItemAction);
            // Tiles are built right away from whatever Settings hold at construction, so a view
            // bound before InitializeAsync already has content.
            LoadData();
        }

        private async void ItemAction(HomeMenuItem item)
        {

        }

        /// <summary>
        /// Each read creates a new Command. Its parameter goes to NavigateViewHealthRecord, which
        /// casts it to HomeMenuItem and opens the view model of the tile's first action.
        /// </summary>
        public ICommand NavigateToViewHealthRecord => new Command(async item =>
        {
            await NavigateViewHealthRecord(item);
        });

        /// <summary>
        /// Takes no parameter; the target is fixed and is gated by HealthRecordEnabled rather than
        /// by a tile.
        /// </summary>
        public ICommand NavigateToUpdateHealthRecord => new Command(async () =>
        {
            await NavigateUpdateHealthRecord();
        });

        public ICommand ItemCommand
        {
            get { return _itemCommand;}
        }
        public List<HomeMenuItem> HomeMenuGroupedItemsList
        {
            get { return _homeMenuGroupedItemsList; }
            set
            {
                _homeMenuGroupedItemsList = value;
                RaisePropertyChanged(() => HomeMenuGroupedItemsList);
            }
        }
        public HomeMenuItem HomeMenuSingleItem1
        {
            get { return _homeMenuSingleItem1; }
            set
            {
                _homeMenuSingleItem1 = value;
                RaisePropertyChanged(() => HomeMenuSingleItem1);
            }
        }
        public HomeMenuItem HomeMenuSingleItem2
        {
            get { return _homeMenuSingleItem2; }
            set
            {
                _homeMenuSingleItem2 = value;
                RaisePropertyChanged(() => HomeMenuSingleItem2);
            }
        }

        /// <summary>
        /// Rebuilding re-reads every AppResources title, so the tiles switch to the new culture's
        /// strings; the lock flags are recomputed as well.
        /// </summary>
        protected override void OnCultureChanged(System.Globalization.CultureInfo culture)
        {
            LoadData();
        }
        public override async Task InitializeAsync(object navigationData)
        {
            // Only these two exact strings are handled; any other string, a non-string or null
            // goes straight to the base initialization.
            if (navigationData is string)
            {
                if ((string)navigationData == "InitializeMenu")
                {
                    await InitializeMenu();
                }
                else if ((string)navigationData == "ResetReminders")
                {
                    // The menu is reset before the prompt, so the owner context is in place
                    // whether or not the user confirms.
                    await InitializeMenu();

                    // DisplayAlert returns true for the accept button (StringSetReminders) and
                    // false for cancel. Only acceptance resets the reminders, with IsBusy set for
                    // the duration.
                    if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.NavigationStringResetReminders, AppResources.StringResetRemindersConfirmationMsg, AppResources.StringSetReminders, AppResources.StringCancel))
                    {
                        IsBusy = true;
                        await LocalReminder.ResetAll();
                        IsBusy = false;
                    }
                }
            }

            await base.InitializeAsync(navigationData);
        }

        private async Task InitializeMenu()
        {
            // Clearing SubUsername and IsContributorProfile makes every lock condition in LoadData
            // false, so after this call all tiles are enabled. These writes must come before the
            // LoadData call at the end, which reads them.
            Settings.SubUsername = string.Empty;
            Settings.SubAccountPermissionAddSubAccount = false;
            Settings.IsContributorProfile = false;
            Settings.WebsiteAuthTokenExpiry = DateTimeUtility.MinDate;

            // Every contributor permission is cleared. They only matter while a contributor
            // sub-profile is active, because each lock in LoadData also needs a non-empty
            // SubUsername and IsContributorProfile true.
            Settings.ContributingPermissionMyHealth = false;
            Settings.ContributingPermissionHealthRecord = false;
            Settings.ContributingPermissionTrackers = false;
            Settings.ContributingPermissionCharts = false;
            Settings.ContributingPermissionProfile = false;
            Settings.ContributingPermissionInbox = false;
            Settings.ContributingPermissionCommunities = false;
            Settings.ContributingPermissionConditionInsights = false;

            UIDataDefinition.InitializeUIData();

            // The side menu is the Master page of the RootView. Its binding context is cast to
            // MainMenuViewModel so that its display name and photo are reloaded for the reset
            // profile, which requires MainPage to be a RootView whose Master carries that view
            // model.
            var rootView = Xamarin.Forms.Application.Current.MainPage as RootView;
            MainMenuViewModel vm = (MainMenuViewModel)rootView.Master.BindingContext;
            await vm.LoadDataAsync();
            await vm.GetProfilePhoto();
            
            // Rebuilt last, after the settings reset, so the locks are computed against the owner
            // profile.
            LoadData();
        }

        private void LoadData()
        {
            // Filled as a local list and assigned at the end, so the bound property changes once,
            // with a complete list.
            var homeMenuGroupedItemsList = new List<HomeMenuItem>();

            // A section locks only when all three conditions hold: its ContributingPermission flag
            // is false, a sub-user is selected, and that sub-user is a contributor profile.
            // Example: SubUsername set, IsContributorProfile true and
            // ContributingPermissionTrackers false give lockTrackers true, so the Trackers action
            // is disabled and drawn in lockedTextColor. With SubUsername empty, every lock is
            // false.
            bool lockHealthRecord = !Settings.ContributingPermissionHealthRecord && Settings.SubUsername != string.Empty && Settings.IsContributorProfile ? true : false;
            bool lockTrackers = !Settings.ContributingPermissionTrackers && Settings.SubUsername != string.Empty && Settings.IsContributorProfile ? true : false;
            bool lockMyHealth = !Settings.ContributingPermissionMyHealth && Settings.SubUsername != string.Empty && Settings.IsContributorProfile ? true : false;
            bool lockCharts = !Settings.ContributingPermissionCharts && Settings.SubUsername != string.Empty && Settings.IsContributorProfile ? true : false;
            bool lockConditions = !Settings.ContributingPermissionConditionInsights && Settings.SubUsername != string.Empty && Settings.IsContributorProfile ? true : false;
            bool lockCommunities = !Settings.ContributingPermissionCommunities && Settings.SubUsername != string.Empty && Settings.IsContributorProfile ? true : false;
            bool lockDevices = !Settings.ContributingPermissionTrackers && Settings.SubUsername != string.Empty && Settings.IsContributorProfile ? true : false;

            // Grey used for any disabled action in place of the tile's own colour.
            string lockedTextColor = "#828A97";

            // Grouped tiles in display order: health record, tracking, insights, care circle.
            // Within each action, the enabled flag and text colour follow the same lock, and the
            // ViewModel type is what navigation opens.
            homeMenuGroupedItemsList.Add(new HomeMenuItem() 
            {
                Title = AppResources.NavigationStringHealthRecord,
                BackgroundColor = "#0F7671",
                ItemTitle1 = AppResources.ButtonView,
                ItemIcon1 = "\uEA30",
                ItemEnabled1 = lockHealthRecord ? false : true,
                ItemTextColor1 = lockHealthRecord ? lockedTextColor : "#0F7671",
                ItemViewModel1 = typeof(Jalvoria.Core.ViewModels.HealthRecord.HealthRecordDetailViewModel),
                ItemTitle2 = AppResources.ButtonUpdate,
                ItemIcon2 = "\uEA17",
                ItemEnabled2 = lockHealthRecord ? false : true,
                ItemTextColor2 = lockHealthRecord ? lockedTextColor : "#0F7671",
                ItemViewModel2 = typeof(Jalvoria.Core.ViewModels.HealthRecord.ManageHealthRecordViewModel)
            });
            // This tile mixes permissions: the first action follows lockTrackers and the second
            // follows lockMyHealth.
            homeMenuGroupedItemsList.Add(new HomeMenuItem() 
            {
                Title = AppResources.StringTrackYourHealth,
                BackgroundColor = "#0288D1",
                ItemTitle1 = AppResources.NavigationStringTrackers,
                ItemIcon1 = "\uEA57",
                ItemEnabled1 = lockTrackers ? false : true,
                ItemTextColor1 = lockTrackers ? lockedTextColor : "#0288D1",
                ItemViewModel1 = typeof(Jalvoria.Core.ViewModels.Trackers.TrackerViewModel),
                ItemTitle2 = AppResources.NavigationStringTimeline,
                ItemIcon2 = "\uEA53",
                ItemEnabled2 = lockMyHealth ? false : true,
                ItemTextColor2 = lockMyHealth ? lockedTextColor : "#0288D1",
                ItemViewModel2 = typeof(Jalvoria.Core.ViewModels.Dashboard.MyHealthTimelineViewModel)
            });
            homeMenuGroupedItemsList.Add(new HomeMenuItem() 
            {
                Title = AppResources.NavigationStringInsights,
                BackgroundColor = "#368947",
                ItemTitle1 = AppResources.NavigationStringMyHealth,
                ItemIcon1 = "\uEA55",
                ItemEnabled1 = lockCharts ? false : true,
                ItemTextColor1 = lockCharts ? lockedTextColor : "#368947",
                ItemViewModel1 = typeof(Jalvoria.Core.ViewModels.Dashboard.DashboardViewModel),
                ItemTitle2 = AppResources.NavigationStringConditions,
                ItemIcon2 = "\uEB30",
                ItemEnabled2 = lockConditions ? false : true,
                ItemTextColor2 = lockConditions ? lockedTextColor : "#368947",
                ItemViewModel2 = typeof(Jalvoria.Core.ViewModels.Trends.InsightsMenuViewModel),
            });
            homeMenuGroupedItemsList.Add(new HomeMenuItem() 
            {
                Title = AppResources.NavigationStringCareCircle,
                BackgroundColor = "#1998AC",
                ItemTitle1 = AppResources.NavigationStringSharedWithMe,
                ItemIcon1 = "\uEBCA",
                ItemEnabled1 = lockCharts ? false : true,
                ItemTextColor1 = lockCharts ? lockedTextColor : "#1998AC",
                ItemViewModel1 = typeof(Jalvoria.Core.ViewModels.Viewer.SharedHealthRecordListViewModel),
                ItemTitle2 = AppResources.NavigationStringPeople,
                ItemIcon2 = "\uEBC9",
                ItemEnabled2 = lockConditions ? false : true,
                ItemTextColor2 = lockConditions ? lockedTextColor : "#1998AC",
                ItemViewModel2 = typeof (Jalvoria.Core.ViewModels.Profile.SwitchProfileViewModel)
            });

            // Single tiles are exposed as separate properties rather than in the grouped list, and
            // set IsSingle with only the first action slot filled.
            HomeMenuSingleItem1 = (new HomeMenuItem() 
            {
                Title = AppResources.StringSocial,
                BackgroundColor = "#536E7A",
                ItemTitle1 = AppResources.NavigationStringCommunities,
                ItemIcon1 = "\uEA50",
                ItemEnabled1 = lockCommunities ? false : true,
                ItemTextColor1 = lockCommunities ? lockedTextColor : "#536E7A",
                ItemViewModel1 = typeof(Jalvoria.Core.ViewModels.SocialNetworking.CommunitiesHomeViewModel),
                IsSingle = true
            });
            HomeMenuSingleItem2 = (new HomeMenuItem() 
            {
                Title = AppResources.StringConnect,
                BackgroundColor = "#536E7A",
                ItemTitle1 = AppResources.NavigationStringAppsAndDevices,
                ItemIcon1 = "\uEAEB",
                ItemEnabled1 = lockDevices ? false : true,
                ItemTextColor1 = lockDevices ? lockedTextColor : "#536E7A",
                ItemViewModel1 = typeof(Jalvoria.Core.ViewModels.Devices.DeviceViewModel),
                IsSingle = true
            });
            
            // List<T> raises no change events of its own, so the view is notified only when the
            // whole list is replaced through this setter.
            HomeMenuGroupedItemsList = homeMenuGroupedItemsList;
        }

        private async Task NavigateViewHealthRecord(object item)
        {
            // The command parameter must be a HomeMenuItem: any other type throws
            // InvalidCastException, and null throws on the next member access.
            var i = (HomeMenuItem)item;
            IsBusy = true;
            // Opens whatever view-model type the tile's first action names, so one command serves
            // any tile.
            await NavigationService.NavigateToAsyncByType(i.ItemViewModel1);
            IsBusy = false;
        }
        private async Task NavigateUpdateHealthRecord()
        {
            IsBusy = true;
            // IsBusy is set either way; when HealthRecordEnabled is false, the call only toggles
            // it and does not navigate.
            if (HealthRecordEnabled)
            {
                await NavigationService.NavigateToAsync<ViewModels.HealthRecord.ManageHealthRecordViewModel>();
            }
            IsBusy = false;
        }
    }
}

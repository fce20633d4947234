/*
 * Builds the home screen's coloured tiles and greys out the ones a contributor has no permission
 * for. LoadData reads the permission flags from Settings and rebuilds the tiles from scratch: the
 * health record tile is exposed on its own, and the other tiles go into a list in display order.
 * It runs at construction and again when the culture changes. When the view model is initialised
 * with the InitializeMenu string, it first resets the sub-account and contributor settings and
 * refreshes the side menu, so the rebuilt tiles all come out enabled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.Navigation
{
    public class TORMETOHomeMenuViewModel : ViewModelBase
    {
		#region Members
        List<HomeMenuItem> _homeMenuItemsList;
        HomeMenuItem _healthRecordMenuItem;
        #endregion

        #region Ctor & Init
        public TORMETOHomeMenuViewModel()
        {
            LoadData();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Replaced by a new list on every LoadData call and filled in display order: trackers,
        /// appointments, about us, sources of support, condition insights.
        /// </summary>
        public List<HomeMenuItem> HomeMenuItemsList
        {
            get { return _homeMenuItemsList; }
            set
            {
                _homeMenuItemsList = value;
                RaisePropertyChanged(() => HomeMenuItemsList);
            }
        }

        /// <summary>
        /// The health record tile is kept out of the list because it carries two actions, view and
        /// update, each with its own target view model.
        /// </summary>
        public HomeMenuItem HealthRecordMenuItem
        {
            get { return _healthRecordMenuItem; }
            set
            {
                _healthRecordMenuItem = value;
                RaisePropertyChanged(() => HealthRecordMenuItem);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Rebuilding here re-reads every tile title from the resource strings in the new culture.
        /// </summary>
        protected override void OnCultureChanged(CultureInfo culture)
        {
            LoadData();
        }

        public async override Task InitializeAsync(object navigationData)
        {
            // Only the exact string InitializeMenu triggers the reset; any other navigation data
            // goes straight to the base initialisation. Because SubUsername is emptied and
            // IsContributorProfile is cleared, every disabled condition in LoadData becomes false,
            // so all tiles are enabled whatever the permission flags say.
            if (navigationData is string && (string)navigationData == "InitializeMenu")
            {
                //Menu loaded
                Settings.SubUsername = string.Empty;
                Settings.SubAccountPermissionAddSubAccount = false;
                Settings.IsContributorProfile = false;
                Settings.WebsiteAuthTokenExpiry = DateTimeUtility.MinDate;
                Settings.ContributingPermissionMyHealth = false;
                Settings.ContributingPermissionHealthRecord = false;
                Settings.ContributingPermissionTrackers = false;
                Settings.ContributingPermissionCharts = false;
                Settings.ContributingPermissionProfile = false;
                Settings.ContributingPermissionInbox = false;
                Settings.ContributingPermissionCommunities = false;
                Settings.ContributingPermissionConditionInsights = false;
                UIDataDefinition.InitializeUIData();

                // The side menu's view model is reached through the root page's Master binding
                // context. Its data and profile photo are awaited first, and the tiles are rebuilt
                // last so they read the settings that were just reset.
                Views.Navigation.RootView rootView = Xamarin.Forms.Application.Current.MainPage as Views.Navigation.RootView;
                var mainMenuVM = (MainMenuViewModel)rootView.Master.BindingContext;
                await mainMenuVM.LoadDataAsync();
                await mainMenuVM.GetProfilePhoto();
                LoadData();
            }

            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// The appointments tile follows the health record permission rather than a permission of
        /// its own. About us and sources of support are always enabled, and every disabled action
        /// gets ItemEnabled false and the grey text colour.
        /// </summary>
        void LoadData()
        {
            HomeMenuItemsList = new List<HomeMenuItem>();

            // A section is disabled only when all three conditions hold: its permission is false,
            // a sub-username is set and the profile is a contributor profile. For example, with
            // SubUsername empty the result is false, so the tile stays enabled even if every
            // permission is false.
            var bDisabledHR = !Settings.ContributingPermissionHealthRecord && Settings.SubUsername != string.Empty && Settings.IsContributorProfile;
            var bDisabledTrack = !Settings.ContributingPermissionTrackers && Settings.SubUsername != string.Empty && Settings.IsContributorProfile;
            var bDisabledCondition = !Settings.ContributingPermissionConditionInsights && Settings.SubUsername != string.Empty && Settings.IsContributorProfile;

            //grey out disabled section text
            string menuTextColorGrey = "#828A97";
            string menuTextColorWhite = "#FFFFFF";

            //Health Record
            HealthRecordMenuItem = new HomeMenuItem()
            {
                Title = Resx.AppResources.NavigationStringHealthRecord,
                BackgroundColor = "#AC2B81",
                ItemTitle1 = Resx.AppResources.ButtonView,
                ItemIcon1 = "\uEA30",
                ItemEnabled1 = !bDisabledHR,
                ItemTextColor1 = bDisabledHR ? menuTextColorGrey : menuTextColorWhite,
                ItemViewModel1 = typeof(HealthRecord.HealthRecordDetailViewModel),

                ItemTitle2 = Resx.AppResources.ButtonUpdate,
                ItemIcon2 = "\uEA17",
                ItemEnabled2 = !bDisabledHR,
                ItemTextColor2 = bDisabledHR ? menuTextColorGrey : menuTextColorWhite,
                ItemViewModel2 = typeof(HealthRecord.ManageHealthRecordViewModel)
            };

            //Enter results
            HomeMenuItemsList.Add(new HomeMenuItem
            {
                BackgroundColor = "#45AEB1",
                ItemTitle1 = Resx.AppResources.NavigationStringTrackers,
                ItemIcon1 = "\uEA57",
                ItemEnabled1 = !bDisabledTrack,
                ItemTextColor1 = bDisabledTrack ? menuTextColorGrey : menuTextColorWhite,
                ItemViewModel1 = typeof(Trackers.TrackerViewModel),
            });

            //Appointments
            HomeMenuItemsList.Add(new HomeMenuItem
            {
                BackgroundColor = "#EAAA00",
                ItemTitle1 = Resx.AppResources.NavigationStringAppointments,
                ItemIcon1 = "\uEA21",
                ItemEnabled1 = !bDisabledHR,
                ItemTextColor1 = bDisabledHR ? menuTextColorGrey : menuTextColorWhite,
                ItemViewModel1 = typeof(HealthRecord.AppointmentsListViewModel),
            });

            //TORMETO menu 
            //Gridview 1
            HomeMenuItemsList.Add(new HomeMenuItem
            {
                BackgroundColor = "#772583",
                ItemTitle1 = Resx.AppResources.TORMETONavigationAboutUs,
                ItemIcon1 = "\uEBA1",
                ItemEnabled1 = true,
                ItemTextColor1 = menuTextColorWhite,
                ItemViewModel1 = typeof(Tormeto.AboutUsMenuViewModel),
            });

            //Gridview 2
            HomeMenuItemsList.Add(new HomeMenuItem
            {
                BackgroundColor = "#169fce",
                ItemTitle1 = Resx.AppResources.TORMETONavigationSourcesOfSupport,
                ItemIcon1 = "\uEA77",
                ItemEnabled1 = true,
                ItemTextColor1 = menuTextColorWhite,
                ItemViewModel1 = typeof(Tormeto.SourceOfSupportViewModel),
            });

            //Insights
            HomeMenuItemsList.Add(new HomeMenuItem
            {
                BackgroundColor = "#78BE20",
                ItemTitle1 = Resx.AppResources.TORMETONavigationConditionsInsights,
                ItemIcon1 = "\uEB30",
                ItemEnabled1 = !bDisabledCondition,
                ItemTextColor1 = bDisabledCondition ? menuTextColorGrey : menuTextColorWhite,
                ItemViewModel1 = typeof(Trends.InsightsMenuViewModel),
            });
        }
        #endregion
    }
}

/*
 * Central static source of menu data and app-variant colours. InitializeUIData picks the TORMETO
 * or Jalvoria menu builder by app identifier, takes its main-menu categories, and flattens them
 * into one list of items and one list of named groups. Initialize runs this once and again
 * whenever the culture changes, so localised names are rebuilt. The other menus (more, about-us,
 * health records, trends) are built on each call, and each builder call also replaces the shared
 * _menu field. CustomMenu binds a tap command that opens a link, a page or a modal, or resets
 * reminders after confirmation.
 */
using System;
using System.Collections.Generic;
using Jalvoria.Core.Helpers.Menu;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.About;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers
{
    /// <summary>
    /// A named list of menu items; InitializeUIData and _InitializeProfileMenu set the name to the
    /// category name in upper case.
    /// </summary>
    public class UIDataGroup : List<UIDataItem>
    {
        public UIDataGroup(string name) : base()
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class UIDataDefinition
    {
        public static string[] _deviceColors = { "#EFEFEF", "#FFFFFF" };

        private static CultureChangeNotifier _notifier;
        private static List<UIDataCategory> _uIDataCategoryList;

        private static List<UIDataItem> _allUIData;
        private static List<UIDataGroup> _uIDataGroupedByCategory;
        private static List<UIDataGroup> _profileGroupedByCategory;
        private static List<CustomMenu> _moreMenu;
        private static AppMenu _menu;

        public static string[] ColorsPalette
        {
            get
            {
                // A new array is created on every read. Both palettes repeat one run of shades
                // three times: 9 purple shades give 27 entries and 10 blue shades give 30.
                var colorsPalette = new string[] { };

                if (GlobalSetting.Instance.AppIdentifier == AppIdentifiers.TORMETOPartnerApp)
                {
                    // Shades of Purple
                    colorsPalette = new string[] { "#872a8f", "#942e9c", "#a032a9", "#ad35b7", "#b939c4", "#bf45c9", "#c352cd", "#c85fd0", "#cc6dd4", "#872a8f", "#942e9c", "#a032a9", "#ad35b7", "#b939c4", "#bf45c9", "#c352cd", "#c85fd0", "#cc6dd4", "#872a8f", "#942e9c", "#a032a9", "#ad35b7", "#b939c4", "#bf45c9", "#c352cd", "#c85fd0", "#cc6dd4" };
                }
                else
                {
                    // HB: Shades of Blue
                    colorsPalette = new string[] { "#275d79", "#2c6785", "#307092", "#347a9f", "#3884ac", "#3c8eb9", "#4497c2", "#519ec6", "#5ea5ca", "#6aacce", "#275d79", "#2c6785", "#307092", "#347a9f", "#3884ac", "#3c8eb9", "#4497c2", "#519ec6", "#5ea5ca", "#6aacce", "#275d79", "#2c6785", "#307092", "#347a9f", "#3884ac", "#3c8eb9", "#4497c2", "#519ec6", "#5ea5ca", "#6aacce" };
                }

                return colorsPalette;
            }
        }

        public static string MainMenuColour
        {
            get { return "#D3D3D3"; }
        }

        public static string AccentColour
        {
            get
            {
                if (GlobalSetting.Instance.AppIdentifier == AppIdentifiers.TORMETOPartnerApp)
                {
                    // Dark purple
                    return "#7B2682";
                }
                else
                {
                    // Jalvoria Primary Blue
                    return "#1f495f";
                }
            }
        }

        public static void Initialize()
        {
            _notifier = new CultureChangeNotifier();
            // Each call creates a new notifier and adds a handler to it; the handler rebuilds all
            // three cached lists through InitializeUIData.
            _notifier.CultureChanged += 
                (object sender, CultureChangeEventArgs args) =>
                {
                    // Update the UI Data based on the new culture
                    InitializeUIData();
                };

            InitializeUIData();
        }

        public static List<CustomMenu> MoreMenu
        {
            get
            {
                // Rebuilt on every read, always with the JalvoriaMenu builder whatever the app
                // identifier, so callers get a new list each time.
                InitializeMoreMenuData();

                return _moreMenu;
            }
        }

        public static List<UIDataCategory> UIDataCategoryList
        {
            get
            {
                // These three getters share one lazy build: any of them finding its field null
                // runs InitializeUIData, which fills all three together.
                if (_uIDataCategoryList == null)
                {
                    InitializeUIData();
                }

                return _uIDataCategoryList;
            }
        }

        public static List<UIDataItem> AllUIData
        {
            get
            {
                if (_allUIData == null)
                {
                    InitializeUIData();
                }

                return _allUIData;
            }
        }

        public static List<UIDataGroup> UIDataGroupedByCategory
        {
            get
            {
                if (_uIDataGroupedByCategory == null)
                {
                    InitializeUIData();
                }

                return _uIDataGroupedByCategory;
            }
        }

        public static List<UIDataGroup> ProfileGroupedByCategory
        {
            get
            {
                if (_profileGroupedByCategory == null)
                {
                    _InitializeProfileMenu();
                }

                return _profileGroupedByCategory;
            }
        }

        /// <summary>
        /// Needs _uIDataCategoryList to be filled first, through Initialize or one of the lazy
        /// getters above; while it is null, the foreach throws NullReferenceException. It groups
        /// the same categories as InitializeUIData and also replaces _allUIData with a new list
        /// holding the same items.
        /// </summary>
        public static void _InitializeProfileMenu()
        {
            _allUIData = new List<UIDataItem>();
            _profileGroupedByCategory = new List<UIDataGroup>();

            foreach (var category in _uIDataCategoryList)
            {
                var group = new UIDataGroup(category.Name.ToUpper());
                foreach (var uIData in category.UIDataList)
                {
                    _allUIData.Add(uIData);
                    group.Add(uIData);
                }
                _profileGroupedByCategory.Add(group);
            }
        }

        public static List<UIDataCategory> CreateAboutUsMenu()
        {
            var menu = new List<UIDataCategory>();

            // Only the TORMETO variant has about-us entries; every other app gets an empty list.
            if (GlobalSetting.Instance.AppIdentifier == AppIdentifiers.TORMETOPartnerApp)
            {
                _menu = new TORMETOMenu();
                menu = _menu.CreateAboutUsMenu();
            }

            return menu;
        }

        public static List<UIDataCategory> CreateHealthRecordMenu(HealthRecordCount counts)
        {
            var menu = new List<UIDataCategory>();

            if (GlobalSetting.Instance.AppIdentifier == AppIdentifiers.TORMETOPartnerApp)
            {
                _menu = new TORMETOMenu();
                menu = _menu.CreateHealthRecordMenu(counts);

            }
            else
            {
                _menu = new JalvoriaMenu();
                menu = _menu.CreateHealthRecordMenu(counts);
            }

            return menu;
        }

        public static List<UIDataCategory> CreateTrendsMenu()
        {
            var menu = new List<UIDataCategory>();

            // Both variants use the base AppMenu builder for trends.
            _menu = new AppMenu();
            menu = _menu.CreateTrendsMenu();
            return menu;
        }

        #region Private methods
        public static void InitializeUIData()
        {
            if (GlobalSetting.Instance.AppIdentifier == AppIdentifiers.TORMETOPartnerApp)
            {
                _menu = new TORMETOMenu();
                _uIDataCategoryList = _menu.CreateMainMenu();
            }
            else
            {
                _menu = new JalvoriaMenu();
                _uIDataCategoryList = _menu.CreateMainMenu();
            }

            _allUIData = new List<UIDataItem>();
            _uIDataGroupedByCategory = new List<UIDataGroup>();

            // Each category becomes one group, and its items go both into that group and into the
            // flat list, in category order. For example, category A with two items and category B
            // with one item give groups A and B and a flat list of three items.
            foreach (var category in _uIDataCategoryList)
            {
                var group = new UIDataGroup(category.Name.ToUpper());
                foreach (var uIData in category.UIDataList)
                {
                    _allUIData.Add(uIData);
                    group.Add(uIData);
                }
                _uIDataGroupedByCategory.Add(group);
            }
        }

        public static void InitializeMoreMenuData()
        {
            _menu = new JalvoriaMenu();
            _moreMenu = _menu.CreateMoreMenu();
        }
        #endregion
    }
}

namespace Jalvoria.Core.Helpers.Ui
{
    /// <summary>
    /// A menu section with a name and items, whose ViewCommand opens the target of a tapped item.
    /// The parameterless constructor also resolves the navigation service into a static field
    /// shared by all instances; the two-argument constructor leaves that field untouched.
    /// </summary>
    public class CustomMenu
    {
        private string _name = string.Empty;
        private List<CustomMenuItem> _items;
        private bool _isClicked;
        private static INavigationService _navigationService;

        public CustomMenu()
        {
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        public CustomMenu(string name, List<CustomMenuItem> items)
        {
            _name = name;
            _items = items;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<CustomMenuItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public System.Windows.Input.ICommand ViewCommand
        {
            get
            {
                // A new Command is created on each read of the property, and every one of them
                // calls NavigateToView on this instance.
                return new Command<CustomMenuItem>(async (item) =>
                {
                    await NavigateToView(item);
                });
            }
        }

        private async System.Threading.Tasks.Task NavigateToView(CustomMenuItem item)
        {
            try
            {
                // _isClicked blocks a second tap on this menu while a navigation or reset is still
                // running. It is cleared after the try block, so an exception also releases it.
                if (_isClicked)
                {
                    return;
                }
                _isClicked = true;

                if (item != null)
                {
                    var navigationService = ViewModelLocator.Resolve<INavigationService>();

                    if (!item.IsResetReminders)
                    {
                        // A non-null Parameter other than Consts.Logout is cast to string and
                        // opened as a link in CustomLinksViewModel. A Parameter that is not a
                        // string makes the cast throw, and the catch below logs it.
                        if (item.Parameter !=null && item.Parameter.ToString() != Consts.Logout)
                        {
                            var url = (string)item.Parameter;
                            await navigationService.NavigateToAsync<CustomLinksViewModel>(url);
                        }
                        else if (AppSettingHelper.GetNavigationPageState(item.PageType) == PrimaryNavigationOpenState.NonModal)
                        {
                            // Non-modal pages get the item's parameter and IsLanding flag; the
                            // modal path passes only the page type.
                            await navigationService.NavigateToAsyncByType(item.PageType, item.Parameter, item.IsLanding);
                        }
                        else
                        {
                            await navigationService.NavigateToModalByType(item.PageType);
                        }
                    }
                    else
                    {
                        if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.NavigationStringResetReminders, AppResources.StringResetRemindersConfirmationMsg, AppResources.StringSetReminders, AppResources.StringCancel))
                        {
                            // The reset runs on the thread pool, and ConfigureAwait(false) lets
                            // the rest of the method, including clearing _isClicked, continue off
                            // the UI thread.
                            await System.Threading.Tasks.Task.Run(async () => { await LocalReminder.ResetAll(); }).ConfigureAwait(false);
                        }
                    }
                    
                }

            }
            catch (Exception exception)
            {
                // Failures are logged under this fixed source label and do not reach the command
                // caller.
                await EventLogHelper.LogEvent("CustomMenu - NavigateToView", exception.ToString(), EventLogSeverity.Error);
            }

            _isClicked = false;
        }
    }
}

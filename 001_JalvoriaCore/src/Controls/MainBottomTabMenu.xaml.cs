/*
 * A bottom tab bar with four slots configured from Settings: a private binding-context object
 * works out each slot's title, icon, enabled flag and visibility when it is built, and its
 * commands drive navigation. Tapping a tab runs one shared Navigating method. It writes the tab's
 * position into GlobalSetting.FooterMenuSelectedIndex, resolves the navigation service, and opens
 * one of three things: a custom URL page, a configured page type (pushed or modal), or a fixed
 * default view model for that slot. A newly built menu reads that global index back, so it
 * highlights the tab chosen last. Its background colour depends on whether a sub-account username
 * is stored. A single flag makes taps that arrive during a navigation return without doing
 * anything.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.About;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Controls
{
    /// <summary>
    /// Bottom tab menu.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainBottomTabMenu : ContentView
    {
        /// <summary>
        /// The footer menu selected index property.
        /// </summary>
        public static BindableProperty FooterMenuSelectedIndexProperty = BindableProperty.Create(
            nameof(FooterMenuSelectedIndex),
            typeof(int),
            typeof(MainBottomTabMenu),
            default(int),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Copies the new value straight into the tab control, so binding
                // FooterMenuSelectedIndex to 2 selects the third tab; Xamarin.Forms runs this
                // callback only when the value changes, so assigning the current value again does
                // nothing.
                var picker = (MainBottomTabMenu)bindable;
                picker.TabMenuControl.SelectedIndex = (int)newValue;
            });

        /// <summary>
        /// The selected index property.
        /// </summary>
        public static BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex),
            typeof(int),
            typeof(MainBottomTabMenu),
            default(int),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
            });

        /// <summary>
        /// Initializes a new instance of the <see cref="MainBottomTabMenu" /> class.
        /// </summary>
        public MainBottomTabMenu()
        {
            // Must run before anything else here, because TabMenuControl and the footer option
            // elements referenced below are created by the XAML load and are null until then.
            InitializeComponent();

            // The property defaults of TabNavigation are computed from Settings by its field
            // initializers at this moment, so a Settings change made later is not shown until a
            // new menu is constructed.
            BindingContext = new TabNavigation();

            // Restores the tab last recorded by Navigating; for example, after the third tab is
            // tapped the global value is 2, and the next menu instance starts with that tab
            // selected.
            TabMenuControl.SelectedIndex = GlobalSetting.FooterMenuSelectedIndex;

            // A non-blank sub-account username switches both the control and its tab strip to a
            // colour from application resources; that key must exist and hold a Color, otherwise
            // the lookup or the cast throws during construction.
            if (!string.IsNullOrWhiteSpace(Settings.SubUsername))
            {
                TabMenuControl.BackgroundColor = (Color)Application.Current.Resources["MainMenuSubAccountBackgroundColor"];
                TabMenuControl.TabStripBackgroundColor = (Color)Application.Current.Resources["MainMenuSubAccountBackgroundColor"];
            }
            else
            {
                TabMenuControl.BackgroundColor = Color.White;
                TabMenuControl.TabStripBackgroundColor = Color.White;
            }

            // Enabled state is checked only once, here, after the binding context is set, so an
            // option that becomes disabled later keeps its normal text colour.
            if (!FooterTabMenuThirdOtion.IsEnabled)
                FooterTabMenuThirdOtion.TextColor = Color.Gray;
            
            if (!FooterTabMenuSecondOption.IsEnabled)
                FooterTabMenuSecondOption.TextColor = Color.Gray;
        }
        
        /// <summary>
        /// Gets or sets the footer menu selected index.
        /// </summary>
        /// <value>The footer menu selected index.</value>
        public int FooterMenuSelectedIndex
        {
            // Distinct from GlobalSetting.FooterMenuSelectedIndex, which Navigating writes;
            // setting this property only moves the tab control's selection through the callback
            // above.
            get => (int)GetValue(FooterMenuSelectedIndexProperty);
            set => SetValue(FooterMenuSelectedIndexProperty, value);
        }

        /// <summary>
        /// Gets or sets the selected index.
        /// </summary>
        /// <value>The selected index.</value>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }
        
        async void OnMoreTapped(object sender, System.EventArgs e)
        {
            // Only waits 200 ms and then returns; no state is read or changed.
            await Task.Delay(200);
        }

        /// <summary>
        /// Tab navigation.
        /// </summary>
        class TabNavigation : ExtendedBindableObject
        {
            /// <summary>
            /// These BindableProperty objects are instance fields, so every TabNavigation creates
            /// its own and evaluates the Settings-based defaults at construction; this value is the
            /// enabled result for the second configured option, cast to PrimaryNavigation.
            /// </summary>
            public BindableProperty FooterMenuSecondOptionDisabledProperty = BindableProperty.Create(
                nameof(FooterMenuSecondOptionDisabled),
                typeof(bool),
                typeof(MainBottomTabMenu),
                AppSettingHelper.GetNavigationPageEnabled((PrimaryNavigation)Settings.FooterMenuSecondOption),
                defaultBindingMode: BindingMode.TwoWay);

            public BindableProperty FooterMenuThirdOptionDisabledProperty = BindableProperty.Create(
                nameof(FooterMenuThirdOptionDisabled),
                typeof(bool),
                typeof(MainBottomTabMenu),
                AppSettingHelper.GetNavigationPageEnabled((PrimaryNavigation)Settings.FooterMenuThirdOption),
                defaultBindingMode: BindingMode.TwoWay);

            /// <summary>
            /// Visibility for the second slot comes from the same configured navigation value,
            /// passed through GetNavigationOptionVisiblity.
            /// </summary>
            public BindableProperty FooterMenuSecondOptionVisibleProperty = BindableProperty.Create(
                nameof(FooterMenuSecondOptionVisible),
                typeof(bool),
                typeof(MainBottomTabMenu),
                AppSettingHelper.GetNavigationOptionVisiblity((PrimaryNavigation)Settings.FooterMenuSecondOption),
                defaultBindingMode: BindingMode.TwoWay);

            public BindableProperty FooterMenuThirdOptionVisibleProperty = BindableProperty.Create(
                nameof(FooterMenuThirdOptionVisible),
                typeof(bool),
                typeof(MainBottomTabMenu),
                AppSettingHelper.GetNavigationOptionVisiblity((PrimaryNavigation)Settings.FooterMenuThirdOption),
                defaultBindingMode: BindingMode.TwoWay);

            /// <summary>
            /// A stored title wins whenever it is not exactly string.Empty, so a null stored title
            /// is also taken as is; only an empty one falls back to the title derived from the
            /// configured navigation value.
            /// </summary>
            public BindableProperty FooterMenuSecondOptionTitleProperty = BindableProperty.Create(
                nameof(FooterMenuSecondOptionTitle),
                typeof(string),
                typeof(MainBottomTabMenu),
                Settings.FooterMenuSecondOptionTitle != string.Empty ? Settings.FooterMenuSecondOptionTitle
                : AppSettingHelper.GetNavigationTitle((PrimaryNavigation)Settings.FooterMenuSecondOption),
                defaultBindingMode: BindingMode.TwoWay);

            public BindableProperty FooterMenuThirdOptionTitleProperty = BindableProperty.Create(
                nameof(FooterMenuThirdOptionTitle),
                typeof(string),
                typeof(MainBottomTabMenu),
                Settings.FooterMenuThirdOptionTitle != string.Empty ? Settings.FooterMenuThirdOptionTitle
                : AppSettingHelper.GetNavigationTitle((PrimaryNavigation)Settings.FooterMenuThirdOption),
                defaultBindingMode: BindingMode.TwoWay);

            public BindableProperty FooterMenuForthOptionTitleProperty = BindableProperty.Create(
                nameof(FooterMenuForthOptionTitle),
                typeof(string),
                typeof(MainBottomTabMenu),
                Settings.FooterMenuForthOptionTitle != string.Empty ? Settings.FooterMenuForthOptionTitle
                : AppSettingHelper.GetNavigationTitle((PrimaryNavigation)Settings.FooterMenuForthOption),
                defaultBindingMode: BindingMode.TwoWay);

            /// <summary>
            /// A stored icon name is converted through JalvoriaIconsFontStatic.GetIcon; when it is
            /// empty, the icon derived from the configured navigation value is used instead.
            /// </summary>
            public BindableProperty FooterMenuSecondOptionIconProperty = BindableProperty.Create(
                nameof(FooterMenuSecondOptionIcon),
                typeof(string),
                typeof(MainBottomTabMenu),
                Settings.FooterMenuSecondOptionIcon != string.Empty
                ? JalvoriaIconsFontStatic.GetIcon(Settings.FooterMenuSecondOptionIcon)
                : AppSettingHelper.GetNavigationIcon((PrimaryNavigation)Settings.FooterMenuSecondOption),
                defaultBindingMode: BindingMode.TwoWay);

            public BindableProperty FooterMenuThirdOptionIconProperty = BindableProperty.Create(
                nameof(FooterMenuThirdOptionIcon),
                typeof(string),
                typeof(MainBottomTabMenu),
                Settings.FooterMenuThirdOptionIcon != string.Empty
                ? JalvoriaIconsFontStatic.GetIcon(Settings.FooterMenuThirdOptionIcon)
                : AppSettingHelper.GetNavigationIcon((PrimaryNavigation)Settings.FooterMenuThirdOption),
                defaultBindingMode: BindingMode.TwoWay);

            public BindableProperty FooterMenuForthOptionIconProperty = BindableProperty.Create(
                nameof(FooterMenuForthOptionIcon),
                typeof(string),
                typeof(MainBottomTabMenu),
                Settings.FooterMenuForthOptionIcon != string.Empty
                ? JalvoriaIconsFontStatic.GetIcon(Settings.FooterMenuForthOptionIcon)
                : AppSettingHelper.GetNavigationIcon((PrimaryNavigation)Settings.FooterMenuForthOption),
                defaultBindingMode: BindingMode.TwoWay);

            /// <summary>
            /// Re-entrancy guard shared by all four commands: while one navigation is being
            /// awaited, taps on any tab return at once; Navigating resets it on completion and on
            /// failure.
            /// </summary>
            private bool isClicked = false;

            public TabNavigation() : base(false)
            {
            }

            public bool FooterMenuSecondOptionDisabled
            {
                get => (bool)GetValue(FooterMenuSecondOptionDisabledProperty);
                set => SetValue(FooterMenuSecondOptionDisabledProperty, value);
            }
            public bool FooterMenuThirdOptionDisabled
            {
                get => (bool)GetValue(FooterMenuThirdOptionDisabledProperty);
                set => SetValue(FooterMenuThirdOptionDisabledProperty, value);
            }
            public bool FooterMenuSecondOptionVisible
            {
                get => (bool)GetValue(FooterMenuSecondOptionVisibleProperty);
                set => SetValue(FooterMenuSecondOptionVisibleProperty, value);
            }
            public bool FooterMenuThirdOptionVisible
            {
                get => (bool)GetValue(FooterMenuThirdOptionVisibleProperty);
                set => SetValue(FooterMenuThirdOptionVisibleProperty, value);
            }
            public string FooterMenuSecondOptionTitle
            {
                get => (string)GetValue(FooterMenuSecondOptionTitleProperty);
                set => SetValue(FooterMenuSecondOptionTitleProperty, value);
            }
            public string FooterMenuThirdOptionTitle
            {
                get => (string)GetValue(FooterMenuThirdOptionTitleProperty);
                set => SetValue(FooterMenuThirdOptionTitleProperty, value);
            }
            public string FooterMenuForthOptionTitle
            {
                get => (string)GetValue(FooterMenuForthOptionTitleProperty);
                set => SetValue(FooterMenuForthOptionTitleProperty, value);
            }
            public string FooterMenuSecondOptionIcon
            {
                get => (string)GetValue(FooterMenuSecondOptionIconProperty);
                set => SetValue(FooterMenuSecondOptionIconProperty, value);
            }
            public string FooterMenuThirdOptionIcon
            {
                get => (string)GetValue(FooterMenuThirdOptionIconProperty);
                set => SetValue(FooterMenuThirdOptionIconProperty, value);
            }
            public string FooterMenuForthOptionIcon
            {
                get => (string)GetValue(FooterMenuForthOptionIconProperty);
                set => SetValue(FooterMenuForthOptionIconProperty, value);
            }

            /// <summary>
            /// Expression-bodied, so every read of the property creates a new Command; the key
            /// string passed in is what selects a branch in Navigating.
            /// </summary>
            public ICommand NavigateToHomeCommand
                => new Command(async () => await Navigating("FooterMenuHomePage"));

            public ICommand NavigateToHealthRecordCommand
                => new Command(async () => await Navigating("FooterMenuSecondOption"));

            public ICommand NavigateToTrackersCommand
                => new Command(async () => await Navigating("FooterMenuThirdOption"));

            public ICommand NavigateToMoreCommand
                => new Command(async () => await Navigating("FooterMenuForthOption"));

            /// <summary>
            /// Navigating function to the specified page.
            /// </summary>
            /// <returns>The task.</returns>
            /// <param name="page">Page.</param>
            private async Task Navigating(string page)
            {
                // The flag is checked and set before the first await, so a second tap handled on
                // the UI thread while this call is suspended sees true and returns without
                // navigating.
                try
                {
                    if (isClicked)
                        return;
                    isClicked = true;

                    // Each tab branch overwrites this value; the "devices" key and any unknown key
                    // leave it at 0, so the home tab is recorded for them.
                    GlobalSetting.FooterMenuSelectedIndex = 0;

                    Type pageType = null;
                    string url = string.Empty;

                    // Resolved on every call rather than cached, so the current registration in
                    // ViewModelLocator is used.
                    var navigationService = ViewModelLocator.Resolve<INavigationService>();
                    
                    // Each tab follows the same order of priority: a non-empty custom URL, then a
                    // non-zero configured page value, then the default view model for that slot.
                    if (page == "FooterMenuHomePage")
                    {
                        GlobalSetting.FooterMenuSelectedIndex = 0;
                        if (!string.IsNullOrEmpty(Settings.FooterMenuHomeCustomPageUrl))
                        {
                            url = Settings.FooterMenuHomeCustomPageUrl;
                            // URLs containing "/mv/" get a footer parameter set to true through
                            // GenericHelper.AddUrlParameter before being handed to
                            // CustomLinksViewModel; other URLs pass through unchanged.
                            if (url.Contains("/mv/"))
                                url = GenericHelper.AddUrlParameter(url, "footer", "true");
                            await navigationService.NavigateToAsync<CustomLinksViewModel>(url, true);
                        }
                        else if (Settings.FooterMenuHomePage != 0)
                        {
                            // Only the home slot checks whether its configured page is enabled;
                            // when it is not, a no-data placeholder is shown instead of the page.
                            if (!AppSettingHelper.GetNavigationPageEnabled((PrimaryNavigation)Settings.FooterMenuHomePage))
                            {
                                // The placeholder takes its text from resource strings and carries
                                // OptionsMenuViewModel as its page type; NoDataViewModel receives
                                // the whole item as its navigation parameter.
                                NoRecordDataItem noRecord = new NoRecordDataItem();
                                noRecord.PageTitle = AppResources.NavigationStringMyHealth;
                                noRecord.Heading = AppResources.NavigationStringCalories;
                                noRecord.Icon = "\uebc7";
                                noRecord.PageType = typeof(OptionsMenuViewModel);
                                noRecord.Description1 = AppResources.NoDataViewStringCaloriesPanelDescription1;
                                noRecord.Description2 = string.Empty;
                                noRecord.HealthPanelId = "87CF7853-B0AA-49C1-A78D-7B2C521C3F41";
                                noRecord.IsAddButton = false;
                                noRecord.ButtonCaption = AppResources.ButtonUpdateCaloriesTracker;
                                noRecord.PageType = typeof(OptionsMenuViewModel);

                                await navigationService.NavigateToAsync<NoDataViewModel>(noRecord);
                            }
                            else
                            {
                                // A null page type means the configured value maps to no page,
                                // which falls back to the today feed; otherwise
                                // GetNavigationPageState decides whether the page opens modally or
                                // is pushed.
                                pageType = AppSettingHelper.GetNavigationPage((PrimaryNavigation)Settings.FooterMenuHomePage);
                                if (pageType != null)
                                {
                                    if (AppSettingHelper.GetNavigationPageState(pageType) == PrimaryNavigationOpenState.Modal)
                                    {
                                        await navigationService.NavigateToModalByType(pageType, true);
                                    }
                                    else
                                    {
                                        await navigationService.NavigateToAsyncByType(pageType, true);
                                    }
                                }
                                else
                                {
                                    await navigationService.NavigateToAsync<TodayFeedViewModel>(true);
                                }
                            }

                        }
                        else await navigationService.NavigateToAsync<TodayFeedViewModel>(true);
                    }
                    else if (page == "FooterMenuSecondOption")
                    {
                        // Same pattern as home but without the enabled check; both a missing page
                        // type and a zero setting fall back to ManageHealthRecordViewModel.
                        GlobalSetting.FooterMenuSelectedIndex = 1;
                        if (!string.IsNullOrEmpty(Settings.FooterMenuSecondCustomOptionPageUrl))
                        {
                            url = Settings.FooterMenuSecondCustomOptionPageUrl;
                            if (url.Contains("/mv/"))
                                url = GenericHelper.AddUrlParameter(url, "footer", "true");
                            await navigationService.NavigateToAsync<CustomLinksViewModel>(url, true);
                        }
                        else if (Settings.FooterMenuSecondOption != 0)
                        {
                            pageType = AppSettingHelper.GetNavigationPage((PrimaryNavigation)Settings.FooterMenuSecondOption);
                            if (pageType != null)
                            {
                                if (AppSettingHelper.GetNavigationPageState(pageType) == PrimaryNavigationOpenState.Modal)
                                {
                                    await navigationService.NavigateToModalByType(pageType, true);
                                }
                                else
                                {
                                    await navigationService.NavigateToAsyncByType(pageType, true);
                                }
                            }
                            else
                            {
                                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>(true);
                            }
                        }
                        else await navigationService.NavigateToAsync<ManageHealthRecordViewModel>(true);
                    }
                    else if (page == "FooterMenuThirdOption")
                    {
                        // Third slot: fallback is TrackerViewModel, reached either when no setting
                        // is configured or when the page type resolves to null.
                        GlobalSetting.FooterMenuSelectedIndex = 2;
                        if (!string.IsNullOrEmpty(Settings.FooterMenuThirdCustomOptionPageUrl))
                        {
                            url = Settings.FooterMenuThirdCustomOptionPageUrl;
                            if (url.Contains("/mv/"))
                                url = GenericHelper.AddUrlParameter(url, "footer", "true");
                            await navigationService.NavigateToAsync<CustomLinksViewModel>(url, true);
                        }
                        else if (Settings.FooterMenuThirdOption != 0)
                        {
                            pageType = AppSettingHelper.GetNavigationPage((PrimaryNavigation)Settings.FooterMenuThirdOption);
                            if (pageType != null)
                            {
                                if (AppSettingHelper.GetNavigationPageState(pageType) == PrimaryNavigationOpenState.Modal)
                                {
                                    await navigationService.NavigateToModalByType(pageType, true);
                                }
                                else
                                {
                                    await navigationService.NavigateToAsyncByType(pageType, true);
                                }
                            }
                            else
                            {
                                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                            }
                        }
                        else await navigationService.NavigateToAsync<TrackerViewModel>(true);
                    }
                    else if (page == "FooterMenuForthOption")
                    {
                        // Fourth slot: unlike the other fallbacks, OptionsMenuViewModel is opened
                        // modally instead of being pushed.
                        GlobalSetting.FooterMenuSelectedIndex = 3;
                        if (!string.IsNullOrEmpty(Settings.FooterMenuForthCustomOptionPageUrl))
                        {
                            url = Settings.FooterMenuForthCustomOptionPageUrl;
                            if (url.Contains("/mv/"))
                                url = GenericHelper.AddUrlParameter(url, "footer", "true");
                            await navigationService.NavigateToAsync<CustomLinksViewModel>(url, true);
                        }
                        else if (Settings.FooterMenuForthOption != 0)
                        {
                            pageType = AppSettingHelper.GetNavigationPage((PrimaryNavigation)Settings.FooterMenuForthOption);
                            if (pageType != null)
                            {
                                if (AppSettingHelper.GetNavigationPageState(pageType) == PrimaryNavigationOpenState.Modal)
                                {
                                    await navigationService.NavigateToModalByType(pageType, true);
                                }
                                else
                                {
                                    await navigationService.NavigateToAsyncByType(pageType, true);
                                }
                            }
                            else await navigationService.NavigateToModalAsync<OptionsMenuViewModel>(true);
                        }
                        else await navigationService.NavigateToModalAsync<OptionsMenuViewModel>(true);
                    }
                    else if (page == "devices")
                    {
                        // The selected index stays at the 0 assigned above for this key.
                        await navigationService.NavigateToAsync<ViewModels.Devices.DeviceViewModel>(true);
                    }

                    // Reset only after the awaited navigation finishes, so the guard covers the
                    // whole transition and not just the tap.
                    isClicked = false;
                }
                catch (Exception ex)
                {
                    // Clearing the flag here stops one failed navigation from blocking every tab;
                    // the exception is logged and not rethrown, and the global index keeps the
                    // value the branch already wrote.
                    isClicked = false;
                    await EventLogHelper.LogEvent("MainBottomTabMenu - Navigating", ex.ToString(), EventLogSeverity.Error);
                }
            }
        }
    }
}

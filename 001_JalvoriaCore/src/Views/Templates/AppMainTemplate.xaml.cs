/*
 * Wraps a page's content in a shared layout with a body slot, bottom tabs, an activity indicator,
 * a shadow view and a web view. The constructor reads Settings once: after a user switch it sets
 * auth cookies on the web view and loads a blank page, and a sub-account gets a different shadow
 * colour. The bindable properties hold page state. ShowFooterNavigation must be set before Body,
 * because only the Body setter checks it.
 */
using Jalvoria.Core.Helpers;
using System;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    [ContentProperty("Child")]
    public partial class AppMainTemplate : ContentView
    {
        public static BindableProperty ShowFooterNavigationProperty
            = BindableProperty.Create(
                nameof(ShowFooterNavigation),
                typeof(bool),
                typeof(AppMainTemplate), true, BindingMode.OneWay);

        public static BindableProperty IsBusyProperty
            = BindableProperty.Create(
                nameof(IsBusy),
                typeof(bool),
                typeof(AppMainTemplate), false, BindingMode.OneWay);

        public static BindableProperty IsSuccessProperty
            = BindableProperty.Create(
                nameof(IsSuccess),
                typeof(bool),
                typeof(AppMainTemplate), false, BindingMode.OneWay);

        /// <summary>
        /// The default is read from application resources when the static fields initialize, so
        /// Application.Current must exist and hold this key before the type is first used.
        /// </summary>
        public static BindableProperty BgColorProperty
            = BindableProperty.Create(
                nameof(BgColor),
                typeof(Color),
                typeof(AppMainTemplate), (Color)Application.Current.Resources["PageBackgroundStartBackgroundColor"], BindingMode.OneWay);

        public event EventHandler OnCookiesSet;

        public AppMainTemplate()
        {
            InitializeComponent();
            if (Settings.IsUserSwitched)
            {
                CustomWebView.SetAuthCookies();
                CustomWebView.Source = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx";
                // The flag is cleared only after the web view finishes navigating, so a template
                // built before then repeats the cookie setup.
                CustomWebView.NavigatedCommand = new Command(arg =>
                {
                    Settings.IsUserSwitched = false;
                });
            }
            if (!String.IsNullOrWhiteSpace(Settings.SubUsername))
            {
                cvShadow.BackgroundColor = (Color)Application.Current.Resources["MainMenuSubAccountBackgroundColor"];
            }

            // On newer Android versions the grid gets 10 units of top padding; otherwise it has
            // none.
            if (PlatformInfo.IsAndroidApi35Plus())
                AppMainTemplateGrid.Padding = new Thickness(0, 10, 0, 0);
            else
                AppMainTemplateGrid.Padding = new Thickness(0);
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        /// <summary>
        /// This passes straight through to the indicator and is not a bindable property, so it
        /// cannot be the target of a binding.
        /// </summary>
        public double LoaderOpacity
        {
            get { return customActivityIndicator.LoaderOpacity; }
            set { customActivityIndicator.LoaderOpacity = value; }
        }

        public bool ShowFooterNavigation
        {
            get { return ((bool)(GetValue(ShowFooterNavigationProperty))); }
            set { SetValue(ShowFooterNavigationProperty, value); }
        }

        public bool IsSuccess
        {
            get { return (bool)GetValue(IsSuccessProperty); }
            set { SetValue(IsSuccessProperty, value); }
        }

        public int TabSelectedIndex
        {
            get { return BottomTabs.SelectedIndex; }
            set { BottomTabs.SelectedIndex = value; }
        }

        public Color BgColor
        {
            get { return (Color)GetValue(BgColorProperty); }
            set { SetValue(BgColorProperty, value); }
        }

        public View Body
        {
            get { return BodyContent.Content; }
            set
            {
                BodyContent.Content = value;
                // A false value collapses row 1 to zero height. Setting ShowFooterNavigation to
                // true later does not restore the row.
                if (!ShowFooterNavigation)
                {
                    AppMainTemplateGrid.RowDefinitions[1].Height = 0;
                }
            }
        }
    }
}

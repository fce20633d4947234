/*
 * A base page that, each time it appears, sets the status bar colour from the page background,
 * awaits an app-settings refresh and then an expiry check, and only then logs a view through its
 * analytics helper. The view name defaults to the runtime type name. It also provides focus and
 * unfocus handlers that swap a control's Style for styles from the application resources.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Renderers;
using System;
using Xamarin.Forms;

namespace Jalvoria.Core
{
    public class BaseContentPage : ContentPage
    {

        /// <summary>
        /// Created in the constructor and replaceable through GAHelper; OnAppearing dereferences
        /// it, so it must not be set to null.
        /// </summary>
        private GoogleAnalyticsHelper _googleAnalyticsHelper;

        public GoogleAnalyticsHelper GAHelper
        {
            get { return _googleAnalyticsHelper; }
            set { _googleAnalyticsHelper = value; }
        }

        public BaseContentPage()
        {
            GAHelper = new GoogleAnalyticsHelper();
        }

        /// <summary>
        /// Because this is async void, base.OnAppearing returns before the awaits finish, and the
        /// caller cannot observe exceptions from the awaited calls.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            //Toggle coloured theme of ios status bar
            ThemeHelper.CheckStatusBarColour(BackgroundColor);


            await AppSettingHelper.AutoUpdateAppSettings();

            await AppSettingHelper.CheckAppExpiry();

            // The default applies only when SendView equals string.Empty; for example, a subclass
            // named LoginPage with SendView "" logs as "LoginPage".
            if (GAHelper.SendView == string.Empty)
            {
                GAHelper.SendView = GetType().Name;
            }

            GAHelper.LogData();
        }

        /// <summary>
        /// The sender is cast directly and the style is read by key, so wire this only to an Entry,
        /// and define the key in the application resources.
        /// </summary>
        public void Entry_Focused(Object sender, EventArgs e)
        {
            ((Entry)sender).Style = (Style)Application.Current.Resources["EntryFocusStyle"];
        }

        public void Entry_Unfocused(Object sender, EventArgs e)
        {
            ((Entry)sender).Style = (Style)Application.Current.Resources["EntryUnFocusStyle"];
        }

        public void Picker_Focused(Object sender, EventArgs e)
        {
            ((Picker)sender).Style = (Style)Application.Current.Resources["PickerFocusStyle"];
        }

        public void Picker_Unfocused(Object sender, EventArgs e)
        {
            ((Picker)sender).Style = (Style)Application.Current.Resources["PickerUnFocusStyle"];
        }

        /// <summary>
        /// Date pickers reuse the general picker focus styles rather than having their own keys.
        /// </summary>
        public void CustomDatePicker_Focused(Object sender, EventArgs e)
        {
            ((CustomDatePicker)sender).Style = (Style)Application.Current.Resources["PickerFocusStyle"];
        }

        public void CustomDatePicker_Unfocused(Object sender, EventArgs e)
        {
            ((CustomDatePicker)sender).Style = (Style)Application.Current.Resources["PickerUnFocusStyle"];
        }

        public void DatePicker_Focused(Object sender, EventArgs e)
        {
            ((DatePicker)sender).Style = (Style)Application.Current.Resources["PickerFocusStyle"];
        }

        public void DatePicker_Unfocused(Object sender, EventArgs e)
        {
            ((DatePicker)sender).Style = (Style)Application.Current.Resources["PickerUnFocusStyle"];
        }
    }
}

/*
 * A page header that shows a title, an optional subtitle and icon, and a back or close button.
 * Each bindable property uses its property-changed callback to copy the new value into a named
 * child element from the XAML layout, so bindings drive the visuals directly. Tapping the button
 * resolves the navigation service and pops either a modal page or the current page, depending on
 * Modal. Repeat taps are ignored while that navigation is awaited, and failures are logged rather
 * than rethrown.
 */
using System;
using Jalvoria.Core.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    public partial class PageTitle : ContentView
    {
        /// <summary>
        /// Set while a close navigation is in flight so that a second tap does nothing; it is
        /// cleared in the finally block of OnCloseButtonClicked.
        /// </summary>
        private bool _clicked = false;

        public static BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(PageTitle), "", BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
        {
            var control = (PageTitle)bindable;

            control.TitleText.Text = (string)newValue;
            // A null title leaves IsVisible as it was, so only a non-null empty string hides the
            // label.
            if (control.TitleText.Text != null)
                control.TitleText.IsVisible = control.TitleText.Text.Length > 0;
        });

        public static BindableProperty SubTitleProperty = BindableProperty.Create("SubTitle", typeof(string), typeof(PageTitle), "", BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
        {
            var control = (PageTitle)bindable;

            control.SubTitleText.Text = (string)newValue;
            if (control.SubTitleText.Text != null)
                control.SubTitleText.IsVisible = control.SubTitleText.Text.Length > 0;
        });

        public static BindableProperty ModalProperty = BindableProperty.Create("Modal", typeof(bool), typeof(PageTitle), false, BindingMode.TwoWay);

        public static BindableProperty ShowBackProperty = BindableProperty.Create("ShowBack", typeof(bool), typeof(PageTitle), false, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
        {
            var control = (PageTitle)bindable;

            // Hiding makes the text transparent, so the button keeps its space in the layout and
            // still receives taps; OnCloseButtonClicked ignores those taps through its ShowBack
            // check.
            control.CloseButton.TextColor = !(bool)newValue ? Color.Transparent : (Color)Application.Current.Resources["BaseTextColor"];
        });

        public static BindableProperty IconSourceProperty = BindableProperty.Create("IconSource", typeof(ImageSource), typeof(PageTitle), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
        {
            var control = (PageTitle)bindable;

            control.Icon.Source = (ImageSource)newValue;
            // Setting a source shows the icon, but setting it back to null does not hide it again.
            if (control.Icon.Source != null)
                control.Icon.IsVisible = true;
        });

        public static BindableProperty TitlePaddingProperty = BindableProperty.Create("TitlePadding", typeof(Thickness), typeof(PageTitle), new Thickness(20, 20, 20, 25), BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
        {
            var control = (PageTitle)bindable;

            control.MainContainer.Padding = (Thickness)newValue;
        });

        public static BindableProperty ShortBottomProperty = BindableProperty.Create("ShortBottom", typeof(bool), typeof(PageTitle), false, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
        {
            var control = (PageTitle)bindable;

            // This writes the same Padding as TitlePadding, so whichever property changed last
            // wins. Turning ShortBottom off restores the default bottom of 25, not a custom
            // TitlePadding.
            control.MainContainer.Padding = (bool)newValue
                ? new Thickness(20, 20, 20, 15) 
                : new Thickness(20, 20, 20, 25);
        });

        public PageTitle()
        {
            InitializeComponent();

        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string SubTitle
        {
            get => (string)GetValue(SubTitleProperty);
            set => SetValue(SubTitleProperty, value);
        }

        public bool Modal 
        {
            get => (bool)GetValue(ModalProperty);
            set => SetValue(ModalProperty, value);
        }

        public bool ShowBack
        {
            get => (bool)GetValue(ShowBackProperty);
            set => SetValue(ShowBackProperty, value);
        }

        public ImageSource IconSource
        {
            get => (ImageSource)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        public Thickness TitlePadding
        {
            get => (Thickness)GetValue(TitlePaddingProperty);
            set => SetValue(TitlePaddingProperty, value);
        }

        public bool ShortBottom
        {
            get => (bool)GetValue(ShortBottomProperty);
            set => SetValue(ShortBottomProperty, value);
        }

        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            try
            {
                // Returning before the flag is set means an ignored tap never clears a flag held
                // by a navigation that is still running.
                if (_clicked || !ShowBack) return;

                _clicked = true;

                // The service is resolved on each tap rather than held by the control.
                var navigationService = ViewModels.Base.ViewModelLocator.Resolve<Services.INavigationService>();

                if (Modal)
                {
                    await navigationService.RemoveModalAsync();
                }
                else
                {
                    await navigationService.RemoveCurrentFromBackStackAsync();
                }
            }
            catch (Exception e)
            {
                // The handler is async void, so an exception that escaped here would not return to
                // any caller; logging the full exception text keeps it visible instead.
                await EventLogHelper.LogEvent("PageTitle - Back", e.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                // Runs after success, an early return or a logged failure, so the button always
                // responds again afterwards.
                _clicked = false;
            }
        }
    }
}

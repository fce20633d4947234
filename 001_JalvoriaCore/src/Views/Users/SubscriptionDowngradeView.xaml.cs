/*
 * Code-behind for a multi-step page that runs the view model's next, back and cancel commands and
 * animates the page after each step. The constructor takes the view model from the binding context
 * set in XAML and listens to its property changes, which hide the subscribe button and restyle the
 * navigation buttons. Next runs its command first, then picks an animation from the view model's
 * ShowAlert and Finished flags.
 */
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.ViewModels.Users;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    public partial class SubscriptionDowngradeView : BaseContentPage
    {
        SubscriptionDowngradeViewModel _viewModel;

        public SubscriptionDowngradeView()
        {
            InitializeComponent();
            BindableLayout.SetItemTemplate(content, new DataTemplate(LoadDataTemplate));
            // The cast gives null unless the XAML has set BindingContext to a
            // SubscriptionDowngradeViewModel, and the subscription on the next line needs it to be
            // set.
            this._viewModel = BindingContext as SubscriptionDowngradeViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void OnCloseButtonClicked(object sender, EventArgs args)
        {
            _viewModel.CancelCommand.Execute(null);
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // On Android the subscribe button is hidden on any property change; elsewhere only
            // when EndTrial becomes false, and nothing here shows it again.
            if (Device.RuntimePlatform == "Android" || (e.PropertyName == "EndTrial" && _viewModel.EndTrial == false))
            {
                SubscribeNowButton.IsVisible = false;
            }
            if (e.PropertyName == "EndTrial" && _viewModel.EndTrial == true)
            {
                // When EndTrial becomes true, both navigation buttons take the primary style, a
                // width of 100 and inverse text, looked up by key in the application resources.
                ButtonBack.Style = (Style)Application.Current.Resources["PrimaryLargeActionButtonStyle"];
                ButtonNext.Style = (Style)Application.Current.Resources["PrimaryLargeActionButtonStyle"];
                ButtonBack.WidthRequest = 100;
                ButtonNext.WidthRequest = 100;
                ButtonBack.TextColor = (Color)Application.Current.Resources["InverseTextColor"];
                ButtonNext.TextColor = (Color)Application.Current.Resources["InverseTextColor"];
            }
        }

        void View_Toggled(Object sender, ToggledEventArgs e)
        {

        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped view's binding context must be a UserDataRecord; its Enabled flag is
            // flipped on each tap.
            var model = (sender as View).BindingContext as UserDataRecord;
            model.Enabled = !model.Enabled;
        }

        async void OnNext_Clicked(object sender, EventArgs e)
        {
            _viewModel.NextCommand.Execute(null);
            // NextCommand runs synchronously first, so these flags reflect its result; an alert
            // fades in over 500 ms and replaces the step animation.
            if (_viewModel.ShowAlert)
            {
                alert.Opacity = 0;
                await alert.FadeTo(1, 500, Easing.Linear);
                return;
            }
            if (!_viewModel.Finished)
            {
                // Header and content start 300 units to the right and transparent, then slide back
                // over 400 ms while fading in over 250 ms.
                header.Opacity = 0.0;
                header.TranslationX = 300;
                content.Opacity = 0.0;
                content.TranslationX = 300;

                await Task.WhenAll(
                    header.TranslateTo(0, 0, 400, Easing.SinInOut),
                    header.FadeTo(1.0, 250, Easing.Linear),
                    content.TranslateTo(0, 0, 400, Easing.SinInOut),
                    content.FadeTo(1.0, 250, Easing.Linear));
            }
            else
            {
                // On the final step the content is not animated; bgTick instead grows from zero to
                // full scale over 500 ms.
                header.Opacity = 0.0;
                header.TranslationX = 300;
                bgTick.Opacity = 0.0;
                bgTick.Scale = 0.0;

                await Task.WhenAll(
                    header.TranslateTo(0, 0, 400, Easing.SinInOut),
                    header.FadeTo(1.0, 250, Easing.Linear),
                    bgTick.ScaleTo(1.0, 500, Easing.Linear),
                    bgTick.FadeTo(1.0, 250, Easing.Linear)
                    );
            }
        }

        async void OnBack_Clicked(object sender, EventArgs e)
        {
            // Offsets are set before BackCommand runs, so the previous step appears already
            // hidden, then slides in from the left.
            header.Opacity = 0.0;
            header.TranslationX = -300;
            content.Opacity = 0.0;
            content.TranslationX = -300;

            _viewModel.BackCommand.Execute(null);

            await Task.WhenAll(
                header.TranslateTo(0, 0, 400, Easing.CubicInOut),
                header.FadeTo(1.0, 250, Easing.Linear),
                content.TranslateTo(0, 0, 400, Easing.CubicInOut),
                content.FadeTo(1.0, 250, Easing.Linear));
        }
    }
}

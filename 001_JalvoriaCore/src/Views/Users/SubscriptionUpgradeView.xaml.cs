/*
 * Code-behind for a page with its navigation bar hidden, whose close button hands off to the view
 * model's cancel command.
 */
using Jalvoria.Core.ViewModels.Users;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionUpgradeView : BaseContentPage
    {
        private SubscriptionUpgradeViewModel _viewModel;

        public SubscriptionUpgradeView()
        {
            InitializeComponent ();
            // This must run after InitializeComponent, which is where the XAML sets the
            // BindingContext; if the context is another type, "as" yields null.
            _viewModel = BindingContext as SubscriptionUpgradeViewModel;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void OnCloseButtonClicked(object sender, System.EventArgs args)
        {
            _viewModel.CancelCommand.Execute(null);
        }
    }
}

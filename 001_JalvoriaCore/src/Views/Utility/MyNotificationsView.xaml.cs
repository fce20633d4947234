/*
 * Drives a notifications page that reads its view model from the binding context set in XAML and
 * starts with the template buttons hidden. Tapping a notification type group flips its Active
 * flag, and the page shows or hides the buttons whenever the view model's NoDataFound changes.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Notification;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using System.ComponentModel;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Utility
{
    public partial class MyNotificationsView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;
        private MyNotificationsViewModel _viewModel;

        public MyNotificationsView()
        {
            InitializeComponent();

            // InitializeComponent has to run first because the binding context is set from XAML;
            // any other context type makes this null.
            _viewModel = BindingContext as MyNotificationsViewModel;

            NavigationService = ViewModelLocator.Resolve<INavigationService>();
            // An empty title leaves only the arrow on the back button of pages pushed over this
            // one.
            NavigationPage.SetBackButtonTitle(this, "");

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            // template settings
            PageTemplate.ShowButtons = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void OnTapGestureRecognizerTapped(object sender, System.EventArgs args)
        {
            // Taps on elements whose context is not a group item do nothing.
            var type = ((VisualElement)sender).BindingContext as NotificationTypeGroupItem;
            if (type != null)
            {
                type.Active = !type.Active;
            }
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The bottom padding and button visibility always change together: 60 with buttons, 15
            // without.
            if (e.PropertyName == "NoDataFound")
            {
                if (!_viewModel.NoDataFound)
                {
                    mainScrollView.Padding = new Thickness(0, 0, 0, 60);
                    PageTemplate.ShowButtons = true;
                }
                else
                {
                    mainScrollView.Padding = new Thickness(0, 0, 0, 15);
                    PageTemplate.ShowButtons = false;
                }
            }
        }
    }
}

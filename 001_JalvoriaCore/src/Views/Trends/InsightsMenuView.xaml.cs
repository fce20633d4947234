/*
 * Code-behind for a Xamarin.Forms insights menu page: taps on category entries are forwarded to
 * the view model's navigation command.
 */
using Jalvoria.Core.ViewModels.Trends;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trends
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsightsMenuView : BaseContentPage
    {
        InsightsMenuViewModel _viewModel;

        public InsightsMenuView()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which sets the XAML BindingContext; the cast yields
            // null if it is not an InsightsMenuViewModel.
            _viewModel = BindingContext as InsightsMenuViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        void ListView_ItemTapped(Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Non-empty taps clear the list selection so the row does not stay selected.
            if (e.Item == null)
            {
                return;
            }
            ((ListView)sender).SelectedItem = null;
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped element's binding context is the category.
            var item = (sender as BindableObject).BindingContext  as Models.Generic.UIDataCategory;
            _viewModel.NavigateToConditionDetailViewCommand.Execute(item);
        }
    }
}

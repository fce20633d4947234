/*
 * Code-behind for a procedures list page: it takes its view model from the binding context, hides
 * the navigation bar, and passes a tapped row's item to the view model for navigation.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.HealthRecord;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProceduresListView :  BaseContentPage
    {
        private ProceduresListViewModel _viewModel;
        public ProceduresListView()
		{
			InitializeComponent();

            // Read after InitializeComponent so any XAML-set context exists; the as cast yields
            // null for another type.
            _viewModel = BindingContext as ProceduresListViewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        async void OnTapGestureRecognizerTapped(object sender, System.EventArgs args)
        {
            // The tapped element's binding context is its row item; any other type arrives as
            // null.
            var item = ((VisualElement)sender).BindingContext as CustomDataType1;
            await _viewModel.NavigateProcedureEditView(item);
        }
    }
}

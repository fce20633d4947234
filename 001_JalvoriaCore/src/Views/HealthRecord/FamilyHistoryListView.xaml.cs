/*
 * Code-behind for a page without a navigation bar that sends each tapped element's binding
 * context, cast to CustomDataType1, to the view model's NavigateFamilyHistoryEditView.
 */
using System;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.HealthRecord;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FamilyHistoryListView : BaseContentPage
    {
        private FamilyHistoryListViewModel _viewModel;

        public FamilyHistoryListView()
        {
            InitializeComponent();

            // Read after InitializeComponent so a binding context set by the XAML is seen; a
            // context of another type leaves the field null.
            _viewModel = BindingContext as FamilyHistoryListViewModel;

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
        }

        private async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // A binding context that is not CustomDataType1 becomes null, which is still passed
            // on.
            var item = (sender as VisualElement).BindingContext as CustomDataType1;
            await _viewModel.NavigateFamilyHistoryEditView(item);
        }
    }
}

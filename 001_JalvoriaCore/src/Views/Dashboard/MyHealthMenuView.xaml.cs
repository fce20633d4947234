/*
 * Code-behind for a dashboard page that caches its view model from the binding context at
 * construction, then passes each tapped element's data item to that view model's
 * ProcessLabTestSelection.
 */
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Plugin.LatestVersion;
using System;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Dashboard
{
    public partial class MyHealthMenuView : BaseContentPage
    {
        IMyHealthService _myHealthService;
        MyHealthMenuViewModel _viewModel;

        public MyHealthMenuView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // Read after InitializeComponent so a context set in markup is present; any other
            // context type leaves _viewModel null.
            _viewModel= this.BindingContext as MyHealthMenuViewModel;
            _myHealthService= ViewModelLocator.Resolve<IMyHealthService>();
        }

        private async void OnTapGestureRecognizerTapped(object sender, System.EventArgs args)
        {
            // The sender's binding context is the tapped item; if it is not a UiDataItem, null is
            // passed on.
            var selectedItemData = ((VisualElement)sender).BindingContext as UiDataItem;
            await _viewModel.ProcessLabTestSelection(selectedItemData);
        }
    }
}

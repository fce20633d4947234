/*
 * Code-behind for a filter page that takes its view model from the XAML binding context, sets the
 * save button to an apply label, and passes switch toggles to the view model or tap gestures to
 * the tapped item.
 */
using System;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Trackers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerFilterView : BaseContentPage
    {
        #region Fields
        TrackerFilterViewModel _viewModel;
        protected readonly INavigationService NavigationService;

        #endregion
        public TrackerFilterView()
        {
            InitializeComponent();

            // The view model is read after InitializeComponent so the XAML has set the binding
            // context; "as" gives null if it is not a TrackerFilterViewModel.
            _viewModel = this.BindingContext as TrackerFilterViewModel;

            NavigationService = ViewModels.Base.ViewModelLocator.Resolve<INavigationService>();

            PageTemplate.SaveButtonText = Resx.AppResources.ButtonApply;

            // An empty title hides the back-button text on pages pushed from here.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        void Filter_Toggled(object sender, ToggledEventArgs e)
        {
            var sw = (Controls.ExtendedListSwitch)sender;

            // Switches with a blank Value are ignored, so only keyed switches reach the view
            // model.
            if (!String.IsNullOrWhiteSpace(sw.Value))
            {
                _viewModel.FilterChanged(sw.Value, e.Value);
            }
        }

        void View_Toggled(object sender, ToggledEventArgs e)
        {
            var sw = (Controls.ExtendedListSwitch)sender;

            if (!String.IsNullOrWhiteSpace(sw.Value))
            {
                _viewModel.ViewChanged(sw.Value, e.Value);
            }
        }

        void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tap flips Selected on the bound item directly, without calling the view model.
            var item = ((VisualElement)sender).BindingContext as UiDataItem;

            item.Selected = !item.Selected;
        }
    }
}

/*
 * Code-behind for a popup page that loads its compiled XAML and keeps its binding context as an
 * action sheet view model.
 */
using Jalvoria.Core.ViewModels.Navigation;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActionSheetView : PopupPage
    {
        private ActionSheetViewModel _viewModel;

        public ActionSheetView()
        {
            InitializeComponent();
            // Read after InitializeComponent; the as cast leaves _viewModel null when the binding
            // context is not an ActionSheetViewModel.
            _viewModel = BindingContext as ActionSheetViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}

/*
 * Shows the nutrition trend page in a web view, which gets its auth cookie on every appearance and
 * its source binding only while the view model is not yet loaded.
 */
using Jalvoria.Core.ViewModels.Trends;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Trends
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NutritionTrendView : BaseContentPage
    {

        private NutritionTrendViewModel _viewModel;
        public NutritionTrendView()
        {
            InitializeComponent();
            _viewModel = BindingContext as NutritionTrendViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await CustomWebView.SetAuthCookie();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                // The path string is resolved at runtime against the page's binding context, the
                // same object the constructor cast into the field.
                CustomWebView.SetBinding(WebView.SourceProperty, "NutritionTrendSource");
            }
        }
    }
}

/*
 * Displays the sleep trend page in a web view bound to the view model's SleepTrendSource. On each
 * appearance the authentication cookie is set first. The source binding and busy flag are applied
 * only when the view model is not yet marked as loaded.
 */
using System;
using Jalvoria.Core.ViewModels.Trends;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using UXDivers.Grial;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Interfaces;

namespace Jalvoria.Core.Views.Trends
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SleepTrendView : BaseContentPage
    {
        SleepTrendViewModel _viewModel;

		public SleepTrendView () : base()
		{
            InitializeComponent();

            // This relies on InitializeComponent having set a SleepTrendViewModel as binding
            // context; any other context leaves the field null.
            _viewModel = BindingContext as SleepTrendViewModel;

            NavigationPage.SetBackButtonTitle(this, string.Empty);
            
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                // The busy flag is raised here and is not cleared by this page, and the source
                // binding is attached after the awaited cookie call.
                _viewModel.IsBusy = true;

                CustomWebView.SetBinding(WebView.SourceProperty, "SleepTrendSource");
            }
        }
    }
}

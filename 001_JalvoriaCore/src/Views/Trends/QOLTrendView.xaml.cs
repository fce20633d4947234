/*
 * Displays the quality-of-life trend page in a web view whose address comes from the view model.
 * Each time the page appears it first sets an authentication cookie, then binds the web view
 * source only while the view model reports it is not loaded.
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
    public partial class QOLTrendView : BaseContentPage
    {
        QOLTrendViewModel _viewModel;

		public QOLTrendView () : base()
		{
            InitializeComponent();

            // The view model is read from the binding context that InitializeComponent sets up; if
            // that context is not a QOLTrendViewModel, this field stays null.
            _viewModel = BindingContext as QOLTrendViewModel;

            NavigationPage.SetBackButtonTitle(this, string.Empty);
            
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;

                // The cookie is awaited first, so this binding, which gives the web view its
                // address, is attached only after the cookie call finishes.
                CustomWebView.SetBinding(WebView.SourceProperty, "QOLTrendSource");
            }
        }
    }
}

/*
 * Trends menu code-behind: the view model comes from the BindingContext the XAML sets, and each
 * tapped entry's bound UIDataCategory goes to its NavigateToViewCommand.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.Trends;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trends
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrendsMenuView : BaseContentPage
    {
        TrendsMenuViewModel _viewModel;

        public TrendsMenuView()
        {
            InitializeComponent();
            // This is read after InitializeComponent because the XAML assigns the context; it is
            // null if that context has another type.
            _viewModel = BindingContext as TrendsMenuViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            var item = ((BindableObject)sender).BindingContext as UIDataCategory;
            _viewModel.NavigateToViewCommand.Execute(item);
        }
    }
}

/*
 * A XAML-compiled content view that keeps a typed reference to its bound UIDataCategory and
 * refreshes it whenever the binding context changes.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services;
using Jalvoria.Core.Views.Common;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubAccountsMenuItemTemplate : ContentView
    {
        UIDataCategory _viewModel;

        public SubAccountsMenuItemTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context is skipped, so the previously cached view model stays in place.
            if (base.BindingContext != null)
            {
                // The as cast sets the field to null when the new context is not a UIDataCategory.
                _viewModel = base.BindingContext as UIDataCategory;
            }
        }

        private async void DeleteContributingRequestButton_Clicked(object sender, EventArgs e)
        {
            var category = ((Button)sender).BindingContext;
        }
    }
}

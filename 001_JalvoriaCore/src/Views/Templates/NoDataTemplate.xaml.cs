/*
 * Shows a no-data view whose button navigates to the page type of its bound NoRecordDataItem,
 * ignoring repeat clicks while navigation runs.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NoDataTemplate : ContentView
	{
		private NoRecordDataItem _viewModel;
        bool _isBusy;
        public NoDataTemplate ()
		{
			InitializeComponent ();
		}

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // A context of another type yields null here; a null context keeps the previous
                // item.
                _viewModel = BindingContext as NoRecordDataItem;
            }
        }

        private async void PrimaryActionButton_Clicked(object sender, EventArgs e)
        {
            if (_isBusy)
            {
                return;
            }

            // Cleared only after the awaited navigation completes, so clicks during it return
            // early.
            _isBusy = true;

            await ViewModelLocator.Resolve<INavigationService>().NavigateToAsyncByType(_viewModel.PageType);

            _isBusy = false;
        }
    }
}

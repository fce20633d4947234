/*
 * Shows a placeholder whose binding context, when it is a NoRecordDataItem, decides what the
 * primary button does: run the item's command, open its page type modally, or update the footer
 * selection and navigate to it.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoDataPlaceholder : ContentView
    {
        #region Private Members
        private NoRecordDataItem _viewModel;
        /// <summary>
        /// Set while a click is handled so extra taps during an awaited navigation are ignored.
        /// </summary>
        bool _isBusy;
        #endregion

        #region Constructors
        public NoDataPlaceholder()
        {
            InitializeComponent();
        }
        #endregion

        #region Overriden Methods
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // The as cast stores null for any other context type, and a null context keeps the
                // previous item.
                _viewModel = BindingContext as NoRecordDataItem;
            }
        }
        #endregion

        #region Event Handlers
        private async void PrimaryActionButton_Clicked(object sender, EventArgs e)
        {
            if (_isBusy)
                return;

            _isBusy = true;
            INavigationService _navigationService = ViewModelLocator.Resolve<INavigationService>();

            // A command takes priority, so IsModal and PageType are ignored whenever ButtonCommand
            // is set.
            if (_viewModel.ButtonCommand != null)
            {
                _viewModel.ButtonCommand.Execute(_viewModel.NavigationParameter);
            }
            else if (_viewModel.IsModal)
            {
                await _navigationService.NavigateToModalByType(_viewModel.PageType, _viewModel.NavigationParameter);
            }
            else
            {
                AppSettingHelper.SetFooterNavigationSelection(_viewModel.PageType);
                await _navigationService.NavigateToAsyncByType(_viewModel.PageType, _viewModel.NavigationParameter, _viewModel.IsAddLandingPage);
            }

            // Cleared only after the awaited navigation finishes.
            _isBusy = false;
        }
        #endregion
    }
}

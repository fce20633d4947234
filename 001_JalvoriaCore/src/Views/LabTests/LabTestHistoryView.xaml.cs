using Jalvoria.Core.ViewModels.LabTests;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.LabTests
{
    /// <summary>
    /// Lab Test History page
    /// </summary>
    public partial class LabTestHistoryView : BaseContentPage
    {
        /// <summary>
        /// Reference to the LabTestHistory View Model
        /// </summary>
        private LabTestHistoryViewModel _viewModel;

        /// <summary>
        /// Class constructor
        /// </summary>
        public LabTestHistoryView()
        {
            InitializeComponent();
            IsBusy = true;
            _viewModel = BindingContext as LabTestHistoryViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetBackButtonTitle(this, "");

            //Hide buttons on initialization
            LabTestHistoryTemplate.ShowButtons = false;
        }

        /// <summary>
        /// On Appearing.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            //Set up commands.
            LabTestHistoryTemplate.SaveCommand = _viewModel.JsActionUpdateSaveCommand;
            LabTestHistoryTemplate.CancelCommand = _viewModel.JsActionUpdateCancelCommand;
            LabTestHistoryTemplate.DeleteCommand = _viewModel.JsActionDeleteCommand;

            //Asserts whether SAVE button should be visible.
            LabTestHistoryTemplate.ShowButtons = _viewModel.IsEditingView;

            //Tend cookie.
            await CustomWebview.SetAuthCookie();
        }

        /// <summary>
        /// Property changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Set buttons to visible when editing view.
            if (e.PropertyName == "IsEditingView")
            {
                LabTestHistoryTemplate.ShowButtons = _viewModel.IsEditingView;
                LabTestHistoryTemplate.ShowDelete = _viewModel.IsEditingView;
            }
        }
    }
}

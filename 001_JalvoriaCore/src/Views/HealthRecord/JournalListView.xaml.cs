/*
 * Page code-behind that hides its navigation bar, keeps the view model from its binding context,
 * and hands each tapped record to that view model's edit navigation.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.HealthRecord;
using System;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class JournalListView : BaseContentPage
    {
        JournalListViewModel _viewModel;

        public JournalListView()
        {
            InitializeComponent();
            // Read after InitializeComponent so a binding context set in markup is already there;
            // any other type leaves the field null.
            _viewModel = BindingContext as JournalListViewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            // An empty title affects the back button shown on pages pushed from this one.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        /// <summary>
        /// A tapped item whose context is not a CustomDataType1 is passed on as null.
        /// </summary>
        private async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // Obtener el CustomDataType1 seleccionado desde el sender
            var selectedRecord = ((View)sender).BindingContext as CustomDataType1;

            // Asegurarse de que se pase el CustomDataType1 correcto
            await _viewModel.NavigateJournalEditView(selectedRecord);
        }

    }
}

/*
 * Lists health record categories. A tap on a row passes that row's UIDataCategory to the view
 * model's ViewCommand, which decides what opens.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.HealthRecord;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageHealthRecordView : BaseContentPage
    {
        ManageHealthRecordViewModel _viewModel;

        public ManageHealthRecordView()
        {
            InitializeComponent();
            _viewModel = BindingContext as ManageHealthRecordViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The sender's BindingContext is the row it belongs to; any other type is passed on as
            // null.
            var item = ((BindableObject)sender).BindingContext as UIDataCategory;
            _viewModel.ViewCommand.Execute(item);
        }
    }
}

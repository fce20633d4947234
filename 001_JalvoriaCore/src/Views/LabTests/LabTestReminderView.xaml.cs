/*
 * Code-behind for a compiled XAML page that keeps its binding context as a
 * LabTestReminderViewModel and blanks its navigation back-button title.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.ViewModels.LabTests;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.LabTests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabTestReminderView : BaseContentPage
    {
        LabTestReminderViewModel _viewModel;
        private int _timePickerGridRowNumber;
        private string WeekDays = "1,2,3,4,5,6,0,";

        public LabTestReminderView()
        {
            InitializeComponent();

            // This runs after InitializeComponent so that any binding context set in the XAML
            // already exists; `as` gives null if the binding context is missing or of another
            // type.
            _viewModel = BindingContext as LabTestReminderViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}

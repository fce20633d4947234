/*
 * Code-behind for a compiled XAML content view that builds its layout, then gets a lab test
 * service from the view model locator.
 */
using Jalvoria.Core.Services.LabTests;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabTestMenuItemTemplate : ContentView
    {
        /// <summary>
        /// Readonly, so it can be set only in the constructor.
        /// </summary>
        private readonly ILabTestService _trackerService;
        public LabTestMenuItemTemplate()
        {
            InitializeComponent();
            _trackerService = ViewModelLocator.Resolve<ILabTestService>();
        }
    }
}

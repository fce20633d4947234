/*
 * Builds the page from its XAML, takes the view model that the XAML sets as binding context, then
 * broadcasts a request to start a health data sync.
 */
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.Helpers;
using Jalvoria.Messages;

using Xamarin.Forms;
using UXDivers.Grial;
using Jalvoria.Core;

namespace Jalvoria.Core.Views.Utility
{
    public partial class HealthKitDataView : BaseContentPage
    {
        HealthKitDataViewModel _viewModel;
        public HealthKitDataView()
        {
            InitializeComponent();

            // Set after InitializeComponent, because the binding context comes from the XAML; "as"
            // leaves the field null if the context is another type.
            _viewModel = BindingContext as HealthKitDataViewModel;

            // Runs once each time the page is created; only subscribers to this message type and
            // key receive it.
            MessagingCenter.Send<StartUserHealthDataSync>(new StartUserHealthDataSync(), "StartUserHealthDataSyncHealthKit");
        }
    }
}

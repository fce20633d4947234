/*
 * Gives this page a parameterless constructor that titles it from a shared string and then loads
 * its compiled XAML.
 */
using Jalvoria.Core.Constants;
using Jalvoria.Core.Controls;
using Jalvoria.Core.DataTemplates;
using Jalvoria.Core.Enums;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Presenters;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.ViewModels.CircleOfCare;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.CircleOfCare
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HealthRecordSharingView : BaseContentPage
	{
        public HealthRecordSharingView()
        {
            // Assigned before InitializeComponent, so a Title set in the XAML would replace it.
            Title = Strings.HealthRecordSource;
            InitializeComponent();
        }
    }
}

/*
 * An empty view model for the timeline help popup; it adds nothing to ViewModelBase and takes no
 * services.
 */
namespace Jalvoria.Core.ViewModels.Dashboard
{
    using Jalvoria.Core.Helpers;
    using Jalvoria.Core.Helpers.Navigation;
    using Jalvoria.Core.Services.Users;
    using Jalvoria.Core.Services.HealthRecord;
    using Jalvoria.Core.ViewModels.Base;
    public class MyHealthTimelineHelpPopupViewModel : ViewModelBase
    {
        public MyHealthTimelineHelpPopupViewModel()
        {
        }
    }
}

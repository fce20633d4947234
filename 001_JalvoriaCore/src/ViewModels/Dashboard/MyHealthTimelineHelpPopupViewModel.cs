namespace Jalvoria.Core.ViewModels.Dashboard
{
    using Jalvoria.Core.Helpers;
    using Jalvoria.Core.Helpers.Navigation;
    using Jalvoria.Core.Services.MyHealthTimeline;
    using Jalvoria.Core.Services.Users;
    using Jalvoria.Core.Services.HealthRecord;
    using Jalvoria.Core.ViewModels.Base;
    using Jalvoria.Core.Views.MainViews;
    public class MyHealthTimelineHelpPopupViewModel : ViewModelBase
    {
        public MyHealthTimelineHelpPopupViewModel()
        {
        }
    }
}

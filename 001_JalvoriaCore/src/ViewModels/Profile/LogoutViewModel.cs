/*
 * Declares the logout screen's view model, which adds no state or behaviour beyond what
 * ViewModelBase provides.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Profile;
using Newtonsoft.Json;
using Xamarin.Forms;


namespace Jalvoria.Core.ViewModels.Profile
{
    public class LogoutViewModel : ViewModelBase
    {
        public LogoutViewModel()
        {
        }
    }
}

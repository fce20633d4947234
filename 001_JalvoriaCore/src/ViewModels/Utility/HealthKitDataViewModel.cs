/*
 * Backs the health-kit data screen with no state of its own; navigation data goes straight to the
 * base initializer.
 */
using System.Threading.Tasks;
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class HealthKitDataViewModel : ViewModelBase
    {


        public HealthKitDataViewModel()
        {
        }

        public override Task InitializeAsync(object navigationData)
        {
            return base.InitializeAsync(navigationData);
        }
    }
}

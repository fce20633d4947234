/*
 * Backs the disclaimer screen; it holds no state and passes navigation data unchanged to the base
 * initializer.
 */
using System.Threading.Tasks;
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.About
{
    public class DisclaimerViewModel : ViewModelBase
    {
        public DisclaimerViewModel()
        {
        }

        public override Task InitializeAsync(object navigationData)
        {

            return base.InitializeAsync(navigationData);
        }
    }
}

/*
 * Empty view model that gives the root navigation page a binding context.
 */
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.Navigation
{
    public class RootViewModel : ViewModelBase
    {
        public RootViewModel()
        {

        }
    }
}

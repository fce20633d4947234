/*
 * View model with no state or behaviour of its own beyond ViewModelBase.
 */
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class NotConnectedViewModel : ViewModelBase
    {
        public NotConnectedViewModel()
        {
        }
    }
}

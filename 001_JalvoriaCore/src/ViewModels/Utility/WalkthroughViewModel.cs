/*
 * View model of the single-page walkthrough (WalkthroughView); the page closes itself in its
 * code-behind and binds nothing.
 */
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class WalkthroughViewModel : ViewModelBase
    {
    }
}

/*
 * Backs the main first-run walkthrough carousel (WalkthroughMainView): the same step commands as the
 * illustrated one.
 */
using System;
using System.Threading.Tasks;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class WalkthroughMainViewModel : WalkthroughIllustrationViewModel
    {
        public WalkthroughMainViewModel(Func<Task> close, Func<Task> moveNext) : base(close, moveNext)
        {
        }
    }
}

/*
 * Backs the flat first-run walkthrough carousel (WalkthroughFlatView): the same step commands as the
 * illustrated one.
 */
using System;
using System.Threading.Tasks;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class WalkthroughFlatViewModel : WalkthroughIllustrationViewModel
    {
        public WalkthroughFlatViewModel(Func<Task> close, Func<Task> moveNext) : base(close, moveNext)
        {
        }
    }
}

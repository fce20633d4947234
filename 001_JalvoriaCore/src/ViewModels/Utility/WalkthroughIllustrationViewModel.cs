/*
 * Backs the illustrated first-run walkthrough (WalkthroughIllustrationView). The view passes its own
 * Close and MoveNext; each step template binds CloseCommand (skip) and MoveNextCommand (next step,
 * or close after the last one).
 */
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class WalkthroughIllustrationViewModel : ViewModelBase
    {
        private readonly Func<Task> _close;
        private readonly Func<Task> _moveNext;

        public WalkthroughIllustrationViewModel(Func<Task> close, Func<Task> moveNext)
        {
            _close = close;
            _moveNext = moveNext;
        }

        public ICommand CloseCommand => new Command(async () => await _close());

        public ICommand MoveNextCommand => new Command(async () => await _moveNext());
    }
}

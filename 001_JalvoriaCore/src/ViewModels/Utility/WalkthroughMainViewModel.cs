/*
 * Backs the main first-run walkthrough carousel (WalkthroughMainView). The view passes its own Close and
 * GoToStep; the flat step template binds MoveNextCommand (next step, or close after the last one),
 * and CloseCommand runs the view's Close.
 */
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class WalkthroughMainViewModel : ViewModelBase
    {
        private readonly Func<Task> _close;
        private readonly Func<Task> _moveNext;

        public WalkthroughMainViewModel(Func<Task> close, Func<Task> moveNext)
        {
            _close = close;
            _moveNext = moveNext;
        }

        public ICommand CloseCommand => new Command(async () => await _close());

        public ICommand MoveNextCommand => new Command(async () => await _moveNext());
    }
}

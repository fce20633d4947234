/*
 * Backs an embedded help web page. HelpViewSource is what the web view is bound to.
 * NavigatedCommand marks the page loaded once a source exists and clears the busy state.
 * NavigatingCommand runs a handler with an empty body, so no web navigation is intercepted or
 * cancelled.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Help
{
    public class HelpViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Source to web view
        /// </summary>
        public string _helpViewSource = string.Empty;

        /// <summary>
        /// Source to web view
        /// </summary>
        public string HelpViewSource
        {
            get
            {
                return _helpViewSource;
            }
            set
            {
                _helpViewSource = value;
                // The change notification lets a bound web view see each new source.
                RaisePropertyChanged(() => HelpViewSource);
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Navigating Event
        /// </summary>
        public ICommand NavigatingCommand
        {
            get
            {
                // A new Command is created on each read. It forwards the web view's event
                // arguments to Navigating.
                return new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
            }
        }

        /// <summary>
        /// Navigated Event
        /// </summary>
        public ICommand NavigatedCommand
        {
            get
            {
                // A new Command is created on each read. It forwards the web view's event
                // arguments to Navigated.
                return new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));
            }
        }

        /// <summary>
        /// Navigated Event
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // IsLoaded is set only when a non-blank source exists. IsBusy is cleared in every
                // case.
                if (!string.IsNullOrWhiteSpace(HelpViewSource)) { IsLoaded = true; }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // The failure is logged and not rethrown.
                await EventLogHelper.LogEvent("HelpViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Navigating Event
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
        }
        #endregion
    }
}

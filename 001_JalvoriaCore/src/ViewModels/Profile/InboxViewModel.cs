/*
 * Drives an inbox screen that is a web view over a server page. InitializeAsync picks the first
 * address from the navigation argument. The three tab commands later change both the title and the
 * address by appending a Tab query value. Every assignment to InboxSource raises a property change
 * for the bound view. The tab commands set IsBusy before changing the address, and Navigated
 * clears it and marks the screen loaded once a page finishes.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;


namespace Jalvoria.Core.ViewModels.Profile
{
    public class InboxViewModel : ViewModelBase
    {
        private IUserService _userService;
        /// <summary>
        /// Base address for every inbox page. Tab, new-message and message queries are appended to
        /// it as plain strings.
        /// </summary>
        public string _inboxUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/Inbox.aspx";
        /// <summary>
        /// Backing field for InboxSource. It stays empty until InitializeAsync assigns an address.
        /// </summary>
        public string _inboxSource = string.Empty;
        private string _viewTitle = AppResources.InboxViewTitle;

        public InboxViewModel(IUserService userService)
        {
            _userService = userService;
        }

        public string ViewTitle
        {
            get => _viewTitle;
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }
        public string InboxSource
        {
            get => _inboxSource;
            set
            {
                _inboxSource = value;
                RaisePropertyChanged(() => InboxSource);
            }
        }
        /// <summary>
        /// The getter builds a new Command each time it is read and passes the web view's
        /// navigation event arguments straight to the handler.
        /// </summary>
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) =>
        {
            await Navigating(param);
        });

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) =>
        {
            await Navigated(param);
        });

        private async Task Navigating(WebNavigatingEventArgs param)
        {
        }
        /// <summary>
        /// Runs after each page finishes loading, including tab switches. It clears the busy flag
        /// that the tab commands set and marks the screen as loaded.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("InboxViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }


        public ICommand NavigateToReceivedCommand => new Command(async () =>
        {
            await NavigateToReceived();
        });

        /// <summary>
        /// Tab 1 is the received list and reuses the default inbox title, so returning from another
        /// tab restores that title.
        /// </summary>
        private async Task NavigateToReceived()
        {
            try
            {
                IsBusy = true;
                ViewTitle = AppResources.InboxViewTitle;
                // Example: this gives the base address followed by "?Tab=1". The sent and
                // new-message commands below use Tab=2 and Tab=3 in the same way.
                InboxSource = _inboxUrl + "?Tab=1";
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("InboxViewModel - NavigateToAddInbox", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public ICommand NavigateToSentCommand => new Command(async () =>
        {
            await NavigateToSent();
        });

        private async Task NavigateToSent()
        {
            try
            {
                IsBusy = true;
                ViewTitle = AppResources.InboxViewSentTitle;
                InboxSource = _inboxUrl + "?Tab=2";
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("InboxViewModel - NavigateToAddInbox", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public ICommand NavigateToNewMessageCommand => new Command(async () =>
        {
            await NavigateToNewMessage();
        });

        private async Task NavigateToNewMessage()
        {
            try
            {
                IsBusy = true;
                ViewTitle = AppResources.InboxViewNewTitle;
                InboxSource = _inboxUrl + "?Tab=3";
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("InboxViewModel - NavigateToAddInbox", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// The navigation data decides the first page. A string starting with "id=" opens a
        /// message, any other non-blank string opens a new message to that user, and null,
        /// non-string or blank data loads the plain inbox.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            string sharedUsername = string.Empty;
            string messageUsername = string.Empty;
            if (navigationData is string)
            {
                if (((string)navigationData).StartsWith("id="))
                {
					// Example: "id=jane" gives messageUsername "jane". Replace removes every
					// occurrence of "id=", not only the leading one.
					messageUsername = ((string)navigationData).Replace("id=", string.Empty);
                }
                else
                {
                    sharedUsername = (string)navigationData;
                }
            }
            // Blank or whitespace-only names fall through to the next case, so "id=" on its own
            // yields the plain inbox.
            if (!string.IsNullOrWhiteSpace(sharedUsername))
            {
                // Example: "jane" gives the base address followed by "?new=true&user=jane".
                InboxSource = _inboxUrl + "?new=true&user=" + sharedUsername;
            }
            else if (!string.IsNullOrWhiteSpace(messageUsername))
            {
                InboxSource = _inboxUrl + "?msg=" + messageUsername;
            }
            else
            {
                InboxSource = _inboxUrl;
            }
            // Base initialization runs only after the starting address has been set.
            await base.InitializeAsync(navigationData);
        }
    }
  }

/*
 * Backs a modal list of upcoming reminders grouped by type. LoadData fetches the active groups
 * from ILocalReminderService on entry, flags the last group, and sets NoDataFound for the empty
 * case; the empty placeholder offers an add-reminder button. SaveCommand sends every switched-off
 * reminder to the service, shows success, closes the modal and refreshes LocalReminder, while
 * CancelCommand only closes. Saving and the add menu share IsClicked, so one blocks the other
 * until it finishes.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Menu;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Notification;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Notification;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.Views.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class MyNotificationsViewModel : ViewModelBase
    {
        private List<NotificationTypeGroup> _notifications;
        private ILocalReminderService _localReminderService;
        private NoRecordDataItem _noRecordData;
        private bool _noDataFound;

        public MyNotificationsViewModel(ILocalReminderService localReminderService)
        {
            _localReminderService = localReminderService;
            // Built once in the constructor. Its button command calls ShowAddMenu, so the empty
            // state reuses the same popup and double-tap guard.
            NoRecordDataItem noRecordData = new NoRecordDataItem()
            {
                ButtonCaption = AppResources.ButtonAddReminder,
                PageTitle = AppResources.MyHealthTimelineViewTitle,
                Heading = AppResources.StringNoUpcomingReminder,
                Icon = "\uEA8E",
                ButtonCommand = new Command(async () => { await ShowAddMenu(); }),
                IsAddLandingPage = true,
                Description1 = AppResources.NoDataViewStringRemindersDescription,
                Description2 = string.Empty
            };

            _noRecordData = noRecordData;
        }


        public List<NotificationTypeGroup> Notifications
        {
            get
            {
                return _notifications;
            }
            set
            {
                _notifications = value;
                RaisePropertyChanged(() => Notifications);
            }
        }

        public NoRecordDataItem NoRecordData
        {
            get
            {
                return _noRecordData;
            }
            set
            {
                _noRecordData = value;
                RaisePropertyChanged(() => NoRecordData);
            }
        }

        public bool NoDataFound
        {
            get { return _noDataFound; }
            set
            {
                _noDataFound = value;
                RaisePropertyChanged(() => NoDataFound);
            }
        }

        public ICommand SaveCommand => new Command(async () => await SaveNotifications());

        public ICommand CancelCommand => new Command(async () => await Cancel());

        public override async Task InitializeAsync(object navigationData)
        {
            await LoadData();
            await base.InitializeAsync(navigationData);
        }

        private async Task LoadData()
        {
            try
            {
                IsBusy = true;
                var response = await _localReminderService.GetActiveGroupedNotifications();
                // Only the last group gets IsLast; the Count check keeps an empty response from
                // indexing at -1.
                if (response.Count > 0)
                {
                    response[response.Count - 1].IsLast = true;
                }

                Notifications = response;
                // NoDataFound drives the placeholder and also makes SaveNotifications return at
                // once.
                NoDataFound = Notifications.Count == 0;
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                NoDataFound = true;
                await EventLogHelper.LogEvent("MyNotificationsViewModel - LoadData", e.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task SaveNotifications()
        {
            try
            {
                // Nothing is saved when the list is empty, or when IsClicked shows a save or
                // add-menu action is already running.
                if (NoDataFound || IsClicked)
                {
                    return;
                }

                IsBusy = true;
                IsClicked = true;

                List<DisableNotificationInput> activeGroupedNotifications = new List<DisableNotificationInput>();
                foreach (var itemGroup in Notifications)
                {
                    foreach (var notification in itemGroup.Items)
                    {
                        // Only items with Active false are collected, as RecordId and Type pairs.
                        // If every reminder stays on, an empty list is still sent.
                        if (!notification.Active)
                        {
                           
                            activeGroupedNotifications.Add(new DisableNotificationInput() { RecordId = notification.RecordId, Type = notification.Type });
                        }
                    }
               

                }
                // The order is fixed: the service stores the disabled set first, then success is
                // shown, the modal closes, and LocalReminder.UpdateAll runs last. An exception at
                // any step skips the rest and is logged.
                await _localReminderService.SaveDisabledNotifications(activeGroupedNotifications);
                await ShowSuccess();
              
                await Cancel();
                await LocalReminder.UpdateAll();
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("MyNotificationsViewModel - SaveNotifications", e.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                // Runs on success and failure alike, so the busy state and the IsClicked guard are
                // always released.
                IsBusy = false;
                IsClicked = false;
            }
        }

        private async Task Cancel()
        {
            await NavigationService.RemoveModalAsync();
        }

        private async Task ShowAddMenu()
        {
            // Stops a double tap from opening two popups; the same flag also blocks saving
            // meanwhile.
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;

          
            ActionSheetView dialog = new ActionSheetView();

            ActionSheetViewModel dialogViewModel = new ActionSheetViewModel();

            JalvoriaMenu jalvoriaMenu = new JalvoriaMenu();

            // The action sheet's view model gets the reminders menu before it becomes the dialog's
            // binding context, so the popup has its items when it appears.
            await dialogViewModel.InitializeAsync(jalvoriaMenu.GetRemindersMenu());
            dialog.BindingContext = dialogViewModel;

            // Rg.Plugins.Popup pushes the dialog over the current page. IsClicked is released once
            // the push completes, not when the popup closes.
            await PopupNavigation.Instance.PushAsync(dialog);
            IsClicked = false;
        }
    }
}

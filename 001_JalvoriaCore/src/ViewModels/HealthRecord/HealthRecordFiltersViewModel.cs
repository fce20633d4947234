/*
 * Lets the user change which app areas a contributor may see. InitializeAsync takes a
 * ContributorUser from navigation. LoadData turns its permission flags into UiDataItem rows keyed
 * by numeric id strings. The view reports each toggle through ViewChanged, which writes the new
 * state back onto EditContributorUser.Permissions. SaveCommand then closes the modal, sends the
 * edited user to IUserService.UpdateContributor and broadcasts "OnContributorUpdated" through
 * MessagingCenter. PermissionsList and EditContributorUser are the state these steps share, and
 * ViewChanged only finds rows once LoadData has filled the list.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models.Contributors;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using UXDivers.Grial;
using Xamarin.Forms;
using Jalvoria.Core.Helpers.Utility;
using Xamanimation;
using Jalvoria.Core.Views.HealthRecord;
using Jalvoria.Core.ViewModels.Dashboard;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class HealthRecordFiltersViewModel : ViewModelBase
    {
        /// <summary>
        /// The toggle rows start as an empty list, so a ViewChanged call before loading loops over
        /// nothing instead of a null list.
        /// </summary>
        private List<UiDataItem> _permissionsList;
        /// <summary>
        /// This starts as a blank ContributorUser and is replaced by the navigation argument in
        /// LoadData. ViewChanged and SavePermissions both act on whatever instance is held here.
        /// </summary>
        private ContributorUser _editContributorUser;
        private IUserService _userService;

        public HealthRecordFiltersViewModel(IUserService userService)
        {
            _userService = userService;
            _permissionsList = new List<UiDataItem>();
            _editContributorUser = new ContributorUser();
        }

        public List<UiDataItem> PermissionsList
        {
            get { return _permissionsList; }
            set
            {
                _permissionsList = value;
                RaisePropertyChanged(() => PermissionsList);
            }
        }
        public ContributorUser EditContributorUser
        {
            get { return _editContributorUser; }
            set
            {
                _editContributorUser = value;
                RaisePropertyChanged(() => EditContributorUser);
            }
        }

        /// <summary>
        /// The expression-bodied getter builds a new Command on every read. The async lambda is not
        /// awaited by the command itself.
        /// </summary>
        public ICommand SaveCommand => new Command(async () => await SavePermissions());

        public ICommand CancelCommand => new Command(async () => await Cancel());

        public override async Task InitializeAsync(object navigationData)
        {
            // Any other argument, including null, skips loading. The list then stays empty and
            // EditContributorUser stays the blank instance from the constructor.
            if (navigationData != null && navigationData is ContributorUser)
            {
                var contributorUser = (ContributorUser)navigationData;
                await LoadData(contributorUser);
            }            
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// The view calls this with a row id and the new toggle state. Every row whose Id equals id
        /// is updated. Its id is then parsed with Convert.ToInt32 and cast to
        /// ContributorPermissionType to choose the flag to set. For example, id "3" becomes
        /// (ContributorPermissionType)3, and the switch writes whichever member has that value. An
        /// id with no matching row changes nothing. A non-numeric id makes Convert.ToInt32 throw
        /// FormatException.
        /// </summary>
        public void ViewChanged(string id, bool state)
        {
            IsBusy = true;

            foreach (var item in PermissionsList)
            {
                if(id == item.Id)
                {
                    item.Selected = state;
                    var itemId = (ContributorPermissionType)Convert.ToInt32(item.Id);
                    switch (itemId)
                    {
                        case ContributorPermissionType.MyHealth:
                            EditContributorUser.Permissions.MyHealthPermission = item.Selected;
                            break;
                        case ContributorPermissionType.HealthRecord:
                            EditContributorUser.Permissions.HealthRecordPermission = item.Selected;
                            break;
                        case ContributorPermissionType.Tracker:
                            EditContributorUser.Permissions.TrackerPermission = item.Selected;
                            break;
                        case ContributorPermissionType.Chart:
                            EditContributorUser.Permissions.ChartPermission = item.Selected;
                            break;
                        case ContributorPermissionType.Profile:
                            EditContributorUser.Permissions.ProfilePermission = item.Selected;
                            break;
                        case ContributorPermissionType.Inbox:
                            EditContributorUser.Permissions.InboxPermission = item.Selected;
                            break;
                        case ContributorPermissionType.Forum:
                            EditContributorUser.Permissions.CommunitiesPermission = item.Selected;
                            break;
                        case ContributorPermissionType.ConditionInsights:
                            EditContributorUser.Permissions.ConditionInsightsPermission = item.Selected;
                            break;
                        // Any value without a case leaves the permissions untouched, even though
                        // the row's Selected flag has already been changed above.
                        default:
                            break;
                    }
                }

            }
            IsBusy = false;
        }

        private UiDataItem AddItem(string Id, string name, bool selected)
        {
            UiDataItem item = new UiDataItem
            {
                Id = Id,
                Name = name,
                Selected = selected
            };
            return item;
        }

        /// <summary>
        /// Builds the rows in display order, copying each Selected value from the matching
        /// permission flag. ViewChanged later casts these id strings back to
        /// ContributorPermissionType. Each row's id must therefore equal the numeric value of the
        /// enum member whose case sets that row's flag. Otherwise toggling the row writes another
        /// permission or none.
        /// </summary>
        private async Task LoadData(ContributorUser contributorUser)
        {
            try
            {
                IsBusy = true;
                EditContributorUser = contributorUser;
                List<UiDataItem> list = new List<UiDataItem>();
                list.Add(AddItem("1", AppResources.EditContributorViewMyHealth, contributorUser.Permissions.MyHealthPermission));
                list.Add(AddItem("2", AppResources.EditContributorViewHealthRecord, contributorUser.Permissions.HealthRecordPermission));
                list.Add(AddItem("3", AppResources.EditContributorViewTrackers, contributorUser.Permissions.TrackerPermission));
                list.Add(AddItem("4", AppResources.EditContributorViewCharts, contributorUser.Permissions.ChartPermission));
                list.Add(AddItem("6", AppResources.EditContributorViewInbox, contributorUser.Permissions.InboxPermission));
                list.Add(AddItem("7", AppResources.EditContributorViewCommunities, contributorUser.Permissions.CommunitiesPermission));
                list.Add(AddItem("11", AppResources.EditContributorViewConditionInsights, contributorUser.Permissions.ConditionInsightsPermission));
                // Assigning the finished list in one step raises a single PermissionsList change
                // notification. Adding rows to a List one by one raises none.
                PermissionsList = list;
                IsBusy = false;
            }
            catch (System.Exception ex)
            {
                await EventLogHelper.LogEvent("EditContributorViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }
        
        /// <summary>
        /// Closes the modal first, then awaits the update, then notifies subscribers through
        /// MessagingCenter with the current App as sender. Because Cancel runs before
        /// UpdateContributor, the page is already gone if the update throws. In that case the
        /// exception is only logged and no message is sent. IsBusy is cleared after the catch
        /// either way.
        /// </summary>
        private async Task SavePermissions()
        {
            IsBusy = true;
            try
            {
                await Cancel();
                await _userService.UpdateContributor(EditContributorUser);
                MessagingCenter.Send((App)Application.Current, "OnContributorUpdated");
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("EditContributorViewModel - SavePermissions", ex.ToString(), EventLogSeverity.Error);
            }
            IsBusy = false;
        }

        private async Task Cancel()
        {
            await NavigationService.RemoveModalAsync();
        }

        protected override async void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;
            IsBusy = false;
        }


        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                IsBusy = true;                

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("EditContributorViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }

            // IsClicked is reset after the try/catch, so it is cleared whether or not the body
            // throws.
            IsClicked = false;
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("EditContributorViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }


    }
}

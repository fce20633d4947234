/*
 * Lets the user change which areas a contributor may access, then saves the change.
 * InitializeAsync receives a ContributorUser as navigation data, and LoadData stores it as
 * EditContributorUser. LoadData also builds PermissionsList, whose items carry numeric Id strings
 * and Selected flags copied from the contributor's permission booleans. When the view reports a
 * toggle through ViewChanged, both the matching list item and the contributor's Permissions are
 * updated, so the model already holds every edit when SaveCommand runs. SavePermissions closes the
 * modal, sends the contributor to IUserService.UpdateContributor, shows an alert if the service
 * reports an error, and sends "OnContributorUpdated" through MessagingCenter.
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
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.CircleOfCare
{
    public class EditContributorViewModel : ViewModelBase
    {
        private IUserService _userService;
        private List<UiDataItem> _permissionsList;
        private ContributorUser _editContributorUser;

        public EditContributorViewModel(IUserService userService)
        {
            _userService = userService;
            _permissionsList = new List<UiDataItem>();
            // Starts with an empty contributor so bindings to EditContributorUser have an object
            // before InitializeAsync supplies the real one.
            _editContributorUser = new ContributorUser();
        }

        public List<UiDataItem> PermissionsList
        {
            get
            {
                return _permissionsList;
            }
            set
            {
                _permissionsList = value;
                RaisePropertyChanged(() => PermissionsList);
            }
        }

        public ContributorUser EditContributorUser
        {
            get
            {
                return _editContributorUser;
            }
            set
            {
                _editContributorUser = value;
                RaisePropertyChanged(() => EditContributorUser);
            }
        }
        /// <summary>
        /// Each read of this property builds a new Command around SavePermissions.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await SavePermissions();
                });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Cancel();
                });
            }
        }

        public override async Task InitializeAsync(object navigationData)
        {
            // Only ContributorUser navigation data is loaded; any other value leaves the empty
            // default contributor and an empty permissions list.
            if (navigationData != null && navigationData is ContributorUser)
            {
                ContributorUser contributorUser = (ContributorUser)navigationData;
                await LoadData(contributorUser);
            }

            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Called with a list item's Id string and its new toggle state. Every item whose Id
        /// matches gets the state, and the same value is written to the matching Permissions flag.
        /// An Id with no matching item changes nothing. An Id whose number has no case below only
        /// changes Selected.
        /// </summary>
        public void ViewChanged(string id, bool state)
        {

            IsBusy = true;

            foreach (UiDataItem item in PermissionsList)
            {
                if (id == item.Id)
                {
                    item.Selected = state;

                    // Convert.ToInt32 turns the Id string into a ContributorPermissionType value,
                    // so the Ids built in LoadData must be numeric strings that match the enum
                    // values; a non-numeric Id throws FormatException.
                    switch ((ContributorPermissionType)Convert.ToInt32(item.Id))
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
                    }
                }
            }

            IsBusy = false;
        }

        private UiDataItem AddItem(string Id, string name, bool selected)
        {
            return new UiDataItem
            {
                Id = Id,
                Name = name,
                Selected = selected
            };
        }

        /// <summary>
        /// Fills PermissionsList from the contributor's current permission flags, so each toggle
        /// opens in its saved state.
        /// </summary>
        private async Task LoadData(ContributorUser contributorUser)
        {
            try
            {
                IsBusy = true;

                EditContributorUser = contributorUser;

                // The list is built in a local variable and assigned once, so a single
                // PropertyChanged carries the complete list; adding directly to PermissionsList
                // would raise no notification.
                List<UiDataItem> permissionsList = new List<UiDataItem>();

                // The order of these Add calls is the display order. Each Id must convert, in
                // ViewChanged, to the enum case that writes back the same permission read here;
                // otherwise a toggle would update a different flag.
                permissionsList.Add(AddItem("1", AppResources.EditContributorViewMyHealth, contributorUser.Permissions.MyHealthPermission));
                permissionsList.Add(AddItem("2", AppResources.EditContributorViewHealthRecord, contributorUser.Permissions.HealthRecordPermission));
                permissionsList.Add(AddItem("3", AppResources.EditContributorViewTrackers, contributorUser.Permissions.TrackerPermission));
                permissionsList.Add(AddItem("4", AppResources.EditContributorViewCharts, contributorUser.Permissions.ChartPermission));
                permissionsList.Add(AddItem("6", AppResources.EditContributorViewInbox, contributorUser.Permissions.InboxPermission));
                permissionsList.Add(AddItem("7", AppResources.EditContributorViewCommunities, contributorUser.Permissions.CommunitiesPermission));
                permissionsList.Add(AddItem("11", AppResources.EditContributorViewConditionInsights, contributorUser.Permissions.ConditionInsightsPermission));

                PermissionsList = permissionsList;

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("EditContributorViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Removes the modal before calling UpdateContributor, so any error alert appears after the
        /// edit page has closed. The OnContributorUpdated message is sent whether or not HasError
        /// is set.
        /// </summary>
        private async Task SavePermissions()
        {
            IsBusy = true;

            try
            {
                await Cancel();
                await _userService.UpdateContributor(EditContributorUser);
                if (_userService.HasError)
                {
                    await DialogService.ShowAlertAsync(AppResources.ErrorGeneric, AppResources.LabelOops, AppResources.LabelOk);
                }
                MessagingCenter.Send<App>((App)Application.Current, "OnContributorUpdated");
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("EditContributorViewModel - SavePermissions", exception.ToString(), EventLogSeverity.Error);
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

            IsClicked = false;
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("EditContributorViewModel - Navigated", exception.ToString(), EventLogSeverity.Error);
            }
        }
    }
}

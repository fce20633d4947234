/*
 * Loads a paged list of immunisation records from IImmunisationService into an observable
 * collection, formats each record's date fields for display, and sends the user to a no-data page
 * when the service reports zero records. InitializeAsync, Reload, RefreshCommand and
 * LoadMoreCommand all go through LoadListDataAsync. That method asks for the page after
 * PaginationInfo.PageNumber and then takes the service's PaginationInfo as the new paging state.
 * So setting PageNumber to 0 first fetches page 1 and replaces the list, while leaving it fetches
 * the next page and appends it. IsBusy is set around each load and blocks both commands while
 * true. A navigation argument of "true" also broadcasts an immunisation-updated message once.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows.Input;

using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Immunisation;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;

using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{

    public class ImmunisationsListViewModel : ViewModelBase
    {

        /// <summary>
        /// Bound list: page 1 replaces its contents and each later page is appended, so it holds
        /// pages 1 through the last one fetched.
        /// </summary>
        private ObservableRangeCollection<CustomDataType1> _immunisations;

        private bool _isMock;

        private ICommand _refreshCommand;
        private ICommand _loadMoreCommand;

        private IImmunisationService _immunisationService;
        /// <summary>
        /// Paging state, overwritten after every fetch by the service's PaginationInfo, so
        /// PageNumber, PageCount and RecordCount describe the last response.
        /// </summary>
        private Pagination _paginationInfo;

        public ImmunisationsListViewModel(IImmunisationService immunisationService)
        {
            _immunisationService = immunisationService;
            _paginationInfo = new Pagination();
            _immunisations = new ObservableRangeCollection<CustomDataType1>();
        }

        public ObservableRangeCollection<CustomDataType1> Immunisations
        {
            get { return _immunisations; }
        }

        public Pagination PaginationInfo
        {
            get { return _paginationInfo; }
            set
            {
                _paginationInfo = value;


            }
        }

        public bool IsMock
        {
            get => _isMock;
            set
            {
                _isMock = value;
                RaisePropertyChanged(() => IsMock);
            }
        }

        /// <summary>
        /// The can-execute predicate reads IsBusy and the paging state each time the command is
        /// queried, so it reflects the current values.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return _refreshCommand ??
                    new Command(async () => await ExecuteRefreshCommand(), () => { return CanExecuteRefreshCommand(); });
            }
        }

        public ICommand LoadMoreCommand
        {
            get
            {
                return _loadMoreCommand ??
                    new Command(async () => await ExecuteLoadMoreCommand(), () => { return CanExecuteLoadMoreCommand(); });
            }
        }


        /// <summary>
        /// The tapped record arrives as the command parameter, and NavigateImmunisationEditView
        /// ignores a null one.
        /// </summary>
        public ICommand NavigateToViewCommand
        {
            get
            {
                return new Command<CustomDataType1>(async (item) => await NavigateImmunisationEditView(item));
            }
        }

        public ICommand NavigateImmunisationAddViewCommand
        {
            get
            {
                return new Command(async () => await NavigateImmunisationAddView());
            }
        }

        /// <summary>
        /// Any string argument is passed on as the reminder flag, but only the exact value "true"
        /// has an effect in LoadListDataAsync. A non-string or null argument leaves the flag empty.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            var updateReminders = string.Empty;

            if (navigationData is string data)
            {
                updateReminders = (string)navigationData;
            }

            await LoadListDataAsync(updateReminders);
            IsBusy = false;

            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// PageNumber is reset to 0 so the fetch gets page 1 and replaces the list. base.Reload is
        /// called without the navigation argument.
        /// </summary>
        public override async Task Reload(object navigationData)
        {
            IsBusy = true;
            PaginationInfo.PageNumber = 0;
            var updateReminders = string.Empty;

            if (navigationData is string data)
            {
                updateReminders = (string)navigationData;
            }

            // Task.Delay takes an int in milliseconds, so this waits that many milliseconds before
            // the fetch. Zero or a negative value skips the wait.
            if (Settings.AfterNewRecordDelay > 0)
            {
                await Task.Delay(Settings.AfterNewRecordDelay);
            }

            await LoadListDataAsync(updateReminders);
            IsBusy = false;

            await base.Reload();
        }

        private async Task LoadListDataAsync(string updateReminders)
        {
            try
            {
                // Requests the page after the current one, using the fixed
                // GlobalSetting.PaginationSize and an empty first argument. For example,
                // PageNumber 0 requests page 1 and PageNumber 2 requests page 3.
                var results = await _immunisationService.GetCustomUserImmunisations(string.Empty, PaginationInfo.PageNumber + 1, GlobalSetting.PaginationSize);
                // The service's paging state replaces the local one, so the PageNumber tested
                // below is the page the service reports, not the one computed above.
                _paginationInfo = _immunisationService.PaginationInfo;
                // With zero records the collection is left as it was. The user is sent to the
                // generic no-data page, whose PageType points at the add-immunisation view model,
                // and the last back-stack entry is dropped before returning.
                if (PaginationInfo.RecordCount == 0)
                {
                    var NoRecordDataItem = new NoRecordDataItem()
                    {
                        ButtonCaption = AppResources.ButtonAddImmunisation,
                        PageTitle = AppResources.ImmunisationsListViewPageTitle,
                        Heading = AppResources.StringNothingYetHere,
                        Icon = "\uEA2C",
                        PageType = typeof(AddImmunisationViewModel),
                        Description1 = AppResources.NoDataViewStringImmunisationDescription1,
                        Description2 = string.Empty,
                    };

                    await NavigationService.NavigateToAsync<NoDataViewModel>(NoRecordDataItem);
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }
                this.FormatResults(results);

                // Page 1 replaces the whole collection so a refresh keeps no old rows. Any later
                // page is appended with a single Add notification.
                if (PaginationInfo.PageNumber == 1)
                {
                    _immunisations.ReplaceRange(results);
                }
                else
                {
                    _immunisations.AddRange(results, NotifyCollectionChangedAction.Add);
                }

                // Sends OnImmunisationUpdated from the App, then removes Application.Current's
                // subscription to that message. A later "true" load reaches it only if it has
                // subscribed again.
                if (updateReminders == "true")
                {
                    MessagingCenter.Send((App)Application.Current, "OnImmunisationUpdated");
                    MessagingCenter.Unsubscribe<App>(Application.Current, "OnImmunisationUpdated");
                }

            }
            catch (Exception e)
            {
                // Exceptions from the fetch, navigation or formatting are logged here and not
                // rethrown to the caller.
                await EventLogHelper.LogEvent("ImmunisationsListViewModel >> LoadListDataAsync", e.ToString(), EventLogSeverity.Error); // Log event

            }
        }

        /// <summary>
        /// Changes the fetched items in place before they enter the collection, treating
        /// DateTimeUtility.MinDate as "no date". A set RecordDate gives a Description of the form
        /// "&lt;display date&gt; - &lt;last immunisation text&gt;". A set StatusDate hides the
        /// circle and fills the month-year, day and weekday fields. An unset one shows "-", uses
        /// the same glyph string as the no-data page, and hides the icon.
        /// </summary>
        void FormatResults(IEnumerable<CustomDataType1> immunisations)
        {
            foreach (var item in immunisations)
            {
                if (item.RecordDate != DateTimeUtility.MinDate)
                {
                    item.Description = DateTimeUtility.GetDisplayDate(item.RecordDate) + " - " + AppResources.StringLastImmunisation;
                }
                if (item.StatusDate != DateTimeUtility.MinDate)
                {
                    item.IsShowCircle = false;
                    item.StatusName = DateTimeUtility.GetFormattedMonthYear(item.StatusDate);
                    item.StatusValue = DateTimeUtility.GetFormattedDay(item.StatusDate);
                    item.StatusDescription = DateTimeUtility.GetFormattedWeekday(item.StatusDate);

                }
                else
                {
                    item.Icon = "\uEA2C";
                    item.StatusValue = "-";
                    item.IsShowIcon = false;
                }
            }
        }

        public bool CanExecuteRefreshCommand()
        {
            return !IsBusy;
        }

        public async Task ExecuteRefreshCommand()
        {
            IsBusy = true;
            // Zero makes LoadListDataAsync fetch page 1 and replace the list, and "false" skips
            // the update broadcast.
            PaginationInfo.PageNumber = 0;
            await LoadListDataAsync("false");
            IsBusy = false;
        }

        public bool CanExecuteLoadMoreCommand()
        {
            // Load more is allowed only while idle and before the last page. For example,
            // PageNumber 2 of PageCount 3 allows one more fetch, and 3 of 3 does not.
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        /// <summary>
        /// PageNumber is left as it is, so the next page is fetched and appended.
        /// </summary>
        public async Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;
            await LoadListDataAsync("false");
            IsBusy = false;
        }

        /// <summary>
        /// IsBusy is cleared on both the success and the catch path, and only after the modal
        /// navigation call completes.
        /// </summary>
        public async Task NavigateImmunisationEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    IsBusy = true;
                    await NavigationService.NavigateToModalAsync<AddImmunisationViewModel>(item);
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent("ImmunisationsListViewModel - NavigateImmunisationEditView", e.ToString(), EventLogSeverity.Error); // Log event
            }
        }

        /// <summary>
        /// Opens the add page with no navigation argument, unlike the edit path, which passes the
        /// tapped record.
        /// </summary>
        async Task NavigateImmunisationAddView()
        {
            try
            {
                IsBusy = true;
                await NavigationService.NavigateToModalAsync<AddImmunisationViewModel>();
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent("ImmunisationsListViewModel - NavigateImmunisationAddView", e.ToString(), EventLogSeverity.Error); // Log event
            }
        }
    }
}

/*
 * Shows the user's medicines as a paged list that grows as more pages are requested.
 * LoadListDataAsync asks IMedicineService for the page after PaginationInfo.PageNumber and then
 * takes the service's PaginationInfo as the new state. It formats the items and either replaces or
 * extends Medicines, depending on whether page 1 came back. Refresh and reload reset PageNumber to
 * 0 so the next fetch starts over, while load-more leaves it alone so the following page is
 * fetched. If the service reports no records, the page swaps itself for the shared no-data page,
 * or closes itself when shown modally.
 */
using System;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Medicine;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class MedicinesListViewModel : ViewModelBase
    {
        #region ----- Constructor ------

        /// <summary>
        /// Starts with an empty collection and a fresh Pagination, and marks the view model as
        /// loaded before any data has been fetched.
        /// </summary>
        public MedicinesListViewModel(IMedicineService medicinesService)
        {
            _medicinesService = medicinesService;
            _paginationInfo = new Pagination();
            _medicines = new ObservableRangeCollection<CustomDataType1>();
            IsLoaded = true;
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Only LoadListDataAsync changes this collection: a returned page 1 replaces its contents,
        /// and any later page is appended.
        /// </summary>
        private ObservableRangeCollection<CustomDataType1> _medicines;
        private bool _isMock;
        private ICommand _refreshCommand;
        private ICommand _loadMoreCommand;
        private IMedicineService _medicinesService;
        /// <summary>
        /// Overwritten after every fetch with the service's own PaginationInfo, so PageNumber then
        /// reflects the page the service reports.
        /// </summary>
        private Pagination _paginationInfo;
        private bool _hasBack = false;

        #endregion

        #region ----- Public Properties -----

        public ObservableRangeCollection<CustomDataType1> Medicines => _medicines;

        public Pagination PaginationInfo
        {
            get => _paginationInfo;
            set => _paginationInfo = value;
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

        #endregion

        #region ---- Command -----

        /// <summary>
        /// CanExecute blocks a refresh while IsBusy is true, that is, while a load is running.
        /// </summary>
        public ICommand RefreshCommand =>
                _refreshCommand ??
                new Command(async () => await ExecuteRefreshCommand(), () =>  CanExecuteRefreshCommand());

        /// <summary>
        /// Allowed only when not busy and PageNumber is still below PageCount. Example: PageNumber
        /// 2 and PageCount 3 allow one more load, which fetches page 3.
        /// </summary>
        public ICommand LoadMoreCommand =>
                _loadMoreCommand ??
                new Command(async () => await ExecuteLoadMoreCommand(), () => CanExecuteLoadMoreCommand());

        public ICommand NavigateToViewCommand => new Command<CustomDataType1>(async (item) => await NavigateMedicineEditView(item));

        public ICommand NavigateMedicineAddViewCommand => new Command(async () => await NavigateMedicineAddView());

        #endregion

        #region Base Method Overrides

        /// <summary>
        /// Runs before InitializeAsync. The string "AddTracker" makes the page modal, which changes
        /// how an empty result closes it. Any other string sets IsModal to false, and non-string
        /// data leaves it unchanged.
        /// </summary>
        public override async System.Threading.Tasks.Task PreInitializeAsync(object navigationData)
        {
            if (navigationData != null && navigationData is string)
            {
                IsModal = (string) navigationData == "AddTracker";
            }
            await base.PreInitializeAsync(navigationData);
        }

        /// <summary>
        /// A string navigation argument is passed on as the reminder flag. Only "true" makes the
        /// load send OnMedicineUpdated afterwards.
        /// </summary>
        public override async System.Threading.Tasks.Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            string updateReminders = string.Empty;
            if (navigationData is string)
            {
                updateReminders = (string) navigationData;
            }
            await LoadListDataAsync(updateReminders);
            IsBusy = false;
            await base.InitializeAsync(navigationData);
        }

        public async System.Threading.Tasks.Task ReloadListDataAsync()
        {
            // Go back to page 1
            _paginationInfo = new Pagination();
            IsBusy = true;
            await LoadListDataAsync("false");
            IsBusy = false;
            IsLoaded = true;
        }

        public override async System.Threading.Tasks.Task Reload()
        {
            await Reload("false");
        }

        /// <summary>
        /// Resets PageNumber to 0 so the fetch asks for page 1 and replaces the list. If
        /// Settings.AfterNewRecordDelay is positive, that delay is awaited before loading.
        /// </summary>
        public override async System.Threading.Tasks.Task Reload(object navigationData)
        {
            IsBusy = true;
            PaginationInfo.PageNumber = 0;
            var updateReminders = string.Empty;
            if (navigationData is string)
            {
                updateReminders = (string) navigationData;
            }
            if (Settings.AfterNewRecordDelay > 0)
                await System.Threading.Tasks.Task.Delay(Settings.AfterNewRecordDelay);

            await LoadListDataAsync(updateReminders);
            IsBusy = false;
            await base.Reload(navigationData);
        }


        #endregion

        #region --- Private Helper Methods ---

        private async System.Threading.Tasks.Task LoadListDataAsync(string updateReminders)
        {
            try
            {
                // Requests the next page, GlobalSetting.PaginationSize items at a time. With
                // PageNumber 0 it asks for page 1, and with PageNumber 2 it asks for page 3.
                var medicines = await _medicinesService.GetCustomUserMedicines(string.Empty, HealthRecordRelatedTo.None, PaginationInfo.PageNumber + 1, GlobalSetting.PaginationSize);
                _paginationInfo = _medicinesService.PaginationInfo;
                // RecordCount is read from the pagination just copied from the service, not from
                // the number of items in this batch.
                if (PaginationInfo.RecordCount == 0)
                {
                    var noRecordData = new NoRecordDataItem()
                    {
                        ButtonCaption = AppResources.ButtonAddMedicine,
                        PageTitle = AppResources.MedicinesListViewPageTitle,
                        Heading = AppResources.StringNothingYetHere,
                        Icon = ((char)0xEA2F).ToString(),
                        PageType = typeof(AddMedicineViewModel),
                        Description1 = AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord) ? AppResources.NoDataViewStringMedicineDescription1 : string.Empty,
                        Description2 = string.Empty
                    };

                    // Outside a modal, the no-data page is pushed and then the last back-stack
                    // entry is removed; inside a modal, the modal is closed instead. In both cases
                    // the method returns before touching Medicines.
                    if (!IsModal)
                    {
                        await NavigationService.NavigateToAsync<Jalvoria.Core.ViewModels.Utility.NoDataViewModel>(noRecordData);
                        await NavigationService.RemoveLastFromBackStackAsync();
                    }
                    else
                        await NavigationService.RemoveModalAsync();
                    return;
                }
                // Formatting runs before the items join the collection, so each fetched batch is
                // formatted exactly once here.
                FormatResults(medicines);

                // The page number here is the one the service reported: page 1 replaces the list,
                // and any later page is appended.
                if (PaginationInfo.PageNumber == 1)
                    _medicines.ReplaceRange(medicines);
                else
                    _medicines.AddRange(medicines);

                // Sends OnMedicineUpdated from the App instance and then unsubscribes the App from
                // that same message.
                if (updateReminders == "true")
                {
                    MessagingCenter.Send<App>((App)Application.Current, "OnMedicineUpdated");
                    MessagingCenter.Unsubscribe<App>((App)Application.Current, "OnMedicineUpdated");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers still reach their own IsBusy =
                // false.
                await EventLogHelper.LogEvent("MedicinesListViewModel >> LoadListDataAsync", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Edits each item in place for display. A blank ShortDescription becomes the "other" text,
        /// and a RecordDate other than MinDate is put in front of Description as the display date,
        /// " - ", then the old text. Items with a StatusValue get the effectiveness label and their
        /// status date; the rest get the icon glyph, "-" as status and a hidden icon. Every item
        /// gets TrackerId "5".
        /// </summary>
        private void FormatResults(System.Collections.Generic.IEnumerable<CustomDataType1> medicines)
        {
            foreach (var medicine in medicines)
            {
                if (string.IsNullOrWhiteSpace(medicine.ShortDescription)) medicine.ShortDescription = AppResources.StringOther;
                if (medicine.RecordDate != DateTimeUtility.MinDate)
                {
                    medicine.Description = DateTimeUtility.GetDisplayDate(medicine.RecordDate) + " - " + medicine.Description;
                }

                if (!string.IsNullOrWhiteSpace(medicine.StatusValue))
                {
                    medicine.StatusName = AppResources.StringEffectiveness;
                    medicine.StatusDescription = DateTimeUtility.GetDisplayDate(medicine.StatusDate);
                }
                else
                {
                    medicine.Icon = ((char)0xEA2F).ToString();
                    medicine.StatusValue = "-";
                    medicine.IsShowIcon = false;
                }

                medicine.TrackerId = "5";
            }
        }

        public bool CanExecuteRefreshCommand()
        {
            return !IsBusy;
        }

        /// <summary>
        /// Setting PageNumber to 0 makes LoadListDataAsync fetch page 1, which then replaces the
        /// whole list.
        /// </summary>
        public async System.Threading.Tasks.Task ExecuteRefreshCommand()
        {
            IsBusy = true;

            PaginationInfo.PageNumber = 0;

            await LoadListDataAsync("false");

            IsBusy = false;
        }

        public bool CanExecuteLoadMoreCommand()
        {
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        /// <summary>
        /// PageNumber is not reset here, so the load fetches PageNumber + 1 and appends it.
        /// Example: after page 2 of 3, it loads page 3.
        /// </summary>
        public async System.Threading.Tasks.Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;

            await LoadListDataAsync("false");


            IsBusy = false;
        }

        /// <summary>
        /// Opens AddMedicineViewModel modally with the tapped item so it can be edited. A null item
        /// is ignored.
        /// </summary>
        public async System.Threading.Tasks.Task NavigateMedicineEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    IsBusy = true;
                    await NavigationService.NavigateToModalAsync<AddMedicineViewModel>(item);
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("MedicinesListViewModel - NavigateMedicineEditView", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Opens the same page modally with no item, so a new medicine can be added.
        /// </summary>
        private async System.Threading.Tasks.Task NavigateMedicineAddView()
        {
            try
            {
                IsBusy = true;
                await NavigationService.NavigateToModalAsync<AddMedicineViewModel>();
                IsBusy = false;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("MedicinesListViewModel - NavigateMedicineAddView", e.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion
    }
}

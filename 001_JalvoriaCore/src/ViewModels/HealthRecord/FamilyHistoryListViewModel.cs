/*
 * Loads a paged family-history list from IFamilyHistoryService into an observable collection for a
 * list view. Each load asks the service for the page after PaginationInfo.PageNumber and then
 * adopts the service's PaginationInfo as its own. It replaces the collection when the service
 * reports page 1 and appends for any later page. Reload and the refresh command zero the page
 * number first, while load-more just moves on a page. A zero record count sends the user to a
 * no-data page instead, and tapping a row or the add button opens the add view modally.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.FamilyHistory;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class FamilyHistoryListViewModel : ViewModelBase
    {
        #region [Variables]

        /// <summary>
        /// Backing store for the bound list; ReplaceRange on page 1 and AddRange for later pages
        /// keep it in step with the pages fetched since the last reset.
        /// </summary>
        private ObservableRangeCollection<CustomDataType1> _familyHistory;
        private bool _isMock;

        private ICommand _refreshCommand;
        private ICommand _loadMoreCommand;

        private IFamilyHistoryService _familyHistoryService;
        /// <summary>
        /// Replaced by the service's PaginationInfo after each fetch, so PageNumber, PageCount and
        /// RecordCount describe the latest response rather than values tracked here.
        /// </summary>
        private Pagination _paginationInfo;

        #endregion [Variables]

        #region [Constructors]

        public FamilyHistoryListViewModel(IFamilyHistoryService familyHistoryService)
        {
            _familyHistoryService = familyHistoryService;
            _paginationInfo = new Pagination();
            _familyHistory = new ObservableRangeCollection<CustomDataType1>();
        }

        #endregion [Constructors]

        #region [Properties]

        public ObservableRangeCollection<CustomDataType1> FamilyHistory => _familyHistory;

        public Pagination PaginationInfo
        {
            get
            {
                return _paginationInfo;
            }
            set
            {
                _paginationInfo = value;
            }
        }

        public bool IsMock
        {
            get
            {
                return _isMock;
            }

            set
            {
                _isMock = value;
                RaisePropertyChanged(() => IsMock);
            }
        }

        /// <summary>
        /// Its can-execute check reports false while IsBusy is set, during any load started by this
        /// view model.
        /// </summary>
        public ICommand RefreshCommand => _refreshCommand ?? new Command(async () => await ExecuteRefreshCommand(), () => CanExecuteRefreshCommand());

        /// <summary>
        /// The can-execute check allows another page only when not busy and PageNumber is below
        /// PageCount: with PageCount 3, page 2 allows one more fetch, page 3 does not.
        /// </summary>
        public ICommand LoadMoreCommand => _loadMoreCommand ?? new Command(async () => await ExecuteLoadMoreCommand(), () => CanExecuteLoadMoreCommand());

        public ICommand NavigateToViewCommand
        {
            get
            {
                // Passes the tapped item to NavigateFamilyHistoryEditView, which ignores a null
                // item.
                return new Command<CustomDataType1>(async (item) => await NavigateFamilyHistoryEditView(item));
            }
        }

        public ICommand NavigateFamilyHistoryAddViewCommand
        {
            get
            {
                return new Command(async () => await NavigateFamilyHistoryAddView());
            }
        }

        #endregion [Properties]

        #region [Behaviour Overrides]

        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            await LoadListDataAsync();

            IsBusy = false;
            await base.InitializeAsync(navigationData);
        }

        public override async Task Reload()
        {
            IsBusy = true;

            // Zeroing the page makes LoadListDataAsync request page 1, and a reported PageNumber
            // of 1 then replaces the collection instead of appending.
            PaginationInfo.PageNumber = 0;
            // If there is delay after adding a new record - delay for set time then load the fresh list data
            if (Settings.AfterNewRecordDelay > 0)
            {
                await Task.Delay(Settings.AfterNewRecordDelay);
            }

            await LoadListDataAsync();

            IsBusy = false;

            await base.Reload();
        }

        #endregion [Behaviour Overrides]

        #region [Helper Data Load Methods]

        private async Task LoadListDataAsync()
        {
            try
            {
                // Requests the page after the current one: PageNumber 0 asks for page 1,
                // PageNumber 2 asks for page 3, each GlobalSetting.PaginationSize long.
                var familyHistory = await _familyHistoryService.GetCustomUserFamilyHistory(string.Empty, PaginationInfo.PageNumber + 1, GlobalSetting.PaginationSize);
                _paginationInfo = _familyHistoryService.PaginationInfo;

                // A zero total leads to the no-data page, which carries AddFamilyHistoryViewModel
                // as its PageType for its add button; returning here skips formatting, so the
                // collection keeps whatever it held.
                if (PaginationInfo.RecordCount == 0)
                {
                    var noRecordModel = new NoRecordDataItem()
                    {
                        ButtonCaption = AppResources.ButtonAddFamilyHistory,
                        PageTitle = AppResources.FamilyHistoryListViewPageTitle,
                        Heading = AppResources.StringNothingYetHere,
                        Icon = "\uEA29",
                        PageType = typeof(AddFamilyHistoryViewModel),
                        Description1 = AppResources.NoDataViewStringFamilyHistoryDescription1,
                        Description2 = string.Empty
                    };
                    await NavigationService.NavigateToAsyncByType(typeof(NoDataViewModel), noRecordModel);
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }

                // Formatting changes the fetched items in place before they reach the bound
                // collection.
                FormatResults(familyHistory);

                // Page 1 replaces every row, clearing rows from earlier loads; any other page is
                // appended.
                if (PaginationInfo.PageNumber == 1)
                {
                    _familyHistory.ReplaceRange(familyHistory);
                }
                else
                {
                    _familyHistory.AddRange(familyHistory, NotifyCollectionChangedAction.Add);
                }
            }
            catch (Exception ex)
            {
                // Errors, including any thrown in FormatResults, are logged and swallowed, so the
                // callers still go on to clear IsBusy.
                await EventLogHelper.LogEvent("FamilyHistoryListViewModel >> LoadListDataAsync", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Format the list results before rendering in the list view
        /// </summary>
        /// <param name="familyHistory"></param>
        private void FormatResults(IEnumerable<CustomDataType1> familyHistory)
        {
            // Description is wrapped in the age-diagnosed format only when it has text;
            // StatusValue and IsShowIcon are set for every item.
            foreach (var item in familyHistory)
            {
                if (!string.IsNullOrWhiteSpace(item.Description))
                {
                    item.Description = string.Format(AppResources.StringAgeDiagnosed, item.Description);
                }

                item.StatusValue = "-";

                item.IsShowIcon = true;

                // The icon comes from a case-insensitive substring match on ShortDescription:
                // "Maternal aunt" or "Sister" gets the first glyph, "Father" the second. A null
                // ShortDescription throws here, and the exception is caught and logged in
                // LoadListDataAsync.
                if (item.ShortDescription.ToLower().Contains("mother") || item.ShortDescription.ToLower().Contains("sister") || item.ShortDescription.ToLower().Contains("aunt"))
                {
                    item.Icon = "\uEB51";
                    item.StatusValue = "-";
                }
                else
                {
                    item.Icon = "\uEB54";
                    item.StatusValue = "-";
                }
            }
        }

        #endregion [Helper Data Load Methods]

        #region [Commands]

        public bool CanExecuteRefreshCommand()
        {
            return !IsBusy;
        }

        public async Task ExecuteRefreshCommand()
        {
            IsBusy = true;

            // Same reset as Reload, without the post-add delay.
            PaginationInfo.PageNumber = 0;
            await LoadListDataAsync();

            IsBusy = false;
        }

        public bool CanExecuteLoadMoreCommand()
        {
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        /// <summary>
        /// Leaves PageNumber alone; the +1 in LoadListDataAsync moves to the next page.
        /// </summary>
        public async Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;
            await LoadListDataAsync();

            IsBusy = false;
        }

        /// <summary>
        /// Opens the add view modally with the tapped item for editing; a null item does nothing.
        /// </summary>
        public async Task NavigateFamilyHistoryEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    IsBusy = true;
                    await NavigationService.NavigateToModalAsync<AddFamilyHistoryViewModel>(item);
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("FamilyHistoryListViewModel - NavigateFamilyHistoryEditView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Opens the same modal add view with no item, so a new record is created.
        /// </summary>
        private async Task NavigateFamilyHistoryAddView()
        {
            try
            {
                IsBusy = true;
                await NavigationService.NavigateToModalAsync<AddFamilyHistoryViewModel>();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("FamilyHistoryListViewModel - NavigateFamilyHistoryAddView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        #endregion [Commands]
    }
}

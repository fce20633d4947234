/*
 * Loads a paged list of vault files from IFileVaultService into an observable collection and keeps
 * it current through initialize, reload, refresh and load-more requests. Each fetch asks for the
 * page after PaginationInfo.PageNumber and replaces PaginationInfo with the service's copy. It
 * then replaces the collection for page 1 or appends for later pages. A zero record count routes
 * to a no-data page instead. Before display, each item's record date becomes its description text,
 * and taps open the add-file view modally, with or without the tapped item.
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
using Jalvoria.Core.Services.FileVault;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class FileVaultListViewModel : ViewModelBase
    {
        #region [Variables]

        /// <summary>
        /// Bound list of files; holds every page fetched since the last reset to page 1.
        /// </summary>
        private ObservableRangeCollection<CustomDataType1> _filesList;
        private bool _isMock;

        private ICommand _refreshCommand;
        private ICommand _loadMoreCommand;

        private IFileVaultService _fileVaultService;
        /// <summary>
        /// Overwritten by the service's PaginationInfo after every fetch, so paging decisions use
        /// the latest response.
        /// </summary>
        private Pagination _paginationInfo;

        #endregion [Variables]

        #region [Constructors]

        public FileVaultListViewModel(IFileVaultService fileVaultService)
        {
            _fileVaultService = fileVaultService;
            _paginationInfo = new Pagination();
            _filesList = new ObservableRangeCollection<CustomDataType1>();
        }

        #endregion [Constructors]

        #region [Properties]

        public ObservableRangeCollection<CustomDataType1> FilesList => _filesList;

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
        /// Reports can-execute only while no load is running (IsBusy false).
        /// </summary>
        public ICommand RefreshCommand => _refreshCommand ?? new Command(async () => await ExecuteRefreshCommand(), () => CanExecuteRefreshCommand());

        /// <summary>
        /// Allows another page only when not busy and PageNumber is below PageCount; e.g. 1 of 4
        /// allows it, 4 of 4 does not.
        /// </summary>
        public ICommand LoadMoreCommand => _loadMoreCommand ?? new Command(async () => await ExecuteLoadMoreCommand(), () => CanExecuteLoadMoreCommand());

        public ICommand NavigateToViewCommand
        {
            get
            {
                // Routes the tapped row to NavigateFileVaultEditView, which ignores null.
                return new Command<CustomDataType1>(async (item) => await NavigateFileVaultEditView(item));
            }
        }

        public ICommand NavigateFileVaultAddViewCommand
        {
            get
            {
                return new Command(async () => await NavigateFileVaultAddView());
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

            // Resetting to 0 makes the next load request page 1 and replace the whole list.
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
                // Page number sent is one past the current one, so 0 requests page 1;
                // GlobalSetting.PaginationSize sets the page length.
                var filesList = await _fileVaultService.GetPagedCustomFilesList(string.Empty, PaginationInfo.PageNumber + 1, GlobalSetting.PaginationSize);
                _paginationInfo = _fileVaultService.PaginationInfo;

                // No records at all: the no-data page gets AddFileVaultViewModel as its PageType
                // so its button can open the add screen.
                if (PaginationInfo.RecordCount == 0)
                {
                    var noRecordModel = new NoRecordDataItem()
                    {
                        ButtonCaption = AppResources.ButtonAddFile,
                        PageTitle = AppResources.FileVaultListViewPageTitle,
                        Heading = AppResources.StringNothingYetHere,
                        Icon = "\uEA2A",
                        PageType = typeof(AddFileVaultViewModel),
                        Description1 = AppResources.NoDataViewStringFileVaultDescription1,
                        Description2 = string.Empty
                    };
                    // Uses the generic NavigateToAsync form with the no-data model as navigation
                    // data; returning afterwards skips formatting and leaves the collection as it
                    // was.
                    await NavigationService.NavigateToAsync<NoDataViewModel>(noRecordModel);
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }

                FormatResults(filesList);

                // Only a reported page 1 replaces the list; later pages are added to the end.
                if (PaginationInfo.PageNumber == 1)
                {
                    _filesList.ReplaceRange(filesList);
                }
                else
                {
                    _filesList.AddRange(filesList, NotifyCollectionChangedAction.Add);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and not rethrown, so the callers still clear IsBusy
                // afterwards.
                await EventLogHelper.LogEvent("FileVaultListViewModel >> LoadListDataAsync", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Format the list results before rendering in the list view
        /// </summary>
        /// <param name="filesList"></param>
        private void FormatResults(IEnumerable<CustomDataType1> filesList)
        {
            foreach (var item in filesList)
            {
                if (!string.IsNullOrWhiteSpace(item.ShortDescription))
                {
                    item.ShortDescription = item.ShortDescription;
                }

                // Only a real date, meaning anything other than DateTimeUtility.MinDate, replaces
                // Description with its display form; an item at MinDate keeps the Description from
                // the service.
                if (item.RecordDate != DateTimeUtility.MinDate)
                {
                    item.Description = DateTimeUtility.GetDisplayDate(item.RecordDate);
                }

                // File rows show no icon, and each row's status text is "-".
                item.IsShowIcon = false;
                item.StatusValue = "-";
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

            // Same page reset as Reload, without waiting for the post-add delay.
            PaginationInfo.PageNumber = 0;
            await LoadListDataAsync();

            IsBusy = false;
        }

        public bool CanExecuteLoadMoreCommand()
        {
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        /// <summary>
        /// Keeps PageNumber, so the load fetches the following page and appends it.
        /// </summary>
        public async Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;
            await LoadListDataAsync();

            IsBusy = false;
        }

        /// <summary>
        /// Opens the add-file view modally with the tapped item for editing; null is ignored.
        /// </summary>
        private async Task NavigateFileVaultEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    IsBusy = true;
                    await NavigationService.NavigateToModalAsync<AddFileVaultViewModel>(item);
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("FileVaultListViewModel - NavigateFileVaultEditView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Opens the add-file view modally with no item, for a new file.
        /// </summary>
        private async Task NavigateFileVaultAddView()
        {
            try
            {
                IsBusy = true;
                await NavigationService.NavigateToModalAsync<AddFileVaultViewModel>();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("FileVaultListViewModel - NavigateFileVaultAddView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        #endregion [Commands]
    }
}

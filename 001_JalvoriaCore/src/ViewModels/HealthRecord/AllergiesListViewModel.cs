/*
 * Shows the user's allergies as a paged list from the allergy service, or sends the user to a
 * no-data page when there are none. Every load goes through LoadListDataAsync. It asks for the
 * page after PaginationInfo.PageNumber and then adopts the service's pagination. Callers therefore
 * choose between reloading from page 1 and fetching the next page only by resetting PageNumber to
 * 0 or leaving it alone. Each entry point sets IsBusy around the load, and
 * CanExecuteLoadMoreCommand reads that flag together with the page counts.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Allergy;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using DateTimeUtility = Jalvoria.Core.Helpers.Utility.DateTimeUtility;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class AllergiesListViewModel : ViewModelBase
    {
        static INavigationService _navigationService;
        IAllergyService _allergyService;
        Pagination _paginationInfo;
        /// <summary>
        /// The bound list. It is assigned only here, so the view keeps the same instance while its
        /// contents are replaced or extended.
        /// </summary>
        private ObservableRangeCollection<CustomDataType1> _allergies;
        private bool _isMock;
        ICommand _refreshCommand;
        ICommand _loadMoreCommand;

        public AllergiesListViewModel(IAllergyService allergyService)
        {
            _allergyService = allergyService;
            _paginationInfo = new Pagination();
            _allergies = new ObservableRangeCollection<CustomDataType1>();
            IsLoaded = true;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        public ObservableRangeCollection<CustomDataType1> Allergies { get { return _allergies; } }
        public Pagination PaginationInfo
        {
            get => _paginationInfo;
            set => _paginationInfo = value;
        }

        public bool IsMock
        {
            get { return _isMock; }
            set { _isMock = value; RaisePropertyChanged(() => IsMock); }
        }

        /// <summary>
        /// Created on first access and cached, so every read returns the same command.
        /// </summary>
        public ICommand RefreshCommand =>
            _refreshCommand ?? (_refreshCommand = new Command(async () => await ExecuteRefreshCommand(), () => { return CanExecuteRefreshCommand(); }));

        public ICommand LoadMoreCommand =>
             _loadMoreCommand ?? (_loadMoreCommand = new Command(async () => await ExecuteLoadMoreCommand(), () => { return CanExecuteLoadMoreCommand(); }));

        public ICommand NavigateToViewCommand
        {
            get
            {
                return new Command<CustomDataType1>(async (item) => await NavigateAllergyEditView(item));
            }
        }

        public ICommand NavigateAllergyAddViewCommand
        {
            get
            {
                return new Command(async () => await NavigateAllergyAddView());
            }
        }

        /// <summary>
        /// The navigation data "AddTracker" marks the page as modal, which changes how
        /// LoadListDataAsync handles an empty list. Any other string sets IsModal to false, and
        /// non-string data leaves it unchanged.
        /// </summary>
        public async override Task PreInitializeAsync(object navigationData)
        {
            if (navigationData != null && navigationData is string)
            {
                IsModal = (string)navigationData == "AddTracker";
            }

            await base.PreInitializeAsync(navigationData);
        }

        public async override Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            await LoadListDataAsync();

            IsBusy = false;

            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Resetting PageNumber to 0 makes the next fetch ask for page 1 and replace the list. When
        /// Settings.AfterNewRecordDelay is positive, the fetch waits that many milliseconds first.
        /// </summary>
        public async override Task Reload()
        {
            IsBusy = true;

            PaginationInfo.PageNumber = 0;

            if (Settings.AfterNewRecordDelay > 0)
            {
                await Task.Delay(Settings.AfterNewRecordDelay);
            }

            await LoadListDataAsync();

            IsBusy = false;

            await base.Reload();
        }

        /// <summary>
        /// Starts from a new Pagination object, as the constructor does, rather than resetting
        /// PageNumber. IsLoaded is set once the fetch returns.
        /// </summary>
        public async Task ReloadListDataAsync()
        {
            _paginationInfo = new Pagination();
            IsBusy = true;

            await LoadListDataAsync();

            IsBusy = false;
            IsLoaded = true;
        }

        private async Task LoadListDataAsync()
        {
            try
            {
                // Requests page PageNumber + 1 with the global page size. For example, if the
                // previous load left PageNumber at 2, this asks for page 3.
                var allergies = await _allergyService.GetCustomUserAllergies(string.Empty, PaginationInfo.PageNumber + 1, GlobalSetting.PaginationSize);
                // After this, PageNumber, PageCount and RecordCount come from the service and
                // drive the next request and the load-more check.
                _paginationInfo = _allergyService.PaginationInfo;

                // A zero record count means there are no allergies. Description1 is left blank
                // when the health record page is not available.
                if (PaginationInfo.RecordCount == 0)
                {
                    var data = new NoRecordDataItem
                    {
                        ButtonCaption = Resx.AppResources.ButtonAddAllergy,
                        PageTitle = Resx.AppResources.AllergiesListViewPageTitle,
                        Heading = Resx.AppResources.StringNothingYetHere,
                        Icon = "\uEA20",
                        PageType = typeof(AddAllergyViewModel),
                        Description1 = AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord) ? Resx.AppResources.NoDataViewStringAllergyDescription1 : string.Empty,
                        Description2 = Resx.AppResources.NoDataViewStringAllergyDescription2
                    };

                    // Outside a modal, the no-data page is pushed and the last back-stack entry is
                    // removed. Inside a modal, the modal is closed instead.
                    if (!IsModal)
                    {
                        await NavigationService.NavigateToAsync<Utility.NoDataViewModel>(data);
                        await NavigationService.RemoveLastFromBackStackAsync();
                    }
                    else
                    {
                        await NavigationService.RemoveModalAsync();
                    }
                }
                else
                {
                    FormatResults(allergies);
                    // Page 1 replaces the contents, so a refresh does not duplicate rows. Later
                    // pages are appended.
                    if (PaginationInfo.PageNumber == 1)
                    {
                        _allergies.ReplaceRange(allergies);
                    }
                    else
                    {
                        _allergies.AddRange(allergies, NotifyCollectionChangedAction.Add);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the list stays as it was and callers still
                // reach the line that clears IsBusy.
                await EventLogHelper.LogEvent("AllergiesListViewModel >> LoadListDataAsync", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Rewrites each item in place. A RecordDate other than MinDate is put in front of the
        /// description, giving "&lt;display date&gt; - &lt;description&gt;". A blank StatusValue
        /// becomes "-" with the icon set but hidden. Every item gets its status date as
        /// StatusDescription and tracker id "1".
        /// </summary>
        private void FormatResults(System.Collections.Generic.IEnumerable<CustomDataType1> allergies)
        {
            foreach (var item in allergies)
            {
                if (item.RecordDate != DateTimeUtility.MinDate)
                {
                    item.Description = $"{DateTimeUtility.GetDisplayDate(item.RecordDate)} - {item.Description}";
                }

                if (string.IsNullOrWhiteSpace(item.StatusValue))
                {
                    item.Icon = "\uEA20";
                    item.IsShowIcon = false;
                    item.StatusValue = "-";
                }

                item.StatusDescription = DateTimeUtility.GetDisplayDate(item.StatusDate);
                item.TrackerId = "1";
            }
        }

        public bool CanExecuteRefreshCommand()
        {
            return !IsBusy;
        }

        public async Task ExecuteRefreshCommand()
        {
            IsBusy = true;

            PaginationInfo.PageNumber = 0;
            await LoadListDataAsync();

            IsBusy = false;
        }

        public bool CanExecuteLoadMoreCommand()
        {
            // Allowed only while not busy and the last fetched page is below PageCount. For
            // example, page 2 of 3 allows another load, but page 3 of 3 does not.
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        /// <summary>
        /// Leaves PageNumber as it is, so the following page is fetched and appended.
        /// </summary>
        public async Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;
            await LoadListDataAsync();

            IsBusy = false;
        }

        /// <summary>
        /// Opens the allergy add/edit page modally with the tapped item. A null item does nothing.
        /// </summary>
        public async Task NavigateAllergyEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    IsBusy = true;
                    await NavigationService.NavigateToModalAsync<AddAllergyViewModel>(item);
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("AllergiesListViewModel - NavigateAllergyEditView", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Opens the same page with no item, for adding an allergy.
        /// </summary>
        async Task NavigateAllergyAddView()
        {
            try
            {
                IsBusy = true;
                await NavigationService.NavigateToModalAsync<AddAllergyViewModel>();
                IsBusy = false;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("AllergiesListViewModel - NavigateAllergyAddView", e.ToString(), EventLogSeverity.Error);
            }
        }
    }
}

/*
 * Builds the grouped, display-ready sections of a user's health record for a Xamarin.Forms page
 * and publishes them through change-notifying properties, each list with a computed height value.
 * LoadData turns an optional saved view into a timeline filter, a date range and id lists, and
 * fills the profile strings. It then starts a chain in which each section loader fetches from a
 * service, turns the records into UIHRDataGroup and UIHRDataItem rows, and calls the next loader.
 * LoadTimeline runs separately, is paged, and reads the filter that LoadData leaves behind.
 * Commands open or close modal pages through the navigation services.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.Services.Symptom;
using Jalvoria.Core.Services.Users;
using Xamarin.Forms;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Utility;

using System.Linq;
using System.ComponentModel.DataAnnotations;
using Jalvoria.Core.Models.LabTests;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.SideEffect;
using Plugin.Media.Abstractions;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    /// <summary>
    /// View model for the health record page. Its block lists are plain List instances, so the view
    /// sees a change only when a whole list is assigned through a property setter. For that reason
    /// every loader builds into its backing field first and assigns the property once at the end.
    /// </summary>
    public class UserHealthRecordViewModel : ViewModelBase
    {
        /// <summary>
        /// Running height totals for each bound list, built from the layout constants below. Some
        /// loaders compute a total in one formula; others add to the field row by row before
        /// publishing it through the matching property.
        /// </summary>
        private int _appointmentsListHeight;
        private int _conditionsListHeight;
        private int _medicinesListHeight;
        private int _allergiesListHeight;
        private int _majorEventsListHeight;
        private int _labResultsListHeight;
        private int _immunisationsListHeight;
        private int _familyHistoryListHeight;
        private int _timelineListHeight;

        private IHealthRecordService _healthRecordService;
        private ISymptomService _symptomService;
        private ISideEffectService _sideEffectService;
        private IUserService _userService;
        /// <summary>
        /// Static, so every instance shares it, and each constructor call replaces the shared value
        /// with a freshly resolved service.
        /// </summary>
        private static INavigationService _navigationService;

        private HealthRecordViewDetailUserData _hRUserInfo;
        /// <summary>
        /// Each read returns a new list of the id/label pairs in SavedViewsList, ready for a
        /// picker-style binding.
        /// </summary>
        public List<KeyValuePair<string, string>> SavedViewsItemList => SavedViewsList.ToList();

        /// <summary>
        /// Saved view ids mapped to display labels; the keys are strings, matching the string form
        /// that InitializeAsync and LoadData accept as a filter id.
        /// </summary>
        Dictionary<string, string> SavedViewsList = new Dictionary<string, string>()
        {
            { "1", "Default view" },
            { "3", "Another View" },
            { "4", "Another view 1" },
            { "5", AppResources.StringYearly }
        };

        /// <summary>
        /// Group title used for records whose parsed date has year 1900, the marker every
        /// date-grouping loader uses for an undated record.
        /// </summary>
        string _dateNotProvided = "Date Not Provided";

        /// <summary>
        /// Comma-separated id lists collected from a saved view in LoadData. Each id is followed by
        /// a comma, so the text handed to the service ends with one, for example "a,b,".
        /// </summary>
        string _selectedConditionIds = string.Empty;
        string _selectedLabResultsCateogryIds = string.Empty;

        /// <summary>
        /// Layout constants for the list heights: 50 per group title, 80 per data row, 100 for a
        /// nested symptom or side-effect header, and 100 added once per list when the device idiom
        /// is Phone.
        /// </summary>
        int _groupTitleHeight = 50;
        int _dataItemHeight = 80;
        int _symHeaderHeight = 100;
        int _smallDeviceExtraHeight = 100;

        /// <summary>
        /// Filter sent to GetHealthRecordTimeline. It starts as a default instance and is replaced
        /// in LoadData, so LoadTimeline reflects a saved view only if LoadData has run first.
        /// </summary>
        TimelineFilter _timelineFilter = new TimelineFilter();

        string _viewTitle = AppResources.UserHealthRecordViewTitle;
        /// <summary>
        /// Headers are upper-cased once, when the field is initialised, using the current culture's
        /// casing rules for ToUpper.
        /// </summary>
        string _profileBlockHeader = AppResources.StringProfile.ToUpper();
        string _upcomingAppointmentsBlockHeader = AppResources.StringUpcomingAppointments.ToUpper();

        string _medicalNumber = string.Empty;
        string _registerDonor = string.Empty;
        string _userWeight = string.Empty;
        string _userHeight = string.Empty;
        string _parentsEthnicOrigin = string.Empty;
        bool _showAgeDOBCountry = true;
        string _ageDOBCountry = string.Empty;

        List<UserAppointment> _upcomingAppointments = new List<UserAppointment>();
        List<UIHRDataGroup> _userAppointmentsBlock = new List<UIHRDataGroup>();
        List<UIHRDataGroup> _userMajorEventsBlock = new List<UIHRDataGroup>();
        List<UIHRDataGroup> _userAllergiesBlock = new List<UIHRDataGroup>();
        List<UIHRDataGroup> _userConditionsBlock = new List<UIHRDataGroup>();
        List<UIHRDataGroup> _userConditionSymptoms = new List<UIHRDataGroup>();
        List<UIHRDataGroup> _userMedicinesBlock = new List<UIHRDataGroup>();
        List<UIHRDataGroup> _userMedicineSideEffects = new List<UIHRDataGroup>();
        List<UIHRDataGroup> _userImmunisationsBlock = new List<UIHRDataGroup>();
        List<UIHRDataGroup> _userFamilyHistoryBlock = new List<UIHRDataGroup>();
        List<UIHRDataGroup> _userLabResultsBlock = new List<UIHRDataGroup>();
        List<UIHRDataGroup> _userTimelineBlock = new List<UIHRDataGroup>();

        /// <summary>
        /// Services arrive by injection. The navigation service is resolved from ViewModelLocator
        /// instead and stored in the static field.
        /// </summary>
        public UserHealthRecordViewModel(IHealthRecordService healthRecordService, IUserService userService, ISymptomService symptomService, ISideEffectService sideEffectService)
        {
            _healthRecordService = healthRecordService;
            _symptomService = symptomService;
            _userService = userService;
            _sideEffectService = sideEffectService;

            // Overwrites the static shared by all instances; Cancel and NavigateToListing read it,
            // while the other navigation calls use the inherited NavigationService.
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        /// <summary>
        /// Each height and block property raises PropertyChanged on every set, even when the value
        /// is unchanged, so assigning the same list again still refreshes the binding.
        /// </summary>
        public int AppointmentsListHeight
        {
            get { return _appointmentsListHeight; }
            set
            {
                _appointmentsListHeight = value;
                RaisePropertyChanged(() => AppointmentsListHeight);
            }
        }

        public int ConditionsListHeight
        {
            get { return _conditionsListHeight; }
            set
            {
                _conditionsListHeight = value;
                RaisePropertyChanged(() => ConditionsListHeight);
            }
        }

        public int MedicinesListHeight
        {
            get { return _medicinesListHeight; }
            set
            {
                _medicinesListHeight = value;
                RaisePropertyChanged(() => MedicinesListHeight);
            }
        }

        public int AllergiesListHeight
        {
            get { return _allergiesListHeight; }
            set
            {
                _allergiesListHeight = value;
                RaisePropertyChanged(() => AllergiesListHeight);
            }
        }

        public int MajorEventsListHeight
        {
            get { return _majorEventsListHeight; }
            set
            {
                _majorEventsListHeight = value;
                RaisePropertyChanged(() => MajorEventsListHeight);
            }
        }

        public int LabResultsListHeight
        {
            get { return _labResultsListHeight; }
            set
            {
                _labResultsListHeight = value;
                RaisePropertyChanged(() => LabResultsListHeight);
            }
        }

        internal void ShowOrHideContent(UIHRDataItem item)
        {
            var title = item.Title;
        }

        public int ImmunisationsListHeight
        {
            get { return _immunisationsListHeight; }
            set
            {
                _immunisationsListHeight = value;
                RaisePropertyChanged(() => ImmunisationsListHeight);
            }
        }

        public int FamilyHistoryListHeight
        {
            get { return _familyHistoryListHeight; }
            set
            {
                _familyHistoryListHeight = value;
                RaisePropertyChanged(() => FamilyHistoryListHeight);
            }
        }

        public int TimelineListHeight
        {
            get { return _timelineListHeight; }
            set
            {
                _timelineListHeight = value;
                RaisePropertyChanged(() => TimelineListHeight);
            }
        }

        public List<UIHRDataGroup> UserTimelineBlock
        {
            get { return _userTimelineBlock; }
            set
            {
                _userTimelineBlock = value;
                RaisePropertyChanged(() => UserTimelineBlock);
            }
        }

        public List<UIHRDataGroup> UserMedicinesBlock
        {
            get { return _userMedicinesBlock; }
            set
            {
                _userMedicinesBlock = value;
                RaisePropertyChanged(() => UserMedicinesBlock);
            }
        }

        public List<UIHRDataGroup> UserMedicineSideEffects
        {
            get { return _userMedicineSideEffects; }
            set
            {
                _userMedicineSideEffects = value;
                RaisePropertyChanged(() => UserMedicineSideEffects);
            }
        }

        public List<UIHRDataGroup> UserConditionSymptoms
        {
            get { return _userConditionSymptoms; }
            set
            {
                _userConditionSymptoms = value;
                RaisePropertyChanged(() => UserConditionSymptoms);
            }
        }

        public List<UIHRDataGroup> UserConditionsBlock
        {
            get { return _userConditionsBlock; }
            set
            {
                _userConditionsBlock = value;
                RaisePropertyChanged(() => UserConditionsBlock);
            }
        }

        public List<UIHRDataGroup> UserAllergiesBlock
        {
            get { return _userAllergiesBlock; }
            set
            {
                _userAllergiesBlock = value;
                RaisePropertyChanged(() => UserAllergiesBlock);
            }
        }

        public string ViewTitle
        {
            get { return _viewTitle; }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        public HealthRecordViewDetailUserData HRUserInfo
        {
            get { return _hRUserInfo; }
            set
            {
                _hRUserInfo = value;
                RaisePropertyChanged(() => HRUserInfo);
            }
        }

        public bool ShowAgeDOBCountry
        {
            get { return _showAgeDOBCountry; }
            set
            {
                _showAgeDOBCountry = value;
                RaisePropertyChanged(() => ShowAgeDOBCountry);
            }
        }

        public string ParentsEthnicOrigin
        {
            get { return _parentsEthnicOrigin; }
            set
            {
                _parentsEthnicOrigin = value;
                RaisePropertyChanged(() => ParentsEthnicOrigin);
            }
        }

        public string UserHeight
        {
            get { return _userHeight; }
            set
            {
                _userHeight = value;
                RaisePropertyChanged(() => UserHeight);
            }
        }

        public string UserWeight
        {
            get { return _userWeight; }
            set
            {
                _userWeight = value;
                RaisePropertyChanged(() => UserWeight);
            }
        }

        public string RegisterDonor
        {
            get { return _registerDonor; }
            set
            {
                _registerDonor = value;
                RaisePropertyChanged(() => RegisterDonor);
            }
        }

        public string MedicalNumber
        {
            get { return _medicalNumber; }
            set
            {
                _medicalNumber = value;
                RaisePropertyChanged(() => MedicalNumber);
            }
        }

        public string AgeDOBCountry
        {
            get { return _ageDOBCountry; }
            set
            {
                _ageDOBCountry = value;
                RaisePropertyChanged(() => AgeDOBCountry);
            }
        }

        public List<UserAppointment> UpcomingAppointments
        {
            get { return _upcomingAppointments; }
            set
            {
                _upcomingAppointments = value;
                RaisePropertyChanged(() => UpcomingAppointments);
            }
        }

        public List<UIHRDataGroup> UserAppointmentsBlock
        {
            get { return _userAppointmentsBlock; }
            set
            {
                _userAppointmentsBlock = value;
                RaisePropertyChanged(() => UserAppointmentsBlock);
            }
        }

        public List<UIHRDataGroup> UserImmunisationsBlock
        {
            get
            {
                return _userImmunisationsBlock;
            }
            set
            {
                _userImmunisationsBlock = value;
                RaisePropertyChanged(() => UserImmunisationsBlock);
            }
        }

        public List<UIHRDataGroup> UserLabResultsBlock
        {
            get
            {
                return _userLabResultsBlock;
            }
            set
            {
                _userLabResultsBlock = value;
                RaisePropertyChanged(() => UserLabResultsBlock);
            }
        }

        public List<UIHRDataGroup> UserFamilyHistoryBlock
        {
            get
            {
                return _userFamilyHistoryBlock;
            }
            set
            {
                _userFamilyHistoryBlock = value;
                RaisePropertyChanged(() => UserFamilyHistoryBlock);
            }
        }

        public List<UIHRDataGroup> UserMajorEventsBlock
        {
            get { return _userMajorEventsBlock; }
            set
            {
                _userMajorEventsBlock = value;
                RaisePropertyChanged(() => UserMajorEventsBlock);
            }
        }

        /// <summary>
        /// Each read of a command property creates a new Command that wraps the matching async
        /// method.
        /// </summary>
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async param => await Navigating(param));

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param => await Navigated(param));

        public ICommand DeleteCommand => new Command(async () => await DeleteRecordCommand());

        public ICommand SaveCommand => new Command(async () => await SaveRecordCommand());

        public ICommand CancelCommand => new Command(async () => await Cancel());

        public ICommand NavigateToFilterViewCommand => new Command(async () => await NavigateToFilterView());

        public ICommand SaveCurrentViewCommand => new Command(async () => await SaveCurrentView());

        /// <summary>
        /// Opens the filters modal with no navigation data. IsBusy is set for the duration of the
        /// await and is cleared on both the normal and the exception path.
        /// </summary>
        private async Task NavigateToFilterView()
        {
            try
            {
                IsBusy = true;
                await NavigationService.NavigateToModalByType(typeof(HealthRecordFiltersViewModel), null);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // Reset here as well, because an exception skips the IsBusy = false inside the try
                // block.
                IsBusy = false;
                await EventLogHelper.LogEvent("UserHealthViewModel - NavigateToFilterView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Opens the same HealthRecordFiltersViewModel modal, with null data, as
        /// NavigateToFilterView, and logs under its own event name.
        /// </summary>
        private async Task SaveCurrentView()
        {
            try
            {
                IsBusy = true;
                await NavigationService.NavigateToModalByType(typeof(HealthRecordFiltersViewModel), null);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent("UserHealthViewModel - SaveCurrentView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Runs once the bound web view has finished navigating. It ends the busy state and marks
        /// the page as loaded.
        /// </summary>
        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {

                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        async Task Navigating(WebNavigatingEventArgs param)
        {
        }

        async Task DeleteRecordCommand()
        {
            try
            {
                // IsClicked makes a second tap a no-op while a first one is still in progress.
                if (IsClicked)
                {
                    return;
                }

                IsClicked = true;
                IsBusy = true;

                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - DeleteRecordCommand", ex.ToString(), EventLogSeverity.Error);
            }
        }

        async Task SaveRecordCommand()
        {
            try
            {
                if (IsClicked)
                {
                    return;
                }

                IsClicked = true;
                IsBusy = true;

                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Pops the top modal page through the static navigation service; there is no try block, so
        /// a failure propagates to the caller.
        /// </summary>
        async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }

        /// <summary>
        /// Closes the modal, then decides what to show next from the page that becomes current once
        /// the modal is gone.
        /// </summary>
        async Task NavigateToListing()
        {
            await _navigationService.RemoveModalAsync();

            var currentPageVM = _navigationService.CurrentPageViewModel;
            // Type equality is exact, so a subclass of NoDataViewModel takes the Reload branch
            // instead.
            if (currentPageVM.GetType() == typeof(NoDataViewModel))
            {
                await NavigationService.NavigateToAsync<AllergiesListViewModel>();
                // Dropping the previous back-stack entry after navigating means the back button
                // skips the no-data page and does not return to it.
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else
            {
                // Any other page under the modal reloads itself in place so it shows current data.
                await currentPageVM.Reload();
            }
        }

        /// <summary>
        /// Removes the current page from the back stack only; it performs no forward navigation.
        /// </summary>
        async Task NavigateToAddTracker()
        {
            await NavigationService.RemoveCurrentFromBackStackAsync();
        }

        /// <summary>
        /// Keeps IsBusy set while the base initialization runs. A string argument is taken as a
        /// saved-view id; data loading itself happens through the public LoadData.
        /// </summary>
        public override async Task InitializeAsync(Object navigationData)
        {
            IsBusy = true;
            var filterId = string.Empty;

            // Arguments of any other type, including null, leave the id empty.
            if (navigationData is string)
            {
                filterId = (string)navigationData;
            }

            await base.InitializeAsync(navigationData);

            IsBusy = false;
        }

        /// <summary>
        /// Entry point for the record sections. It resets the timeline filter, applies the saved
        /// view named by filterId if one is given, fills the profile strings, and starts the
        /// section chain through LoadUpcomingAppointments.
        /// </summary>
        public async Task LoadData(string filterId)
        {
            try
            {
                // Default range used by the block loaders: from DateTime.MinValue up to the
                // current local time. A saved view may replace either end.
                DateTime? startDate = DateTime.MinValue;
                DateTime? endDate = DateTime.Now;

                // Every timeline category starts enabled, with no start or end bound and empty id
                // filters. ShowPrivateNotes is not set here, so it keeps whatever default
                // TimelineFilter gives it unless a saved option changes it.
                _timelineFilter = new TimelineFilter()
                {
                    ShowAllergies = true,
                    ShowAppointments = true,
                    ShowConditions = true,
                    ShowDevices = true,
                    ShowImmunisations = true,
                    ShowJournals = true,
                    ShowLabTests = true,
                    ShowObservations = true,
                    ShowProcedures = true,
                    ShowSideEffects = true,
                    ShowSymptoms = true,
                    ShowTrackers = true,
                    ShowMedicines = true,
                    FromDate = DateTimeUtility.MinDate,
                    ToDate = null,
                    TrackerFilteredIds = new List<string>(),
                    ConditionFilteredIds = new List<string>()
                };

                // Only a non-blank id triggers the saved-view lookup. Each option then overwrites
                // one filter flag, one date, or one id list, and later options of the same type
                // win because they are applied in order.
                if (!string.IsNullOrWhiteSpace(filterId))
                {
                    var timelineFilter = await _healthRecordService.GetHealthRecordView(filterId);
                    foreach (var option in timelineFilter.ViewOptions)
                    {

                        switch (option.Type)
                        {
                            case HealthRecordViewOptionType.AllergyBlock:
                                // Convert.ToBoolean accepts "True" or "False" text in any case.
                                // Any value it cannot convert throws, which jumps to the catch
                                // below and skips all further loading.
                                _timelineFilter.ShowAllergies = Convert.ToBoolean(option.Value);
                                break;
                            case HealthRecordViewOptionType.MedicineBlock:
                                _timelineFilter.ShowMedicines = Convert.ToBoolean(option.Value);
                                break;
                            case HealthRecordViewOptionType.SideEffectTimeline:
                                _timelineFilter.ShowSideEffects = Convert.ToBoolean(option.Value);
                                break;
                            case HealthRecordViewOptionType.SymptomTimeline:
                                _timelineFilter.ShowSymptoms = Convert.ToBoolean(option.Value);
                                break;
                            case HealthRecordViewOptionType.ImmunisationBlock:
                                _timelineFilter.ShowImmunisations = Convert.ToBoolean(option.Value);
                                break;
                            case HealthRecordViewOptionType.Condition:
                                // Condition ids accumulate across options, giving for example
                                // "id1,id2," when two options are present; the string goes to
                                // LoadConditions through the chain.
                                _selectedConditionIds += option.Value + ",";
                                break;
                            case HealthRecordViewOptionType.DateRangeFrom:
                                // These dates feed only the block loaders. _timelineFilter keeps
                                // FromDate at DateTimeUtility.MinDate and ToDate at null, so the
                                // timeline is not bounded by them.
                                startDate = Convert.ToDateTime(option.Value);
                                break;
                            case HealthRecordViewOptionType.DateRangeTo:
                                endDate = Convert.ToDateTime(option.Value);
                                break;
                            case HealthRecordViewOptionType.AppointmentTimeline:
                                _timelineFilter.ShowAppointments = Convert.ToBoolean(option.Value);
                                break;
                            case HealthRecordViewOptionType.ProcedureTimeline:
                                _timelineFilter.ShowProcedures = Convert.ToBoolean(option.Value);
                                break;
                            case HealthRecordViewOptionType.LabTestTimeline:
                                // Lab test timeline options supply category ids, which build up
                                // the comma list passed to LoadLabResults.
                                _selectedLabResultsCateogryIds += option.Value + ",";
                                break;
                            case HealthRecordViewOptionType.ObservationTimeline:
                                _timelineFilter.ShowObservations = Convert.ToBoolean(option.Value);
                                break;
                            case HealthRecordViewOptionType.PrivateNoteTimeline:
                                _timelineFilter.ShowPrivateNotes = Convert.ToBoolean(option.Value);
                                break;
                            case HealthRecordViewOptionType.TrackerTimeline:
                                _timelineFilter.ShowTrackers = Convert.ToBoolean(option.Value);
                                break;
                            case HealthRecordViewOptionType.DeviceTimeline:
                                _timelineFilter.ShowDevices = Convert.ToBoolean(option.Value);
                                break;
                            // Option types from here down have no effect in this switch; the
                            // profile fields they name are controlled by the Show flags returned
                            // with the user data.
                            case HealthRecordViewOptionType.AppointmentBlock:
                                break;
                            case HealthRecordViewOptionType.MajorEventBlock:
                                break;
                            case HealthRecordViewOptionType.HowAmIDoing:
                                break;
                            case HealthRecordViewOptionType.FamilyHistoryBlock:
                                break;
                            case HealthRecordViewOptionType.MedicalNumber:
                                break;
                            case HealthRecordViewOptionType.Name:
                                break;
                            case HealthRecordViewOptionType.AgeDOB:
                                break;
                            case HealthRecordViewOptionType.CountryOfBirth:
                                break;
                            case HealthRecordViewOptionType.Ethnicity:
                                break;
                            case HealthRecordViewOptionType.EmailAddress:
                                break;
                            case HealthRecordViewOptionType.ContactTelephone:
                                break;
                            case HealthRecordViewOptionType.Weight:
                                break;
                            case HealthRecordViewOptionType.Height:
                                break;
                            case HealthRecordViewOptionType.BloodType:
                                break;
                            case HealthRecordViewOptionType.DonorStatus:
                                break;
                            default:
                                break;
                        }
                    }
                }


                // Fetched with filterId even when it is empty, so the service applies the view's
                // visibility flags. A null result throws on the next line and ends LoadData in the
                // catch.
                HRUserInfo = await _healthRecordService.GetHealthRecordDetailUserData(filterId);
                // Four cases from ShowAge and ShowCountryOfBirth. Both give "age (dd MMM yyyy),
                // country"; age alone drops the country; country alone shows just the country;
                // neither clears the text and hides the line.
                if (HRUserInfo.ShowAge && HRUserInfo.ShowCountryOfBirth)
                {
                    AgeDOBCountry = HRUserInfo.AgeInYears.ToString() + " (" + HRUserInfo.DateOfBirth.ToString("dd MMM yyyy") + "), " + HRUserInfo.CountryOfBirth;
                }
                else if (HRUserInfo.ShowAge && !HRUserInfo.ShowCountryOfBirth)
                {
                    AgeDOBCountry = HRUserInfo.AgeInYears.ToString() + " (" + HRUserInfo.DateOfBirth.ToString("dd MMM yyyy") + ")";
                }
                else if (!HRUserInfo.ShowAge && HRUserInfo.ShowCountryOfBirth)
                {
                    AgeDOBCountry = HRUserInfo.CountryOfBirth;
                }
                else
                {
                    AgeDOBCountry = string.Empty;
                    ShowAgeDOBCountry = false;
                }

                if (HRUserInfo.ShowMedicalNumber)
                {
                    // Shows "-" in place of an empty medical number. A null number is not equal to
                    // string.Empty, so it is printed as empty text after the label.
                    MedicalNumber = AppResources.StringMedicalNumber + ": " + (HRUserInfo.MedicalNumber != string.Empty ? HRUserInfo.MedicalNumber : "-");
                }

                if (HRUserInfo.ShowDonorStatus)
                {
                    // Chooses one of two localized sentences from IsDonor; when ShowDonorStatus is
                    // false the property keeps its earlier value.
                    RegisterDonor = HRUserInfo.IsDonor ? AppResources.StringRegisteredDonor : AppResources.StringNotRegisteredDonor;
                }

                if (HRUserInfo.ShowWeight)
                {
                    // Value and unit are joined without a space, so a weight of 70 with unit "kg"
                    // becomes "70kg". Height on the next lines follows the same pattern.
                    UserWeight = HRUserInfo.Weight.ToString() + HRUserInfo.WeightUnit;
                }

                if (HRUserInfo.ShowHeight)
                {
                    UserHeight = HRUserInfo.Height.ToString() + HRUserInfo.HeightUnit;
                }

                if (HRUserInfo.ShowEthnicOrigin)
                {
                    // Each parent part is either "label: origin" or empty. The following branches
                    // join both with ", ", keep the single non-empty one, or fall back to "-".
                    var fatherEthnicOrigin = HRUserInfo.FatherEthnicOrigin != string.Empty ? AppResources.StringFather + ": " + HRUserInfo.FatherEthnicOrigin : string.Empty;
                    var motherEthnicOrigin = HRUserInfo.MotherEthnicOrigin != string.Empty ? AppResources.StringMother + ": " + HRUserInfo.MotherEthnicOrigin : string.Empty;

                    if (!string.IsNullOrWhiteSpace(fatherEthnicOrigin) && !string.IsNullOrWhiteSpace(motherEthnicOrigin))
                    {
                        ParentsEthnicOrigin = fatherEthnicOrigin + ", " + motherEthnicOrigin;
                    }
                    else if (!string.IsNullOrWhiteSpace(fatherEthnicOrigin) && string.IsNullOrWhiteSpace(motherEthnicOrigin))
                    {
                        ParentsEthnicOrigin = fatherEthnicOrigin;
                    }
                    else if (string.IsNullOrWhiteSpace(fatherEthnicOrigin) && !string.IsNullOrWhiteSpace(motherEthnicOrigin))
                    {
                        ParentsEthnicOrigin = motherEthnicOrigin;
                    }
                    else
                    {
                        ParentsEthnicOrigin = "-";
                    }
                }

                // Starts the section chain. Each loader awaits the next one inside its own try
                // block, so the order runs appointments, major events, allergies, conditions, lab
                // results, medicines, immunisations and family history.
                await LoadUpcomingAppointments(startDate, endDate);
            }
            catch (Exception ex)
            {
                // A failure before the chain starts is logged, and no section is loaded for this
                // call.
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Builds the appointments block grouped by year, sets its height, then hands on to
        /// LoadMajorEvents. A null or empty response leaves the previous block and height untouched
        /// but still continues the chain.
        /// </summary>
        private async Task LoadUpcomingAppointments(DateTime? startDate = null, DateTime? endDate = null)
        {
            try
            {
                var response = new List<UserAppointment>();
                response = await _healthRecordService.GetHealthRecordUpcomingAppointments(startDate, endDate);

                // Nothing is published for a null or empty response, so the view keeps showing
                // whatever list it had before.
                if (response != null && response.Count > 0)
                {
                    var tempDatetime = string.Empty;

                    // A fresh list replaces the old one, so repeated loads do not append duplicate
                    // groups.
                    _userAppointmentsBlock = new List<UIHRDataGroup>();

                    // The untitled starting group is never published by itself; a group is added
                    // to the block only after it holds at least one row.
                    UIHRDataGroup userAppointmentViewGroup = new UIHRDataGroup(string.Empty);
                    int recordCounter = 0;

                    foreach (UserAppointment item in response)
                    {
                        recordCounter++;
                        // Year 1900 acts as the undated marker. When the date exists it is
                        // round-tripped through ToString and TryParse into dtGroup; any record
                        // whose parsed year is 1900 goes to the "Date Not Provided" group.
                        DateTime dtGroup = new DateTime(1900, 1, 1);
                        if (item.AppointmentDate != null)
                            DateTime.TryParse(item.AppointmentDate.ToString(), out dtGroup);

                        // The month abbreviation uses the invariant culture, so it stays in
                        // English regardless of the device language; the day is written without a
                        // leading zero.
                        var appointmentMonthAndDate = dtGroup.ToString("MMM", CultureInfo.InvariantCulture) + " " + dtGroup.Day.ToString();
                        var appointmentYear = dtGroup.Year.ToString();
                        var appointmentEvent = item.Title;
                        var appointmentTitle = item.AppointmentDate.ToShortTimeString() + " " + AppResources.StringAppointment;
                        var appointmentDescription = string.Empty;
                        // The description is built from optional parts: with both names it reads
                        // "<At> clinic <With> specialist"; with only a specialist it starts with a
                        // space. A null name is not equal to string.Empty, so it is concatenated
                        // as empty text.
                        if (item.ClinicName != string.Empty)
                        {
                            appointmentDescription = appointmentDescription + AppResources.StringAt + " " + item.ClinicName;
                        }

                        if (item.SpecialistName != string.Empty)
                        {
                            appointmentDescription = appointmentDescription + " " + AppResources.StringWith + " " + item.SpecialistName;
                        }

                        // Day/month/year key for this record, without zero padding, for example
                        // "5/3/2021". It is kept as tempDatetime for the comparison on the next
                        // record.
                        var newDatetime = dtGroup.Day.ToString() + "/" + dtGroup.Month.ToString() + "/" + dtGroup.Year.ToString();
                        // Since day and month have at most two digits, a four-digit year can match
                        // only the year part of the previous key, so this checks for the same year
                        // as the previous record. Grouping follows the input order, so only
                        // consecutive records of one year share a group.
                        if (tempDatetime.Contains(dtGroup.Year.ToString()))
                        {
                            UIHRDataItem userAppointmentViewData = new UIHRDataItem(appointmentMonthAndDate, appointmentYear, appointmentEvent, appointmentTitle, appointmentDescription, string.Empty, -1, false);
                            userAppointmentViewGroup.Add(userAppointmentViewData);
                        }
                        else
                        {
                            // A new year closes the current group (if it has rows) and opens a
                            // group titled with that year. For records in years A, A, B the result
                            // is group A with two rows followed by group B with one.
                            if (dtGroup.Year != 1900)
                            {
                                if (userAppointmentViewGroup.Count > 0)
                                {
                                    _userAppointmentsBlock.Add(userAppointmentViewGroup);
                                }

                                userAppointmentViewGroup = new UIHRDataGroup(dtGroup.Year.ToString());
                                UIHRDataItem userAppointmentViewData = new UIHRDataItem(appointmentMonthAndDate, appointmentYear, appointmentEvent, appointmentTitle, appointmentDescription, string.Empty, -1, false);
                                userAppointmentViewGroup.Add(userAppointmentViewData);
                            }
                            else if (dtGroup.Year == 1900)
                            {
                                if (userAppointmentViewGroup.Count > 0)
                                {
                                    _userAppointmentsBlock.Add(userAppointmentViewGroup);
                                }

                                // Undated records get a "Date Not Provided" group with empty date
                                // and description columns; consecutive undated records share it
                                // because their keys all contain "1900".
                                userAppointmentViewGroup = new UIHRDataGroup(_dateNotProvided);
                                UIHRDataItem userAppointmentViewData = new UIHRDataItem(string.Empty, string.Empty, appointmentEvent, appointmentTitle, string.Empty, string.Empty, -1, false);
                                userAppointmentViewGroup.Add(userAppointmentViewData);
                            }
                        }

                        // On the last record the open group is flushed, because no later year
                        // change will add it. It is added after its row has already been placed in
                        // it.
                        if (userAppointmentViewGroup.Count > 0 && recordCounter == response.Count)
                        {
                            _userAppointmentsBlock.Add(userAppointmentViewGroup);

                        }

                        tempDatetime = newDatetime;
                    }

                    // The height is group titles times 50 plus rows times 80. Two year groups
                    // holding three appointments give 100 + 240 = 340, and 440 on a phone.
                    _appointmentsListHeight = (_userAppointmentsBlock.Count * _groupTitleHeight) + (response.Count * _dataItemHeight);
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        _appointmentsListHeight += _smallDeviceExtraHeight;
                    }
                    AppointmentsListHeight = _appointmentsListHeight;

                    UserAppointmentsBlock = _userAppointmentsBlock;
                }

                // Called even when there were no appointments, so later sections still load.
                await LoadMajorEvents(startDate, endDate);
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - LoadUpcomingAppointments", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Groups major events (procedures and observations) by year in the same way as
        /// appointments. Descriptions longer than 15 characters add extra height, then the method
        /// hands on to LoadAllergies.
        /// </summary>
        private async Task LoadMajorEvents(DateTime? startDate = null, DateTime? endDate = null)
        {
            try
            {
                var response = new List<UserMajorEvent>();
                response = await _healthRecordService.GetHealthRecordMajorEvents(startDate, endDate);

                if (response != null && response.Count > 0)
                {
                    var tempDatetime = string.Empty;

                    _userMajorEventsBlock = new List<UIHRDataGroup>();

                    UIHRDataGroup userMajorEventViewGroup = new UIHRDataGroup(string.Empty);
                    int recordCounter = 0;
                    int descriptionCounter = 0;

                    foreach (UserMajorEvent item in response)
                    {
                        recordCounter++;
                        DateTime dtGroup = new DateTime(1900, 1, 1);
                        var tempDt = item.EventDate;
                        if (tempDt != null)
                            DateTime.TryParse(item.EventDate.ToString(), out dtGroup);

                        var eventTitleDate = dtGroup.ToString("MMM", CultureInfo.InvariantCulture) + " " + dtGroup.Day.ToString();
                        var eventTitleYear = dtGroup.Year.ToString();
                        // Any EventType other than Procedure is labelled as an observation.
                        var eventType = item.EventType == MedicalHistoryType.Procedure ? AppResources.StringProcedure : AppResources.StringObservation;
                        var eventTitle = item.Title;
                        var eventDescription = item.Description;
                        // Each description over 15 characters adds 50 to a separate counter; null
                        // or short descriptions add nothing.
                        if (eventDescription != null && eventDescription.Length > 15)
                        {
                            descriptionCounter = descriptionCounter + 50;
                        }

                        var newDatetime = dtGroup.Day.ToString() + "/" + dtGroup.Month.ToString() + "/" + dtGroup.Year.ToString();
                        if (tempDatetime.Contains(dtGroup.Year.ToString()))
                        {
                            UIHRDataItem userMajorEventViewData = new UIHRDataItem(eventTitleDate, eventTitleYear, eventType, eventTitle, eventDescription, string.Empty, -1, false);
                            userMajorEventViewGroup.Add(userMajorEventViewData);

                        }
                        else
                        {
                            if (dtGroup.Year != 1900)
                            {
                                if (userMajorEventViewGroup.Count > 0)
                                {
                                    _userMajorEventsBlock.Add(userMajorEventViewGroup);

                                }

                                userMajorEventViewGroup = new UIHRDataGroup(dtGroup.Year.ToString());
                                UIHRDataItem userMajorEventViewData = new UIHRDataItem(eventTitleDate, eventTitleYear, eventType, eventTitle, eventDescription, string.Empty, -1, false);
                                userMajorEventViewGroup.Add(userMajorEventViewData);

                            }
                            else if (dtGroup.Year == 1900)
                            {
                                if (userMajorEventViewGroup.Count > 0)
                                {
                                    _userMajorEventsBlock.Add(userMajorEventViewGroup);

                                }

                                userMajorEventViewGroup = new UIHRDataGroup(_dateNotProvided);
                                UIHRDataItem userMajorEventViewData = new UIHRDataItem(string.Empty, string.Empty, eventType, eventTitle, string.Empty, string.Empty, -1, false);
                                userMajorEventViewGroup.Add(userMajorEventViewData);
                            }
                        }

                        if (userMajorEventViewGroup.Count > 0 && recordCounter == response.Count)
                        {
                            _userMajorEventsBlock.Add(userMajorEventViewGroup);

                        }

                        tempDatetime = newDatetime;
                    }

                    _majorEventsListHeight = (_userMajorEventsBlock.Count * _groupTitleHeight) + (response.Count * _dataItemHeight);
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        _majorEventsListHeight += _smallDeviceExtraHeight;
                    }
                    // The counter is added only to the published value. For example, three events
                    // in two year groups with one long description give 100 + 240 + 50 = 390 on a
                    // tablet, and 340 + 100 + 50 = 490 on a phone.
                    MajorEventsListHeight = _majorEventsListHeight + descriptionCounter;

                    UserMajorEventsBlock = _userMajorEventsBlock;
                }

                await LoadAllergies(startDate, endDate);
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - LoadMajorEvents", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Builds one group per allergy, made of an optional latest-severity row and one row per
        /// event, adds height row by row, then hands on to LoadConditions with the saved condition
        /// ids.
        /// </summary>
        private async Task LoadAllergies(DateTime? startDate = null, DateTime? endDate = null)
        {
            try
            {
                var response = new List<UserAllergy>();
                response = await _healthRecordService.GetHealthRecordAllergies(startDate, endDate);

                if (response != null && response.Count > 0)
                {
                    _userAllergiesBlock = new List<UIHRDataGroup>();

                    foreach (var item in response)
                    {
                        // The group title is the allergy name; these groups are not sorted by
                        // date, unlike the year-grouped blocks.
                        UIHRDataGroup userAllergies = new UIHRDataGroup(item.AllergyName);

                        // A positive LatestSeverity produces a row whose only content is the date
                        // and the severity value. Every other row passes -1 in that position.
                        if (item.LatestSeverity > 0)
                        {
                            var allergyDateMonth = item.LatestSeverityDate.ToString("MMM", CultureInfo.InvariantCulture) + " " + item.LatestSeverityDate.Day.ToString();
                            var allergyDateYear = item.LatestSeverityDate.Year.ToString();
                            var eventSeverity = item.LatestSeverity;
                            UIHRDataItem userAllergyRecord = new UIHRDataItem(allergyDateMonth, allergyDateYear, string.Empty, string.Empty, string.Empty, string.Empty, eventSeverity, false);
                            userAllergies.Add(userAllergyRecord);
                            // Heights are summed into the field as rows are made: 80 per row here,
                            // plus 50 per group title below. An allergy with a severity row and
                            // two events adds 80 + 160 + 50 = 290.
                            _allergiesListHeight += _dataItemHeight;
                        }

                        foreach (var subItem in item.Events)
                        {

                            var eventDateMonth = subItem.EventDate.ToString("MMM", CultureInfo.InvariantCulture) + " " + subItem.EventDate.Day.ToString();
                            var eventDateYear = subItem.EventDate.Year.ToString();
                            var eventTitle = subItem.EventName;
                            var eventDescription = AppResources.SttringEvent;
                            // The comparison is case-insensitive through ToLower on both sides. An
                            // event whose name contains the localized start-event text shows the
                            // allergic reaction as its description instead of the generic event
                            // label.
                            if (eventTitle.ToLower().Contains(AppResources.StringStartEvent.ToLower()))
                            {
                                eventDescription = item.AllergicReaction;
                            }
                            UIHRDataItem userAllergyRecord = new UIHRDataItem(eventDateMonth, eventDateYear, eventTitle, eventDescription, string.Empty, string.Empty, -1, false);
                            userAllergies.Add(userAllergyRecord);
                            _allergiesListHeight += _dataItemHeight;
                        }

                        _userAllergiesBlock.Add(userAllergies);

                        // Counted once per allergy, after all of its rows.
                        _allergiesListHeight += _groupTitleHeight;
                    }

                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        _allergiesListHeight += _smallDeviceExtraHeight;
                    }

                    AllergiesListHeight = _allergiesListHeight;

                    UserAllergiesBlock = _userAllergiesBlock;
                }

                // Reads the comma list collected by LoadData, not a parameter, so it is empty when
                // no saved view supplied condition ids.
                await LoadConditions(_selectedConditionIds, startDate, endDate);
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - LoadAllergies", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Lists each condition with its own rows, followed by the symptom groups linked to that
        /// condition. A final "Others" group holds unlinked symptoms, and the method then hands on
        /// to LoadLabResults.
        /// </summary>
        private async Task LoadConditions(string selectedConditionIds, DateTime? startDate = null, DateTime? endDate = null)
        {
            try
            {
                var response = new List<UserCondition>();
                response = await _healthRecordService.GetHealthRecordConditions(selectedConditionIds, startDate, endDate);

                if (response != null && response.Count > 0)
                {
                    _userConditionsBlock = new List<UIHRDataGroup>();

                    foreach (UserCondition item in response)
                    {
                        UIHRDataGroup userConditions = new UIHRDataGroup(item.ConditionName);

                        if (item.LatestSeverity > 0)
                        {
                            var conditionDateMonth = item.LatestSeverityDate.ToString("MMM", CultureInfo.InvariantCulture) + " " + item.LatestSeverityDate.Day.ToString();
                            var conditionDateYear = item.LatestSeverityDate.Year.ToString();
                            var eventSeverity = item.LatestSeverity;
                            UIHRDataItem userConditionRecord = new UIHRDataItem(conditionDateMonth, conditionDateYear, string.Empty, string.Empty, string.Empty, string.Empty, eventSeverity, false);
                            userConditions.Add(userConditionRecord);
                            _conditionsListHeight += _dataItemHeight;
                        }

                        foreach (UserConditionEvent eventItem in item.Events)
                        {
                            var conditionDateMonth = eventItem.EventDate.ToString("MMM", CultureInfo.InvariantCulture) + " " + eventItem.EventDate.Day.ToString();
                            var conditionDateYear = eventItem.EventDate.Year.ToString();
                            var eventTitle = eventItem.EventName;
                            var eventSeverity = AppResources.SttringEvent;
                            UIHRDataItem userConditionRecord = new UIHRDataItem(conditionDateMonth, conditionDateYear, eventTitle, eventSeverity, string.Empty, string.Empty, -1, false);
                            userConditions.Add(userConditionRecord);
                            _conditionsListHeight += _dataItemHeight;
                        }

                        _userConditionsBlock.Add(userConditions);

                        _conditionsListHeight += _groupTitleHeight;

                        // Symptom groups are inserted into the same block directly after their
                        // condition, so the flat list alternates between a condition and its
                        // symptoms. An exception here leaves LoadSymptoms and is caught by this
                        // method's catch, which ends the chain.
                        var userSymptoms = await LoadSymptoms(item.Id, startDate, endDate, true);

                        // The symptom header height is added once per condition that has any
                        // symptoms. It is not added per symptom.
                        if (userSymptoms.Count > 0)
                        {
                            _conditionsListHeight += _symHeaderHeight;
                        }

                        foreach (var userSymptom in userSymptoms)
                        {
                            _userConditionsBlock.Add(userSymptom);
                            // Each symptom group counts as one data row (80) whatever number of
                            // events it holds, and both callers here pass isNested as true, so
                            // those groups start collapsed.
                            _conditionsListHeight += _dataItemHeight;
                        }
                    }

                    // Load other symptoms
                    var otherSymptoms = await LoadSymptoms(string.Empty, startDate, endDate, true);
                    // Unlinked symptoms are fetched only when at least one condition came back.
                    // When any exist they get an "Others" title group plus the header height, and
                    // 80 for each symptom group.
                    if (otherSymptoms.Count > 0)
                    {
                        _conditionsListHeight += _groupTitleHeight;
                        _conditionsListHeight += _symHeaderHeight;
                        UIHRDataGroup userConditions = new UIHRDataGroup(AppResources.StringOthers);
                        _userConditionsBlock.Add(userConditions);
                        foreach (var userSymptom in otherSymptoms)
                        {
                            _userConditionsBlock.Add(userSymptom);
                            _conditionsListHeight += _dataItemHeight;
                        }
                    }

                    // The phone extra is added once, after every condition and symptom has been
                    // counted.
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        _conditionsListHeight += _smallDeviceExtraHeight;
                    }

                    ConditionsListHeight = _conditionsListHeight;

                    UserConditionsBlock = _userConditionsBlock;

                }

                // Passes the lab category ids gathered from a saved view, which may be empty.
                await LoadLabResults(_selectedLabResultsCateogryIds, startDate, endDate);
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - LoadConditions", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Groups lab results by year in the same way as appointments, with the test name and the
        /// value with its unit as each row's text, then hands on to LoadMedicines.
        /// </summary>
        private async Task LoadLabResults(string selectedCategoryIds, DateTime? startDate = null, DateTime? endDate = null)
        {
            try
            {
                var response = new List<UserLabTest>();
                response = await _healthRecordService.GetHealthRecordLabResults(selectedCategoryIds, startDate, endDate);

                if (response != null && response.Count > 0)
                {
                    var tempDatetime = string.Empty;

                    _userLabResultsBlock = new List<UIHRDataGroup>();

                    UIHRDataGroup userLabResultViewGroup = new UIHRDataGroup(string.Empty);
                    int recordCounter = 0;

                    foreach (UserLabTest item in response)
                    {
                        recordCounter++;
                        DateTime dtGroup = new DateTime(1900, 1, 1);
                        var tempDt = item.RecordDate;
                        if (tempDt != null)
                            DateTime.TryParse(item.RecordDate.ToString(), out dtGroup);

                        var labTestDate = dtGroup.ToString("MMM", CultureInfo.InvariantCulture) + " " + dtGroup.Day.ToString();
                        var labTestYear = dtGroup.Year.ToString();
                        // Reads the name and unit through CustomFields.LabTest; a result without
                        // that nested data throws, which is logged and ends the chain at this
                        // point.
                        var labTestName = item.CustomFields.LabTest.Name;
                        var labTestValue = item.Value.ToString() + item.CustomFields.LabTest.Unit;
                        var labResultDetail = item.Result;
                        var newDatetime = dtGroup.Day.ToString() + "/" + dtGroup.Month.ToString() + "/" + dtGroup.Year.ToString();
                        if (tempDatetime.Contains(dtGroup.Year.ToString()))
                        {
                            UIHRDataItem userLabResultViewData = new UIHRDataItem(labTestDate, labTestYear, labTestName, labTestValue, string.Empty, string.Empty, -1, false);
                            userLabResultViewGroup.Add(userLabResultViewData);

                        }
                        else
                        {
                            if (dtGroup.Year != 1900)
                            {
                                if (userLabResultViewGroup.Count > 0)
                                {
                                    _userLabResultsBlock.Add(userLabResultViewGroup);

                                }

                                userLabResultViewGroup = new UIHRDataGroup(dtGroup.Year.ToString());
                                UIHRDataItem userLabResultViewData = new UIHRDataItem(labTestDate, labTestYear, labTestName, labTestValue, string.Empty, string.Empty, -1, false);
                                userLabResultViewGroup.Add(userLabResultViewData);

                            }
                            else if (dtGroup.Year == 1900)
                            {
                                if (userLabResultViewGroup.Count > 0)
                                {
                                    _userLabResultsBlock.Add(userLabResultViewGroup);

                                }

                                userLabResultViewGroup = new UIHRDataGroup(_dateNotProvided);
                                UIHRDataItem userLabResultViewData = new UIHRDataItem(string.Empty, string.Empty, labTestName, labTestValue, string.Empty, string.Empty, -1, false);
                                userLabResultViewGroup.Add(userLabResultViewData);
                            }
                        }

                        if (userLabResultViewGroup.Count > 0 && recordCounter == response.Count)
                        {
                            _userLabResultsBlock.Add(userLabResultViewGroup);

                        }

                        tempDatetime = newDatetime;
                    }

                    _labResultsListHeight = (_userLabResultsBlock.Count * _groupTitleHeight) + (response.Count * _dataItemHeight);
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        _labResultsListHeight += _smallDeviceExtraHeight;
                    }
                    LabResultsListHeight = _labResultsListHeight;

                    UserLabResultsBlock = _userLabResultsBlock;
                }

                // Lab results are the only block filtered by category ids; the next loaders take
                // just the date range.
                await LoadMedicines(startDate, endDate);
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - LoadLabResults", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Builds one group per medicine: an optional effectiveness row, then one row per event
        /// with a composed dosage line. Side-effect groups follow each medicine, and the method
        /// then hands on to LoadImmunisations.
        /// </summary>
        private async Task LoadMedicines(DateTime? startDate = null, DateTime? endDate = null)
        {
            try
            {
                var response = new List<UserMedicine>();
                response = await _healthRecordService.GetHealthRecordMedicines(startDate, endDate);

                if (response != null && response.Count > 0)
                {
                    _userMedicinesBlock = new List<UIHRDataGroup>();

                    DateTime dtGroup = new DateTime(1900, 1, 1);

                    foreach (UserMedicine item in response)
                    {
                        UIHRDataGroup userMedicines = new UIHRDataGroup(item.MedicineName);

                        // Works like the severity row in the other blocks: a positive
                        // LatestEffectiveness value goes into the severity slot together with its
                        // date.
                        if (item.LatestEffectiveness > 0)
                        {
                            var conditionDateMonth = item.LatestEffectivenessDate.ToString("MMM", CultureInfo.InvariantCulture) + " " + item.LatestEffectivenessDate.Day.ToString();
                            var conditionDateYear = item.LatestEffectivenessDate.Year.ToString();
                            var eventEffectiveness = item.LatestEffectiveness;
                            UIHRDataItem userMedicineRecord = new UIHRDataItem(conditionDateMonth, conditionDateYear, string.Empty, string.Empty, string.Empty, string.Empty, eventEffectiveness, false);
                            userMedicines.Add(userMedicineRecord);
                            _medicinesListHeight += _dataItemHeight;
                        }

                        foreach (UserMedicineEvent eventItem in item.Events)
                        {

                            var medicineDose = string.Empty;
                            var medicineStrength = string.Empty;
                            var medicineForm = string.Empty;
                            var medicineFrequency = string.Empty;
                            var medicineDelivery = string.Empty;
                            var medicineIsOngoing = string.Empty;

                            var conditionDateMonth = eventItem.EventDate.ToString("MMM", CultureInfo.InvariantCulture) + " " + eventItem.EventDate.Day.ToString();
                            var conditionDateYear = eventItem.EventDate.Year.ToString();
                            var eventTitle = eventItem.EventName;
                            var eventItemSeverity = AppResources.SttringEvent;

                            // A non-blank dosage id means the event carries dosage details, which
                            // are built into one text line. Events without one show the generic
                            // event label in the else branch.
                            if (!string.IsNullOrWhiteSpace(eventItem.Dosage.Id))
                            {
                                dtGroup = eventItem.EventDate;
                                if (eventItem.Dosage.Dose.ToString() != string.Empty)
                                {
                                    // G29 writes the number without padding zeros, for example
                                    // 2.50 as 2.5, and a value printed as "0" is treated as no
                                    // dose.
                                    if (eventItem.Dosage.Dose.ToString("G29") != "0")
                                    {
                                        medicineDose = eventItem.Dosage.Dose.ToString("G29");
                                    }
                                }

                                if (eventItem.Dosage.Strength.ToString() != string.Empty)
                                {
                                    if (eventItem.Dosage.Strength.ToString("G29") != "0")
                                    {
                                        // Strength is the number followed by the name of its unit,
                                        // such as "500 " plus the unit name; this reads
                                        // CustomFields.DosageStrengthUnit, so it relies on that
                                        // nested object being present.
                                        medicineStrength = eventItem.Dosage.Strength.ToString("G29") + " " + eventItem.Dosage.CustomFields.DosageStrengthUnit.Name;
                                    }
                                }

                                if (eventItem.Dosage.MedicineFormId != string.Empty)
                                {
                                    medicineForm = eventItem.Dosage.CustomFields.MedicineForm.Name;
                                }

                                if (eventItem.Dosage.DoseTimesCount.ToString() != string.Empty)
                                {
                                    // A non-zero count gives "N" followed by the localized times
                                    // word; zero leaves the frequency empty so the type text below
                                    // stands alone.
                                    if (eventItem.Dosage.DoseTimesCount != 0)
                                    {
                                        medicineFrequency = eventItem.Dosage.DoseTimesCount.ToString() + " " + AppResources.StringTimes;
                                    }
                                }

                                // When a count is already present, the type text is joined to it
                                // with ", ", for example "2 <Times>, daily".
                                if (eventItem.Dosage.DosageFrequencyType != MedicineDosageFrequencyType.None)
                                {
                                    var frequencyDetail = string.Empty;
                                    if (medicineFrequency != string.Empty)
                                    {
                                        frequencyDetail = ", ";
                                    }

                                    // Interval types write "every" followed by DosagePeriod and
                                    // the name of the period unit, such as "every 8 " plus the
                                    // unit name. The fixed types write "daily", "weekly",
                                    // "monthly" or "one off use".
                                    switch (eventItem.Dosage.DosageFrequencyType)
                                    {
                                        case MedicineDosageFrequencyType.Daily:
                                            frequencyDetail += "daily";
                                            break;
                                        case MedicineDosageFrequencyType.EveryXDays:
                                            frequencyDetail += "every " + eventItem.Dosage.DosagePeriod + " " + eventItem.Dosage.CustomFields.DosagePeriodUnit.Name;
                                            break;
                                        case MedicineDosageFrequencyType.EveryXHours:
                                            frequencyDetail += "every " + eventItem.Dosage.DosagePeriod + " " + eventItem.Dosage.CustomFields.DosagePeriodUnit.Name;
                                            break;
                                        case MedicineDosageFrequencyType.EveryXMonths:
                                            frequencyDetail += "every " + eventItem.Dosage.DosagePeriod + " " + eventItem.Dosage.CustomFields.DosagePeriodUnit.Name;
                                            break;
                                        case MedicineDosageFrequencyType.EveryXWeeks:
                                            frequencyDetail += "every " + eventItem.Dosage.DosagePeriod + " " + eventItem.Dosage.CustomFields.DosagePeriodUnit.Name;
                                            break;
                                        case MedicineDosageFrequencyType.Monthly:
                                            frequencyDetail += "monthly";
                                            break;
                                        case MedicineDosageFrequencyType.One_Off:
                                            frequencyDetail += "one off use";
                                            break;
                                        case MedicineDosageFrequencyType.Weekly:
                                            frequencyDetail += "weekly";
                                            break;
                                        case MedicineDosageFrequencyType.None:
                                            break;
                                    }

                                    medicineFrequency += frequencyDetail;
                                }

                                // With no other frequency, as-needed use becomes the entire text.
                                // Otherwise it is appended after a "<br/>" tag inside the same
                                // string.
                                if (medicineFrequency == string.Empty && eventItem.Dosage.UsedWhenNeeded)
                                {
                                    medicineFrequency = "Only when needed";
                                }
                                else if (medicineFrequency != string.Empty && eventItem.Dosage.UsedWhenNeeded)
                                {
                                    medicineFrequency += "<br/>Only when needed";
                                }

                                if (eventItem.Dosage.MedicineDeliveryViaId != string.Empty)
                                {
                                    medicineDelivery = "( " + AppResources.StringVia + eventItem.Dosage.CustomFields.MedicineDelivery.Name + ")";
                                }

                                // The ongoing label comes from the medicine itself, so every event
                                // row in an ongoing medicine's group carries it.
                                if (item.IsOnGoing)
                                {
                                    medicineIsOngoing = AppResources.StringIsOnGoing;
                                }

                                // The line is built only from a non-empty dose: strength, form and
                                // frequency are appended with ", " only after a dose exists. With
                                // a zero or missing dose the whole dosage text stays empty.
                                var medicineDosage = string.Empty;
                                if (medicineDose != string.Empty)
                                {
                                    medicineDosage = AppResources.StringDose + " " + medicineDose;
                                }

                                if (medicineDosage != string.Empty && medicineStrength != string.Empty)
                                {
                                    medicineDosage = medicineDosage + ", " + medicineStrength;
                                }

                                if (medicineDosage != string.Empty && medicineForm != string.Empty)
                                {
                                    medicineDosage = medicineDosage + ", " + medicineForm;
                                }

                                if (medicineDosage != string.Empty && medicineFrequency != string.Empty)
                                {
                                    medicineDosage = medicineDosage + ", " + medicineFrequency;
                                }
                                eventItemSeverity = medicineDosage;

                                // The dosage line takes the second text slot, where other blocks
                                // put a description, and the ongoing label takes the third.
                                UIHRDataItem userMedicineRecord = new UIHRDataItem(conditionDateMonth, conditionDateYear, eventTitle, eventItemSeverity, medicineIsOngoing, string.Empty, -1, false);
                                userMedicines.Add(userMedicineRecord);
                                _medicinesListHeight += _dataItemHeight;
                            }
                            else
                            {
                                // Without dosage details the row shows just the event name and the
                                // generic event label.
                                UIHRDataItem userMedicineRecord = new UIHRDataItem(conditionDateMonth, conditionDateYear, eventTitle, eventItemSeverity, string.Empty, string.Empty, -1, false);
                                userMedicines.Add(userMedicineRecord);
                                _medicinesListHeight += _dataItemHeight;
                            }
                        }

                        _userMedicinesBlock.Add(userMedicines);

                        _medicinesListHeight += _groupTitleHeight;

                        // Side-effect groups for this medicine are inserted straight after it,
                        // collapsed because isNested is true. An exception from the service ends
                        // this method in its catch and skips the loaders that follow.
                        var userSideEffects = await LoadSideEffects(item.Id, startDate, endDate, true);

                        if (userSideEffects.Count > 0)
                        {
                            // A medicine with side effects adds a title height (50) and a header
                            // height (100) once, plus 80 for each side-effect group.
                            _medicinesListHeight += _groupTitleHeight;
                            _medicinesListHeight += _symHeaderHeight;

                            foreach (var userSideEffect in userSideEffects)
                            {
                                _userMedicinesBlock.Add(userSideEffect);
                                _medicinesListHeight += _dataItemHeight;
                            }
                        }
                    }

                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        _medicinesListHeight += _smallDeviceExtraHeight;
                    }

                    // The extra 150 goes only into the published value; the field keeps the summed
                    // total.
                    MedicinesListHeight = _medicinesListHeight + 150;

                    UserMedicinesBlock = _userMedicinesBlock;

                }

                // Immunisations come next; family history, the last section, follows from there.
                await LoadImmunisations(startDate, endDate);
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - LoadConditions", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Groups immunisations by year as appointments do. The second text column holds a next-due
        /// line when a due date can be read. The method then hands on to LoadFamilyHistory.
        /// </summary>
        private async Task LoadImmunisations(DateTime? startDate = null, DateTime? endDate = null)
        {
            try
            {
                var response = new List<UserImmunisation>();
                response = await _healthRecordService.GetHealthRecordImmunisations(startDate, endDate);

                if (response != null && response.Count > 0)
                {
                    var tempDatetime = string.Empty;

                    _userImmunisationsBlock = new List<UIHRDataGroup>();

                    UIHRDataGroup userImmunisationGroup = new UIHRDataGroup(string.Empty);
                    int recordCounter = 0;

                    foreach (UserImmunisation item in response)
                    {
                        recordCounter++;
                        DateTime dtGroup = new DateTime(1900, 1, 1);
                        // Separate marker for the next-due date, so a missing due date does not
                        // disturb the grouping date.
                        DateTime dtNextGroup = new DateTime(1900, 1, 1);
                        if (item.ImmunisationDate != null)
                            DateTime.TryParse(item.ImmunisationDate.ToString(), out dtGroup);

                        var immunisationDate = dtGroup.ToString("MMM", CultureInfo.InvariantCulture) + " " + dtGroup.Day.ToString();
                        var immunisationYear = dtGroup.Year.ToString();
                        var immunisationName = item.ImmunisationName;
                        var immunisationNextDueDate = string.Empty;

                        // A due date whose parsed year is not 1900 becomes "MMM d, yyyy" followed
                        // by the localized next-due text; otherwise the column stays empty.
                        if (item.NextDueDate != null)
                        {
                            DateTime.TryParse(item.NextDueDate.ToString(), out dtNextGroup);
                            if (dtNextGroup.Year != 1900)
                            {
                                immunisationNextDueDate = dtNextGroup.ToString("MMM", CultureInfo.InvariantCulture) + " " + dtNextGroup.Day.ToString() + ", " + dtNextGroup.Year.ToString() + " " + AppResources.StringNextDueDate;
                            }
                        }
                        var newDatetime = dtGroup.Day.ToString() + "/" + dtGroup.Month.ToString() + "/" + dtGroup.Year.ToString();
                        if (tempDatetime.Contains(dtGroup.Year.ToString()))
                        {
                            UIHRDataItem userHealthTimelineViewData = new UIHRDataItem(immunisationDate, immunisationYear, immunisationName, immunisationNextDueDate, string.Empty, string.Empty, -1, false);
                            userImmunisationGroup.Add(userHealthTimelineViewData);
                        }
                        else
                        {
                            if (dtGroup.Year != 1900)
                            {
                                if (userImmunisationGroup.Count > 0)
                                {
                                    _userImmunisationsBlock.Add(userImmunisationGroup);
                                }

                                userImmunisationGroup = new UIHRDataGroup(dtGroup.Year.ToString());
                                UIHRDataItem userHealthTimelineViewData = new UIHRDataItem(immunisationDate, immunisationYear, immunisationName, immunisationNextDueDate, string.Empty, string.Empty, -1, false);
                                userImmunisationGroup.Add(userHealthTimelineViewData);
                            }
                            else if (dtGroup.Year == 1900)
                            {
                                if (userImmunisationGroup.Count > 0)
                                {
                                    _userImmunisationsBlock.Add(userImmunisationGroup);
                                }

                                userImmunisationGroup = new UIHRDataGroup(_dateNotProvided);
                                UIHRDataItem userHealthTimelineViewData = new UIHRDataItem(string.Empty, string.Empty, immunisationName, immunisationNextDueDate, string.Empty, string.Empty, -1, false);
                                userImmunisationGroup.Add(userHealthTimelineViewData);
                            }
                        }

                        if (userImmunisationGroup.Count > 0 && recordCounter == response.Count)
                        {
                            _userImmunisationsBlock.Add(userImmunisationGroup);
                        }

                        tempDatetime = newDatetime;
                    }

                    // The same formula as appointments: 50 per year group plus 80 per
                    // immunisation, plus 100 on a phone.
                    _immunisationsListHeight = (_userImmunisationsBlock.Count * _groupTitleHeight) + (response.Count * _dataItemHeight);
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        _immunisationsListHeight += _smallDeviceExtraHeight;
                    }

                    ImmunisationsListHeight = _immunisationsListHeight;

                    UserImmunisationsBlock = _userImmunisationsBlock;
                }

                // Family history is called without a date range, so it always covers the full
                // record.
                await LoadFamilyHistory();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - LoadImmunisations", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Groups family history rows under condition names, one row per affected relative. This is
        /// the end of the chain started by LoadData.
        /// </summary>
        private async Task LoadFamilyHistory()
        {
            try
            {
                var response = new List<UserFamilyHistory>();
                response = await _healthRecordService.GetHealthRecordFamilyHistory();

                if (response != null && response.Count > 0)
                {
                    var tempFamilyCondition = string.Empty;

                    _userFamilyHistoryBlock = new List<UIHRDataGroup>();

                    UIHRDataGroup userFamilyHistoryGroup = new UIHRDataGroup(string.Empty);
                    int recordCounter = 0;

                    foreach (UserFamilyHistory item in response)
                    {
                        recordCounter++;
                        var eventTitleDate = string.Empty;
                        var eventTitleYear = string.Empty;
                        var relationshipType = item.CustomFields.FamilyRelationship.Name;
                        // The age is placed after the localized diagnosed-at text, with no unit
                        // added.
                        var diagnosedAgedYear = AppResources.StringDiagnosedAtAged + " " + item.Age;
                        var conditionType = item.CustomFields.Condition.Name;

                        // Rows join the current group while the previous record's condition name
                        // contains this one, so grouping relies on the service returning records
                        // ordered by condition.
                        if (tempFamilyCondition.Contains(conditionType))
                        {
                            UIHRDataItem userFamilyHistoryViewData = new UIHRDataItem(eventTitleDate, eventTitleYear, relationshipType, diagnosedAgedYear, string.Empty, string.Empty, -1, false);
                            userFamilyHistoryGroup.Add(userFamilyHistoryViewData);
                            _familyHistoryListHeight += _dataItemHeight;
                        }
                        else
                        {
                            // A change of condition closes the open group and counts its title
                            // height (50); each row also adds 80 as it is placed.
                            if (userFamilyHistoryGroup.Count > 0)
                            {
                                _userFamilyHistoryBlock.Add(userFamilyHistoryGroup);
                                _familyHistoryListHeight += _groupTitleHeight;
                            }

                            userFamilyHistoryGroup = new UIHRDataGroup(conditionType);
                            UIHRDataItem userFamilyHistoryViewData = new UIHRDataItem(eventTitleDate, eventTitleYear, relationshipType, diagnosedAgedYear, string.Empty, string.Empty, -1, false);
                            userFamilyHistoryGroup.Add(userFamilyHistoryViewData);
                            _familyHistoryListHeight += _dataItemHeight;
                        }

                        // The final group is flushed and counted here, because no later condition
                        // change will close it.
                        if (userFamilyHistoryGroup.Count > 0 && recordCounter == response.Count)
                        {
                            _userFamilyHistoryBlock.Add(userFamilyHistoryGroup);
                            _familyHistoryListHeight += _groupTitleHeight;
                        }

                        tempFamilyCondition = conditionType;
                    }


                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        _familyHistoryListHeight += _smallDeviceExtraHeight;
                    }

                    FamilyHistoryListHeight = _familyHistoryListHeight;

                    UserFamilyHistoryBlock = _userFamilyHistoryBlock;

                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - LoadFamilyHistory", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Fetches one page of the combined timeline with the current _timelineFilter and groups it
        /// by year. Each call replaces the block instead of appending, and it publishes no height
        /// value.
        /// </summary>
        public async Task LoadTimeline(int pageNo, int pageSize)
        {
            try
            {
                IsBusy = true;
                var response = new List<Timeline>();
                // pageNo and pageSize are passed straight to the service; the filter is whatever
                // LoadData last built, or the default instance if LoadData has not run.
                response = await _healthRecordService.GetHealthRecordTimeline(pageNo, pageSize, _timelineFilter);

                if (response != null && response.Count > 0)
                {
                    var tempDatetime = string.Empty;

                    // A new list per call means only the latest page is shown; an empty or null
                    // page keeps the previous list.
                    _userTimelineBlock = new List<UIHRDataGroup>();

                    UIHRDataGroup userHealthTimelineGroup = new UIHRDataGroup(string.Empty);
                    int recordCounter = 0;

                    foreach (Timeline item in response)
                    {
                        recordCounter++;
                        DateTime dtGroup = new DateTime(1900, 1, 1);
                        var tempDt = item.RecordDate;
                        if (tempDt != null)
                            DateTime.TryParse(item.RecordDate.ToString(), out dtGroup);

                        var timelineEventDate = dtGroup.ToString("MMM", CultureInfo.InvariantCulture) + " " + dtGroup.Day.ToString();
                        var timelineEventYear = dtGroup.Year.ToString();
                        var eventTitle = item.Title;
                        var eventDescription = item.SubTitle;
                        // The record's Description fills the third text slot, the same position
                        // that holds the event type in other rows.
                        var eventType = item.Description;

                        var newDatetime = dtGroup.Day.ToString() + "/" + dtGroup.Month.ToString() + "/" + dtGroup.Year.ToString();
                        if (tempDatetime.Contains(dtGroup.Year.ToString()))
                        {
                            UIHRDataItem userHealthTimelineViewData = new UIHRDataItem(timelineEventDate, timelineEventYear, eventTitle, eventDescription, eventType, string.Empty, -1, false);
                            userHealthTimelineGroup.Add(userHealthTimelineViewData);

                        }
                        else
                        {
                            if (dtGroup.Year != 1900)
                            {
                                if (userHealthTimelineGroup.Count > 0)
                                {
                                    _userTimelineBlock.Add(userHealthTimelineGroup);

                                }

                                userHealthTimelineGroup = new UIHRDataGroup(dtGroup.Year.ToString());
                                UIHRDataItem userHealthTimelineViewData = new UIHRDataItem(timelineEventDate, timelineEventYear, eventTitle, eventDescription, eventType, string.Empty, -1, false);
                                userHealthTimelineGroup.Add(userHealthTimelineViewData);

                            }
                            else if (dtGroup.Year == 1900)
                            {
                                if (userHealthTimelineGroup.Count > 0)
                                {
                                    _userTimelineBlock.Add(userHealthTimelineGroup);
                                }

                                // Undated timeline records keep their title and subtitle but drop
                                // the Description text.
                                userHealthTimelineGroup = new UIHRDataGroup(_dateNotProvided);
                                UIHRDataItem userPregnancyHealthRecordViewData = new UIHRDataItem(string.Empty, string.Empty, eventTitle, eventDescription, string.Empty, string.Empty, -1, false);
                                userHealthTimelineGroup.Add(userPregnancyHealthRecordViewData);
                            }
                        }

                        if (userHealthTimelineGroup.Count > 0 && recordCounter == response.Count)
                        {
                            _userTimelineBlock.Add(userHealthTimelineGroup);

                        }

                        tempDatetime = newDatetime;

                    }

                    UserTimelineBlock = _userTimelineBlock;
                }

                // Cleared on both paths, so a failed page request does not leave the busy
                // indicator on.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent("UserHealthRecordViewModel - LoadTimeline", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Returns one group per symptom, each made of an optional latest-severity row and its
        /// events. An empty id asks for symptoms not linked to any condition; any other id asks for
        /// that condition's symptoms.
        /// </summary>
        private async Task<List<UIHRDataGroup>> LoadSymptoms(string userConditionId, DateTime? startDate = null, DateTime? endDate = null, bool isNested = false)
        {
            var response = new List<UserSymptom>();
            // Only the exact empty string selects GetOtherSymptoms; a null id goes to GetSymptoms.
            if (userConditionId != string.Empty)
            {
                response = await _symptomService.GetSymptoms(userConditionId, startDate, endDate);
            }
            else
            {
                response = await _symptomService.GetOtherSymptoms(startDate, endDate);
            }

            // The shared field is replaced on every call, so it holds only the most recent
            // condition's symptoms, or the "Others" set after the last call.
            _userConditionSymptoms = new List<UIHRDataGroup>();

            if (response != null && response.Count > 0)
            {
                foreach (UserSymptom item in response)
                {
                    // Nested groups start collapsed and hide the arrow; non-nested groups are
                    // expanded and show it.
                    var collapsed = isNested ? true : false;
                    var showArrow = !collapsed;
                    UIHRDataGroup userSymptoms = new UIHRDataGroup((AppResources.StringSymptom).ToUpper() + ": " + item.SymptomName, showArrow, collapsed, true);
                    // As elsewhere, a positive severity adds a date-plus-severity row ahead of the
                    // event rows, which pass -1.
                    if (item.LatestSeverity > 0)
                    {
                        var symptomDateMonth = item.LatestSeverityDate.ToString("MMM", CultureInfo.InvariantCulture) + " " + item.LatestSeverityDate.Day.ToString();
                        var symptomDateYear = item.LatestSeverityDate.Year.ToString();
                        var eventSeverity = item.LatestSeverity;
                        UIHRDataItem userSymptomRecord = new UIHRDataItem(symptomDateMonth, symptomDateYear, string.Empty, string.Empty, string.Empty, string.Empty, eventSeverity, false);
                        userSymptoms.Add(userSymptomRecord);
                    }

                    foreach (UserSymptomEvent eventItem in item.Events)
                    {
                        var symptomDateMonth = eventItem.EventDate.ToString("MMM", CultureInfo.InvariantCulture) + " " + eventItem.EventDate.Day.ToString();
                        var symptomDateYear = eventItem.EventDate.Year.ToString();
                        var eventTitle = eventItem.EventName;
                        var eventSeverity = AppResources.SttringEvent;
                        UIHRDataItem userSymptomRecord = new UIHRDataItem(symptomDateMonth, symptomDateYear, eventTitle, eventSeverity, string.Empty, string.Empty, -1, false);
                        userSymptoms.Add(userSymptomRecord);
                    }

                    _userConditionSymptoms.Add(userSymptoms);
                }

                // The property is raised only when symptoms were found, so an empty result changes
                // the field but sends no notification.
                UserConditionSymptoms = _userConditionSymptoms;
            }

            // Always returns a list, empty when the service gave null or nothing, so callers can
            // check Count without a null test.
            return _userConditionSymptoms;
        }

        /// <summary>
        /// Mirrors LoadSymptoms for one medicine's side effects, with the side-effect label in each
        /// group title. It has no separate path for an empty id.
        /// </summary>
        private async Task<List<UIHRDataGroup>> LoadSideEffects(string userMedicineId, DateTime? startDate = null, DateTime? endDate = null, bool isNested = false)
        {
            var response = new List<UserSideEffect>();
            // Exceptions are not caught here; they reach the catch in LoadMedicines.
            response = await _sideEffectService.GetSideEffects(userMedicineId, startDate, endDate);

            _userMedicineSideEffects = new List<UIHRDataGroup>();

            if (response != null && response.Count > 0)
            {
                foreach (UserSideEffect item in response)
                {
                    // LoadMedicines passes isNested as true, so side-effect groups start collapsed
                    // with no arrow.
                    var collapsed = isNested ? true : false;
                    var showArrow = !collapsed;
                    UIHRDataGroup userSideEffects = new UIHRDataGroup((AppResources.StringSideEffect).ToUpper() + ": " + item.SideEffectName, showArrow, collapsed, true);
                    if (item.LatestSeverity > 0)
                    {
                        var symptomDateMonth = item.LatestSeverityDate.ToString("MMM", CultureInfo.InvariantCulture) + " " + item.LatestSeverityDate.Day.ToString();
                        var symptomDateYear = item.LatestSeverityDate.Year.ToString();
                        var eventSeverity = item.LatestSeverity;
                        UIHRDataItem usersideEffectRecord = new UIHRDataItem(symptomDateMonth, symptomDateYear, string.Empty, string.Empty, string.Empty, string.Empty, eventSeverity, false);
                        userSideEffects.Add(usersideEffectRecord);
                    }

                    foreach (UserSideEffectEvent eventItem in item.Events)
                    {
                        var symptomDateMonth = eventItem.EventDate.ToString("MMM", CultureInfo.InvariantCulture) + " " + eventItem.EventDate.Day.ToString();
                        var symptomDateYear = eventItem.EventDate.Year.ToString();
                        var eventTitle = eventItem.EventName;
                        var eventSeverity = AppResources.SttringEvent;
                        UIHRDataItem usersideEffectRecord = new UIHRDataItem(symptomDateMonth, symptomDateYear, eventTitle, eventSeverity, string.Empty, string.Empty, -1, false);
                        userSideEffects.Add(usersideEffectRecord);
                    }

                    _userMedicineSideEffects.Add(userSideEffects);
                }

                // Raised only for a non-empty result. The returned list is the same instance held
                // in the field, which the next call replaces.
                UserMedicineSideEffects = _userMedicineSideEffects;
            }

            return _userMedicineSideEffects;
        }

    }
}

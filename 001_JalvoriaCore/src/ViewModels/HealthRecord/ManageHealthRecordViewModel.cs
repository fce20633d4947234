/*
 * Shows the health record menu and sends each tapped menu entry to the screen it stands for.
 * LoadData builds the menu through UIDataDefinition.CreateHealthRecordMenu from a
 * HealthRecordCount in which every category count is set to 1. LoadData runs once in the
 * constructor and again whenever the culture changes. NavigateToView compares the tapped item's
 * Name with localized resource strings. For most categories it opens the list page when the item's
 * Badge is above zero, and otherwise a shared no-data page built from a NoRecordDataItem. An
 * IsClicked flag from the base class blocks a second tap while a navigation is still awaited. Two
 * more commands open the health record detail page; one of them asks it to show its saved-views
 * tab.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.ViewModels.Base;
using Plugin.Settings;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    /// <summary>
    /// View model for the health record menu page. It owns the menu list and turns menu taps, and
    /// the two detail-page commands, into navigation calls.
    /// </summary>
    public class ManageHealthRecordViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for HealthRecordMenu. In this class it is only replaced as a whole list by
        /// LoadData and never edited item by item.
        /// </summary>
        private List<UIDataCategory> _healthRecordMenu;
        private IHealthRecordService _healthRecordService;

        /// <summary>
        /// The service is kept, and then LoadData runs synchronously. HealthRecordMenu is therefore
        /// already filled before any other member of the new instance can be called.
        /// </summary>
        public ManageHealthRecordViewModel(IHealthRecordService healthRecordService)
        {
            _healthRecordService = healthRecordService;
            LoadData();
        }

        #region Public Properties

        public List<UIDataCategory> HealthRecordMenu
        {
            get => _healthRecordMenu;
            // The setter raises a change notification so a bound menu list redraws whenever
            // LoadData assigns a new list.
            set
            {
                _healthRecordMenu = value;
                RaisePropertyChanged(() => HealthRecordMenu);
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// Each read of these command properties builds a new Command instance. ViewCommand
        /// receives the tapped UIDataCategory as its parameter and passes it straight to
        /// NavigateToView.
        /// </summary>
        public ICommand ViewCommand => new Command<UIDataCategory>(async (item) => await NavigateToView(item));
        public ICommand ViewHealthRecordCommand => new Command(async () => await NavigateToViewHealthRecordView());
        /// <summary>
        /// Opens the same detail page as ViewHealthRecordCommand, but passes "ShowMyViewsTab" as
        /// navigation data.
        /// </summary>
        public ICommand SavedFilteredViewsCommand => new Command(async () => await NavigateToSavedFilteredViews());

        #endregion

        #region Base Method Overrides

        /// <summary>
        /// Loads nothing itself, because the menu was already built in the constructor. It only
        /// passes the navigation data on to the base implementation.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            IsBusy = false;
            await base.InitializeAsync(navigationData);
        }

        #endregion

        #region Private Helper Method

        /// <summary>
        /// Builds the menu from a HealthRecordCount whose thirteen category counts are all fixed at
        /// 1 instead of being read from a service. CreateHealthRecordMenu turns those counts into
        /// the UIDataCategory list. The method is also called again from OnCultureChanged.
        /// </summary>
        public void LoadData()
        {
            var param = new HealthRecordCount();
            param.Allergies = 1;
            param.Appointments = 1;
            param.Conditions = 1;
            param.FamilyHistory = 1;
            param.FileVault = 1;
            param.Immunisations = 1;
            param.Journal = 1;
            param.LabTests = 1;
            param.Medicines = 1;
            param.Observations = 1;
            param.Procedures = 1;
            param.SideEffects = 1;
            param.Symptoms = 1;
            // Assigning through the property rather than the field is what raises the change
            // notification for the bound view.
            HealthRecordMenu = UIDataDefinition.CreateHealthRecordMenu(param);
        }

        /// <summary>
        /// Routes a tapped menu item by comparing its Name with resource strings; a null item does
        /// nothing. In each category that checks Badge, a value above zero opens that category's
        /// list page, and zero or below opens NoDataViewModel with a NoRecordDataItem that names
        /// the add page to offer. Example: an item named NavigationStringSymptoms with Badge 0
        /// lands on the no-data page whose PageType is AddSymptomViewModel. Exceptions are logged
        /// and not rethrown.
        /// </summary>
        private async Task NavigateToView(UIDataCategory item)
        {
            try
            {
                if (item != null)
                {
                    // Re-entry guard: IsClicked stays true while an earlier tap's navigation is
                    // still awaited, so any further tap returns here at once.
                    if (IsClicked)
                    {
                        return;
                    }

                    // Set before the first await, so a second tap that arrives during navigation
                    // already finds the flag set.
                    IsClicked = true;

                    // This test is a standalone if and not part of the else-if chain below. After
                    // it runs, the chain that starts at Conditions is still checked for the same
                    // item.
                    if (item.Name == AppResources.NavigationStringBasics)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(BasicsViewModel));
                    }

                    if (item.Name == AppResources.NavigationStringConditions)
                    {
                        // Badge decides the route: a positive count opens the list page, and zero
                        // or a negative count opens the empty-state page.
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(ConditionsListViewModel));
                        }
                        else
                        {
                            // Describes the empty-state page: its title, heading, icon glyph, two
                            // lines of description, and the PageType that its button opens.
                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddCondition,
                                PageTitle = AppResources.ConditionsListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char)0xEA3B).ToString(),
                                PageType = typeof(AddConditionViewModel),
                                Description1 = AppResources.NoDataViewStringConditionDescription1,
                                Description2 = AppResources.NoDataViewStringConditionDescription2
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name == AppResources.NavigationStringAppointments)
                    {
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(AppointmentsListViewModel));
                        }
                        else
                        {
                            // Appointments, Family History, Immunisation, Procedures and File
                            // Vault pass string.Empty as Description2. The other categories here
                            // supply a second resource string instead.
                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddAppointment,
                                PageTitle = AppResources.AppointmentsListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char)0xEA21).ToString(),
                                PageType = typeof(AddAppointmentViewModel),
                                Description1 = AppResources.NoDataViewStringAppointmentDescription1,
                                Description2 = string.Empty
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name == AppResources.NavigationStringSymptoms)
                    {
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(SymptomsListViewModel));
                        }
                        else
                        {
                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddSymptom,
                                PageTitle = AppResources.SymptomsListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char)0xEA3F).ToString(),
                                PageType = typeof(AddSymptomViewModel),
                                Description1 = AppResources.NoDataViewStringSymptomDescription1,
                                Description2 = AppResources.NoDataViewStringSymptomDescription2,
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name == AppResources.NavigationStringAllergies)
                    {
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(AllergiesListViewModel));
                        }
                        else
                        {
                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddAllergy,
                                PageTitle = AppResources.AllergiesListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char)0xEA20).ToString(),
                                PageType = typeof(AddAllergyViewModel),
                                Description1 = AppResources.NoDataViewStringAllergyDescription1,
                                Description2 = AppResources.NoDataViewStringAllergyDescription2
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name == AppResources.NavigationStringFamilyHistory)
                    {
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(FamilyHistoryListViewModel));
                        }
                        else
                        {
                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddFamilyHistory,
                                PageTitle = AppResources.FamilyHistoryListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char)0xEA29).ToString(),
                                PageType = typeof(AddFamilyHistoryViewModel),
                                Description1 = AppResources.NoDataViewStringFamilyHistoryDescription1,
                                Description2 = string.Empty
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name == AppResources.NavigationStringImmunisation)
                    {
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(ImmunisationsListViewModel));
                        }
                        else
                        {
                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddImmunisation,
                                PageTitle = AppResources.ImmunisationsListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char)0xEA2C).ToString(),
                                PageType = typeof(AddImmunisationViewModel),
                                Description1 = AppResources.NoDataViewStringImmunisationDescription1,
                                Description2 = string.Empty
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name == AppResources.NavigationStringMedicines)
                    {
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(MedicinesListViewModel));
                        }
                        else
                        {
                            // This matches the empty state that MedicinesListViewModel builds when
                            // its own load finds no records. That list page sets Description2 to
                            // empty and can also blank Description1.
                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddMedicine,
                                PageTitle = AppResources.MedicinesListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char)0xEA2F).ToString(),
                                PageType = typeof(AddMedicineViewModel),
                                Description1 = AppResources.NoDataViewStringMedicineDescription1,
                                Description2 = AppResources.NoDataViewStringMedicineDescription2
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name == AppResources.NavigationStringObservations)
                    {
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(ObservationsListViewModel));
                        }
                        else
                        {
                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddObservation,
                                PageTitle = AppResources.ObservationsListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char)0xEA33).ToString(),
                                PageType = typeof(AddObservationViewModel),
                                Description1 = AppResources.NoDataViewStringObservationDescription1,
                                Description2 = AppResources.NoDataViewStringObservationDescription2
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name == AppResources.NavigationStringProcedures)
                    {
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(ProceduresListViewModel));
                        }
                        else
                        {
                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddProcedure,
                                PageTitle = AppResources.ProceduresListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char)0xEA35).ToString(),
                                PageType = typeof(AddProcedureViewModel),
                                Description1 = AppResources.NoDataViewStringProcedureDescription1,
                                Description2 = string.Empty
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name == AppResources.NavigationStringSideEffects)
                    {
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(SideEffectsListViewModel));
                        }
                        else
                        {
                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddSideEffect,
                                PageTitle = AppResources.SideEffectsListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char) 0xEA3C).ToString(),
                                PageType = typeof(AddSideEffectViewModel),
                                Description1 = AppResources.NoDataViewStringSideEffectDescription1,
                                Description2 = AppResources.NoDataViewStringSideEffectDescription2
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name == AppResources.NavigationStringFileVault)
                    {
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(FileVaultListViewModel));
                        }
                        else
                        {
                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddFile,
                                PageTitle = AppResources.FileVaultListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char)0xEA2A).ToString(),
                                PageType = typeof(AddFileVaultViewModel),
                                Description1 = AppResources.NoDataViewStringFileVaultDescription1,
                                Description2 = string.Empty
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name == AppResources.NavigationStringLabResults)
                    {
                        // Lab results skip the Badge check. This item always opens
                        // LabTestViewModel and never reaches an empty-state page.
                        await NavigationService.NavigateToAsync<LabTests.LabTestViewModel>();
                    }
                    else if (item.Name == AppResources.NavigationStringJournal)
                    {
                        if (item.Badge > 0)
                        {
                            await NavigationService.NavigateToAsyncByType(typeof(JournalListViewModel));
                        }
                        else
                        {
                            // Journal's empty state differs from the others. Its button opens
                            // TrackerEntryViewModel instead of an add page, NavigationParameter
                            // carries a CustomDataType1 with a fixed Id, and Description2 is a
                            // single space rather than empty.
                            var customData = new CustomDataType1();
                            customData.Id = "4bc17d9b-c8e5-4e61-8b24-e6420163c1e4";

                            var noRecordData = new NoRecordDataItem()
                            {
                                ButtonCaption = AppResources.ButtonAddJournal,
                                PageTitle = AppResources.JournalsListViewPageTitle,
                                Heading = AppResources.StringNothingYetHere,
                                Icon = ((char)0xEA9E).ToString(),
                                PageType = typeof(Trackers.TrackerEntryViewModel),
                                NavigationParameter = customData,
                                Description1 = AppResources.NoDataViewStringJournalDescription1,
                                Description2 = " "
                            };
                            await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                                noRecordData);
                        }
                    }
                    else if (item.Name.ToLower() == "Dev Info".ToLower())
                    {
                        // A new GlobalSetting is created here only so its ClientId can be read
                        // into the Description2 text below.
                        var globalSettings = new GlobalSetting();
                        var currentCountry = Settings.GlobalSettingsAppName;
                        var currentIOSId = Settings.GlobalSettingsIOSClientId;
                        // Reuses the no-data page to display app setting values. The button
                        // caption and PageType are filled in only because that page's data item
                        // has those fields.
                        var noRecordData = new NoRecordDataItem()
                        {
                            ButtonCaption = "Nothing",
                            PageTitle = "App Setting Info",
                            Heading = "https://api.example-app.example",
                            Icon = ((char) 0xEA9E).ToString(),
                            PageType = typeof(AddSymptomViewModel),
                            Description2 = " Client ID: " + globalSettings.ClientId + "<-> Website: https://web.example-app.example"
                        };
                        await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.Utility.NoDataViewModel),
                            noRecordData);
                    }

                    // Reached after any branch, or when no branch matched, so an unrecognised name
                    // still releases the guard.
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                // Clearing the flag on failure keeps the menu working after a navigation error.
                // Without it, every later tap would stop at the guard.
                IsClicked = false;
                await EventLogHelper.LogEvent("ManageHealthRecordViewModel - NavigateToView", ex.ToString(),
                    EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Opens HealthRecordDetailViewModel with no navigation data. Unlike NavigateToView it has
        /// no IsClicked guard, and failures are logged rather than rethrown.
        /// </summary>
        private async Task NavigateToViewHealthRecordView()
        {
            try
            {
                await NavigationService.NavigateToAsync<HealthRecordDetailViewModel>();
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("ManageHealthRecordViewModel - NavigateToHealthRecordView", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Sends "ShowMyViewsTab" as navigation data to the same detail page. Any failure is logged
        /// under this method's name.
        /// </summary>
        private async Task NavigateToSavedFilteredViews()
        {
            try
            {
                await NavigationService.NavigateToAsync<HealthRecordDetailViewModel>("ShowMyViewsTab");
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("ManageHealthRecordViewModel - NavigateToSavedFilteredViews", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Rebuilds the menu under the new culture, while NavigateToView reads AppResources at tap
        /// time. The method is async void but contains no await, so it runs to completion at once
        /// and IsBusy is true only while LoadData runs.
        /// </summary>
        protected override async void OnCultureChanged(System.Globalization.CultureInfo culture)
        {
            IsBusy = true;
            LoadData();
            IsBusy = false;
        }

        #endregion
    }
}

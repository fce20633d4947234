/*
 * Drives an empty-state screen. InitializeAsync takes a NoRecordDataItem as navigation data,
 * rearranges its texts for most page types, copies its modal and button flags, and publishes it
 * through NoRecordData for binding. Pressing the button runs Add, which walks an ordered chain of
 * checks on the item's PageType, IsAddButton and HealthPanelId and performs only the first
 * matching navigation. The pairings that check a specific panel id and button kind come before the
 * fallbacks that check the type alone, so their order decides which screen opens.
 * RedirectToReturnPage separately sends the user to ReturnPageType. IsClicked, cleared in a
 * finally block, keeps a double tap from starting two navigations.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.ViewModels.Users;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using Jalvoria.Core.ViewModels.LabTests;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class NoDataViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts as an empty item, so bindings and Add can read its fields before InitializeAsync
        /// supplies the real one.
        /// </summary>
        private NoRecordDataItem _noRecordDataItem;
        /// <summary>
        /// Stays true until InitializeAsync copies ShowButton from the navigation data.
        /// </summary>
        private bool _showButton = true;
        private bool _isRedirectToReturnPage;
        /// <summary>
        /// Static, so every instance shares one reference, and each constructor overwrites it with
        /// a freshly resolved service. Only the modal fallbacks in Add use it. All other navigation
        /// goes through the inherited NavigationService.
        /// </summary>
        private static INavigationService _navigationService;

        public NoDataViewModel()
        {
            _noRecordDataItem = new NoRecordDataItem();
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        public NoRecordDataItem NoRecordData
        {
            get => _noRecordDataItem;
            // Replacing the item raises one notification for NoRecordData. Editing fields on the
            // current item does not raise it here, which is why InitializeAsync finishes its edits
            // before assigning.
            set { _noRecordDataItem = value; RaisePropertyChanged(() => NoRecordData); }
        }

        public bool ShowButton
        {
            get => _showButton;
            set { _showButton = value; RaisePropertyChanged(() => ShowButton); }
        }

        public bool IsRedirectToReturnPage
        {
            get => _isRedirectToReturnPage;
            set { _isRedirectToReturnPage = value; RaisePropertyChanged(() => IsRedirectToReturnPage); }
        }

        /// <summary>
        /// Each read of the property builds a new Command. The double-tap guard lives in IsClicked
        /// on the view model, so it holds across those instances.
        /// </summary>
        public ICommand AddCommand => new Command(async () => await Add());

        /// <summary>
        /// Performs at most one navigation per press, because every matching branch awaits its call
        /// and returns. A press that matches no branch falls through, and only the finally block
        /// runs.
        /// </summary>
        private async Task Add()
        {
            // Prevent Clicked Events if user double tapped
            if (IsClicked)
                return;

            try
            {
                // IsClicked is set inside the try block so the finally block clears it on every
                // exit path, including a return from a branch or a thrown navigation error.
                IsClicked = true;

                // AS of Xamarin 3.6 & 4.0, its NOT POSSIBLE to SET "NavigationBar.BackButtonVisible = false;" on Tab Pages.
                // Its only possible to remove the Current Page from navigation stack
                if (NoRecordData.PageType == null)
                {
                    // With a null PageType none of the typeof comparisons below can match. So for
                    // null the press only removes the current page from the stack and then reaches
                    // the finally block.
                    await NavigationService.RemoveCurrentFromBackStackAsync();
                }

                // The pairings checked on an exact PageType, IsAddButton and HealthPanelId must
                // stay above the type-only fallbacks. For example, AddAllergyViewModel with
                // IsAddButton true and this panel id opens non-modally here. The same type with
                // IsAddButton false or another panel id falls through to the modal branch further
                // down.
                if (NoRecordData.PageType == typeof(AddAllergyViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "5D68579F-E533-4721-A04B-6787526DD68C")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(AddAllergyViewModel));
                    return;
                }
                // When the button is not an add button, each panel id opens TrackerEntryViewModel
                // with its own fixed literal, passed unchanged as the navigation parameter. Keep
                // each panel id paired with its literal when editing these branches.
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "5D68579F-E533-4721-A04B-6787526DD68C")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "1");
                    return;
                }
                if (NoRecordData.PageType == typeof(AddConditionViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "839703C8-28EA-4924-9472-E0CBB9225862")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(AddConditionViewModel));
                    return;
                }
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "839703C8-28EA-4924-9472-E0CBB9225862")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "4");
                    return;
                }
                if (NoRecordData.PageType == typeof(AddMedicineViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "BDDB2D67-52CD-4C60-BC6D-3B0468A81A35")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(AddMedicineViewModel));
                    return;
                }
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "BDDB2D67-52CD-4C60-BC6D-3B0468A81A35")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "5");
                    return;
                }
                if (NoRecordData.PageType == typeof(AddSideEffectViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "10FB7C53-3E2A-45F3-B943-B768D8E76EA1")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(AddSideEffectViewModel));
                    return;
                }
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "10FB7C53-3E2A-45F3-B943-B768D8E76EA1")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "3");
                    return;
                }

                if (NoRecordData.PageType == typeof(AddSymptomViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "785C35BA-5730-4C2D-8DD9-9A3597156021")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(AddSymptomViewModel));
                    return;
                }
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "785C35BA-5730-4C2D-8DD9-9A3597156021")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "2");
                    return;
                }

                // The navigation is awaited before RemoveLastFromBackStackAsync, so the removal
                // runs against a stack that already holds the new page. The same two-step order
                // repeats in every TrackerViewModel branch and in the LabTestViewModel branch.
                if (NoRecordData.PageType == typeof(TrackerViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "E1918208-110B-474E-BD1B-52319FA68CC5")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerViewModel));
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "E1918208-110B-474E-BD1B-52319FA68CC5")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "084112b7-a731-4e2f-baf8-4d89a504ab61");
                    return;
                }

                if (NoRecordData.PageType == typeof(TrackerViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "1525F502-437A-4A3E-B278-C818831ED2B6")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerViewModel));
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "1525F502-437A-4A3E-B278-C818831ED2B6")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "9826cd89-c5a4-4212-a18d-d5aae3b7c99b");
                    return;
                }

                if (NoRecordData.PageType == typeof(TrackerViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "07EFACFE-E246-460C-9C40-A7012E56B0A1")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerViewModel));
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "07EFACFE-E246-460C-9C40-A7012E56B0A1")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "95cfb65f-e7cc-44ae-a5b2-b8c580bb0433");
                    return;
                }

                if (NoRecordData.PageType == typeof(TrackerViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "A19B68EC-BA55-4E82-88A1-F46632A0F34C")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerViewModel));
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "A19B68EC-BA55-4E82-88A1-F46632A0F34C")
                {
                    return;
                }

                if (NoRecordData.PageType == typeof(TrackerViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "4994FC58-8F2C-4FA4-9898-D1D40E62321B")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerViewModel));
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "4994FC58-8F2C-4FA4-9898-D1D40E62321B")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "93a05fcb-2186-4d68-9e3b-624ce9717917");
                    return;
                }

                if (NoRecordData.PageType == typeof(TrackerViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "17F4A75B-3E3A-4DCD-8740-B461053CDE6C")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerViewModel));
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "17F4A75B-3E3A-4DCD-8740-B461053CDE6C")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "e80ce108-e0bc-43b1-9cea-a0fc3638088d");
                    return;
                }

                if (NoRecordData.PageType == typeof(TrackerViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "F1ED36A6-A291-403A-8FF5-9914624D2116")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerViewModel));
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "F1ED36A6-A291-403A-8FF5-9914624D2116")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "608b30ec-e137-431f-8280-b9afd0ba0444");
                    return;
                }

                // This panel id has only a tracker-entry pairing. With IsAddButton true, a
                // TrackerEntryViewModel item for it matches nothing unless its NavigationParameter
                // satisfies the later CustomDataType1 check.
                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && !NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "87CF7853-B0AA-49C1-A78D-7B2C521C3F41")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerEntryViewModel), "9826cd89-c5a4-4212-a18d-d5aae3b7c99b");
                    return;
                }

                // Only the add-button case is handled for LabTestViewModel. With IsAddButton false
                // or another panel id, the item matches no branch below and the press does
                // nothing.
                if (NoRecordData.PageType == typeof(LabTestViewModel) && NoRecordData.IsAddButton && NoRecordData.HealthPanelId == "50BC437C-DAB6-42A3-A222-B59195365937")
                {
                    await NavigationService.NavigateToAsyncByType(typeof(LabTestViewModel));
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }

                // Important Note: To make Back Button Visible on any child page, the page must be previous page of current page.
                if (NoRecordData.PageType == typeof(AddAllergyViewModel))
                {
                    // The fallbacks from here on ignore HealthPanelId and IsAddButton and match on
                    // PageType alone. They open their screens modally through the static
                    // _navigationService.
                    await _navigationService.NavigateToModalAsync<AddAllergyViewModel>();
                    return;
                }
                if (NoRecordData.PageType == typeof(AddAppointmentViewModel))
                {
                    await _navigationService.NavigateToModalAsync<AddAppointmentViewModel>();
                    return;
                }
                if (NoRecordData.PageType == typeof(AddConditionViewModel))
                {
                    await _navigationService.NavigateToModalAsync<AddConditionViewModel>();
                    return;
                }
                if (NoRecordData.PageType == typeof(AddFamilyHistoryViewModel))
                {
                    await _navigationService.NavigateToModalAsync<AddFamilyHistoryViewModel>();
                    return;
                }
                if (NoRecordData.PageType == typeof(AddFileVaultViewModel))
                {
                    await _navigationService.NavigateToModalAsync<AddFileVaultViewModel>();
                    return;
                }
                if (NoRecordData.PageType == typeof(AddImmunisationViewModel))
                {
                    await _navigationService.NavigateToModalAsync<AddImmunisationViewModel>();
                    return;
                }
                if (NoRecordData.PageType == typeof(AddMedicineViewModel))
                {
                    await _navigationService.NavigateToModalAsync<AddMedicineViewModel>();
                    return;
                }
                if (NoRecordData.PageType == typeof(AddObservationViewModel))
                {
                    await _navigationService.NavigateToModalAsync<AddObservationViewModel>();
                    return;
                }
                if (NoRecordData.PageType == typeof(AddProcedureViewModel))
                {
                    await _navigationService.NavigateToModalAsync<AddProcedureViewModel>();
                    return;
                }
                if (NoRecordData.PageType == typeof(AddSideEffectViewModel))
                {
                    await _navigationService.NavigateToModalAsync<AddSideEffectViewModel>();
                    return;
                }
                if (NoRecordData.PageType == typeof(AddSymptomViewModel))
                {
                    await _navigationService.NavigateToModalAsync<AddSymptomViewModel>();
                    return;
                }

                if (NoRecordData.PageType == typeof(SwitchProfileViewModel))
                {
                    // Here PageType names a profile screen, but the press opens the sub-account
                    // add screen instead of SwitchProfileViewModel itself.
                    await _navigationService.NavigateToModalAsync<AddSubAccountViewModel>();
                    return;
                }

                if (NoRecordData.PageType == typeof(Trends.InsightsMenuViewModel))
                {
                    // An InsightsMenuViewModel item likewise maps to the condition add screen.
                    await _navigationService.NavigateToModalAsync<AddConditionViewModel>();
                    return;
                }

                if (NoRecordData.PageType == typeof(TrackerEntryViewModel) && NoRecordData.NavigationParameter is CustomDataType1)
                {
                    // Hands the item's NavigationParameter through unchanged. A
                    // TrackerEntryViewModel item whose parameter is of any other type, and which
                    // matched no panel pairing above, ends without navigating.
                    await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(NoRecordData.NavigationParameter);
                    return;
                }

                if (NoRecordData.PageType == typeof(LoginViewModel))
                {
                    // The login, tracker-menu and lab-test-menu targets are opened non-modally and
                    // with no parameter, unlike the add screens above.
                    await NavigationService.NavigateToAsyncByType(typeof(LoginViewModel));
                    return;
                }

                if (NoRecordData.PageType == typeof(TrackerMenuViewModel))
                {
                    await NavigationService.NavigateToAsyncByType(typeof(TrackerMenuViewModel));
                    return;
                }

                if (NoRecordData.PageType == typeof(LabTestMenuViewModel))
                {
                    await NavigationService.NavigateToAsyncByType(typeof(LabTestMenuViewModel));
                    return;
                }

                // After Logout, Push User to Loggin Screen
                if (NoRecordData.PageType == typeof(LogoutViewModel))
                {
                    // A logout item opens TokenLoginViewModel, not LogoutViewModel, and passes
                    // Consts.Logout as the navigation data.
                    await NavigationService.NavigateToAsyncByType(typeof(TokenLoginViewModel), Consts.Logout);
                    return;
                }
            }
            catch (Exception ex)
            {
                // The full exception text is logged and not rethrown, so the command never sees
                // the failure and the user stays on this screen.
                await EventLogHelper.LogEvent("NoDataViewModel - Add()", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                // Without this reset, one failed or finished press would leave IsClicked true, and
                // every later press would return at the guard.
                IsClicked = false;
            }
        }

        /// <summary>
        /// Does nothing when ReturnPageType is null. Otherwise it opens that type, then removes the
        /// last back-stack entry, in the same order as the tracker branches in Add.
        /// </summary>
        public async Task RedirectToReturnPage()
        {
            if (NoRecordData.ReturnPageType != null)
            {
                await NavigationService.NavigateToAsyncByType(NoRecordData.ReturnPageType);
                await NavigationService.RemoveLastFromBackStackAsync();
            }
        }

        public override Task InitializeAsync(object navigationData)
        {
            // Forces modal mode for signed-out users. Nothing in this method sets IsModal back to
            // false.
            if (!LoginHelper.IsUserLoggedIn)
            {
                IsModal = true;
            }

            // Navigation data of any other type, or null, leaves the current item and flags
            // untouched, and only the base initialisation runs.
            if (navigationData is NoRecordDataItem)
            {
                var data = (NoRecordDataItem)navigationData;
                if (data.PageType != null)
                {
                    // For every page type except tracker entry and logout, each text moves one
                    // slot. For example, Heading "A", Description1 "B", Description2 "C" and
                    // ButtonCaption "D" become Heading "D", Description1 "A" and Description2 "C
                    // B". The item is changed in place, so initialising with the same instance
                    // twice shifts its texts twice.
                    if (data.PageType != typeof(TrackerEntryViewModel) && 
                        data.PageType != typeof(LogoutViewModel))
                    {
                        // The separating space is added only when Description2 already has visible
                        // text. A null Description2 simply becomes Description1, while whitespace
                        // is kept as it is and Description1 is appended after it.
                        if (!string.IsNullOrWhiteSpace(data.Description2))
                            data.Description2 += " ";
                        data.Description2 += data.Description1;
                        data.Description1 = data.Heading;
                        data.Heading = data.ButtonCaption;
                    }
                }
                // A true flag on the item can switch modal mode on, but a false flag never clears
                // the value set by the login check above.
                if (data.IsModal)
                    IsModal = true;
                ShowButton = data.ShowButton;
                // Assigned after the text shift, so the single change notification hands bindings
                // the rearranged texts.
                NoRecordData = data;
            }
            // The base initialisation always runs, whatever type of data was passed.
            return base.InitializeAsync(navigationData);
        }
    }
}

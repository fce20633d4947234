/*
 * Drives a pop-up action sheet shown with Rg.Plugins.Popup. InitializeAsync takes the CustomMenu
 * to display from the navigation data, and each tap either runs the item's own command or
 * navigates to its page type. The pop-up is closed before the destination opens. An IsClicked
 * flag, set while that work runs, blocks overlapping taps and is cleared in a finally block.
 * Health record list pages are reached by stepping through the health record home and manage
 * screens, not by opening the list directly.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Navigation
{
    public class ActionSheetViewModel : ViewModelBase
    {
        private CustomMenu _menu;

        #region Properties

        public ActionSheetViewModel()
        {
        }

        public CustomMenu Menu
        {
            get => _menu;
            set
            {
                _menu = value;
                RaisePropertyChanged(() => Menu);
            }
        }

        #endregion

        #region Commands

        public ICommand ViewCommand => new Command<CustomMenuItem>(
                                          async (CustomMenuItem item) => await NavigateToView(item));

        /// <summary>
        /// Accepts an unused parameter so the view can bind it like ViewCommand. It only closes the
        /// pop-up.
        /// </summary>
        public ICommand CloseViewCommand => new Command(async (object item) => await CloseView());

        #endregion

        public override async Task InitializeAsync(object navigationData)
        {
            // Callers must pass a CustomMenu as navigation data, because any other type makes this
            // cast throw. A null value leaves Menu empty.
            Menu = (CustomMenu)navigationData;

            await base.InitializeAsync(navigationData);
        }

        private async Task NavigateToView(CustomMenuItem item)
        {
            try
            {
                if (IsClicked)
                    return;

                IsClicked = true;

                // The sheet is dismissed before any branch runs, so it closes even when the item
                // has neither a Command nor a PageType and nothing else happens.
                await PopupNavigation.Instance.PopAsync();

                // An item's Command takes priority over its PageType. It is executed with
                // item.Parameter and is not awaited.
                if (item.Command != null)
                {
                    item.Command.Execute(item.Parameter);
                    return;
                }
                else if (item.PageType != null)
                {
                    // Modal destinations open with item.Parameter, and nothing is removed first.
                    if (item.IsModal)
                    {
                        await NavigationService.NavigateToModalByType(item.PageType, item.Parameter);
                        return;
                    }

                    // Non-modal destinations call RemoveModalAsync first, so the page is pushed
                    // only after the current modal has been dismissed.
                    await NavigationService.RemoveModalAsync();

                   

                    // For the four health record lists, the pages are opened in three steps:
                    // HealthRecordHomeViewModel with true, then ManageHealthRecordViewModel, then
                    // the chosen list. These branches ignore item.Parameter and item.IsLanding.
                    if(item.PageType == typeof(MedicinesListViewModel))
                    {
                        await NavigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                        await NavigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                        await NavigationService.NavigateToAsync<MedicinesListViewModel>();
                    }else if(item.PageType == typeof(ProceduresListViewModel))
                    {
                        await NavigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                        await NavigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                        await NavigationService.NavigateToAsync<ProceduresListViewModel>();
                    }
                    else if (item.PageType == typeof(ImmunisationsListViewModel))
                    {
                        await NavigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                        await NavigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                        await NavigationService.NavigateToAsync<ImmunisationsListViewModel>();
                    }
                    else if (item.PageType == typeof(AppointmentsListViewModel))
                    {
                        await NavigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                        await NavigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                        await NavigationService.NavigateToAsync<AppointmentsListViewModel>();
                    }
                    else
                    {
                        // All other page types go through NavigateToAsyncByType with the item's
                        // Parameter and IsLanding flag.
                        await NavigationService.NavigateToAsyncByType(item.PageType, item.Parameter, item.IsLanding);
                    }         
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ActionSheetViewModel - NavigateToView",
                                              ex.ToString(),
                                              EventLogSeverity.Error);
            }
            finally
            {
                // Runs on every exit, including the returns above and logged exceptions, so later
                // taps are accepted again.
                IsClicked = false;
            }
        }

        /// <summary>
        /// Only dismisses the pop-up. A failure to pop is logged, and the flag is still cleared in
        /// finally.
        /// </summary>
        private async Task CloseView()
        {
            try
            {
                if (IsClicked)
                    return;

                IsClicked = true;

                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ActionSheetViewModel - CloseView",
                                              ex.ToString(),
                                              EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }
    }
}

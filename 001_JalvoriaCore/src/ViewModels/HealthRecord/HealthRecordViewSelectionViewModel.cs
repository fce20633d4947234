/*
 * Lists health record views and passes the one the user picks to the HealthRecordDetailViewModel
 * on the modal back stack. InitializeAsync fetches the list from IHealthRecordService into Views.
 * NavigateToViewCommand hands the tapped item to SetSelectedView and then closes the modal, while
 * CancelCommand only closes it. Both actions check and set IsClicked before doing anything.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using UXDivers.Grial;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class HealthRecordViewSelectionViewModel : ViewModelBase
    {
        private List<HealthRecordViewSimple> _views;
        private IHealthRecordService _healthRecordService;

        public HealthRecordViewSelectionViewModel(IHealthRecordService healthRecordService)
        {
            _healthRecordService = healthRecordService;            
        }

        public List<HealthRecordViewSimple> Views
        {
            get { return _views; }
            set
            {
                _views = value;
                RaisePropertyChanged(() => Views);
            }
        }

        public ICommand NavigateToViewCommand
        {
            get
            {
                return new Command<HealthRecordViewSimple>(async (item) => await NavigateHealthRecordDetailView(item));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new Command(async () => await Cancel());
            }
        }

        public override async Task InitializeAsync(object navigationData)
        {
            // Views is loaded before base initialisation runs. An exception from the service
            // propagates out of this method.
            IsBusy = true;
            Views = await _healthRecordService.GetHealthRecordSimpleViews();
            IsBusy = false;
            await base.InitializeAsync(navigationData);
        }


        private async Task NavigateHealthRecordDetailView(HealthRecordViewSimple item)
        {
            try
            {
                if (IsClicked) { return; }
                IsClicked = true;

                // A null item only sets and clears IsClicked. If the lookup yields null,
                // SetSelectedView throws NullReferenceException, which is logged, and the modal
                // stays open.
                if (item != null)
                {
                    var vm = NavigationService.FindViewModelFromModalBackStack<HealthRecordDetailViewModel>() as HealthRecordDetailViewModel;
                    await vm.SetSelectedView(item);
                    await NavigationService.RemoveModalAsync();
                }                
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AppointmentsListViewModel - NavigateAppointmentEditView", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }

        private async Task Cancel()
        {
            try
            {
                if (IsClicked) { return; }
                IsClicked = true;

                await NavigationService.RemoveModalAsync();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserAccountPlanViewModel - Cancel", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }
    }
}

/*
 * Shows all health panels as toggleable items and saves a user's show/hide choice for a panel.
 * LoadData fetches the panels from the injected IMyHealthService, and CreateInsightsMenu maps each
 * one to a UiDataItem whose Selected mirrors the panel's Active flag. This runs on initialization
 * and again on each culture change. ProcessLabTestSelection flips an item, sends the new value to
 * the service and sets IsLoaded to false on the previous page's DashboardViewModel.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models.HealthPanels;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.ViewModels.Base;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Dashboard
{
    public class MyHealthMenuViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced as a whole by LoadData through the setter, which raises PropertyChanged.
        /// </summary>
        private ObservableRangeCollection<UiDataItem> _healthPanelMenu;

        public ObservableRangeCollection<UiDataItem> HealthPanelMenu
        {
            get
            {
                return _healthPanelMenu;
            }
            set
            {
                _healthPanelMenu = value;
                RaisePropertyChanged(() => HealthPanelMenu);
            }
        }
        /// <summary>
        /// Supplied through the constructor; it is the only source of panel data and receives every
        /// setting update.
        /// </summary>
        IMyHealthService _myHealthService;
        public MyHealthMenuViewModel(IMyHealthService myHealthService)
        {
            _myHealthService = myHealthService;
        }
        #region Commands\Gestures

        public ICommand ToggleSwitchCommand
        {
            get
            {
                return new Command<object>(async (object test) =>
                {
                    await ToggleSwitch(test);
                });
            }
        }

        private Task ToggleSwitch(object listItem)
        {
            return Task.CompletedTask;
        }

        public ICommand UpdateHealthPanelCommand
        {
            get
            {
                return new Command<Models.Generic.UIDataCategory>(async (Models.Generic.UIDataCategory UIDataGroupedByCategory) =>
                {
                    await UpdateHealthPanel(UIDataGroupedByCategory);
                });
            }
        }

        private async Task UpdateHealthPanel(Models.Generic.UIDataCategory listItem)
        {
            try
            {
            }
            catch (System.Exception ex)
            {
                await Helpers.EventLogHelper.LogEvent("MyHealthMenuViewModel - UpdateHealthPanel", ex.ToString(), Helpers.EventLogSeverity.Error);
            }
        }

        #endregion
        public override async Task InitializeAsync(object navigationData)
        {
            // IsBusy brackets the load. LoadData logs its own exceptions, so IsBusy is cleared
            // even when fetching fails.
            IsBusy = true;

            await LoadData();

            await base.InitializeAsync(navigationData);

            IsBusy = false;
        }

        /// <summary>
        /// An async void override, so the caller does not await the reload. A failure is logged
        /// inside LoadData and the existing menu stays bound.
        /// </summary>
        protected override async void OnCultureChanged(System.Globalization.CultureInfo culture)
        {
            IsBusy = true;

            await LoadData();

            IsBusy = false;
        }

        private async Task LoadData()
        {
            try
            {
                // If the service call or the mapping throws, the assignment never happens and the
                // previous HealthPanelMenu remains.
                HealthPanelMenu = CreateInsightsMenu(await _myHealthService.GetHealthPanelAll());
            }
            catch (System.Exception ex)
            {
                await Helpers.EventLogHelper.LogEvent("MyHealthMenuViewModel - LoadData", ex.ToString(), Helpers.EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Builds a new collection rather than changing the bound one, so the view gets a single
        /// property change. An empty list gives an empty menu; a null list throws in the loop and
        /// LoadData logs the exception.
        /// </summary>
        private Helpers.ObservableRangeCollection<Helpers.Ui.UiDataItem> CreateInsightsMenu(List<HealthPanel> healthPanelList)
        {
            Helpers.ObservableRangeCollection<Helpers.Ui.UiDataItem> healthPanelEnabledDisabled = new Helpers.ObservableRangeCollection<Helpers.Ui.UiDataItem>();

            var jalvoriaIconsFont = new JalvoriaIconsFont();

            foreach (var healthPanel in healthPanelList)
            {
                // Icon is the panel's icon key resolved through JalvoriaIconsFont, and Selected
                // starts as the panel's Active flag.
                healthPanelEnabledDisabled.Add(new Helpers.Ui.UiDataItem
                {
                    Id = healthPanel.Id,
                    Name = healthPanel.Name,
                    Icon = jalvoriaIconsFont.GetIcon(healthPanel.Icon),
                    Selected = healthPanel.Active
                });
            }

            return healthPanelEnabledDisabled;
        }

        public async Task ProcessLabTestSelection(Helpers.Ui.UiDataItem selectedItem)
        {
            // The flip happens before the try, so the item keeps its new state even if the service
            // call below fails.
            selectedItem.Selected = !selectedItem.Selected;
            try
            {
                // An item with an empty Id is toggled only locally, but the dashboard's IsLoaded
                // flag is still cleared after this block.
                if (!string.IsNullOrEmpty(selectedItem.Id))
                {
                    // Sends one setting: the show/hide setting for this panel, "1" when the item
                    // is now selected and "0" otherwise. For example, an item that was off becomes
                    // Selected true and sends "1".
                    List<UserHealthPanelSetting> settingList = new List<UserHealthPanelSetting>
                    {
                        new UserHealthPanelSetting
                        {
                            HealthPanelId = selectedItem.Id,
                            Setting = Models.HealthPanelSettings.HealthPanelShowHide,
                            Value = selectedItem.Selected == true ? "1" : "0"
                        }
                    };

                    await _myHealthService.UpdateHealthPanelSetting(settingList);
                }

                (NavigationService.PreviousPageViewModel as DashboardViewModel).IsLoaded = false;
            }
            catch (System.Exception ex)
            {
                // Logs and swallows failures from the setting update and from reaching the
                // previous page's view model.
                await Helpers.EventLogHelper.LogEvent("MyHealthMenuViewModel - ProcessLabTestSelection", ex.ToString(), Helpers.EventLogSeverity.Error);
            }
        }
    }
}

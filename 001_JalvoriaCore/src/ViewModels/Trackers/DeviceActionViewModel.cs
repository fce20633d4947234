/*
 * Hosts a web view that connects or disconnects one tracker device. InitializeAsync takes the
 * chosen device item, loads its details, and picks the connect or disconnect page and title from
 * the item's Selected flag. Navigating watches each web navigation: it cancels navigations while
 * the base IsClicked flag is set, and when the confirmation page is reached it records success and
 * passes the item to the tracker list view model on the back stack. Navigated clears the busy flag
 * and marks the view loaded once a source is set.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models.Devices;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Devices;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;


namespace Jalvoria.Core.ViewModels.Trackers
{
    public class DeviceActionViewModel : ViewModelBase
    {
        public string _deviceActionSource = string.Empty;

        private IDeviceService _deviceService;

        /// <summary>
        /// The setter raises no change notification, so bindings do not update when the item is
        /// replaced.
        /// </summary>
        private UiDataItem _selectedDevice;
        public UiDataItem SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }
            set
            {
                _selectedDevice = value;
            }
        }
        public string DeviceActionSource
        {
            get { return _deviceActionSource; }
            set
            {
                _deviceActionSource = value; RaisePropertyChanged(() => DeviceActionSource);
            }
        }
        private string _pageTitle = string.Empty;
        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; RaisePropertyChanged(() => PageTitle); }
        }
        public DeviceActionViewModel(IDeviceService deviceService)
        {
            _deviceService = deviceService;
        }

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        /// <summary>
        /// An unselected item gets the connect URL and a "Connect" title; a selected one gets the
        /// disconnect URL and a "Disconnect" title. Any other navigation data leaves
        /// DeviceActionSource empty, so Navigated never sets IsLoaded.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is UiDataItem)
            {
                SelectedDevice = (UiDataItem)navigationData;
                var deviceDetail = await _deviceService.GetDevice(SelectedDevice.Id);
                if (!SelectedDevice.Selected)
                {
                    PageTitle = AppResources.StringConnect + " " + deviceDetail.Name;
                    DeviceActionSource = deviceDetail.ConnectUrl;
                }
                else
                {
                    PageTitle = AppResources.StringDisconnect + " " + deviceDetail.Name;
                    DeviceActionSource = deviceDetail.DisconnectUrl;
                }
            }
            await base.InitializeAsync(navigationData);
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While IsClicked is set, every further navigation in the web view is cancelled
                // before any other check.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }
                IsBusy = true;
                // The success message type follows the same Selected flag used in InitializeAsync:
                // an unselected item is reported as Added, a selected one as Removed.
                if (param.Url.Contains("/Mobile/Tracker/DeviceActionConfirmation.aspx"))
                {
                    if (!SelectedDevice.Selected)
                    {
                        SuccessMessage = SuccessMessageType.Added;
                    }
                    else
                    {
                        SuccessMessage = SuccessMessageType.Removed;
                    }
                    IsSuccess = true;
                    await ChangeDeviceStatus();
                }
                IsBusy = false;
            }
            catch (Exception e)
            {
                // Clearing IsBusy here keeps a failed status change from leaving the busy
                // indicator on.
                IsBusy = false;
                await EventLogHelper.LogEvent(nameof(DeviceActionViewModel) + " - " + nameof(Navigating), e.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                if (!string.IsNullOrWhiteSpace(DeviceActionSource))
                {
                    IsLoaded = true;
                }
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent(nameof(DeviceActionViewModel) + " - " + nameof(Navigated), e.ToString(), EventLogSeverity.Error);
            }
        }
        /// <summary>
        /// Looks on the regular back stack, not the modal one, and passes the item with true to
        /// ProcessTrackerSelection of the tracker list view model.
        /// </summary>
        private async Task ChangeDeviceStatus()
        {
            var deviceListPage = NavigationService.FindViewModelFromBackStack<TrackerListMenuViewModel>() as TrackerListMenuViewModel;
            await deviceListPage.ProcessTrackerSelection(SelectedDevice, true);
        }
    }
}

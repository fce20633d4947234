/*
 * Drives one device connection screen as a state machine over AppDeviceStatus: Disconnected,
 * Connected, SyncingFirstTime and Syncing. The constructor takes the default device provider and
 * listens for the view's appearing and disappearing messages, which toggle InPage; appearing also
 * starts a five-second polling timer. Each tick calls UpdateDeviceStatus, which compares the
 * global connection flag and the provider's sync state with the current status and moves it on,
 * while the connect, sync, disconnect and cancel commands change the status directly. After each
 * change, UpdateState resets every visibility flag and sets the buttons and texts for the new
 * status. An IsClicked flag makes a command return at once while another command holds it.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Devices.Providers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Views.Devices;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Devices
{
    public class DeviceViewModel : ViewModelBase
    {
        #region Properties

        private AppDeviceStatus _deviceStatus;

        private bool _showSpinner;

        private bool _showStaticImage;

        private bool _showTimer;

        private bool _showConnectButton;

        private bool _showCloseButton;

        private bool _showSyncAndDisconnectButtons;

        private bool _showSyncAndCloseButtons;

        private FileImageSource _logoSource;

        private string _title = string.Empty;

        private string _description = string.Empty;

        private string _footerDescription = string.Empty;

        /// <summary>
        /// Stays at 1 until the first poll on a connected device writes a real countdown.
        /// </summary>
        private double _syncCountdown = 1;

        /// <summary>
        /// Default text, which UpdateDeviceStatus compares against to decide whether the
        /// disconnected layout still needs a redraw.
        /// </summary>
        private string _connectButtonText = AppResources.ButtonConnect;

        /// <summary>
        /// Set once in the constructor; every command, status query and text in UpdateState goes
        /// through it.
        /// </summary>
        private DeviceProviderBase DeviceProvider { get; set; }
        /// <summary>
        /// True between the view's appearing and disappearing messages, and the polling timer keeps
        /// running only while it is true.
        /// </summary>
        private bool InPage { get; set; }
        /// <summary>
        /// Stops a second timer from starting while one is still scheduled.
        /// </summary>
        private bool _isPolling;

        public FileImageSource LogoSource
        {
            get { return _logoSource; }
            set
            {
                _logoSource = value;
                RaisePropertyChanged(() => LogoSource);
            }
        }

        public string ConnectButtonText
        {
            get { return _connectButtonText; }
            set
            {
                _connectButtonText = value;
                RaisePropertyChanged(() => ConnectButtonText);
            }
        }

        public AppDeviceStatus DeviceStatus
        {
            get { return _deviceStatus; }
            set
            {
                _deviceStatus = value;
                RaisePropertyChanged(() => DeviceStatus);
            }
        }

        public double SyncCountdown
        {
            get { return _syncCountdown; }
            set
            {
                _syncCountdown = value;
                RaisePropertyChanged(() => SyncCountdown);
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        public string FooterDescription
        {
            get { return _footerDescription; }
            set
            {
                _footerDescription = value;
                RaisePropertyChanged(() => FooterDescription);
            }
        }

        public bool ShowSpinner
        {
            get { return _showSpinner; }
            set
            {
                _showSpinner = value;
                RaisePropertyChanged(() => ShowSpinner);
            }
        }

        public bool ShowStaticImage
        {
            get { return _showStaticImage; }
            set
            {
                _showStaticImage = value;
                RaisePropertyChanged(() => ShowStaticImage);
            }
        }

        public bool ShowTimer
        {
            get { return _showTimer; }
            set
            {
                _showTimer = value;
                RaisePropertyChanged(() => ShowTimer);
            }
        }

        public bool ShowConnectButton
        {
            get { return _showConnectButton; }
            set
            {
                _showConnectButton = value;
                RaisePropertyChanged(() => ShowConnectButton);
            }
        }

        public bool ShowCloseButton
        {
            get { return _showCloseButton; }
            set
            {
                _showCloseButton = value;
                RaisePropertyChanged(() => ShowCloseButton);
            }
        }

        public bool ShowSyncAndDisconnectButtons
        {
            get { return _showSyncAndDisconnectButtons; }
            set
            {
                _showSyncAndDisconnectButtons = value;
                RaisePropertyChanged(() => ShowSyncAndDisconnectButtons);
            }
        }

        public bool ShowSyncAndCloseButtons
        {
            get { return _showSyncAndCloseButtons; }
            set
            {
                _showSyncAndCloseButtons = value;
                RaisePropertyChanged(() => ShowSyncAndCloseButtons);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read returns a new Command wrapping the call; overlapping runs are turned away by
        /// IsClicked, not by CanExecute.
        /// </summary>
        public ICommand ConnectCommand
        {
            get
            {
                return
                    new Command(async () => await Connect());
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return
                    new Command(async () => await Cancel());
            }
        }

        public ICommand SyncNowCommand
        {
            get
            {
                return
                    new Command(async () => await SyncNow());
            }
        }

        public ICommand DisconnectCommand
        {
            get
            {
                return
                    new Command(async () => await Disconnect());
            }
        }

        #endregion

        #region Constructors
        public DeviceViewModel()
        {
            // The provider stays the same for the life of this view model, and its Init runs later
            // in InitDeviceStatus, not here.
            DeviceProvider = DeviceHelper.GetDefaultDeviceProvider();
            LogoSource = DeviceProvider.Logo;

            // Appearing marks the page active and starts polling. Disappearing only clears InPage,
            // and the running timer sees that on its next tick and stops itself.
            MessagingCenter.Subscribe<DeviceView>(this, "OnAppearing", (sender) => { InPage = true; UpdateSyncState(); });
            MessagingCenter.Subscribe<DeviceView>(this, "OnDisAppearing", (sender) => InPage = false);
        }
        #endregion

        #region Initializtion

        // Initialize
        public override async Task InitializeAsync(object navigationData)
        {
            // Starts polling even before the appearing message. If the message arrives before the
            // first tick, its own UpdateSyncState call returns early and this timer keeps going.
            // If InPage is still false at the first tick, that tick runs one update and the timer
            // stops.
            UpdateSyncState();
            await base.InitializeAsync(navigationData);
        }

        // Initializes the provider and updates the device status
        public async Task InitDeviceStatus()
        {
            // The provider is initialized before the first status query, since UpdateDeviceStatus
            // asks it whether a sync is running and when the next one is due.
            await DeviceProvider.Init();

            await UpdateDeviceStatus();
        }

        // Updates the device status
        public async Task UpdateDeviceStatus()
        {
            try
            {
                // GlobalSetting.IsDeviceConnected decides which half runs: a connected device is
                // checked for sync progress, and otherwise the disconnected layout is restored.
                if (GlobalSetting.IsDeviceConnected)
                {
                    if (await DeviceProvider.IsSyncRunning())
                    {
                        // Both syncing states count as already syncing, so a first-time sync keeps
                        // its own layout, a spinner with only the close button, instead of
                        // switching to Syncing.
                        if (DeviceStatus != AppDeviceStatus.Syncing && DeviceStatus != AppDeviceStatus.SyncingFirstTime)
                        {
                            DeviceStatus = AppDeviceStatus.Syncing;
                            UpdateState();
                        }
                    }
                    else
                    {
                        if (_deviceStatus != AppDeviceStatus.Connected)
                        {
                            // The field is set before awaiting ShowSuccess, so a tick that arrives
                            // during the await already sees Connected and skips this block, and
                            // success shows once. The property is set afterwards to raise the
                            // change; coming from a non-syncing status, only the field changes and
                            // UpdateState redraws.
                            if (_deviceStatus == AppDeviceStatus.Syncing || _deviceStatus == AppDeviceStatus.SyncingFirstTime)
                            {
                                _deviceStatus = AppDeviceStatus.Connected;
                                await ShowSuccess();
                                DeviceStatus = AppDeviceStatus.Connected;
                            }
                            else
                            {
                                _deviceStatus = AppDeviceStatus.Connected;
                            }

                            UpdateState();
                        }

                        // The provider's minutes left are negated, and any result that is not
                        // below zero becomes -1: 12 minutes left gives -12, while 0 or an overdue
                        // -3 gives -1.
                        var diff = await DeviceProvider.GetNextSyncMinutesLeft() * -1;
                        SyncCountdown = (diff >= 0) ? -1 : diff;
                    }
                }
                else if (_deviceStatus != AppDeviceStatus.Disconnected || ConnectButtonText != AppResources.ButtonConnect)
                {
                    // Reached only when the status is not already Disconnected or the button text
                    // differs from the default, so an idle disconnected screen is not redrawn on
                    // every tick. While dependencies are missing, the button shows the install
                    // text, which differs from the default, so this branch runs again on each
                    // tick.
                    if (DeviceProvider.AreDependenciesMissing())
                    {
                        ConnectButtonText = string.Format(AppResources.StringInstallFirst, DeviceProvider.Name);
                    }
                    else
                    {
                        ConnectButtonText = AppResources.ButtonConnect;
                    }

                    // Set through the field, so no DeviceStatus change is raised, and UpdateState
                    // redraws the layout.
                    _deviceStatus = AppDeviceStatus.Disconnected;
                    UpdateState();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("DeviceViewModel - UpdateDeviceStatus", ex.ToString(), EventLogSeverity.Error);
            }
        }

        // Connect
        private async Task Connect()
        {
            // The early return sits outside try so that the finally below does not clear the flag
            // held by the call already in progress.
            if (IsClicked) return;
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    IsBusy = true;

                    // Dependencies
                    if (DeviceProvider.AreDependenciesMissing())
                    {
                        // With dependencies missing, the command only starts their installation,
                        // and connecting takes another tap once they exist.
                        DeviceProvider.InstallDependencies();
                    }
                    // Permissions
                    else if (!await DeviceProvider.HasPermissions())
                    {
                        // Flags are cleared before the permission request so the screen is not
                        // busy while the request is awaited; the finally clears them again.
                        IsClicked = false;
                        IsBusy = false;

                        await DeviceProvider.RequestPermissions();
                    }
                    // Connect
                    else if (await DeviceProvider.Connect())
                    {
                        // On a successful connect: confirm, start the sync service, enter
                        // SyncingFirstTime, make sure polling runs so a later tick can move the
                        // status to Connected, then redraw. A false result from Connect leaves the
                        // status unchanged.
                        await ShowSuccess();
                        await DeviceProvider.RunSyncAsService(true);

                        DeviceStatus = AppDeviceStatus.SyncingFirstTime;

                        UpdateSyncState();
                        UpdateState();                        
                    }
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("DeviceViewModel - Connect", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
                IsBusy = false;
            }
        }

        // Sync now
        private async Task SyncNow()
        {
            if (IsClicked) return;
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;

                    // Starts the service and switches to Syncing at once, without waiting for a
                    // poll; a later tick moves the status back to Connected when the provider
                    // reports no sync running.
                    await DeviceProvider.RunSyncAsService(true);

                    DeviceStatus = AppDeviceStatus.Syncing;

                    UpdateState();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("DeviceViewModel - SyncNow", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }

        // Disconnect
        private async Task Disconnect()
        {
            if (IsClicked) return;
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;

                    // Only a successful disconnect changes the status, and a false result leaves
                    // the screen as it was.
                    if (await DeviceProvider.Disconnect())
                    {
                        await ShowSuccess();
                        DeviceStatus = AppDeviceStatus.Disconnected;
                        UpdateState();
                    }
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("DeviceViewModel - Disconnect", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }

        // Cancel
        private async Task Cancel()
        {
            if (IsClicked) return;
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;

                    if (GlobalSetting.IsDeviceConnected)
                    {
                        var currentViewModel = NavigationService.CurrentPageViewModel;

                        // The exact type comparison means only a TodayFeedViewModel itself is
                        // reloaded, with null data; the modal is removed whether or not a device
                        // is connected.
                        if (currentViewModel.GetType() == typeof(Dashboard.TodayFeedViewModel))
                        {
                            await currentViewModel.Reload(null);
                        }
                    }

                    await NavigationService.RemoveModalAsync();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("DeviceViewModel - Cancel", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }

        // Update device state
        private void UpdateState()
        {
            // Every flag is cleared first so each of the four statuses below shows only its own
            // layout; any other status leaves all flags off and the texts unchanged.
            ShowSpinner = false;
            ShowStaticImage = false;
            ShowTimer = false;
            ShowConnectButton = false;
            ShowCloseButton = false;
            ShowSyncAndDisconnectButtons = false;
            ShowSyncAndCloseButtons = false;

            // Reads the field, so the redraw also works after UpdateDeviceStatus has changed only
            // _deviceStatus.
            if (_deviceStatus == AppDeviceStatus.Disconnected)
            {
                ShowStaticImage = true;
                ShowConnectButton = true;

                Title = string.Format(AppResources.DeviceViewDisconnectedTitle, DeviceProvider.Name);
                Description = string.Empty;
                FooterDescription = string.Format(AppResources.DeviceViewDisconnectedFooterDescription, DeviceProvider.Name, DeviceProvider.Name);
            }

            else if (_deviceStatus == AppDeviceStatus.Connected)
            {
                ShowTimer = true;
                ShowSyncAndDisconnectButtons = true;

                Title = string.Format(AppResources.DeviceViewConnectedTitle, DeviceProvider.Name);
                // The connected description also shows the sync interval from
                // Settings.SyncTimerMinutes.
                Description = string.Format(AppResources.DeviceViewConnectedDescription, DeviceProvider.Name, Settings.SyncTimerMinutes);
                FooterDescription = string.Format(AppResources.DeviceViewConnectedFooterDescription, DeviceProvider.Name);
            }

            else if (_deviceStatus == AppDeviceStatus.SyncingFirstTime)
            {
                // SyncingFirstTime and Syncing share the spinner and texts and differ only in
                // buttons: close only here, sync and close for Syncing.
                ShowSpinner = true;
                ShowCloseButton = true;

                Title = string.Format(AppResources.DeviceViewSyncingTitle, DeviceProvider.Name);
                Description = AppResources.DeviceViewSyncingDescription;
                FooterDescription = AppResources.DeviceViewSyncingFooterDescription;
            }

            else if (_deviceStatus == AppDeviceStatus.Syncing)
            {
                ShowSpinner = true;
                ShowSyncAndCloseButtons = true;

                Title = string.Format(AppResources.DeviceViewSyncingTitle, DeviceProvider.Name);
                Description = AppResources.DeviceViewSyncingDescription;
                FooterDescription = AppResources.DeviceViewSyncingFooterDescription;
            }
        }

        // Starts polling the device status
        private void UpdateSyncState()
        {
            if (_isPolling) return;
            _isPolling = true;
            // Fires every five seconds, and returning InPage keeps the timer alive while the page
            // shows and stops it otherwise. When InPage is false, the callback first clears
            // _isPolling so the next appearing message can start a new timer, and it still queues
            // one last status update.
            Device.StartTimer(new TimeSpan(0, 0, 5), () =>
            {
                if (!InPage)
                    _isPolling = false;
                // The update runs on the main thread because it sets bound properties.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await UpdateDeviceStatus();
                });
                return InPage;
            });
        }
        #endregion
    }
}

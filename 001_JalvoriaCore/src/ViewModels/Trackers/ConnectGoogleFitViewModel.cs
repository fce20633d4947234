/*
 * Drives a screen that connects or disconnects a health-data source through the device service and
 * the platform health service, which is resolved from Xamarin.Forms DependencyService. CheckStatus
 * reads the stored connection record, the Google Play Services and Google Fit state and the saved
 * permission setting into bindable flags. LoadData turns those flags into a status message and a
 * choice of action buttons, and may ask the platform for health-data permissions. Initialization
 * and culture changes run CheckStatus before LoadData, because LoadData only reads the flags that
 * CheckStatus fills. The connect and disconnect commands write a connection record through the
 * device service and then refresh the view.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Devices;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Devices;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trackers
{
    public class ConnectGoogleFitViewModel : ViewModelBase
    {
        private string _pageTitle = string.Empty;
        /// <summary>
        /// The text fields start empty rather than null, so bindings show blank text before
        /// CheckStatus and LoadData run.
        /// </summary>
        private string _statusMessage = string.Empty;
        private string _lastSyncedDate = string.Empty;
        /// <summary>
        /// Built once from the global website base URL when the view model is created; setting
        /// LogoUrl replaces the whole address.
        /// </summary>
        private string _logoUrl = GlobalSetting.WebsiteUrl + "/App_Themes/Responsive/images/devices/logos/googlefit-icon.png";
        public string LogoUrl
        {
            get { return _logoUrl; }
            set { _logoUrl = value; RaisePropertyChanged(() => LogoUrl); }
        }
        public string LastSyncedDate
        {
            get { return _lastSyncedDate; }
            set { _lastSyncedDate = value; RaisePropertyChanged(() => LastSyncedDate); }
        }
        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; RaisePropertyChanged(() => PageTitle); }
        }
        public string StatusMessage
        {
            get { return _statusMessage; }
            set { _statusMessage = value; RaisePropertyChanged(() => StatusMessage); }
        }
        private ObservableRangeCollection<UiDataItem> _trackersList;

        private ITrackerService _trackerService;
        private IDeviceService _deviceService;
        private IHealthService _healthService;

        /// <summary>
        /// Filled only by CheckStatus. When it is false, LoadData shows the services-not-available
        /// message and returns before touching any button flag.
        /// </summary>
        private bool _isGooglePlayServicesAvailable;
        public bool IsGooglePlayServicesAvailable
        {
            get { return _isGooglePlayServicesAvailable; }
            set { _isGooglePlayServicesAvailable = value; RaisePropertyChanged(() => IsGooglePlayServicesAvailable); }
        }

        private bool _isGoogleFitInstalled;
        public bool IsGoogleFitInstalled
        {
            get { return _isGoogleFitInstalled; }
            set { _isGoogleFitInstalled = value; RaisePropertyChanged(() => IsGoogleFitInstalled); }
        }
        /// <summary>
        /// Snapshot of Settings.IsGoogleFitPermissionsGiven taken in CheckStatus. Later writes to
        /// that setting in ConnectGoogleFit or LoadData do not change it until CheckStatus runs
        /// again.
        /// </summary>
        private bool _isFitPermitted;
        public bool IsFitPermitted
        {
            get { return _isFitPermitted; }
            set { _isFitPermitted = value; RaisePropertyChanged(() => IsFitPermitted); }
        }
        private bool _isConnected;
        public bool IsConnected
        {
            get { return _isConnected; }
            set { _isConnected = value; RaisePropertyChanged(() => IsConnected); }
        }

        /// <summary>
        /// These three flags are written only by LoadData. It clears all three and then sets one of
        /// them, unless it returns early for missing Play Services.
        /// </summary>
        private bool _showConnectButton;
        private bool _showDisConnectButton;
        private bool _showGoogleFitInstallButton;
        public bool ShowConnectButton
        {
            get { return _showConnectButton; }
            set { _showConnectButton = value; RaisePropertyChanged(() => ShowConnectButton); }
        }
        public bool ShowDisConnectButton
        {
            get { return _showDisConnectButton; }
            set { _showDisConnectButton = value; RaisePropertyChanged(() => ShowDisConnectButton); }
        }
        public bool ShowGoogleFitInstallButton
        {
            get { return _showGoogleFitInstallButton; }
            set { _showGoogleFitInstallButton = value; RaisePropertyChanged(() => ShowGoogleFitInstallButton); }
        }
        /// <summary>
        /// The health service is resolved here and resolved again in several methods, so the
        /// platform's registered implementation is used in every case.
        /// </summary>
        public ConnectGoogleFitViewModel(ITrackerService trackerService, IDeviceService deviceService)
        {
            _trackerService = trackerService;
            _deviceService = deviceService;
            _healthService = DependencyService.Get<IHealthService>();
            _trackersList = new ObservableRangeCollection<UiDataItem>();
        }
        /// <summary>
        /// The order matters: CheckStatus sets IsConnected, IsGoogleFitInstalled and
        /// IsGooglePlayServicesAvailable, and LoadData chooses the message and buttons from those
        /// values.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            await CheckStatus();
            await LoadData();
            await base.InitializeAsync(navigationData);
            IsBusy = false;
        }
        /// <summary>
        /// These are expression-bodied, so each read of a property builds a new Command. None of
        /// them supplies a CanExecute check.
        /// </summary>
        public ICommand NavigateToGoogleFitInstallCommand => new Command(() => NavigateToGoogleFitInstall());
        public ICommand DisconnectGoogleFitCommand => new Command(async () => await DisconnectGoogleFit());
        public ICommand ConnectGoogleFitCommand => new Command(async () => await ConnectGoogleFit());

        /// <summary>
        /// Looks up the connection record for the fixed device identifier. If there is none with an
        /// Id, it adds the device and looks again; if that second lookup also has no Id, the method
        /// does nothing more. A found record is replaced with a fresh Connected one whose
        /// connection time is now in UTC, and whose disconnection time and twelve sync dates are
        /// reset to DateTimeUtility.MinDate. Because of that reset, CheckStatus shows no
        /// last-synced date until new data syncs.
        /// </summary>
        private async Task ConnectGoogleFit()
        {
            var healthService = DependencyService.Get<IHealthService>();
            var device = await _deviceService.GetDeviceConnected("AB5FC525-8078-4FDD-BE96-058FFCEA9A3F");
            if (device == null || string.IsNullOrWhiteSpace(device.Id))
            {
                await _deviceService.AddDevice("AB5FC525-8078-4FDD-BE96-058FFCEA9A3F");
                device = await _deviceService.GetDeviceConnected("AB5FC525-8078-4FDD-BE96-058FFCEA9A3F");
            }
            if (device != null && !string.IsNullOrWhiteSpace(device.Id))
            {
                var deviceConnected = new DeviceConnected()
                {
                    Id = device.Id,
                    ConnectedDate = DateTime.UtcNow,
                    DeviceProviderId = device.DeviceProviderId,
                    DisconnectedDate = DateTimeUtility.MinDate,
                    Status = DeviceConnectedStatus.Connected,
                    BloodGlucoseSyncedDate = DateTimeUtility.MinDate,
                    BloodOxygenSyncedDate = DateTimeUtility.MinDate,
                    BloodPressureSyncedDate = DateTimeUtility.MinDate,
                    BMISyncedDate = DateTimeUtility.MinDate,
                    BodyTempratureSyncedDate = DateTimeUtility.MinDate,
                    CaloriesSyncedDate = DateTimeUtility.MinDate,
                    HeartRateSyncedDate = DateTimeUtility.MinDate,
                    HeightSyncedDate = DateTimeUtility.MinDate,
                    SleepSyncedDate = DateTimeUtility.MinDate,
                    StepSyncedDate = DateTimeUtility.MinDate,
                    WaterSyncedDate = DateTimeUtility.MinDate,
                    WeightSyncedDate = DateTimeUtility.MinDate,
                };
                // IsConnected is set directly instead of through CheckStatus. The following
                // LoadData therefore shows the connected message and disconnect button, provided
                // Play Services was available and Fit was installed at the last CheckStatus.
                await _deviceService.SaveDeviceConnected(deviceConnected);
                IsConnected = true;
                await LoadData();
                // The same eight data types are listed in CheckStatus and LoadData; the permission
                // checks only agree while the three lists match.
                HealthDataType[] permissionRequests = { HealthDataType.StepCount, HealthDataType.BodyTemperature, HealthDataType.HeartRate, HealthDataType.BloodOxygen, HealthDataType.BloodGlucose, HealthDataType.Calories, HealthDataType.BloodPressureDiastolic, HealthDataType.BloodPressureSystolic };
                // The || short-circuits, so once the saved setting says permission was given, no
                // platform prompt appears. If the user refuses, the record stays Connected, the
                // settings stay unchanged and no success message is shown.
                if (Settings.IsGoogleFitPermissionsGiven || await healthService.RequestPermissionAsync(permissionRequests))
                {
                    Settings.IsGoogleFitPermissionsGiven = true;
                    Settings.IsGoogleFitInstalled = true;
                    // LoadData runs again after the settings are written. IsFitPermitted still
                    // holds its earlier snapshot, so LoadData may check the permissions once more.
                    await ShowSuccess();
                    await LoadData();
                }
            }
        }
        /// <summary>
        /// Rewrites the existing record as Disconnected, with the current UTC time as its
        /// disconnection date, and keeps its connection date and every sync date. The device is
        /// then deleted by the same identifier whether or not a record was found. CheckStatus and
        /// LoadData rerun so the flags, message and buttons follow the new state.
        /// </summary>
        private async Task DisconnectGoogleFit()
        {
            var device = await _deviceService.GetDeviceConnected("AB5FC525-8078-4FDD-BE96-058FFCEA9A3F");
            if (device != null && !string.IsNullOrWhiteSpace(device.Id))
            {
                var deviceConnected = new DeviceConnected()
                {
                    Id = device.Id,
                    ConnectedDate = device.ConnectedDate,
                    DeviceProviderId = device.DeviceProviderId,
                    DisconnectedDate = DateTime.UtcNow,
                    Status = DeviceConnectedStatus.Disconnected,
                    BloodGlucoseSyncedDate = device.BloodGlucoseSyncedDate,
                    BloodOxygenSyncedDate = device.BloodOxygenSyncedDate,
                    BloodPressureSyncedDate = device.BloodPressureSyncedDate,
                    BMISyncedDate = device.BMISyncedDate,
                    BodyTempratureSyncedDate = device.BodyTempratureSyncedDate,
                    CaloriesSyncedDate = device.CaloriesSyncedDate,
                    HeartRateSyncedDate = device.HeartRateSyncedDate,
                    HeightSyncedDate = device.HeightSyncedDate,
                    SleepSyncedDate = device.SleepSyncedDate,
                    StepSyncedDate = device.StepSyncedDate,
                    WaterSyncedDate = device.WaterSyncedDate,
                    WeightSyncedDate = device.WeightSyncedDate
                };
                await _deviceService.SaveDeviceConnected(deviceConnected);
            }
            await _deviceService.DeleteDevice("AB5FC525-8078-4FDD-BE96-058FFCEA9A3F");
            await CheckStatus();
            await LoadData();
        }
        /// <summary>
        /// Hands off to the platform health service, which shows its own prompt to install Google
        /// Fit.
        /// </summary>
        private void NavigateToGoogleFitInstall()
        {
            _healthService.PromptInstallGoogleFit();
        }

        /// <summary>
        /// False while IsBusy is set, which happens during initialization and during a
        /// culture-change refresh.
        /// </summary>
        public bool CanExecuteRefreshCommand()
        {
            return !IsBusy;
        }

        /// <summary>
        /// Reruns the same check-then-load sequence as initialization, so the status message is
        /// read again from the resources in the new culture. As an async void override, its caller
        /// cannot await it.
        /// </summary>
        protected override async void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;
            await CheckStatus();
            await LoadData();
            IsBusy = false;
        }
        /// <summary>
        /// IsConnected and LastSyncedDate are reset first. When no record with an Id exists, the
        /// view then reads as not connected with no date. A record counts as connected only when
        /// its Status is Connected, whatever its dates are.
        /// </summary>
        public async Task CheckStatus()
        {
            IsConnected = false;
            LastSyncedDate = string.Empty;
            var device = await _deviceService.GetDeviceConnected("AB5FC525-8078-4FDD-BE96-058FFCEA9A3F");
            if (device != null && !string.IsNullOrWhiteSpace(device.Id))
            {
                if (device.Status == DeviceConnectedStatus.Connected)
                {
                    IsConnected = true;
                }
                // Running maximum seeded with MinDate over the twelve per-type sync dates. Suppose
                // StepSyncedDate is three days ago, WeightSyncedDate is one day ago and the rest
                // are MinDate: the Step check raises the value, the Weight check raises it again,
                // and the result is WeightSyncedDate.
                var lastSyncedDate = DateTimeUtility.MinDate;
                if (device.BloodGlucoseSyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.BloodGlucoseSyncedDate;
                }
                if (device.BloodOxygenSyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.BloodOxygenSyncedDate;
                }
                if (device.BloodPressureSyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.BloodPressureSyncedDate;
                }
                if (device.BMISyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.BMISyncedDate;
                }
                if (device.BodyTempratureSyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.BodyTempratureSyncedDate;
                }
                if (device.CaloriesSyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.CaloriesSyncedDate;
                }
                if (device.HeartRateSyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.HeartRateSyncedDate;
                }
                if (device.HeightSyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.HeightSyncedDate;
                }
                if (device.SleepSyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.SleepSyncedDate;
                }
                if (device.StepSyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.StepSyncedDate;
                }
                if (device.WaterSyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.WaterSyncedDate;
                }
                if (device.WeightSyncedDate > lastSyncedDate)
                {
                    lastSyncedDate = device.WeightSyncedDate;
                }
                // Only the calendar day is compared and shown. If no sync date moved past MinDate,
                // the label stays empty. Otherwise it reads "Last synced date: " followed by the
                // abbreviated month, a two-digit day and a four-digit year, with the month name
                // taken from the current culture.
                if (lastSyncedDate.Date != DateTimeUtility.MinDate)
                {
                    LastSyncedDate = "Last synced date: " + lastSyncedDate.Date.ToString("MMM dd, yyyy");
                }
                else
                {
                    LastSyncedDate = string.Empty;
                }
            }
            // Both are queried from the platform on every call, so installing Fit or changing Play
            // Services is picked up on the next CheckStatus.
            IsGooglePlayServicesAvailable = _healthService.CheckGooglePlayServicesStatus();
            IsGoogleFitInstalled = _healthService.IsGooglefitInstalled();
            IsFitPermitted = Settings.IsGoogleFitPermissionsGiven;
            // This method only ever sets the installed setting to true; Fit missing on this call
            // does not clear it.
            if (IsGoogleFitInstalled)
            {
                Settings.IsGoogleFitInstalled = true;
            }
            // For a connected, installed source with no saved permission, it asks the platform
            // whether the eight permissions are already granted. If they are, it saves that
            // without prompting. IsFitPermitted was read before this, so it stays false for the
            // LoadData that follows.
            if (!IsFitPermitted && IsGoogleFitInstalled && IsConnected)
            {
                var healthService = DependencyService.Get<IHealthService>();
                HealthDataType[] permissionRequests = { HealthDataType.StepCount, HealthDataType.BodyTemperature, HealthDataType.HeartRate, HealthDataType.BloodOxygen, HealthDataType.BloodGlucose, HealthDataType.Calories, HealthDataType.BloodPressureDiastolic, HealthDataType.BloodPressureSystolic };
                if (healthService.IsPermissionGivenAsync(permissionRequests))
                {
                    Settings.IsGoogleFitPermissionsGiven = true;
                }
            }
        }
        /// <summary>
        /// Maps the flags to the screen. If Play Services is missing, only the services message is
        /// set. If Fit is not installed, the not-installed message and install button are shown. If
        /// Fit is installed and connected, the connected message and disconnect button are shown;
        /// if installed but not connected, the not-connected message and connect button.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                if (!IsGooglePlayServicesAvailable)
                {
                    StatusMessage = AppResources.StringGoogleServicesNotAvailable;
                    return;
                }
                // All three buttons are cleared before one is chosen, so a button from an earlier
                // call does not stay visible next to the new one.
                ShowGoogleFitInstallButton = false;
                ShowConnectButton = false;
                ShowDisConnectButton = false;
                if (IsGoogleFitInstalled)
                {
                    if (IsConnected)
                    {
                        StatusMessage = AppResources.StringGoogleFitConnected;
                        ShowDisConnectButton = true;
                    }
                    else
                    {
                        StatusMessage = AppResources.StringGoogleFitNotConnected;
                        ShowConnectButton = true;
                    }
                }
                else
                {
                    StatusMessage = AppResources.StringGoogleFitNotInstalled;
                    ShowGoogleFitInstallButton = true;
                }
                // It first checks silently and returns if the permissions are already granted.
                // Only otherwise does it show the platform permission request, and it saves the
                // setting only when that request succeeds.
                if (!IsFitPermitted && IsConnected && IsGoogleFitInstalled)
                {
                    var healthService = DependencyService.Get<IHealthService>();
                    HealthDataType[] permissionRequests = { HealthDataType.StepCount, HealthDataType.BodyTemperature, HealthDataType.HeartRate, HealthDataType.BloodOxygen, HealthDataType.BloodGlucose, HealthDataType.Calories, HealthDataType.BloodPressureDiastolic, HealthDataType.BloodPressureSystolic };
                    if (healthService.IsPermissionGivenAsync(permissionRequests))
                    {
                        Settings.IsGoogleFitPermissionsGiven = true;
                        return;
                    }
                    if (await healthService.RequestPermissionAsync(permissionRequests))
                    {
                        Settings.IsGoogleFitPermissionsGiven = true;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so InitializeAsync and the commands
                // carry on and clear IsBusy afterwards.
                await EventLogHelper.LogEvent("ConnectGoogleViewModel" + " - " + nameof(LoadData), e.ToString(), EventLogSeverity.Error);
            }
        }
    }
}

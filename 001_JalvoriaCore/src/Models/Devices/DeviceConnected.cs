/*
 * Per-connection sync record for a device provider: connection status and dates, one last-synced
 * timestamp per health data type, and the state of the current sync run with its window, timer
 * minutes and running flag. None of the DateTime members are nullable, so an unset one reads
 * DateTime.MinValue, and HeartRateTimings starts null.
 */
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Devices
{
    using Generic;
    public class DeviceConnected
    {
        public DeviceConnected() { }
        public string Id { get; set; }
        public DeviceConnectedStatus Status { get; set; }
        public DateTime DisconnectedDate { get; set; }
        public DateTime ConnectedDate { get; set; }
        public string DeviceProviderId { get; set; }
        public DateTime BloodGlucoseSyncedDate { get; set; }
        public DateTime BloodOxygenSyncedDate { get; set; }
        public DateTime BloodPressureSyncedDate { get; set; }
        public DateTime BMISyncedDate { get; set; }
        public DateTime BodyTempratureSyncedDate { get; set; }
        public DateTime CaloriesSyncedDate { get; set; }
        public DateTime HeartRateSyncedDate { get; set; }
        public DateTime HeightSyncedDate { get; set; }
        public DateTime SleepSyncedDate { get; set; }
        public DateTime StepSyncedDate { get; set; }
        public DateTime WaterSyncedDate { get; set; }
        public DateTime WeightSyncedDate { get; set; }
        public bool IsSynced { get; set; }
        public DateTime SyncStartDate { get; set; }
        public DateTime SyncEndDate { get; set; }
        public DateTime SyncLastUpdate { get; set; }
        public int SyncTimerMinutes { get; set; }
        public bool SyncRunning { get; set; }
        public List<TimePeriod> HeartRateTimings { get; set; }
    }
}

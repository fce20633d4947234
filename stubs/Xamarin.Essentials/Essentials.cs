// Stands in for Xamarin.Essentials 1.8.1, whose netstandard build throws for every device call:
// the members the core calls, answering for this machine. The app's version is the version of the
// program that runs it (the entry assembly); the platform and idiom are the ones Xamarin.Forms
// runs as; the network is there unless JALVORIA_NETWORK is "none"; permissions are granted; opened addresses are written to
// standard output. VersionTracking keeps its history in versiontracking.json next to the settings
// (the folder named by JALVORIA_SETTINGS_DIR, default jalvoria-settings under the temp folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Essentials
{
    #region App and device

    public static class AppInfo
    {
        private static AssemblyName App => Assembly.GetEntryAssembly().GetName();

        public static string Name => App.Name;

        public static string PackageName => App.Name;

        /// <summary>Major.Minor.Build of the entry assembly's version.</summary>
        public static string VersionString => App.Version.ToString(3);

        /// <summary>The Revision part of the entry assembly's version.</summary>
        public static string BuildString => App.Version.Revision.ToString();
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform(Device.Android);

        internal static DevicePlatform Create(string name) => new DevicePlatform(name);

        public bool Equals(DevicePlatform other) => string.Equals(_name, other._name, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        public override string ToString() => _name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom
    {
        private readonly string _name;

        internal DeviceIdiom(string name)
        {
            _name = name;
        }

        public override string ToString() => _name ?? string.Empty;
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public static class DeviceInfo
    {
        /// <summary>The vendor and product the firmware names, else the operating system.</summary>
        public static string Manufacturer => ReadDmi("sys_vendor") ?? Environment.OSVersion.Platform.ToString();

        public static string Model => ReadDmi("product_name") ?? RuntimeInformation.OSDescription;

        public static string Name => Environment.MachineName;

        public static string VersionString => Environment.OSVersion.Version.ToString();

        public static Version Version => Environment.OSVersion.Version;

        /// <summary>The platform Xamarin.Forms runs as (Device.RuntimePlatform).</summary>
        public static DevicePlatform Platform => DevicePlatform.Create(Device.RuntimePlatform);

        public static DeviceIdiom Idiom => new DeviceIdiom(Device.Idiom.ToString());

        /// <summary>The phone is played by a program on this machine: a virtual device.</summary>
        public static DeviceType DeviceType => DeviceType.Virtual;

        private static string ReadDmi(string name)
        {
            var path = Path.Combine("/sys/class/dmi/id", name);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }
    }

    public enum DisplayOrientation
    {
        Unknown,
        Portrait,
        Landscape
    }

    public readonly struct DisplayInfo
    {
        internal DisplayInfo(DisplayOrientation orientation)
        {
            Orientation = orientation;
        }

        public DisplayOrientation Orientation { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>The orientation Xamarin.Forms has for the screen (Device.Info).</summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(
            Device.Info.CurrentOrientation.IsLandscape() ? DisplayOrientation.Landscape
            : Device.Info.CurrentOrientation.IsPortrait() ? DisplayOrientation.Portrait
            : DisplayOrientation.Unknown);
    }

    #endregion

    #region Network, launcher and permissions

    public enum NetworkAccess
    {
        Unknown,
        None,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess =>
            Environment.GetEnvironmentVariable("JALVORIA_NETWORK") == "none" ? NetworkAccess.None : NetworkAccess.Internet;
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            Console.Out.WriteLine("Launcher opens " + uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.AbsoluteUri);
    }

    public enum PermissionStatus
    {
        Granted
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public class Photos : BasePermission
        {
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);
    }

    #endregion

    #region Version tracking

    /// <summary>
    /// Every version and build the app has been started with, oldest first, kept between starts.
    /// The first use in a run records the current version and build.
    /// </summary>
    public static class VersionTracking
    {
        private static readonly History _history = LoadAndTrack();

        public static bool IsFirstLaunchEver { get; private set; }

        public static bool IsFirstLaunchForCurrentVersion { get; private set; }

        public static bool IsFirstLaunchForCurrentBuild { get; private set; }

        public static string CurrentVersion => AppInfo.VersionString;

        public static string CurrentBuild => AppInfo.BuildString;

        public static string PreviousBuild => _history.Builds.Count > 1 ? _history.Builds[_history.Builds.Count - 2] : null;

        public static string FirstInstalledVersion => _history.Versions.FirstOrDefault();

        public static string FirstInstalledBuild => _history.Builds.FirstOrDefault();

        public static IEnumerable<string> VersionHistory => _history.Versions.ToArray();

        public static IEnumerable<string> BuildHistory => _history.Builds.ToArray();

        private static History LoadAndTrack()
        {
            var folder = Environment.GetEnvironmentVariable("JALVORIA_SETTINGS_DIR");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Path.GetTempPath(), "jalvoria-settings");
            }

            var path = Path.Combine(folder, "versiontracking.json");
            var history = File.Exists(path)
                ? JsonConvert.DeserializeObject<History>(File.ReadAllText(path))
                : new History();

            IsFirstLaunchEver = history.Versions.Count == 0;
            IsFirstLaunchForCurrentVersion = !history.Versions.Contains(CurrentVersion);
            IsFirstLaunchForCurrentBuild = !history.Builds.Contains(CurrentBuild);
            if (IsFirstLaunchForCurrentVersion || IsFirstLaunchForCurrentBuild)
            {
                if (IsFirstLaunchForCurrentVersion)
                {
                    history.Versions.Add(CurrentVersion);
                }

                if (IsFirstLaunchForCurrentBuild)
                {
                    history.Builds.Add(CurrentBuild);
                }

                Directory.CreateDirectory(folder);
                File.WriteAllText(path, JsonConvert.SerializeObject(history, Formatting.Indented));
            }

            return history;
        }

        private sealed class History
        {
            public List<string> Versions { get; set; } = new List<string>();

            public List<string> Builds { get; set; } = new List<string>();
        }
    }

    #endregion
}

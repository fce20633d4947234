/*
 * Reports true only on Android when the device's major OS version is 15 or higher.
 */
using Xamarin.Essentials;

namespace Jalvoria.Core
{
    internal static class PlatformInfo
    {
        internal static bool IsAndroidApi35Plus()
        {
            if (DeviceInfo.Platform != DevicePlatform.Android)
                return false;

            return DeviceInfo.Version.Major >= 15;
        }
    }
}

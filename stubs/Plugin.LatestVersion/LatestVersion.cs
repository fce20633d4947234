// Stands in for Xam.Plugin.LatestVersion: IsUsingLatestVersion compares the installed version (the
// version of the program that runs the app, the entry assembly) with the store's, which is the
// environment variable JALVORIA_STORE_VERSION (e.g. 2.1.0) and, when that is unset or empty, the
// installed version itself.
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Plugin.LatestVersion
{
    public interface ILatestVersion
    {
        Task<bool> IsUsingLatestVersion();
    }

    public static class CrossLatestVersion
    {
        public static ILatestVersion Current { get; } = new EnvironmentLatestVersion();

        private sealed class EnvironmentLatestVersion : ILatestVersion
        {
            public Task<bool> IsUsingLatestVersion()
            {
                var installed = Normalize(Assembly.GetEntryAssembly().GetName().Version);
                var storeText = Environment.GetEnvironmentVariable("JALVORIA_STORE_VERSION");
                var latest = string.IsNullOrEmpty(storeText) ? installed : Normalize(Version.Parse(storeText));
                return Task.FromResult(installed >= latest);
            }

            // Missing parts count as 0, so that 2.1 and 2.1.0.0 are the same version.
            private static Version Normalize(Version version) =>
                new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
        }
    }
}

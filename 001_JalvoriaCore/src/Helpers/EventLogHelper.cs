/*
 * Turns error events into an HTML-formatted report and submits it through the app's utility
 * service as a feedback message. All four LogEvent overloads funnel into the three-argument
 * version, which does work only for Error severity. The report gathers the message and source, the
 * stored user names, global app settings, and Xamarin.Essentials app, device and version-tracking
 * details. If building or sending the report throws inside the try block, the failure is recorded
 * with App Center Crashes instead, tagged with the original message and source.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Jalvoria.Core.Models.Utility;
using Jalvoria.Core.Services.Utility;
using Jalvoria.Core.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using Plugin.Settings;
using Xamarin.Essentials;

namespace Jalvoria.Core.Helpers
{
    public static class EventLogHelper
    {
        /// <summary>
        /// The returned task completes after the feedback call returns, or after the fallback crash
        /// record when anything inside the try block fails.
        /// </summary>
        public static async Task LogEvent(string source, string message, EventLogSeverity severity)
        {
            try
            {
                // Any other severity falls through with no report and no crash record.
                if (severity == EventLogSeverity.Error)
                {
                    // Each section is an h3 heading followed by paragraphs, so the feedback body
                    // reads as one HTML document in the order of appending.
                    var body = new StringBuilder();
                    body.Append("<h3 style=\"color: #3498DB; font-weight:normal;font-size:16px;\">Message:</h3>");
                    body.Append("<p>" + message + "</p>");
                    body.Append("<h3 style=\"color: #3498DB; font-weight:normal;font-size:16px;\">Source:</h3>");
                    body.Append("<p>" + source + "</p>");
                    body.Append("<h3 style=\"color: #3498DB; font-weight:normal;font-size:16px;\">User Info:</h3>");
                    body.Append("<p>Username: " + Settings.ParentUsername + "</p>");
                    body.Append("<p>SubUsername: " + Settings.SubUsername + "</p>");
                    body.Append("<h3 style=\"color: #3498DB; font-weight:normal;font-size:16px;\">App Settings:</h3>");
                    body.Append("<p>App Identifier: " + GlobalSetting.Instance.AppIdentifier.ToString() + " - " + GlobalSetting.Instance.AppVersion.ToString() + "</p>");
                    body.Append("<p>API URL: https://api.app.example</p>");
                    body.Append("<p>Website URL: https://web.app.example</p>");
                    body.Append("<p>Client ID: " + GlobalSetting.Instance.ClientId + "</p>");
                    body.Append("<h3 style=\"color: #3498DB; font-weight:normal;font-size:16px;\">App Info:</h3>");
                    body.Append("<p>App Name: " + AppInfo.Name + "</p>");
                    body.Append("<p>Package Name: " + AppInfo.PackageName + "</p>");
                    body.Append("<p>OS Version: " + AppInfo.VersionString + "</p>");
                    body.Append("<p>Build: " + AppInfo.BuildString + "</p>");
                    body.Append("<h3 style=\"color: #3498DB; font-weight:normal;font-size:16px;\">Device Info:</h3>");
                    body.Append("<p>Model: " + DeviceInfo.Model + "</p>");
                    body.Append("<p>Manufacturer: " + DeviceInfo.Manufacturer + "</p>");
                    body.Append("<p>Name: " + DeviceInfo.Name + "</p>");
                    body.Append("<p>Version String: " + DeviceInfo.VersionString + "</p>");
                    body.Append("<p>Platform: " + DeviceInfo.Platform.ToString() + "</p>");
                    body.Append("<p>Idiom: " + DeviceInfo.Idiom.ToString() + "</p>");
                    body.Append("<p>Device Type: " + DeviceInfo.DeviceType.ToString() + "</p>");
                    body.Append("<h3 style=\"color: #3498DB; font-weight:normal;font-size:16px;\">Version Tracking:</h3>");
                    body.Append("<p>Device Type: " + DeviceInfo.DeviceType.ToString() + "</p>");
                    body.Append("<p>Is First Launch Ever: " + VersionTracking.IsFirstLaunchEver.ToString() + "</p>");
                    body.Append("<p>Is First Launch For Current Version: " + VersionTracking.IsFirstLaunchForCurrentVersion.ToString() + "</p>");
                    body.Append("<p>Is First Launch For Current Build: " + VersionTracking.IsFirstLaunchForCurrentBuild.ToString() + "</p>");
                    body.Append("<p>Current Version: " + VersionTracking.CurrentVersion + "</p>");
                    body.Append("<p>Current Build: " + VersionTracking.CurrentBuild + "</p>");
                    body.Append("<p>Previous Build: " + VersionTracking.PreviousBuild + "</p>");
                    body.Append("<p>First Installed Version: " + VersionTracking.FirstInstalledVersion + "</p>");
                    body.Append("<p>First Installed Build: " + VersionTracking.FirstInstalledBuild + "</p>");
                    body.Append("<p>Notification Hub Name: ResearchAppHubProd</p>");
                    body.Append("<p>Notification Hub Endpoint: Endpoint=sb://researchhub.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<SHARED_ACCESS_KEY></p>");
                    // Adds one paragraph for every version and every build the tracker has
                    // recorded, so the report grows with each update the device has launched.
                    foreach (var v in VersionTracking.VersionHistory)
                    {
                        body.Append("<p>Version History: " + v + "</p>");
                    }
                    foreach (var b in VersionTracking.BuildHistory)
                    {
                        body.Append("<p>Build History: " + b + "</p>");
                    }
                    // The service is looked up on every error; if the lookup throws, the catch
                    // below records that failure.
                    IUtilityService utilityService = ViewModelLocator.Resolve<IUtilityService>();
                    Feedback feedbackModel = new Feedback
                    {
                        Message = body.ToString()
                    };
                    // Awaited inside the try, so a failed send is also caught and passed to
                    // Crashes.
                    await utilityService.SendFeedback(feedbackModel);
                }
            }
            catch (Exception ex)
            {
                // The property keys keep their trailing colon and space exactly as written, and
                // that is how they appear on the recorded error.
                var properties = new Dictionary<string, string>
                {
                    { "Message:", message },
                    { "Source: ", source }
                };
                Crashes.TrackError(ex, properties);
            }
        }

        public static async Task LogEvent(string message, EventLogSeverity severity)
        {
            // The source is passed as an empty string, so the report's Source paragraph is blank.
            await LogEvent(string.Empty, message, severity);
        }

        public static async Task LogEvent(string source, Exception e)
        {
            // Exception.ToString includes the exception type, message and stack trace, so the
            // whole trace becomes the report's message; a null exception throws here, before the
            // core overload's try block.
            await LogEvent(source, e.ToString(), EventLogSeverity.Error);
        }

        public static async Task LogEvent(Exception e)
        {
            // Chains through the message-only overload, so the severity is Error and the source is
            // empty.
            await LogEvent(e.ToString(), EventLogSeverity.Error);
        }
    }
}

// Stands in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes:
// starting the SDK and reporting handled errors. With no App Center to send to, each writes one line
// to standard error.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.Error.WriteLine("AppCenter started: " + string.Join(", ", services.Select(service => service.Name)));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// Named as a service at AppCenter.Start; no event is tracked.
    /// </summary>
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var details = properties == null || properties.Count == 0
                ? string.Empty
                : " {" + string.Join(", ", properties.Select(pair => pair.Key + "=" + pair.Value)) + "}";
            Console.Error.WriteLine("AppCenter error: " + exception.GetType().FullName + ": " + exception.Message + details);
        }
    }
}

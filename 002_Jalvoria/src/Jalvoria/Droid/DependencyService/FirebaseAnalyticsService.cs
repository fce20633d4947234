/*
 * Sends the app's analytics events and page views to Firebase Analytics.
 */
using System.Collections.Generic;
using Android.OS;
using Firebase.Analytics;
using Jalvoria.Core.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(Jalvoria.Droid.DependencyService.FirebaseAnalyticsService))]

namespace Jalvoria.Droid.DependencyService
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        /// <summary>
        /// The Firebase instance is looked up from the application context on every access rather
        /// than kept in a field.
        /// </summary>
        FirebaseAnalytics Analytics => FirebaseAnalytics.GetInstance(Android.App.Application.Context);

        public void LogEvent(string eventId)
        {
            // Passes a null dictionary, which the bundle overload skips, so the event goes out
            // with an empty bundle.
            LogEvent(eventId, null);
        }

        public void LogEvent(string eventId, string paramName, string value)
        {
            // Wraps the single parameter in a one-entry dictionary, so every overload ends in the
            // bundle overload below.
            LogEvent(eventId, new Dictionary<string, string> { { paramName, value } });
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            var bundle = new Bundle();
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    // Every value is put as a string, so numbers arrive at Firebase as text
                    // parameters.
                    bundle.PutString(parameter.Key, parameter.Value);
                }
            }

            Analytics.LogEvent(eventId, bundle);
        }

        public void SetUserId(string userId)
        {
            Analytics.SetUserId(userId);
        }

        public void LogPageView(string pageView)
        {
            // A page view is logged as Firebase's standard screen view event, with the page name
            // under the screen name parameter.
            LogEvent(FirebaseAnalytics.Event.ScreenView, FirebaseAnalytics.Param.ScreenName, pageView);
        }
    }
}

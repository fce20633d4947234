/*
 * Analytics contract: an event can carry no parameter, one name-value pair or a dictionary of
 * them; SetUserId and LogPageView send user and page details.
 */
using System.Collections.Generic;

namespace Jalvoria.Core.Helpers
{
    public interface IFirebaseAnalyticsService
    {
        void LogEvent(string eventId);
        void LogEvent(string eventId, string paramName, string value);
        void LogEvent(string eventId, IDictionary<string, string> parameters);
        void SetUserId(string userId);
        void LogPageView(string pageView);
    }
}

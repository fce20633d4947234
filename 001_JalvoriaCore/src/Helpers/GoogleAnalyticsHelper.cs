/*
 * Holds analytics fields set by the caller and, on LogData, reports a page view through whatever
 * analytics service is registered with the Xamarin.Forms DependencyService. Only SendView takes
 * part in LogData; the event properties are stored values that default to empty or zero.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers
{
    public class GoogleAnalyticsHelper
    {
        string _sendView = string.Empty;
        public string SendView
        {
            get { return this._sendView; }
            set { this._sendView = value; }
        }
        string _eventCategory = string.Empty;
        public string EventCategory
        {
            get { return this._eventCategory; }
            set { this._eventCategory = value; }
        }
        string _eventAction = string.Empty;
        public string EventAction
        {
            get { return this._eventAction; }
            set { this._eventAction = value; }
        }
        string _eventLabel = string.Empty;
        public string EventLabel
        {
            get { return this._eventLabel; }
            set { this._eventLabel = value; }
        }
        long _eventLongValue = 0;
        public long EventLongValue
        {
            get { return this._eventLongValue; }
            set { this._eventLongValue = value; }
        }
        int _eventIntValue = 0;
        public int EventIntValue
        {
            get { return this._eventIntValue; }
            set { this._eventIntValue = value; }
        }
        public void LogData()
        {
            // This is a value comparison with the empty string, so an empty view name sends
            // nothing, while a null one passes the check and reaches the logger.
            if (SendView != string.Empty)
            {
                var FBAnalyticsLogger = DependencyService.Get<IFirebaseAnalyticsService>();
                // The null-conditional call skips logging silently when no implementation is
                // registered.
                FBAnalyticsLogger?.LogPageView(SendView);
            }
        }

    }
}

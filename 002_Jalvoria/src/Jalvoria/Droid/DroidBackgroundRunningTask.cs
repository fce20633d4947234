/*
 * Runs the Google Fit sync in the background: MainActivity starts it on the
 * StartUserHealthDataSyncGoogleFit message and stops it on StopLongRunningTaskMessage.
 */
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Jalvoria.Core.Helpers.Devices.Providers;

namespace Jalvoria.Droid
{
    [Service]
    public class DroidBackgroundRunningTask : Service
    {
        /// <summary>
        /// Non-null while a sync runs, so a second start command does not launch another sync.
        /// </summary>
        CancellationTokenSource _cancellation;

        public override IBinder OnBind(Intent intent)
        {
            // The service is only started, never bound; returning null lets no client bind to it.
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (_cancellation == null)
            {
                _cancellation = new CancellationTokenSource();
                var token = _cancellation.Token;
                Task.Run(async () =>
                {
                    await new GoogleFit().Sync(token);
                    // Cleared before StopSelf, so a start command arriving afterwards begins a
                    // fresh sync.
                    _cancellation = null;
                    StopSelf();
                });
            }

            // NotSticky: if the system kills the service, it is not restarted until something
            // starts it again.
            return StartCommandResult.NotSticky;
        }

        public override void OnDestroy()
        {
            // Signals the token handed to GoogleFit.Sync so a running sync can stop early.
            _cancellation?.Cancel();
            base.OnDestroy();
        }
    }
}

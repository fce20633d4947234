/*
 * Receives Firebase Cloud Messaging pushes and turns each one into a local notification that opens
 * MainActivity. It also registers the device's FCM token with Azure Notification Hubs. A body may
 * be plain text or pipe-separated as text|type|value|broadcastId. The split form supplies the
 * notification type, the record id or custom URL message, and the broadcast id. These are packed
 * into the launch intent's extras, its action string, and an XML-serialized NotificationItem under
 * the key BootBroadcastReceiver reads. OnNewToken stores the token and registers it with the fixed
 * subscription tags; RegisterNotifiationHubTags registers the same device with tags supplied by
 * the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Firebase.Messaging;
using AndroidX.Core.App;
using Jalvoria.Core.Helpers;
using Microsoft.Azure.NotificationHubs;
using Android.Util;
using System.IO;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Xml.Serialization;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.Interfaces;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Notification;
using Microsoft.AppCenter.Crashes;

namespace Jalvoria.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseService : FirebaseMessagingService
    {
        // Both registration paths build their NotificationHubClient from this connection string
        // and hub name.
        private const string NotificationHubConnectionString = "Endpoint=sb://notificationhub.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<shared-access-key>";
        private const string NotificationHubName = "<notification-hub-name>";

        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);
            var body = string.Empty;
            
            // The notification payload's body is preferred. Otherwise the first data value is
            // used, and with several data entries the dictionary's enumeration order decides which
            // one that is.
            if (message.GetNotification() != null)
            {
                //These is how most messages will be received
                body = message.GetNotification().Body;
            }
            else
            {
                //It is possible that a message might arrive without a Notification tag
                //in which case the message will come with Data. Here's how you handle
                //that sort of message. In this case we are expected the text to display
                //as the body of the message
                body = message.Data.Values.First();
            }
            
            GeneratePushNotification(body);
        }

        public override void OnNewToken(string token)
        {
            try
            {
                // The token is stored before registration, so it is kept even when the hub call
                // fails.
                Settings.CloudMessagingToken = token;

                // Register for push notifications.
                var hubClient = new NotificationHubClient(
                 NotificationHubConnectionString,
                 NotificationHubName);

                var deviceToken = token;
                var tags = new HashSet<string>(Consts.SubscriptionTags);
                // Result blocks this callback until registration finishes and rethrows any failure
                // wrapped in an AggregateException. That exception lands in the catch and is only
                // logged.
                _ = Task.Run(() => hubClient.CreateFcmV1NativeRegistrationAsync(deviceToken, tags)).Result;
            }
            catch (Exception e)
            {
                Log.Error(Consts.DebugTag, "Error registering device: " + e.Message);
            }
        }


        // The outer Task.Run keeps the blocking wait off the caller's thread. The flag is set only
        // when registration returns without throwing, so a failure leaves it unchanged.
        public async static Task RegisterNotifiationHubTags(string token, string[] arg)
        {
            string[] userTags = arg;
            await Task.Run(() =>
            {
                try
                {
                    // Register for push notifications.
                    var hubClient = new NotificationHubClient(
                     NotificationHubConnectionString,
                     NotificationHubName);

                    var deviceToken = token;
                    var tags = new HashSet<string>(userTags);
                    _ = Task.Run(() => hubClient.CreateFcmV1NativeRegistrationAsync(deviceToken, tags)).Result;
                    Settings.CloudMessagingTagsRegistered = true;
                }
                catch (Exception e)
                {
                    Log.Error(Consts.DebugTag, "Error registering tags: " + e.Message);
                }
            });
        }

        // Example: "Hello|N|r1|b9", where N is TrackerReminder's integer value, gives text
        // "Hello", RecordId "r1", BroadcastMessageId "b9", and the action
        // "<TrackerReminder>|r1|b9". A body without a pipe skips all parsing and gets only the
        // "message" extra and its raw text.
        void GeneratePushNotification(string body)
        {
            var notification = new NotificationItem();
            string message = string.Empty;
            var intent = new Intent(this, typeof(MainActivity));
            // ClearTop reuses an existing MainActivity and finishes any activities above it.
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.PutExtra("message", body);

            var notificationContent = body;

            if(body.Contains("|"))
            {
                string[] newNotificationParams = body.Split('|');
                notificationContent = newNotificationParams[0];
                notification.Description = newNotificationParams[0];
                // The second field is parsed as an integer and cast without a range check, so an
                // unknown number gives a type that matches none of the branches below.
                notification.NotificationType = (NotificationTypes)Convert.ToInt32(newNotificationParams[1]);
                if (notification.NotificationType == NotificationTypes.TrackerReminder)
                {
                    if (newNotificationParams.Length >= 3)
                    {
                        notification.RecordId = newNotificationParams[2];
                    }
                }
                else if (notification.NotificationType == NotificationTypes.CustomUrl)
                {
                    if (newNotificationParams.Length >= 3)
                    {
                        message = newNotificationParams[2];
                    }
                }
                // The fourth field, the broadcast id, applies to every type. It is put into the
                // bundle even when absent, as a null string.
                if (newNotificationParams.Length >= 4)
                {
                    notification.BroadcastMessageId = newNotificationParams[3];
                }
                var notificationBundle = new Bundle();
                if (!string.IsNullOrWhiteSpace(notification.RecordId))
                {
                    notificationBundle.PutString("recordId", notification.RecordId);
                }
                notificationBundle.PutString("broadcastMessageId", notification.BroadcastMessageId);
                intent.PutExtras(notificationBundle);
                var notificationData = SerializeNotification(notification);
                intent.PutExtra(BootBroadcastReceiver.LocalNotificationKey, notificationData);

                // The action packs destination|value|broadcastId, so the data also survives in the
                // action. Types other than these four get no action.
                if (notification.NotificationType == NotificationTypes.HomeScreen)
                {
                    var actionNameHome = $"{Settings.PushNotificationHome}|{string.Empty}|{notification.BroadcastMessageId}";
                    intent.SetAction(actionNameHome);
                }
                else if (notification.NotificationType == NotificationTypes.CustomUrl)
                {
                    var actionNameCs = $"{Settings.PushNotificationCustomUrl}|{message}|{notification.BroadcastMessageId}";
                    intent.SetAction(actionNameCs);
                } 
                else if (notification.NotificationType == NotificationTypes.TrackerCustomReminder)
                {
                    var actionNameTracker = $"{Settings.PushNotificationTrackerReminder}|{string.Empty}|{notification.BroadcastMessageId}";
                    intent.SetAction(actionNameTracker);
                }
                else if (notification.NotificationType == NotificationTypes.TrackerReminder)
                {
                    var actionNameTracker = $"{Settings.TrackerReminder}|{notification.RecordId}|{notification.BroadcastMessageId}";
                    intent.SetAction(actionNameTracker);
                }
            }

            // OneShot lets the pending intent fire once; API 31 and above also require the
            // Immutable flag.
            var pendingIntentFlags =
                    Build.VERSION.SdkInt < BuildVersionCodes.S ? PendingIntentFlags.OneShot : PendingIntentFlags.OneShot |
                                                                                              PendingIntentFlags.Immutable;

            // The id is whole seconds since the Unix epoch, e.g. 1,700,000,000, which fits in an
            // int. Two pushes in the same second share an id, so the later one replaces the
            // earlier one.
            var notificationIdInt = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            var color = global::Android.App.Application.Context.GetColor(Resource.Color.login_back);
            var pendingIntent = PendingIntent.GetActivity(this, notificationIdInt, intent, pendingIntentFlags);

            var notificationBuilder = new NotificationCompat.Builder(this, "JalvoriaNotificationsHighImportance")
                .SetSmallIcon(Resource.Drawable.progressnotification)
                .SetBadgeIconType(NotificationCompat.BadgeIconSmall)
                .SetColor(color)
                .SetContentText(notificationContent)
                .SetAutoCancel(true)
                .SetShowWhen(true)
                .SetContentIntent(pendingIntent);


            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                notificationBuilder.SetChannelId("JalvoriaNotificationsHighImportance");
            } 

            // Finally, publish the notification:
            var notificationManager = NotificationManager.FromContext(this);
            notificationManager.Notify(notificationIdInt, notificationBuilder.Build());
        }

        // Serializes by runtime type into XML text, the format
        // BootBroadcastReceiver.DeserializeNotification reads back as a NotificationItem.
        string SerializeNotification(NotificationItem notification)
        {
            var xmlSerializer = new XmlSerializer(notification.GetType());
            using (var textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, notification);
                return textWriter.ToString();
            }
        }
    }
}

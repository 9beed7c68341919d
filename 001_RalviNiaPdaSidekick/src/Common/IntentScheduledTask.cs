/*
 * Runs in the background when started with a "UserId" extra. ScheduledTasksBL.Run does the checks
 * and returns user notifications, and each one becomes an Android notification that opens the
 * notifications screen when tapped. A null result posts nothing.
 */
namespace ralvinia.pda.sidekick.common
{
    using Android.App;
    using Android.Content;

    using RalviNia.Pda.Sidekick;
    using RalviNia.Pda.Sidekick.Adapters.ViewHolders;
    using RalviNia.Pda.Sidekick.Common;
    using RalviNia.Pda.Sidekick.Core.BL;

    /// <summary>
    /// Runs the background checks for the user named in the intent ("UserId") and posts an Android
    /// notification for each new user notification; tapping one opens the notifications list.
    /// </summary>
    [Service(Name = "ralvinia.pda.sidekick.common.IntentScheduledTask")]
    public class IntentScheduledTask : IntentService
    {
        public IntentScheduledTask()
            : base("IntentScheduledTask")
        {
        }

        protected override void OnHandleIntent(Intent intent)
        {
            // A missing "UserId" extra reads as 0.
            var notifications = ScheduledTasksBL.Run(intent.GetIntExtra("UserId", 0));
            if (notifications == null)
            {
                return;
            }

            var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            foreach (var userNotification in notifications)
            {
                var screen = IntentFactory.NotificationsScreen(this);
                // The screen is started from a service rather than an activity, so it needs a new
                // task.
                screen.AddFlags(ActivityFlags.NewTask);

                // The notification type id is both the pending intent's request code and the
                // notification id. A later notification of the same type therefore replaces the
                // earlier one, and UpdateCurrent refreshes its intent. The title is the type's
                // enum name.
                var notification = new Notification.Builder(this)
                    .SetSmallIcon(Resource.Drawable.notifications_icon)
                    .SetContentTitle(((ScheduledTasksBL.NotificationTypes)userNotification.NotificationTypeId).ToString())
                    .SetContentText(NotificationAdapter.GetNotificationDescription(userNotification))
                    .SetContentIntent(PendingIntent.GetActivity(this, userNotification.NotificationTypeId, screen, PendingIntentFlags.UpdateCurrent))
                    .SetAutoCancel(true)
                    .Build();

                notificationManager.Notify(userNotification.NotificationTypeId, notification);
            }
        }
    }
}

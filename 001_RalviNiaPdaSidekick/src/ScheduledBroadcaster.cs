namespace ralvinia.pda.sidekick
{
    using Android.App;
    using Android.Content;
    using Android.OS;

    using RalviNia.Pda.Sidekick.Common;

    /// <summary>
    /// Raises the background checks for a user: a repeating alarm broadcasts to this receiver,
    /// which starts <see cref="common.IntentScheduledTask"/>.
    /// </summary>
    [BroadcastReceiver(Name = "ralvinia.pda.sidekick.ScheduledBroadcaster")]
    public class ScheduledBroadcaster : BroadcastReceiver
    {
        /// <summary>
        /// Carries the user id from the alarm intent to OnReceive; both sides must use this same
        /// key.
        /// </summary>
        private const string UserIdKey = "UserId";

        public ScheduledBroadcaster()
        {
        }

        /// <summary>
        /// Sets the alarm: now, then every <paramref name="intervalMinutes"/> minutes, for <paramref name="userId"/>.
        /// </summary>
        public ScheduledBroadcaster(Context context, Bundle extras, int intervalMinutes, int userId)
        {
            var intent = new Intent(context, typeof(ScheduledBroadcaster));
            intent.PutExtras(extras);
            intent.PutExtra(UserIdKey, userId);

            // Minutes to milliseconds. The 1000L makes the product a long. For example, 15 minutes
            // gives 900000 ms.
            var interval = intervalMinutes * 60 * 1000L;
            var alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            // The start time is the current elapsed time, so the first broadcast comes at once.
            // ElapsedRealtimeWakeup wakes the device if it is asleep.
            alarmManager.SetRepeating(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime(), interval, GetPendingIntent(context, intent));
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // An intent without the user id extra starts the task for user 0.
            context.StartService(IntentFactory.ScheduledTask(context, intent.GetIntExtra(UserIdKey, 0)));
        }

        /// <summary>
        /// Removes the alarm.
        /// </summary>
        public void Cancel(Context context)
        {
            var alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            // Pending intents are matched on request code and component, not on extras, so this
            // bare intent still finds the alarm set in the constructor.
            alarmManager.Cancel(GetPendingIntent(context, new Intent(context, typeof(ScheduledBroadcaster))));
        }

        private static PendingIntent GetPendingIntent(Context context, Intent intent)
        {
            // UpdateCurrent writes the new extras into an existing pending intent with this
            // request code, so scheduling again replaces the user id.
            return PendingIntent.GetBroadcast(context, (int)RequestCodes.ScheduledTask, intent, PendingIntentFlags.UpdateCurrent);
        }
    }
}

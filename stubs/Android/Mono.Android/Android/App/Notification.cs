// Stand-in for Mono.Android's notifications, alarms and services: the NotificationManager keeps
// posted notifications on the device (for the console to list and open), PendingIntent wraps
// an intent to send later, AlarmManager sends its PendingIntent on a timer, and an
// IntentService handles each intent it is started with on a worker thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Emulator;
using Android.OS;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        internal string Title { get; private set; }
        internal string Text { get; private set; }
        internal PendingIntent ContentIntent { get; private set; }
        internal bool AutoCancel { get; private set; }

        public override string ToString() => Title + (string.IsNullOrEmpty(Text) ? "" : ": " + Text);

        public class Builder : Java.Lang.Object
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context) { }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }

            public Builder SetContentText(string text) { notification.Text = text; return this; }

            /// <summary>
            /// The icon argument is ignored, whereas Android shows the small icon in the status
            /// bar.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;

            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }

            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }

            public Notification Build() => notification;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager() { }

        public void Notify(int id, Notification notification) => Device.Notify(id, notification);

        public void CancelAll() => Device.CancelNotification(null);
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x08000000
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        private static readonly List<PendingIntent> Created = new List<PendingIntent>();

        private PendingIntent(PendingIntentKind kind, int requestCode, Intent intent)
        {
            Kind = kind;
            RequestCode = requestCode;
            Intent = intent;
        }

        private PendingIntentKind Kind { get; }

        private int RequestCode { get; }

        private Intent Intent { get; set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(PendingIntentKind.Activity, requestCode, intent, flags);

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(PendingIntentKind.Broadcast, requestCode, intent, flags);

        // Android hands back the same PendingIntent for the same kind, request code and intent (extras aside).
        private static PendingIntent Get(PendingIntentKind kind, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (Created)
            {
                var existing = Created.FirstOrDefault(p => p.Matches(kind, requestCode, intent));
                if (existing == null) Created.Add(existing = new PendingIntent(kind, requestCode, new Intent(intent)));
                else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent)) existing.Intent = new Intent(intent);
                return existing;
            }
        }

        /// <summary>
        /// Unlike Android's Intent.filterEquals, this match does not compare the intents' MIME
        /// types or categories.
        /// </summary>
        private bool Matches(PendingIntentKind kind, int requestCode, Intent intent) =>
            Kind == kind && RequestCode == requestCode && Intent.Action == intent.Action && Intent.Component?.Type == intent.Component?.Type && Intent.Data?.ToString() == intent.Data?.ToString();

        internal bool Matches(PendingIntent other) => other != null && Matches(other.Kind, other.RequestCode, other.Intent);

        internal void Send() => Device.Deliver(new Intent(Intent), Kind);
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
        ElapsedRealtimeWakeup = 2
    }

    public class AlarmManager : Java.Lang.Object
    {
        private readonly List<Alarm> alarms = new List<Alarm>();

        internal AlarmManager() { }

        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            Cancel(operation);
            var now = type == AlarmType.Rtc || type == AlarmType.RtcWakeup ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() : SystemClock.ElapsedRealtime();
            var alarm = new Alarm { Operation = operation };
            lock (alarms) alarms.Add(alarm);
            alarm.Timer = new Timer(_ => Fire(alarm), null, Math.Max(0, triggerAtMillis - now), intervalMillis);
        }

        public void Cancel(PendingIntent operation)
        {
            lock (alarms)
            {
                foreach (var alarm in alarms.Where(a => a.Operation.Matches(operation)).ToList())
                {
                    alarm.Timer.Dispose();
                    alarms.Remove(alarm);
                }
            }
        }

        // Sends every alarm's intent now (the device's clock moved on).
        internal void FireAll()
        {
            List<Alarm> all;
            lock (alarms) all = alarms.ToList();
            foreach (var alarm in all) Fire(alarm);
        }

        internal void CancelAll()
        {
            lock (alarms)
            {
                foreach (var alarm in alarms) alarm.Timer.Dispose();
                alarms.Clear();
            }
        }

        private void Fire(Alarm alarm)
        {
            lock (alarms)
                if (!alarms.Contains(alarm)) return;
            Device.Post(alarm.Operation.Send);
        }

        private sealed class Alarm
        {
            public PendingIntent Operation;
            public Timer Timer;
        }
    }

    public abstract class Service : Context
    {
        internal abstract void Start(Intent intent);
    }

    // Handles each intent it is started with on a worker thread.
    public abstract class IntentService : Service
    {
        protected IntentService(string name) { }

        /// <summary>
        /// Each intent runs in its own Task.Run, so intents given in quick succession can be
        /// handled at the same time. Android's IntentService handles them one at a time, in order,
        /// on a single worker thread named after the constructor's argument, which this stub
        /// ignores.
        /// </summary>
        internal override void Start(Intent intent) =>
            Task.Run(() =>
            {
                try { OnHandleIntent(intent); }
                catch (Exception e) { Device.ReportCrash(e); }
            });

        protected abstract void OnHandleIntent(Intent intent);
    }
}

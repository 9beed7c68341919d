// Stand-in for Mono.Android's notifications, alarms and background components: the
// NotificationManager keeps posted notifications on the device (for the console to list and
// open), PendingIntent wraps an intent to send later, AlarmManager fires its PendingIntent on
// a timer, and services/receivers named by those intents are created and run as Android does.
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
        internal int Icon { get; private set; }
        internal PendingIntent ContentIntent { get; private set; }
        internal bool AutoCancel { get; private set; }

        public override string ToString() => Title + (string.IsNullOrEmpty(Text) ? "" : ": " + Text);

        public class Builder : Java.Lang.Object
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context) { }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }

            public Builder SetContentText(string text) { notification.Text = text; return this; }

            public Builder SetSmallIcon(int icon) { notification.Icon = icon; return this; }

            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }

            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }

            public Notification Build() => notification;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager() { }

        public void Notify(int id, Notification notification) => Device.Notify(id, notification);

        public void Cancel(int id) => Device.CancelNotification(id);

        public void CancelAll() => Device.CancelNotification(null);
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 0x04000000,
        UpdateCurrent = 0x08000000,
        CancelCurrent = 0x10000000,
        NoCreate = 0x20000000,
        OneShot = 0x40000000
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

        internal PendingIntentKind Kind { get; }

        internal int RequestCode { get; }

        internal Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(PendingIntentKind.Activity, requestCode, intent, flags);

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(PendingIntentKind.Broadcast, requestCode, intent, flags);

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(PendingIntentKind.Service, requestCode, intent, flags);

        // Android hands back the same PendingIntent for the same kind, request code and intent (extras aside).
        private static PendingIntent Get(PendingIntentKind kind, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (Created)
            {
                var existing = Created.FirstOrDefault(p => p.Kind == kind && p.RequestCode == requestCode && Same(p.Intent, intent));
                if (flags.HasFlag(PendingIntentFlags.NoCreate)) return existing;
                if (existing != null && flags.HasFlag(PendingIntentFlags.CancelCurrent)) existing.Cancel();
                else if (existing != null)
                {
                    if (flags.HasFlag(PendingIntentFlags.UpdateCurrent)) existing.Intent = new Intent(intent);
                    return existing;
                }
                var created = new PendingIntent(kind, requestCode, new Intent(intent));
                Created.Add(created);
                return created;
            }
        }

        private static bool Same(Intent a, Intent b) =>
            a.Action == b.Action && a.Component?.Type == b.Component?.Type && a.Data?.ToString() == b.Data?.ToString();

        internal bool Matches(PendingIntent other) => other != null && Kind == other.Kind && RequestCode == other.RequestCode && Same(Intent, other.Intent);

        public void Cancel()
        {
            lock (Created) Created.Remove(this);
        }

        public void Send() => Device.Deliver(new Intent(Intent), Kind);

        public override string ToString() => Kind + " " + Intent;
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
        ElapsedRealtimeWakeup = 2,
        ElapsedRealtime = 3
    }

    public class AlarmManager : Java.Lang.Object
    {
        public const long IntervalFifteenMinutes = 900000;
        public const long IntervalHalfHour = 1800000;
        public const long IntervalHour = 3600000;
        public const long IntervalDay = 86400000;

        private readonly List<Alarm> alarms = new List<Alarm>();

        internal AlarmManager() { }

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => Schedule(type, triggerAtMillis, 0, operation);

        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Schedule(type, triggerAtMillis, intervalMillis, operation);

        public void SetInexactRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Schedule(type, triggerAtMillis, intervalMillis, operation);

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

        internal IReadOnlyList<Alarm> Alarms { get { lock (alarms) return alarms.ToList(); } }

        // Fires every alarm now (the device's clock moved on).
        internal void FireAll()
        {
            foreach (var alarm in Alarms) Fire(alarm);
        }

        private void Schedule(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            Cancel(operation);
            var now = type == AlarmType.Rtc || type == AlarmType.RtcWakeup ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() : SystemClock.ElapsedRealtime();
            var alarm = new Alarm { Operation = operation, Interval = intervalMillis, Next = DateTime.Now.AddMilliseconds(Math.Max(0, triggerAtMillis - now)) };
            lock (alarms) alarms.Add(alarm);
            alarm.Timer = new Timer(_ => Fire(alarm), null, Math.Max(0, triggerAtMillis - now), intervalMillis > 0 ? intervalMillis : Timeout.Infinite);
        }

        private void Fire(Alarm alarm)
        {
            lock (alarms)
            {
                if (!alarms.Contains(alarm)) return;
                if (alarm.Interval == 0)
                {
                    alarm.Timer.Dispose();
                    alarms.Remove(alarm);
                }
                else alarm.Next = DateTime.Now.AddMilliseconds(alarm.Interval);
            }
            Device.Post(alarm.Operation.Send);
        }

        internal sealed class Alarm
        {
            public PendingIntent Operation;
            public long Interval;
            public DateTime Next;
            public Timer Timer;
        }
    }

    public enum StartCommandResult
    {
        StickyCompatibility = 0,
        Sticky = 1,
        NotSticky = 2,
        RedeliverIntent = 3
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2
    }

    public abstract class Service : Context
    {
        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnDestroy() { }

        public void StopSelf() => Device.StopService(this);
    }

    // Handles each intent on a worker thread, then stops.
    public abstract class IntentService : Service
    {
        protected IntentService() { }

        protected IntentService(string name) { }

        public override IBinder OnBind(Intent intent) => null;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Task.Run(() =>
            {
                try { OnHandleIntent(intent); }
                catch (Exception e) { Device.ReportCrash(e); }
                finally { Device.Post(StopSelf); }
            });
            return StartCommandResult.NotSticky;
        }

        protected abstract void OnHandleIntent(Intent intent);
    }
}

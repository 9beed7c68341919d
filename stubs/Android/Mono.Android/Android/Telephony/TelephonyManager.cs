// Stand-in for Mono.Android's Android.Telephony: the phone's call state, reported to
// listeners (Idle when they register; other states as the console sets them), and the
// phone's numbers from the device's settings file.
using System;
using System.Collections.Generic;
using Android.Emulator;

namespace Android.Telephony
{
    public enum CallState
    {
        Idle = 0,
        Ringing = 1,
        Offhook = 2
    }

    [Flags]
    public enum PhoneStateListenerFlags
    {
        None = 0,
        CallStateChanged = 32
    }

    public class PhoneStateListener : Java.Lang.Object
    {
        public virtual void OnCallStateChanged(CallState state, string incomingNumber) { }
    }

    public class TelephonyManager : Java.Lang.Object
    {
        private readonly List<PhoneStateListener> listeners = new List<PhoneStateListener>();

        internal TelephonyManager() { }

        private CallState CallState { get; set; }

        public string DeviceId => Device.Setting("DeviceId", "000000000000000");

        public string SubscriberId => Device.Setting("SubscriberId", "000000000000000");

        public string Line1Number => Device.Setting("Line1Number", "");

        public void Listen(PhoneStateListener listener, PhoneStateListenerFlags events)
        {
            listeners.Remove(listener);
            if (!events.HasFlag(PhoneStateListenerFlags.CallStateChanged)) return;
            listeners.Add(listener);
            Device.Post(() => listener.OnCallStateChanged(CallState, ""));
        }

        internal void SetCallState(CallState state, string number)
        {
            CallState = state;
            // Listeners run at once on the calling thread, unlike Android, which delivers changes
            // through each listener's looper; only Listen's first report goes through Device.Post.
            foreach (var listener in listeners.ToArray()) listener.OnCallStateChanged(state, number ?? "");
        }
    }
}

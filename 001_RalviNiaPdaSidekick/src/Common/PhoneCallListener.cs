/*
 * Turns Android call-state callbacks into .NET events. Idle, OffHook and Ringing fire on each
 * matching state. HangUp fires only when the state returns to Idle after an off-hook state was
 * seen, which IsPhoneCalling tracks.
 */
using System;
using Android.Telephony;

namespace RalviNia.Pda.Sidekick.Common
{
    public class PhoneCallListener : PhoneStateListener
    {
        public event EventHandler Idle;
        public event EventHandler OffHook;
        public event EventHandler Ringing;
        public event EventHandler HangUp;
        /// <summary>
        /// Set on OffHook and cleared after HangUp. Ringing alone does not set it, so a call that
        /// rings and is never answered raises no HangUp.
        /// </summary>
        private bool IsPhoneCalling { get; set; }

        public override void OnCallStateChanged(CallState state, string incomingNumber)
        {
            switch (state)
            {
                case CallState.Idle:
                    if (Idle != null)
                    {
                        Idle(this, EventArgs.Empty);
                    }
                    // Idle subscribers are notified before HangUp for the same transition.
                    if (IsPhoneCalling)
                    {
                        if (HangUp != null)
                        {
                            HangUp(this, EventArgs.Empty);
                        }

                        IsPhoneCalling = false;
                    }
                    break;
                case CallState.Offhook:
                    IsPhoneCalling = true;
                    if (OffHook != null)
                    {
                        OffHook(this, EventArgs.Empty);
                    }
                    break;
                case CallState.Ringing:
                    if (Ringing != null)
                    {
                        Ringing(this, EventArgs.Empty);
                    }
                    break;
            }
        }
    }
}

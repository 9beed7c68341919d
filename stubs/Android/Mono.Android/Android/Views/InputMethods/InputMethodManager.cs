// Stand-in for Mono.Android's Android.Views.InputMethods: the soft keyboard (none here: the
// console types into the fields).
using System;
using Android.OS;

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0
    }

    [Flags]
    public enum ShowFlags
    {
        Forced = 2
    }

    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager() { }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;

        public bool ShowSoftInput(View view, ShowFlags flags) => true;
    }
}

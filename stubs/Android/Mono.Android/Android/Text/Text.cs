// Stand-in for Mono.Android's Android.Text: text-change event data, the clock format, and
// the password transformation (its namespace imported by the app's files).
using System;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
    }
}

namespace Android.Text.Format
{
    public class DateFormat : Java.Lang.Object
    {
        public static bool Is24HourFormat(Content.Context context) => Emulator.Device.Setting("Time24h", "true") == "true";
    }
}

namespace Android.Text.Method
{
    public class PasswordTransformationMethod : Java.Lang.Object
    {
    }
}

// Stand-in for Mono.Android's Android.Content.Context: what every activity, service and the
// application share (resources, preferences, system services, starting other components).
using System;
using Android.Content.PM;
using Android.Content.Res;
using Android.Emulator;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";

        protected Context() { }

        protected Context(IntPtr handle, Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Context ApplicationContext => Device.Application;

        public virtual PackageManager PackageManager => Device.PackageManager;

        public virtual string PackageName => Device.PackageName;

        public virtual Resources Resources => Device.Resources;

        public virtual Java.Lang.Object GetSystemService(string name) => Device.GetSystemService(name);

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public virtual void StartActivity(Intent intent) => Device.StartActivity(this, intent, -1, null);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        /// <summary>
        /// This returns nothing, whereas Android's startService returns the ComponentName of the
        /// service it started.
        /// </summary>
        public virtual void StartService(Intent intent) => Device.Deliver(intent, PendingIntentKind.Service);
    }

    // The class an explicit intent names.
    internal sealed class ComponentName
    {
        public ComponentName(Context context, Type type) { Type = type; }

        public string ClassName => Type.FullName;

        public Type Type { get; }
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }
    }

    public interface IDialogInterface
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }

    public class DialogMultiChoiceClickEventArgs : EventArgs
    {
        public DialogMultiChoiceClickEventArgs(int which, bool isChecked)
        {
            Which = which;
            IsChecked = isChecked;
        }

        public int Which { get; }

        public bool IsChecked { get; }
    }

    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1
    }
}

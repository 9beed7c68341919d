// Stand-in for Mono.Android's Android.App.Activity: a screen. The device creates it from an
// intent and calls its lifecycle in Android's order; it holds the content view, the action
// bar, the options menu and the result handed back to the screen that started it.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Emulator;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// Each Activity's Perform methods set LifeState, move its fragments and call the matching On
    /// method in Android's order, while results, the options menu and the content view stay in
    /// plain properties.
    /// </summary>
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Activity : Context
    {
        private FrameLayout decor;
        private ActionBar actionBar;

        public Activity() { }

        public Intent Intent { get; set; }

        public string Title { get; set; }

        public Content.PM.ScreenOrientation RequestedOrientation { get; set; } = Content.PM.ScreenOrientation.Unspecified;

        public ActionBar ActionBar => actionBar ?? (actionBar = new ActionBar());

        public MenuInflater MenuInflater => new MenuInflater(this);

        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public bool IsFinishing { get; internal set; }

        internal ActivityState LifeState { get; set; }

        internal FrameLayout Decor => decor ?? (decor = new FrameLayout(this) { Id = 0x01020002 });

        internal IMenu OptionsMenu { get; private set; }

        internal bool MenuInvalid { get; set; } = true;

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        // Who asked for this screen's result: the activity, its request code and (for a fragment's request) the fragment.
        internal Activity Caller { get; set; }

        internal int RequestCode { get; set; } = -1;

        internal object ResultTarget { get; set; }

        public void SetContentView(int layoutResID)
        {
            Decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Decor, true);
        }

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public View FindViewById(int id) => decor?.FindViewById(id);

        public void Finish() => Device.Finish(this);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(this, intent, requestCode, null);

        public void RunOnUiThread(Action action) => Device.RunOnUiThread(action);

        public void InvalidateOptionsMenu()
        {
            MenuInvalid = true;
            Device.RequestLayout();
        }

        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// The On lifecycle bodies are empty and nothing checks that an override calls the base
        /// method, whereas Android throws SuperNotCalledException when it does not.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnPostCreate(Bundle savedInstanceState) { }

        protected virtual void OnStart() { }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }

        protected virtual void OnResume() { }

        protected virtual void OnPause() { }

        protected virtual void OnSaveInstanceState(Bundle outState) { }

        protected virtual void OnStop() { }

        protected virtual void OnDestroy() { }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => OnOptionsItemSelected(item) || DispatchOptionsItemSelected(item);

        public virtual void OnConfigurationChanged(Configuration newConfig) { }

        // The fragment host (FragmentActivity) moves its fragments along with the activity.
        internal virtual void MoveFragments(int state) { }

        internal virtual void DispatchCreateOptionsMenu(IMenu menu) { }

        internal virtual bool DispatchOptionsItemSelected(IMenuItem item) => false;

        internal virtual void DeliverResult(int requestCode, Result resultCode, Intent data, object target) => OnActivityResult(requestCode, resultCode, data);

        internal void PerformCreate()
        {
            LifeState = ActivityState.Created;
            MoveFragments(1);
            // OnCreate always gets null, and the bundle PerformStop hands to OnSaveInstanceState
            // is dropped, so saved state never comes back, unlike Android, which passes it to a
            // recreated activity.
            OnCreate(null);
        }

        internal void PerformStart(bool first)
        {
            LifeState = ActivityState.Started;
            OnStart();
            MoveFragments(3);
            if (first) OnPostCreate(null);
        }

        internal void PerformResume()
        {
            LifeState = ActivityState.Resumed;
            OnResume();
            MoveFragments(4);
            InvalidateOptionsMenu();
        }

        internal void PerformPause()
        {
            MoveFragments(3);
            LifeState = ActivityState.Paused;
            OnPause();
        }

        internal void PerformStop()
        {
            if (!IsFinishing) OnSaveInstanceState(new Bundle());
            MoveFragments(2);
            LifeState = ActivityState.Stopped;
            OnStop();
        }

        internal void PerformDestroy()
        {
            MoveFragments(0);
            LifeState = ActivityState.Destroyed;
            OnDestroy();
        }

        internal IMenu BuildOptionsMenu()
        {
            var menu = new Menu();
            OnCreateOptionsMenu(menu);
            DispatchCreateOptionsMenu(menu);
            OptionsMenu = menu;
            MenuInvalid = false;
            return menu;
        }
    }

    internal enum ActivityState
    {
        Initialized,
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed
    }

    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar() { }

        public string Title { get; set; }

        internal bool HomeAsUp { get; private set; }

        internal bool HomeEnabled { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;

        public void SetHomeButtonEnabled(bool enabled) => HomeEnabled = enabled;

        /// <summary>
        /// SetIcon ignores its resource id in this stub; Android's action bar shows the icon.
        /// </summary>
        public void SetIcon(int resId) { }
    }

    public class Application : Context
    {
        private static Application fallback;

        public Application() { }

        // The application's context, from anywhere.
        public static Context Context => Device.Application ?? fallback ?? (fallback = new Application());

        protected Application(IntPtr javaReference, Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual void OnCreate() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Icon { get; set; }
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        /// <summary>
        /// The actions are discarded in this stub; Xamarin's attribute keeps them in its Actions
        /// property.
        /// </summary>
        public IntentFilterAttribute(string[] actions) { }

        public string[] Categories { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
    }
}

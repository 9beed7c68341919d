// The device itself, in place of an Android phone: its main (UI) thread, the app's
// Application and activity stack, the windows (dialogs) shown, toasts, notifications,
// alarms and system services. A console program (stubs/Device) or a test starts the app
// here and acts on it through the members in DeviceConsole.cs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Locations;
using Android.Support.V4.App;
using Android.Telephony;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.Emulator
{
    internal enum PendingIntentKind
    {
        Activity,
        Broadcast,
        Service
    }

    public static partial class Device
    {
        public const int ScreenWidth = 720;
        public const int ScreenHeight = 1280;

        private static readonly List<Activity> Stack = new List<Activity>();
        private static readonly List<Dialog> Dialogs = new List<Dialog>();
        private static readonly List<string> ToastTexts = new List<string>();
        private static readonly List<Exception> Crashes = new List<Exception>();
        private static readonly SortedDictionary<int, Notification> Posted = new SortedDictionary<int, Notification>();
        private static readonly Dictionary<string, string> Settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static MainLooper looper;
        private static int busyBeforeStart;
        private static Resources resources;
        private static int layoutRequested;

        public static Assembly AppAssembly { get; private set; }

        public static string DataDirectory { get; private set; } = Path.Combine(Path.GetTempPath(), "android-device");

        public static Application Application { get; private set; }

        public static string PackageName { get; private set; } = "app";

        public static string VersionName { get; private set; } = "1.0";

        public static int VersionCode { get; private set; } = 1;

        public static bool ExternalStorageMounted { get; set; } = true;

        internal static string ExternalStoragePath => Path.Combine(DataDirectory, "sdcard");

        internal static Type MainLauncherType { get; private set; }

        internal static Resources Resources => resources ?? (resources = new Resources(AppAssembly, Path.Combine(AppContext.BaseDirectory, "Resources")));

        internal static PackageManager PackageManager { get; } = new PackageManager();

        internal static ViewTreeObserver TreeObserver { get; private set; } = new ViewTreeObserver();

        private static InputMethodManager InputMethods { get; set; } = new InputMethodManager();

        private static TelephonyManager Telephony { get; set; } = new TelephonyManager();

        private static NotificationManager Notifications { get; set; } = new NotificationManager();

        private static AlarmManager Alarms { get; set; } = new AlarmManager();

        private static LocationManager Locations { get; set; } = new LocationManager();

        #region Starting the app

        // Starts the app as Android would: its [Application] class, then its MainLauncher activity.
        // The app's Resources/ folder and Properties/AndroidManifest.xml are read from beside its assembly;
        // the device keeps the app's files (preferences, files, external storage) under dataDirectory,
        // with optional device settings (Key=Value lines) in dataDirectory/device.properties.
        public static void Start(Assembly app, string dataDirectory)
        {
            Shutdown();
            AppAssembly = app;
            DataDirectory = Path.GetFullPath(dataDirectory);
            Directory.CreateDirectory(ExternalStoragePath);
            LoadSettings();
            var appDirectory = Path.GetDirectoryName(app.Location);
            resources = new Resources(app, Path.Combine(appDirectory, "Resources"));
            ReadManifest(appDirectory);
            MainLauncherType = app.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            busyBeforeStart = Enumerable.Range(0, 10).Min(_ => { Thread.Sleep(10); return BusyWorkerThreads(); });
            looper = new MainLooper();
            HttpRequests.Start();
            Run(() =>
            {
                var type = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
                Application = type == null ? new Application() : CreateApplication(type);
                Application.OnCreate();
                if (MainLauncherType != null)
                    StartActivity(Application, new Intent(Application, MainLauncherType).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask), -1, null);
            });
        }

        // Ends the app and the device's main thread (a new Start begins afresh).
        public static void Shutdown()
        {
            if (looper == null) return;
            Alarms.CancelAll();
            // The activities stop and are destroyed, last first, as when the app is closed.
            Run(() => { foreach (var activity in Stack.AsEnumerable().Reverse().ToList()) TearDown(activity); });
            looper.Quit();
            looper = null;
            Stack.Clear();
            lock (Dialogs) Dialogs.Clear();
            lock (ToastTexts) ToastTexts.Clear();
            lock (Crashes) Crashes.Clear();
            lock (Posted) Posted.Clear();
            Settings.Clear();
            SharedPreferences.Forget();
            TreeObserver = new ViewTreeObserver();
            InputMethods = new InputMethodManager();
            Telephony = new TelephonyManager();
            Notifications = new NotificationManager();
            Alarms = new AlarmManager();
            Locations = new LocationManager();
            Application = null;
            toastsShown = crashesShown = 0;
        }

        private static Application CreateApplication(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var withHandle = type.GetConstructor(flags, null, new[] { typeof(IntPtr), typeof(Runtime.JniHandleOwnership) }, null);
            try
            {
                return withHandle != null
                    ? (Application)withHandle.Invoke(new object[] { IntPtr.Zero, Runtime.JniHandleOwnership.DoNotTransfer })
                    : (Application)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static void ReadManifest(string appDirectory)
        {
            PackageName = AppAssembly.GetName().Name.ToLowerInvariant();
            var file = new[] { Path.Combine(appDirectory, "Properties", "AndroidManifest.xml"), Path.Combine(appDirectory, "AndroidManifest.xml") }.FirstOrDefault(File.Exists);
            if (file == null) return;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var manifest = XDocument.Load(file).Root;
            PackageName = (string)manifest.Attribute("package") ?? PackageName;
            VersionName = (string)manifest.Attribute(android + "versionName") ?? VersionName;
            VersionCode = (int?)manifest.Attribute(android + "versionCode") ?? VersionCode;
        }

        private static void LoadSettings()
        {
            var file = Path.Combine(DataDirectory, "device.properties");
            if (File.Exists(file))
                foreach (var line in File.ReadAllLines(file).Where(l => l.Contains('=') && !l.TrimStart().StartsWith("#")))
                    Settings[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            OS.Build.Manufacturer = Setting("Manufacturer", OS.Build.Manufacturer);
            OS.Build.Model = Setting("Model", OS.Build.Model);
            ExternalStorageMounted = Setting("ExternalStorage", "mounted") == "mounted";
            if (double.TryParse(Setting("Latitude", ""), out var latitude) && double.TryParse(Setting("Longitude", ""), out var longitude))
                Locations.SetLocation(latitude, longitude, float.TryParse(Setting("Accuracy", ""), out var accuracy) ? accuracy : 10);
        }

        internal static string Setting(string key, string defaultValue) => Settings.TryGetValue(key, out var value) ? value : defaultValue;

        #endregion

        #region Main thread

        // Runs work on the device's main thread, waits for it and for the work it posts there.
        public static void Run(Action action) => Run<object>(() => { action(); return null; });

        public static T Run<T>(Func<T> func)
        {
            if (looper == null || looper.IsCurrent) return func();
            var result = default(T);
            looper.Send(_ => result = func(), null);
            Settle();
            return result;
        }

        internal static void Post(Action action)
        {
            if (looper == null) action();
            else looper.Post(_ => action(), null);
        }

        internal static void RunOnUiThread(Action action)
        {
            if (looper == null || looper.IsCurrent) action();
            else Post(action);
        }

        // Waits until the main thread has nothing queued (after posted navigation, layout and the like).
        private static void Settle()
        {
            for (var i = 0; i < 500 && looper != null && !looper.Idle && !looper.IsCurrent; i++) looper.Send(_ => { }, null);
        }

        // Waits until the app is idle: nothing queued on the main thread, no async work of the app's
        // outstanding, no worker thread busy and no HTTP request in flight (a pending scan aside).
        public static bool WaitIdle(int timeoutMilliseconds = 60000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
            var quiet = 0;
            while (DateTime.UtcNow < deadline)
            {
                Settle();
                quiet = IsQuiet() ? quiet + 1 : 0;
                if (quiet >= 5) return true;
                Thread.Sleep(20);
            }
            return false;
        }

        private static bool IsQuiet()
        {
            if (looper == null) return true;
            var busy = BusyWorkerThreads() - busyBeforeStart;
            var scans = Run(() => Stack.OfType<ZXing.Mobile.ZxingActivity>().Count(a => a.Waiting));
            return looper.Idle && looper.Operations <= scans && busy <= 0 && ThreadPool.PendingWorkItemCount == 0 && HttpRequests.Active == 0;
        }

        // Worker threads busy other than the caller's (the host's own, counted before the app starts, aside).
        private static int BusyWorkerThreads()
        {
            ThreadPool.GetAvailableThreads(out var available, out _);
            ThreadPool.GetMaxThreads(out var max, out _);
            return max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
        }

        // An exception the app let escape: the runtime's unhandled-exception event is raised, as on a phone.
        internal static void ReportCrash(Exception e)
        {
            lock (Crashes) Crashes.Add(e);
            ExceptionHandling.RaiseAppDomainUnhandledExceptionEvent(e);
        }

        private sealed class MainLooper : SynchronizationContext
        {
            private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
            private readonly Thread thread;
            private int pending;
            private int operations;

            public MainLooper()
            {
                thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                thread.Start();
            }

            public bool IsCurrent => Thread.CurrentThread == thread;

            public bool Idle => Volatile.Read(ref pending) == 0;

            public int Operations => Volatile.Read(ref operations);

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref pending);
                try { queue.Add((d, state)); }
                catch (InvalidOperationException) { Interlocked.Decrement(ref pending); }
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsCurrent)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    ExceptionDispatchInfo error = null;
                    Post(_ =>
                    {
                        try { d(state); }
                        catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                        finally { done.Set(); }
                    }, null);
                    if (!queue.IsAddingCompleted) done.Wait();
                    error?.Throw();
                }
            }

            public override void OperationStarted() => Interlocked.Increment(ref operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref operations);

            public override SynchronizationContext CreateCopy() => this;

            public void Quit() => queue.CompleteAdding();

            private void Loop()
            {
                SetSynchronizationContext(this);
                foreach (var item in queue.GetConsumingEnumerable())
                {
                    // The loop carries on after the app's exception. On an Android phone, an
                    // uncaught exception on the main thread ends the app's process.
                    try { item.Callback(item.State); }
                    catch (Exception e) { ReportCrash(e); }
                    finally { Interlocked.Decrement(ref pending); }
                }
            }
        }

        // Counts the HTTP requests in flight, from System.Net.Http's own metrics.
        private static class HttpRequests
        {
            private static MeterListener listener;
            private static long active;

            public static long Active => Interlocked.Read(ref active);

            public static void Start()
            {
                if (listener != null) return;
                listener = new MeterListener
                {
                    InstrumentPublished = (instrument, l) =>
                    {
                        if (instrument.Meter.Name == "System.Net.Http" && instrument.Name == "http.client.active_requests") l.EnableMeasurementEvents(instrument);
                    }
                };
                listener.SetMeasurementEventCallback<long>((instrument, value, tags, state) => Interlocked.Add(ref active, value));
                listener.Start();
            }
        }

        #endregion

        #region Activities

        // The activity on screen.
        internal static Activity Top => Stack.LastOrDefault(a => !a.IsFinishing);

        internal static void StartActivity(Context from, Intent intent, int requestCode, object resultTarget)
        {
            // An intent that names no component always opens an ExternalActivity here. Android
            // resolves it against intent filters, which can start one of the app's own activities,
            // and throws ActivityNotFoundException when nothing matches.
            var type = intent.Component?.Type ?? typeof(ExternalActivity);
            if (!typeof(Activity).IsAssignableFrom(type)) throw new ActivityNotFoundException("No Activity found to handle " + intent);
            var copy = new Intent(intent);
            Post(() => Launch(from as Activity, type, copy, requestCode, resultTarget));
        }

        private static void Launch(Activity caller, Type type, Intent intent, int requestCode, object resultTarget)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            activity.ResultTarget = resultTarget;
            // Without a Label, the title here is the class name. Android falls back to the
            // application's label instead.
            activity.Title = type.GetCustomAttribute<ActivityAttribute>()?.Label ?? type.Name;

            var cleared = new List<Activity>();
            // Only ClearTop is consulted, so the matching activity is always among those cleared
            // and replaced by a new instance. This holds even with SingleTop, where Android would
            // keep that instance and hand it the intent through OnNewIntent.
            if (intent.Flags.HasFlag(ActivityFlags.ClearTop))
            {
                var index = Stack.FindLastIndex(a => a.GetType() == type && !a.IsFinishing);
                if (index >= 0) cleared = Stack.Skip(index).Where(a => !a.IsFinishing).ToList();
            }
            var previous = Top;
            if (previous?.LifeState == ActivityState.Resumed) previous.PerformPause();
            foreach (var old in cleared)
            {
                old.IsFinishing = true;
                Stack.Remove(old);
            }
            Stack.Add(activity);

            activity.PerformCreate();
            if (!activity.IsFinishing) activity.PerformStart(true);
            if (!activity.IsFinishing) activity.PerformResume();

            if (previous != null && !previous.IsFinishing && !activity.IsFinishing)
            {
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    previous.IsFinishing = true;
                    Stack.Remove(previous);
                    TearDown(previous);
                }
                else previous.PerformStop();
            }
            foreach (var old in cleared) TearDown(old);
            RequestLayout();
        }

        internal static void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            Post(() => Remove(activity));
        }

        private static void Remove(Activity activity)
        {
            if (!Stack.Contains(activity)) return;
            var wasTop = Stack.Last() == activity;
            if (activity.LifeState == ActivityState.Resumed) activity.PerformPause();
            Stack.Remove(activity);
            var next = Top;
            var deliver = activity.RequestCode >= 0 && activity.Caller != null && Stack.Contains(activity.Caller);
            if (wasTop && next != null)
            {
                if (next.LifeState == ActivityState.Stopped) next.PerformStart(false);
                if (deliver && next == activity.Caller) next.DeliverResult(activity.RequestCode, activity.ResultCode, activity.ResultData, activity.ResultTarget);
                else if (deliver) activity.Caller.DeliverResult(activity.RequestCode, activity.ResultCode, activity.ResultData, activity.ResultTarget);
                if (next.LifeState != ActivityState.Resumed) next.PerformResume();
            }
            else if (deliver) activity.Caller.DeliverResult(activity.RequestCode, activity.ResultCode, activity.ResultData, activity.ResultTarget);
            TearDown(activity);
            RequestLayout();
        }

        private static void TearDown(Activity activity)
        {
            if (activity.LifeState == ActivityState.Resumed) activity.PerformPause();
            if (activity.LifeState == ActivityState.Started || activity.LifeState == ActivityState.Paused) activity.PerformStop();
            if (activity.LifeState != ActivityState.Destroyed) activity.PerformDestroy();
            lock (Dialogs) Dialogs.RemoveAll(d => d.Context == activity);
        }

        // The fragment a <fragment> element names (by its class), created in the activity's fragment manager.
        internal static View InflateFragment(Context context, string className, ViewGroup parent)
        {
            var manager = ((FragmentActivity)context).SupportFragmentManager;
            var fragment = manager.FindFragmentById(parent.Id) ?? (Fragment)Activator.CreateInstance(AppAssembly.GetType(className, true));
            fragment.Id = parent.Id;
            return manager.AddFromLayout(fragment, parent);
        }

        #endregion

        #region Windows, toasts and notifications

        internal static void AddDialog(Dialog dialog)
        {
            lock (Dialogs) Dialogs.Add(dialog);
        }

        internal static void RemoveDialog(Dialog dialog)
        {
            lock (Dialogs) Dialogs.Remove(dialog);
        }

        // Dialogs on screen: those shown over the activity on top (or over no activity).
        internal static List<Dialog> ShownDialogs
        {
            get
            {
                var top = Top;
                lock (Dialogs) return Dialogs.Where(d => d.IsShowing && (d.Context == top || !(d.Context is Activity))).ToList();
            }
        }

        internal static void AddToast(string text)
        {
            lock (ToastTexts) ToastTexts.Add(text);
        }

        internal static void Notify(int id, Notification notification)
        {
            lock (Posted) Posted[id] = notification;
        }

        internal static void CancelNotification(int? id)
        {
            lock (Posted)
            {
                if (id == null) Posted.Clear();
                else Posted.Remove(id.Value);
            }
        }

        internal static Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case Context.AlarmService: return Alarms;
                case Context.InputMethodService: return InputMethods;
                case Context.LayoutInflaterService: return LayoutInflater.From(Top ?? (Context)Application);
                case Context.LocationService: return Locations;
                case Context.NotificationService: return Notifications;
                case Context.TelephonyService: return Telephony;
                // Services not listed here, such as connectivity, vibrator and clipboard, give
                // null, where Android returns their managers.
                default: return null;
            }
        }

        #endregion

        #region Services and broadcasts

        // Delivers an intent (sent directly or through a PendingIntent) to the component it names.
        internal static void Deliver(Intent intent, PendingIntentKind kind)
        {
            var type = intent.Component?.Type;
            switch (kind)
            {
                case PendingIntentKind.Activity:
                    StartActivity(Application, intent.AddFlags(ActivityFlags.NewTask), -1, null);
                    break;
                case PendingIntentKind.Broadcast:
                    // A broadcast that names no receiver type is dropped here. Android also
                    // delivers such intents to receivers registered with a matching filter.
                    if (type != null && typeof(BroadcastReceiver).IsAssignableFrom(type))
                        Post(() => ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Application, intent));
                    break;
                case PendingIntentKind.Service:
                    if (type != null && typeof(Service).IsAssignableFrom(type))
                        Post(() => ((Service)Activator.CreateInstance(type)).Start(intent));
                    break;
            }
        }

        #endregion

        #region Layout

        internal static void RequestLayout()
        {
            if (looper == null || Interlocked.Exchange(ref layoutRequested, 1) == 1) return;
            Post(LayoutPass);
        }

        // Sizes the views of the screen (activity and its dialogs), lets lists, spinners and pagers
        // ask their adapters, calls layout listeners, and rebuilds an invalidated options menu.
        private static void LayoutPass()
        {
            Interlocked.Exchange(ref layoutRequested, 0);
            var top = Top;
            if (top == null || top.LifeState != ActivityState.Resumed) return;
            var landscape = top.RequestedOrientation == ScreenOrientation.Landscape || top.RequestedOrientation == ScreenOrientation.ReverseLandscape;
            var (width, height) = landscape ? (ScreenHeight, ScreenWidth) : (ScreenWidth, ScreenHeight);
            top.Decor.Layout(width, height);
            foreach (var dialog in ShownDialogs) dialog.Decor.Layout(width, height);
            if (top.MenuInvalid) top.BuildOptionsMenu();
            TreeObserver.DispatchGlobalLayout();
        }

        #endregion

        internal static string UniqueFile(string folder, string name)
        {
            Directory.CreateDirectory(folder);
            var target = Path.Combine(folder, name);
            for (var i = 1; File.Exists(target); i++)
                target = Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + "_" + i + Path.GetExtension(name));
            return target;
        }
    }

    // Another application (browser, dialler, maps, store, gallery …) opened by an intent no
    // screen of this app handles; Back returns to the app.
    internal sealed class ExternalActivity : Activity
    {
        protected override void OnCreate(OS.Bundle savedInstanceState) => Title = "(outside the app) " + Intent;

        // The gallery picker hands back the chosen picture.
        internal bool IsPicker => Intent.Action == Intent.ActionChooser || Intent.Action == Intent.ActionGetContent;

        internal void Pick(string file)
        {
            var target = Device.UniqueFile(OS.Environment.GetExternalStoragePublicDirectory(OS.Environment.DirectoryPictures).Path, Path.GetFileName(file));
            File.Copy(file, target);
            SetResult(Result.Ok, new Intent().SetData(Net.Uri.FromFile(new Java.IO.File(target))));
            Finish();
        }
    }
}

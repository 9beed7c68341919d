// Stand-in for ZXing.Net.Mobile: the barcode scanner opens its scanning screen on top of the
// app and returns the text the device console hands in ("scan TEXT"); Back cancels (null).
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Emulator;
using Android.OS;

namespace ZXing
{
    public class Result
    {
        public Result(string text) { Text = text; }

        public string Text { get; }
    }
}

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public static void Initialize(Application app) { }

        public bool UseCustomOverlay { get; set; }

        public string TopText { get; set; }

        public string BottomText { get; set; }

        public string FlashButtonText { get; set; }

        public Task<Result> Scan()
        {
            var pending = new TaskCompletionSource<Result>();
            ZxingActivity.Requests.Enqueue(pending);
            var intent = new Intent(Device.Application, typeof(ZxingActivity)).AddFlags(ActivityFlags.NewTask);
            intent.PutExtra("TopText", TopText);
            Device.Application.StartActivity(intent);
            return pending.Task;
        }
    }

    // The scanning screen: waits for the barcode the console hands in.
    public class ZxingActivity : Activity
    {
        internal static readonly ConcurrentQueue<TaskCompletionSource<Result>> Requests = new ConcurrentQueue<TaskCompletionSource<Result>>();

        private TaskCompletionSource<Result> pending;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Requests.TryDequeue(out pending);
            Title = "Barcode scanner: " + Intent.GetStringExtra("TopText");
        }

        internal bool Waiting => pending != null && !pending.Task.IsCompleted;

        internal void Scanned(string text)
        {
            pending?.TrySetResult(new Result(text));
            Finish();
        }

        public override void OnBackPressed()
        {
            pending?.TrySetResult(null);
            Finish();
        }
    }
}

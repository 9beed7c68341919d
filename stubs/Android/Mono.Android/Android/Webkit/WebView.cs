// Stand-in for Mono.Android's Android.Webkit: a WebView that records the address it is asked
// to load and finishes the page (its chrome client hears the progress reach 100); nothing is
// fetched.
using Android.Content;
using Android.Emulator;
using Android.OS;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        private WebChromeClient chromeClient = new WebChromeClient();

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        /// <summary>
        /// The client is dropped, so none of its callbacks run; Android calls it as pages load.
        /// </summary>
        public void SetWebViewClient(WebViewClient client) { }

        public void SetWebChromeClient(WebChromeClient client) => chromeClient = client ?? new WebChromeClient();

        public void LoadUrl(string url)
        {
            Url = url;
            Device.Post(() => chromeClient.OnProgressChanged(this, 100));
        }

        public WebBackForwardList SaveState(Bundle outState)
        {
            if (Url != null) outState.PutString("WebView.Url", Url);
            return new WebBackForwardList();
        }

        public WebBackForwardList RestoreState(Bundle inState)
        {
            Url = inState?.GetString("WebView.Url") ?? Url;
            return new WebBackForwardList();
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebBackForwardList : Java.Lang.Object
    {
    }

    public class WebViewClient : Java.Lang.Object
    {
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
    }
}

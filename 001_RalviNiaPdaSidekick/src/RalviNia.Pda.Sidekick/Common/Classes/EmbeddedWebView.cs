using Android.Webkit;

namespace RalviNia.Pda.Sidekick.Common
{
    /// <summary>
    /// Keeps the pages a web view navigates to inside that web view rather than an external browser.
    /// </summary>
    public class EmbeddedWebView : WebViewClient
    {
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            view.LoadUrl(url);
            return true;
        }
    }
}

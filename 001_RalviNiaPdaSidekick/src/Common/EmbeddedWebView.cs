using Android.Webkit;

namespace RalviNia.Pda.Sidekick.Common
{
    /// <summary>
    /// Keeps the pages a web view navigates to inside that web view rather than an external browser, as any web view client does.
    /// </summary>
    public class EmbeddedWebView : WebViewClient
    {
    }
}

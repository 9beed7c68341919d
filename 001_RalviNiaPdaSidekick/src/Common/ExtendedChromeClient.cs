/*
 * Passes the web view's load progress on to subscribers of OnProgress after the base handling
 * runs. Nothing is raised when no one has subscribed.
 */
using System;
using Android.Webkit;

namespace RalviNia.Pda.Sidekick.Common
{
    /// <summary>
    /// Reports a web view's page loading progress (0 to 100).
    /// </summary>
    public class ExtendedChromeClient : WebChromeClient
    {
        public event EventHandler<ActionProgressEventArgs> OnProgress;

        public override void OnProgressChanged(WebView view, int newProgress)
        {
            base.OnProgressChanged(view, newProgress);
            OnProgress?.Invoke(this, new ActionProgressEventArgs { Progress = newProgress });
        }
    }
}

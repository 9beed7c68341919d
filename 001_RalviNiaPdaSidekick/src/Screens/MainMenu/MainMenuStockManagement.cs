/*
 * Hosts a JavaScript-enabled web view that signs in to a web portal with the stored username and
 * hashed password and shows the portal inside the app. The chrome client's progress events drive a
 * progress bar and lock the browser until a page finishes. The browser's own state is saved to the
 * fragment bundle and restored from it, so recreation brings back the current page instead of
 * reloading the login page.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using Environment = Android.OS.Environment;
using Fragment = Android.Support.V4.App.Fragment;

namespace RalviNia.Pda.Sidekick.Screens.MainMenu
{
	[Activity(Label = "Stock Management", Icon = "@drawable/Support")]
	public class MainMenuStockManagement : Fragment
	{
		private WebView Browser { get; set; }
        private ProgressBar ActivityProgress { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.MainMenuStockManagement, container, false);

            Browser = view.FindViewById<WebView>(Resource.Id.activity_login_webkit_browser);
            ActivityProgress = view.FindViewById<ProgressBar>(Resource.Id.activity_main_progress);

            var webViewClient = new EmbeddedWebView();
			
			Browser.SetWebViewClient(webViewClient);
            var chromeClient = new ExtendedChromeClient();
            chromeClient.OnProgress += ChromeClientOnOnProgress;
            Browser.SetWebChromeClient(chromeClient);
			Browser.Settings.JavaScriptEnabled = true;

            // When a saved bundle exists, the page history is restored from it; only a fresh start
            // loads the login address with the credentials in the query string.
            if (savedInstanceState != null)
            {
                Browser.RestoreState(savedInstanceState);
            }
            else
            {
                var username = PreferenceManager.GetLoggedInUsername(Activity);
                var password = PreferenceManager.GetLoggedInUserHashedPassword(Activity);

                Browser.LoadUrl(string.Format("https://regional.portal.example/login.aspx?action=mobile&user={0}&hash={1}", username, password));
            }

            return view;
        }

        void ChromeClientOnOnProgress(object sender, ActionProgressEventArgs e)
        {
            // Any value under 100 counts as still loading: 60 disables the browser and shows the
            // bar, while 100 re-enables it and hides the bar.
            ShowProgress(e.Progress < 100);
        }

        private void ShowProgress(bool isWorking)
        {
            if (isWorking)
            {
                Browser.Enabled = false;
                ActivityProgress.Visibility = ViewStates.Visible;
            }
            else
            {
                Browser.Enabled = true;
                ActivityProgress.Visibility = ViewStates.Gone;
            }
        }

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			Browser.SaveState(outState);
		}

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
            Browser.RestoreState(savedInstanceState);
        }
	}
}

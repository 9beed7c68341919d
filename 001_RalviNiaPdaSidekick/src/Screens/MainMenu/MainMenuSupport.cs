/*
 * Runs a support screen of diagnostic buttons and status lines. It can upload the database or log
 * files, download and open a help PDF, clear all local data after two confirmations, call support,
 * and test GPS and barcode scanning. Uploads and the download run in ThreadManager, whose progress
 * and completion events are subscribed in OnStart and removed in OnStop. The handlers update one
 * shared UploadProgressDialog, which DisplayProgress replaces each time. A phone state listener,
 * registered in OnCreateView and removed in OnDestroyView, reopens the support screen when a call
 * ends.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Telephony;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using ZXing.Mobile;
using Fragment = Android.Support.V4.App.Fragment;

namespace RalviNia.Pda.Sidekick.Screens.MainMenu
{
	[Activity(Label = "Support", Icon = "@drawable/Support")]
	public class MainMenuSupport : Fragment
	{
		/// <summary>
		/// Replaced by each DisplayProgress call; the completion handlers and OnStop dismiss
		/// whichever dialog is current.
		/// </summary>
		private ProgressDialog UploadProgressDialog { get; set; }
		private TextView LogFileCount { get; set; }
		private TextView DataSizeSummary { get; set; }
		private TextView MemoryCardStatus { get; set; }
		private TextView DirectoryCount { get; set; }
		private PhoneCallListener PhoneListener { get; set; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.MainMenuSupport, container, false);

			var phoneListener = new PhoneCallListener();
			var telephonyManager = (TelephonyManager)Activity.GetSystemService(Context.TelephonyService);
			// The listener must be registered for call state changes before HangUp can fire. It is
			// kept in PhoneListener because OnDestroyView needs the same instance to unregister
			// it.
			telephonyManager.Listen(phoneListener, PhoneStateListenerFlags.CallStateChanged);
			phoneListener.HangUp += phoneListener_HangUp;
			PhoneListener = phoneListener;

			var btnUploadDatabase = view.FindViewById<Button>(Resource.Id.mainmenu_support_btnUploadDatabase);
			var btnUploadLogFiles = view.FindViewById<Button>(Resource.Id.mainmenu_support_btnUploadLogFiles);
			var btnClearDatabase = view.FindViewById<Button>(Resource.Id.mainmenu_support_btnClearDatabase);
			var btnCallItSupport = view.FindViewById<Button>(Resource.Id.mainmenu_support_btnCallITSupport);
			var btnDownloadHelpFile = view.FindViewById<Button>(Resource.Id.mainmenu_support_btnDownloadHelpFile);
			var btnOpenLogMeIn = view.FindViewById<Button>(Resource.Id.mainmenu_support_btnOpenLogMeIn);
			var btnTestGps = view.FindViewById<Button>(Resource.Id.mainmenu_support_btnTestGPS);
			var btnTestBarcode = view.FindViewById<Button>(Resource.Id.mainmenu_support_btnTestBarcode);

			LogFileCount = view.FindViewById<TextView>(Resource.Id.mainmenu_support_txtLogFileCount);
			DataSizeSummary = view.FindViewById<TextView>(Resource.Id.mainmenu_support_txtDataSizeSummary);
			MemoryCardStatus = view.FindViewById<TextView>(Resource.Id.mainmenu_support_txtMemoryCardStatus);
			DirectoryCount = view.FindViewById<TextView>(Resource.Id.mainmenu_support_txtDirectoryCount);

			btnUploadDatabase.Click += BtnUploadDatabaseOnClick;
			btnUploadLogFiles.Click += BtnUploadLogFilesOnClick;
			btnClearDatabase.Click += BtnClearDatabaseOnClick;
			btnCallItSupport.Click += BtnCallItSupportOnClick;
			btnDownloadHelpFile.Click += btnDownloadHelpFile_Click;
			btnOpenLogMeIn.Click += btnOpenLogMeIn_Click;
			btnTestGps.Click += BtnTestGPSOnClick;
			btnTestBarcode.Click += BtnTestBarcodeOnClickAsync;

			// The four status lines are filled once here; only the log file count is refreshed
			// later, after a log upload completes.
			SetLogFileCount();
			SetDataSizeSummary();
			SetMemoryCardStatus();
			SetDirectoryCount();

			return view;
		}

		void btnDownloadHelpFile_Click(object sender, EventArgs e)
		{
			DisplayProgress(Resources.GetString(Resource.String.ProgressHelpFileDownloading), true);
			// The base address comes from the SCALAR_PORTAL_URL environment variable when set,
			// otherwise a fixed default. The file is saved to IO.HelpDocumentFilePath, the same
			// path FileDownloadCompleted opens.
			ThreadManager.StartDownloadFile((System.Environment.GetEnvironmentVariable("SCALAR_PORTAL_URL") ?? "https://scalar.portal.example") + "/documentation/sidekick/sidekickandroidhelp.pdf", IO.HelpDocumentFilePath);
		}

		void btnOpenLogMeIn_Click(object sender, EventArgs e)
		{
			IntentFactory.OpenLogMeInApplication(Activity);
		}

		void phoneListener_HangUp(object sender, EventArgs e)
		{
			// Raised by the listener when a call ends, bringing the support screen back to the
			// front.
			StartActivity(IntentFactory.SupportScreen(Activity));
		}

		private void BtnCallItSupportOnClick(object sender, EventArgs eventArgs)
		{
			// Starts the call intent built by IntentFactory; when the call ends, the hang-up
			// listener reopens this screen.
			StartActivity(IntentFactory.MakePhoneCall("+44 1632 960 123"));
		}

		private void BtnClearDatabaseOnClick(object sender, EventArgs eventArgs)
		{
			// The first Yes only leads to a second, final warning; ClearDatabase runs only after
			// both are accepted.
			DialogManager.DisplayYesNoAlert(Activity, Resources.GetString(Resource.String.ClearDatabase), Resources.GetString(Resource.String.WarningClearDatabase),
				(s,e) =>
				{
					DisplayClearDatabaseWarning();
				});
		}

		private void DisplayClearDatabaseWarning()
		{
			DialogManager.DisplayYesNoAlert(Activity, Resources.GetString(Resource.String.ClearDatabase), Resources.GetString(Resource.String.WarningClearDatabaseLast),
				(s,e) => 
				{
					ClearDatabase();
				});
		}

		private void ClearDatabase()
		{
			var progress = ProgressDialog.Show(Activity, "", Resources.GetString(Resource.String.ProgressClearDatabase), true);
			var result = false;

			// The task writes result through the closure, and the continuation runs after it on
			// the UI thread's synchronization context, so toasts and navigation happen there. If
			// ClearAllData throws, result stays false and the failure toast is shown.
			Task.Factory.StartNew(() => result = GeneralBL.ClearAllData())
				.ContinueWith((t) =>
				{
					try
					{
						if (result)
						{
							Toast.MakeText(Activity, Resources.GetString(Resource.String.ProgressUploadSuccess), ToastLength.Short).Show();
							// On success the user is logged out and sent to the login screen.
							UserManagement.Logout(Activity);
							StartActivity(IntentFactory.LoginScreen(Activity));
						}
						else
						{
							Toast.MakeText(Activity, Resources.GetString(Resource.String.ProgressUploadFAILED), ToastLength.Short).Show();
						}
					}
					finally
					{
						// Dismissed in finally so the spinner closes even if the toast or
						// navigation throws.
						if (progress != null)
							progress.Dismiss();
					}
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void BtnUploadLogFilesOnClick(object sender, EventArgs eventArgs)
		{
			DisplayProgress(Resources.GetString(Resource.String.ProgressUploading), true);
			var username = PreferenceManager.GetLoggedInUsername(Activity);
			var hashedPassword = PreferenceManager.GetLoggedInUserHashedPassword(Activity);
			ThreadManager.StartUploadLogFiles(username, hashedPassword);
		}

		public override void OnStart()
		{
			base.OnStart();

			// Handlers are attached on every start. If an operation is already running, a new
			// dialog is shown so its progress and completion stay visible on returning to the
			// screen. The database upload gets a determinate bar and the others an indeterminate
			// one.
			ThreadManager.OnDatabaseUploadProgress += UploadProgress;
			ThreadManager.OnDatabaseUploadComplete += DatabaseUploadCompleted;
			ThreadManager.OnLogFileUploadComplete += LogFileUploadCompleted;
			ThreadManager.OnFileDownloadComplete += FileDownloadCompleted;

			if (ThreadManager.DatabaseUploadInProgress)
			{
				DisplayProgress(Resources.GetString(Resource.String.ProgressUploading), false);
			}

			if (ThreadManager.LogFileUploadInProgress)
			{
				DisplayProgress(Resources.GetString(Resource.String.ProgressUploading), true);
			}

			if (ThreadManager.FileDownloadInProgress)
			{
				DisplayProgress(Resources.GetString(Resource.String.ProgressHelpFileDownloading), true);
			}
		}

		private void FileDownloadCompleted(object sender, ActionResultEventArgs<bool> e)
		{
			// Completion is handled through RunOnUiThread because toasts, opening the PDF and
			// dismissing the dialog are UI work.
			Activity.RunOnUiThread(() =>
			{
				try
				{
					// On success the downloaded file is opened; in every case the dialog is
					// dismissed in finally.
					if (e.Result)
					{
						IntentFactory.OpenPDF(Activity, IO.HelpDocumentFilePath);
					}
					else
					{
						Toast.MakeText(Activity, Resources.GetString(Resource.String.ProgressUploadFAILED), ToastLength.Short).Show();
					}
				}
				finally
				{
					if (UploadProgressDialog != null)
						UploadProgressDialog.Dismiss();
				}
			});
		}

		private void LogFileUploadCompleted(object sender, ActionResultEventArgs<bool> e)
		{
			Activity.RunOnUiThread(() =>
			{
				try
				{
					// The count is refreshed whatever the outcome, before the toast.
					SetLogFileCount();

					if (e.Result)
					{
						Toast.MakeText(Activity, Resources.GetString(Resource.String.ProgressUploadSuccess), ToastLength.Short).Show();
					}
					else
					{
						Toast.MakeText(Activity, Resources.GetString(Resource.String.ProgressUploadFAILED), ToastLength.Short).Show();
					}
				}
				finally
				{
					if (UploadProgressDialog != null)
						UploadProgressDialog.Dismiss();
				}
			});
		}

		private void DatabaseUploadCompleted(object sender, ActionResultEventArgs<bool> e)
		{
			Activity.RunOnUiThread(() =>
			{
				try
				{
					Toast.MakeText(Activity, e.Result ? Resources.GetString(Resource.String.ProgressUploadSuccess) : Resources.GetString(Resource.String.ProgressUploadFAILED), ToastLength.Short).Show();
				}
				finally
				{
					if (UploadProgressDialog != null)
						UploadProgressDialog.Dismiss();
				}
			});
		}

		public override void OnStop()
		{
			base.OnStop();

			try
			{
				// Removing the handlers stops ThreadManager calling into this fragment while it is
				// stopped; the finally dismisses the dialog even if a removal throws.
				ThreadManager.OnDatabaseUploadProgress -= UploadProgress;
				ThreadManager.OnDatabaseUploadComplete -= DatabaseUploadCompleted;
				ThreadManager.OnLogFileUploadComplete -= LogFileUploadCompleted;
				ThreadManager.OnFileDownloadComplete -= FileDownloadCompleted;
			}
			finally
			{
				if (UploadProgressDialog != null)
					UploadProgressDialog.Dismiss();
			}
		}

		public override void OnDestroyView()
		{
			// Listening with None stops call-state callbacks, so HangUp no longer fires once the
			// view is gone.
			base.OnDestroyView();

			((TelephonyManager)Activity.GetSystemService(Context.TelephonyService)).Listen(PhoneListener, PhoneStateListenerFlags.None);
		}

		private void UploadProgress(object sender, ActionProgressEventArgs e)
		{
			// Blocks whichever thread raised the event for half a second on each report before the
			// dialog is updated.
			System.Threading.Thread.Sleep(500);

			// Treats e.Progress as a fraction of one and converts it to the dialog's 0 to 100
			// range, truncating; for example, 0.427 becomes 42.
			var progressDiff = (int)(e.Progress * 100);

			Activity.RunOnUiThread(() =>
			{
				// Updates the dialog created by BtnUploadDatabaseOnClick or OnStart for the
				// running database upload.
				UploadProgressDialog.Progress = progressDiff;
				UploadProgressDialog.SetMessage(Resources.GetString(Resource.String.ProgressUploading));
			});
		}

		private void DisplayProgress(string title, bool indeterminate)
		{
			UploadProgressDialog = new ProgressDialog(Activity);
			UploadProgressDialog.SetMessage(title);
			UploadProgressDialog.Max = 100;
			UploadProgressDialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
			UploadProgressDialog.Indeterminate = indeterminate;
			UploadProgressDialog.SetCancelable(false);
			// An empty number format leaves the counter text blank, so only the bar and message
			// show.
			UploadProgressDialog.SetProgressNumberFormat(string.Empty);
			UploadProgressDialog.SetTitle(title);
			UploadProgressDialog.Show();
		}

		private void BtnTestGPSOnClick(object sender, EventArgs eventArgs)
		{
			var progressBar = ProgressDialog.Show(Activity, "", Resources.GetString(Resource.String.ProgressGPSLooking), true);

            Platform.GetLocation()
                .ContinueWith(t => {
                    try
                    {
                        // A null location means no fix was found; any non-null location counts as
                        // success.
                        Toast.MakeText(Activity, t.Result != null ? Resources.GetString(Resource.String.ProgressUploadSuccess) : Resources.GetString(Resource.String.ProgressGPSNotFound), ToastLength.Short).Show();
                    }
                    finally
                    {
                        if (progressBar != null)
                            progressBar.Dismiss();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
			
		}

		/// <summary>
		/// async void lets the click handler await the scanner; the catch logs any exception and
		/// reports it as a failure toast instead of letting it leave the handler.
		/// </summary>
		private async void BtnTestBarcodeOnClickAsync(object sender, EventArgs eventArgs)
		{
            try
            {
                var scanner = new MobileBarcodeScanner();
                var result = await scanner.Scan();
                // A null result or an empty text both count as failure.
                var message = result == null || string.IsNullOrEmpty(result.Text) ? Resources.GetString(Resource.String.ProgressUploadFAILED) : Resources.GetString(Resource.String.ProgressUploadSuccess);
                Toast.MakeText(Activity, message, ToastLength.Short).Show();
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                Toast.MakeText(Activity, Resources.GetString(Resource.String.ProgressUploadFAILED), ToastLength.Short).Show();
            }
		}

		private void BtnUploadDatabaseOnClick(object sender, EventArgs eventArgs)
		{
			// Determinate, because UploadProgress fills this dialog from OnDatabaseUploadProgress.
			DisplayProgress(Resources.GetString(Resource.String.ProgressUploading), false);

			var userId = PreferenceManager.GetLoggedInUserId(Activity);
			var username = PreferenceManager.GetLoggedInUsername(Activity);
			var hashedPassword = PreferenceManager.GetLoggedInUserHashedPassword(Activity);

			ThreadManager.StartUploadDatabase(userId, username, hashedPassword);
		}

		private void SetLogFileCount()
		{
			LogFileCount.Text = string.Format(Resources.GetString(Resource.String.LogFiles), Logging.GetLogFileCount());
		}

		private void SetDataSizeSummary()
		{
			// F2 formats the pending count with two decimals; for example, 3.5 becomes 3.50.
			DataSizeSummary.Text = string.Format(Resources.GetString(Resource.String.PendingData), TaskBL.GetPendingDataCount().ToString("F2"));
		}

		private void SetMemoryCardStatus()
		{
			// Shows the raw Android storage state string, such as mounted or removed.
			MemoryCardStatus.Text = string.Format("{0}: {1}", Resources.GetString(Resource.String.MemoryCardStatus), Android.OS.Environment.ExternalStorageState);
		}

		private void SetDirectoryCount()
		{
			try
			{
				// Any exception while counting shows the fallback text instead of a count.
				DirectoryCount.Text = string.Format(Resources.GetString(Resource.String.UploadDirectoryFiles), TaskBL.GetFileDirectoryCount());
			}
			catch (Exception)
			{
				DirectoryCount.Text = Resources.GetString(Resource.String.UploadDirectoryFilesFailed);
			}
		}
	}
}

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using System;
using Android.Content.PM;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.BL;
using Android.Support.V4.App;
using System.Linq;
using RalviNia.Pda.Sidekick.Screens.Dialogs;

namespace RalviNia.Pda.Sidekick.Screens
{
    [Activity(Label = "Login", Icon = "@drawable/Login", WindowSoftInputMode = SoftInput.StateVisible)]
    public class LoginActivity : FragmentActivity
    {
        #region Screen Variables

        private TextView Username { get; set; }
        private TextView Password { get; set; }

        #endregion

        #region Event Handlers

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Login);

            // Login button click event
            var loginBtn = FindViewById<Button>(Resource.Id.btnLogin);
            loginBtn.Click += btnLogin_Click;

            // Display software version
            FindViewById<TextView>(Resource.Id.txtVersion).Text = string.Format("{0}: {1}", Resources.GetString(Resource.String.version), PackageManager.GetPackageInfo(PackageName, 0).VersionName);

            // Save references to the edit controls
            Username = FindViewById<EditText>(Resource.Id.txtUsername);
            Password = FindViewById<EditText>(Resource.Id.txtPassword);

            // Display copyright information.
            FindViewById<TextView>(Resource.Id.txtCopyright).Text = string.Format("{0} © 1995-{1} Contoso Ltd", Resources.GetString(Resource.String.appName), DateTime.Today.Year);
        }

        protected override void OnStart()
        {
            base.OnStart();

            // First run detection
            int currentVersionNumber = PackageManager.GetPackageInfo(PackageName, 0).VersionCode;

            // Execute a one-time setup tasks after the app has been installed/updated
            if (PreferenceManager.GetLastRunVersionNumber(this) != currentVersionNumber)
            {
                // The wait dialog is shown before GeneralBL.Setup runs. Nothing in this method
                // closes it.
                var alert = DialogFactory.CreateInstance(Resources.GetString(Resource.String.excutingOneTimeSetup),
                                                         Resources.GetString(Resource.String.firstWarnDataDestruction),
                                                         Resources.GetString(Resource.String.wait));
                alert.Show(SupportFragmentManager, "initalSetup");

                // Truncate database & refresh schema
                GeneralBL.Setup();

                // Record that we've done this for this version
                if (!PreferenceManager.SaveLastRunVersionNumber(this, currentVersionNumber))
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.genericError), ToastLength.Short).Show();
                }
            }

            // Autofill login screen if an account exists for this device
            var allUsers = UserBL.GetAll();
            // Zero or several stored users leave the username empty. Exactly one user fills the
            // username and moves focus to the password.
            if (allUsers.Count == 1)
            {
                Username.Text = allUsers.Single().Username;
                Password.RequestFocus();
            }
        }

        #endregion

        #region Misc Methods

        /// <summary>
        /// Async void handler. Authenticate runs on a thread-pool task, and the code after the
        /// await updates the UI on the activity's thread.
        /// </summary>
        private async void btnLogin_Click(object sender, EventArgs e)
        {
            // Spin up progress dialog
            var progress = ProgressDialog.Show(this, "", Resources.GetString(Resource.String.authenticating), true);

            // Authenticate user and display results
            try
            {
                var response = await System.Threading.Tasks.Task.Run(() => UserBL.Authenticate(Username.Text, Password.Text));

                // Any result other than Success shows the FurtherInformation text from the
                // response.
                if (response.Result == Core.BL.Enums.UserAuthenticationResults.Success)
                {
                    // Remember login credentials, for next time
                    if (!PreferenceManager.SaveLoggedInUserDetails(this, response.User.Id, response.User.Username, response.User.Password))
                    {
                        Toast.MakeText(this, Resources.GetString(Resource.String.genericError), ToastLength.Short).Show();
                    }

                    // Remember username for logging
                    Logging.Username = response.User.Username;

                    // Kick off notification service
                    ThreadManager.StartNotificationTask(this);

                    // Proceed to main screen
                    StartActivity(IntentFactory.JobManagementScreen(this, true));

                    // Clear password from UI
                    Password.Text = string.Empty;
                }
                else
                {
                    ShowAlert(response.FurtherInformation);
                }
            }
            finally
            {
                // The finally block closes the progress dialog whether login succeeds, fails or
                // Authenticate throws.
                if (progress != null)
                {
                    progress.Dismiss();
                }
            }
        }

        /// <summary>
        /// Shows the reason as "&lt;errorReason&gt;: &lt;reason&gt;." in a dialog that can't be
        /// cancelled. Its OK handler is empty, so tapping it just closes the dialog.
        /// </summary>
        private void ShowAlert(string reason)
        {
            var message = string.Format("{0}: {1}.", Resources.GetString(Resource.String.errorReason), reason);
            var authFailTitle = Resources.GetString(Resource.String.genericError);
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetTitle(authFailTitle)
                 .SetMessage(message)
                 .SetCancelable(false)
                 .SetPositiveButton(Resource.String.ok, (alertSender, alertEvent) => { })
                 .Create()
                 .Show();
        }

        #endregion
    }
}

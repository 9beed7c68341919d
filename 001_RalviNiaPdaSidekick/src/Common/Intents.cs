/*
 * Builds the Android intents used to move between screens and to hand off to other apps. Screens
 * inside the app receive their parameters as extras under fixed string keys such as
 * SelectedTaskId, JobId and QuestionId. Several main-menu destinations share the
 * MainMenuNavigation activity and differ only in the drawer section index that MainMenuScreen
 * adds. Where the target depends on the task type, a camera or other installed software, methods
 * return null or false when nothing fits. A few methods start the activity themselves instead of
 * returning an intent.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using RalviNia.Pda.Sidekick.Core.BL;
using ralvinia.pda.sidekick.common;
using RalviNia.Pda.Sidekick.Screens;
using RalviNia.Pda.Sidekick.Screens.MainMenu;
using RalviNia.Pda.Sidekick.Screens.Tasks;
using Xamarin.Media;
using Java.IO;

namespace RalviNia.Pda.Sidekick.Common
{

    public static class IntentFactory
    {
        /// <summary>
        /// Maps the task's type id to its screen activity. A type with no case leaves the intent
        /// null, so callers must handle null. ClearTop reuses an existing instance of that activity
        /// and removes the activities above it instead of stacking a new one.
        /// </summary>
        public static Intent GetTaskIntent(Activity activity, int taskId)
        {
            var task = TaskBL.FindById(taskId);

            Intent intent = null;

            switch (task.TypeId)
            {
                case (int) TaskBL.TaskType.Branding:
                    intent = new Intent(activity, typeof (TaskBranding));
                    break;
                case (int) TaskBL.TaskType.DeliverItems:
                    intent = new Intent(activity, typeof (TaskDelivery));
                    break;
                case (int) TaskBL.TaskType.Installation:
                    intent = new Intent(activity, typeof (TaskInstallation));
                    break;
                case (int) TaskBL.TaskType.JobAbort:
                    intent = new Intent(activity, typeof (TaskAbortJob));
                    break;
                case (int) TaskBL.TaskType.Maintenance:
                    intent = new Intent(activity, typeof (TaskMaintenance));
                    break;
                case (int) TaskBL.TaskType.PatSurvey:
                    intent = new Intent(activity, typeof (TaskPatSurvey));
                    break;
                case (int) TaskBL.TaskType.PatTest:
                    intent = new Intent(activity, typeof (TaskPatTest));
                    break;
                case (int) TaskBL.TaskType.Questionnaire:
                    intent = new Intent(activity, typeof (TaskQuestionnaire));
                    break;
                case (int) TaskBL.TaskType.Refurbishment:
                    intent = new Intent(activity, typeof (TaskRefurbishment));
                    break;
                case (int) TaskBL.TaskType.Repair:
                    intent = new Intent(activity, typeof (TaskRepair));
                    break;
                case (int) TaskBL.TaskType.Signature:
                    intent = new Intent(activity, typeof (TaskSignature));
                    break;
                case (int) TaskBL.TaskType.TakePhotos:
                    intent = new Intent(activity, typeof (TaskTakePhoto));
                    break;
                case (int) TaskBL.TaskType.Uplift:
                    intent = new Intent(activity, typeof (TaskUplift));
                    break;
            }

            if (intent != null)
            {
                // Task screens read this key, and the value comes from the loaded task rather than
                // from the argument.
                intent.PutExtra("SelectedTaskId", task.Id);
                intent.AddFlags(ActivityFlags.ClearTop);
            }
            return intent;
        }

        /// <summary>
        /// Asks TaskBL for the job's next unactioned task and opens its screen. Returns null when
        /// that call returns no task.
        /// </summary>
        public static Intent LoadNextUnactionedTask(Activity activity, int jobId)
        {
            var nextTask = TaskBL.StartNextUnactionedTask(jobId);
            if (nextTask == null)
            {
                return null;
            }
            return GetTaskIntent(activity, nextTask.Id);
        }

        /// <summary>
        /// All main-menu destinations route through MainMenuScreen, and only this one can ask for
        /// the drawer to open.
        /// </summary>
        public static Intent JobManagementScreen(Context activity, bool openDrawer)
        {
            return MainMenuScreen(activity, Adapters.MainMenuAdapter.MainMenuSection.JobList, openDrawer);
        }

        public static Intent TimeManagementScreen(Context activity)
        {
            return MainMenuScreen(activity, Adapters.MainMenuAdapter.MainMenuSection.TimeAllocation, false);
        }
        
        public static Intent ApplicationManagementScreen(Context activity)
        {
            // Prefers launching the installed management package. If it is missing or has no
            // launcher activity, this falls back to a store listing view for a fixed package id.
            if (IsAppInstalled(activity, "com.tcx.mdm"))
            {
                var intent = ExternalApplication(activity, "com.tcx.mdm");
                if (intent != null)
                {
                    return intent;
                }
            }
            return new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + "ralvinia.pda.sidekick"));
        }

        public static Intent StockSelectionScreen(Activity activity, int clientId, int userId, StockBL.StockFilter defaultFilter)
        {
            var intent = new Intent(activity, typeof(StockSelectionScreen));
            intent.PutExtra("ClientId", clientId);
            intent.PutExtra("UserId", userId);
            // The filter enum travels as its int value, so the receiver must cast it back.
            intent.PutExtra("FilterCriteriaSelected", (int)defaultFilter);
            return intent;
        }

        public static Intent EngineerCommentsScreen(Activity activity, int jobId, int taskId, bool isAbortingTask)
        {
            var intent = new Intent(activity, typeof(EngineerComments));
            intent.PutExtra("SelectedJobId", jobId);
            intent.PutExtra("SelectedTaskId", taskId);
            intent.PutExtra("IsAbortingTask", isAbortingTask);
            return intent;
        }

        public static Intent JobDetailsScreen(Activity activity, int jobId)
        {
            var intent = new Intent(activity, typeof(JobDetailScreen));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.PutExtra("JobId", jobId);
            return intent;
        }

        /// <summary>
        /// QuestionId is only put when given, so the extra is absent rather than zero when no
        /// question applies.
        /// </summary>
        public static Intent CapturePhotosScreen(Activity activity, int taskId, int? questionId = null)
        {
            var intent = new Intent(activity, typeof(TakePhotos));
            intent.PutExtra("SelectedTaskId", taskId);
            if (questionId != null)
            {
                intent.PutExtra("QuestionId", questionId.Value);
            }
            return intent;
        }

        public static Intent SupportScreen(Activity activity)
        {
            return MainMenuScreen(activity, Adapters.MainMenuAdapter.MainMenuSection.Support, false);
        }

        public static Intent NotificationsScreen(Context activity)
        {
            return MainMenuScreen(activity, Adapters.MainMenuAdapter.MainMenuSection.Notification, false);
        }

        public static Intent StockManagementScreen(Activity activity)
        {
            return MainMenuScreen(activity, Adapters.MainMenuAdapter.MainMenuSection.StockManagement, false);
        }

        public static Intent ScheduledTask(Context activity, int userId)
        {
            var intent = new Intent(activity, typeof(IntentScheduledTask));
            intent.PutExtra("UserId", userId);
            return intent;
        }

        public static Intent LoginScreen(Context activity)
        {
            var intent = new Intent(activity, typeof(LoginActivity));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
            return intent;
        }

        /// <summary>
        /// Shares GalleryScreen with JobGalleryScreen. The two differ in whether SelectedTaskId or
        /// SelectedJobId is set, and QuestionId is added only when present.
        /// </summary>
        public static Intent TaskGalleryScreen(Context activity, int taskId, bool canEdit, int? questionId = null)
        {
            var intent = new Intent(activity, typeof(GalleryScreen));
            intent.PutExtra("SelectedTaskId", taskId);
            intent.PutExtra("CanEdit", canEdit);
            if (questionId.HasValue)
            {
                intent.PutExtra("QuestionId", questionId.Value);
            }
            return intent;
        }

        public static Intent JobGalleryScreen(Context activity, int jobId, bool canEdit)
        {
            var intent = new Intent(activity, typeof(GalleryScreen));
            intent.PutExtra("SelectedJobId", jobId);
            intent.PutExtra("CanEdit", canEdit);
            return intent;
        }

        /// <summary>
        /// An implicit request for any image content, wrapped in a chooser titled Select photo.
        /// </summary>
        public static Intent GallerySelectionScreen(Context activity)
        {
            var imageIntent = new Intent();
            imageIntent.SetType("image/*");
            imageIntent.SetAction(Intent.ActionGetContent);
            return Intent.CreateChooser(imageIntent, "Select photo");
        }

        public static Intent CaptureSignatureScreen(Context activity)
        {
            return new Intent(activity, typeof (TakeSignature));
        }

        /// <summary>
        /// Sets ClearTop and FromBackground on every main-menu intent. OpenDrawer is put only when
        /// true, so otherwise the receiver finds the extra missing. For example,
        /// JobManagementScreen with true yields the JobList index plus OpenDrawer.
        /// </summary>
        private static Intent MainMenuScreen(Context activity, Adapters.MainMenuAdapter.MainMenuSection index, bool openDrawer)
        {
            var intent = new Intent(activity, typeof(MainMenuNavigation));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.FromBackground);
            intent.PutExtra("NavigationDrawerIndex", (int)index);
            if (openDrawer)
            {
                intent.PutExtra("OpenDrawer", true);
            }
            return intent;
        }

        /// <summary>
        /// DIAL opens the dialler with the number filled in and does not place the call.
        /// </summary>
        public static Intent MakePhoneCall(string phoneNumber)
        {
            var uri = string.Format("tel:{0}", phoneNumber);
            return new Intent("android.intent.action.DIAL", Android.Net.Uri.Parse(uri));
        }

		public static void OpenLogMeInApplication(Context activity)
		{
			// Opens the store page for a fixed package rather than launching the app.
			OpenMarketApplication(activity, "com.logmein.rescuemobile");
		}

		/// <summary>
		/// Tries the market: scheme first. When no app handles it, ActivityNotFoundException leads
		/// to the web store address instead. The activity is started here rather than returned.
		/// </summary>
		private static void OpenMarketApplication(Context activity, string packageName)
		{
			try
			{
				activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + packageName)));
			}
			catch (ActivityNotFoundException)
			{
				activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + packageName)));
			}
		}

        /// <summary>
        /// Returns false when no installed app can view PDFs. The path is passed as a file URI.
        /// </summary>
        public static bool OpenPDF(Context activity, string location)
        {
            try
            {
                var intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(location)), "application/pdf");
                activity.StartActivity(intent);
                return true;
            }
            catch (ActivityNotFoundException)
            {
                return false;
            }
        }

        public static Intent NavigationIntent(double? startLatitude, double? startLongitude, string postcode)
        {
            // Both strings are built up front, and a null coordinate formats as empty text. The
            // directions link is therefore chosen only when both coordinates exist; otherwise the
            // geo query on the postcode is used.
            var destinationLink = String.Format("http://maps.google.com/maps?saddr={0},{1}&daddr={2}", startLatitude, startLongitude, postcode);
            var requestUriLink = String.Format("geo:0,0?q={0}", postcode);
            var requestUriString = (startLatitude.HasValue && startLongitude.HasValue)
                ? destinationLink
                : requestUriLink;
           
            return new Intent(Intent.ActionView, Android.Net.Uri.Parse(requestUriString)); 
        }

			/// <summary>
			/// Returns null when the device has no camera. Otherwise it returns MediaPicker's
			/// capture intent, with a fixed file name and directory for the stored photo.
			/// </summary>
			public static Intent TakePhotoIntent(Context context)
			{
				var picker = new MediaPicker(context);
				
				if (!picker.IsCameraAvailable)
					return null;
				else
				{
					var options = new StoreCameraMediaOptions
					{
						Name = "test.jpg",
						Directory = "MediaPickerSample"
					};
					return picker.GetTakePhotoUI(options);
				}
			}

        /// <summary>
        /// GetPackageInfo throws NameNotFoundException for a package that is not installed, and
        /// that exception is the not-installed signal here.
        /// </summary>
        private static bool IsAppInstalled(Context context, string packageName)
        {
            try
            {
                context.PackageManager.GetPackageInfo(packageName, PackageInfoFlags.Activities);
                return true;
            }
            catch (PackageManager.NameNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// GetLaunchIntentForPackage yields null for a package with no launcher activity. Otherwise
        /// the launcher category is added to the returned intent.
        /// </summary>
        private static Intent ExternalApplication(Context context, string packageName)
        {
            try
            {
                var intent = context.PackageManager.GetLaunchIntentForPackage(packageName);
                if (intent == null)
                {
                    return null;
                }

                intent.AddCategory(Intent.CategoryLauncher);
                return intent;
            }
            catch (PackageManager.NameNotFoundException)
            {
                return null;
            }
        }
    }
}

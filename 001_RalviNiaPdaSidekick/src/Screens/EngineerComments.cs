/*
 * Shows a paged editor for job and task comments and hands both texts back to the calling screen
 * as the activity result. OnCreate reads the job id, task id and aborting flag from the Intent,
 * gives them to EngineerCommentsAdaptor for the ViewPager, and opens on the task page. Saving is
 * allowed only when CanSave finds the job updatable or the task modifiable. On save,
 * GetCommentText finds each page's fragment by its pager tag and reads its comment box, and the
 * result goes back with Result.Ok.
 */
using System;
using System.Text;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Support.V4.App;
using RalviNia.Pda.Sidekick.Core.BL;
using Android.Support.V4.View;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Common.Constants;

namespace RalviNia.Pda.Sidekick.Screens
{
    [Activity(Label = "Comments", Icon = "@drawable/EngineerComments")]
    public class EngineerComments : FragmentActivity
    {
        #region Screen Variables

        private int SelectedJobId { get; set; }
        private int SelectedTaskId { get; set; }
        private bool IsAbortingTask { get; set; }
        private EngineerCommentsAdaptor Adaptor { get; set; }

        #endregion

        #region Event Handlers

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.AddEditComments);

            // Initialize screen variables
            SelectedJobId = Intent.GetIntExtra(IntentKeys.SelectedJobId, 0);
            SelectedTaskId = Intent.GetIntExtra(IntentKeys.SelectedTaskId, 0);
            IsAbortingTask = Intent.GetBooleanExtra(IntentKeys.IsAbortingTask, false);

            var pager = FindViewById<ViewPager>(Resource.Id.pager);
            Adaptor = new EngineerCommentsAdaptor(SupportFragmentManager)
            {
                SelectedJobId = SelectedJobId,
                SelectedTaskId = SelectedTaskId,
                IsAbortingTask = IsAbortingTask
            };

            pager.Adapter = Adaptor;
            // The pager's first page is the task comments page, not position zero; the adaptor
            // maps the comment type to its position.
            pager.SetCurrentItem(EngineerCommentsAdaptor.GetItemPostion(EngineerCommentsAdaptor.CommentType.Task), true);

            // Cancel button click event
            var cancelEngineerCommentsBtn = FindViewById<Button>(Resource.Id.btnCancelEngineerComments);
            cancelEngineerCommentsBtn.Click += (sender, args) => { Finish(); };

            // Save button click event
            var saveEngineerCommentsBtn = FindViewById<Button>(Resource.Id.btnSaveEngineerComments);
            saveEngineerCommentsBtn.Click += btnSave_OnClick;
            // The button state is worked out once here, and btnSave_OnClick checks CanSave again
            // before returning anything.
            saveEngineerCommentsBtn.Enabled = CanSave();

            // Screen title
            Title = IsAbortingTask ? Resources.GetString(Resource.String.emailOfficeAbortingTask) : Resources.GetString(Resource.String.emailOfficeNoAbortTask);

            // Add back button to actionbar
            ActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            else
            {
                return base.OnOptionsItemSelected(item);
            }
        }

        #endregion


        private void btnSave_OnClick(object sender, EventArgs eventArgs)
        {
            // Without edit rights the user gets a read-only toast, and the activity stays open
            // with no result set.
            if (!CanSave())
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.commentsReadOnly), ToastLength.Short).Show();
                return;
            }

            var returnIntent = new Intent();
            returnIntent.PutExtra(IntentKeys.JobComments, GetCommentText(EngineerCommentsAdaptor.CommentType.Job));
            returnIntent.PutExtra(IntentKeys.TaskComments, GetCommentText(EngineerCommentsAdaptor.CommentType.Task));
            SetResult(Result.Ok, returnIntent);
            Finish();
        }

        /// <summary>
        /// Either right is enough: job update permission or task modify permission. Only when both
        /// checks fail is saving blocked.
        /// </summary>
        private bool CanSave()
        {
            var selectedJob = JobBL.FindById(SelectedJobId);
            var selectedTask = TaskBL.FindById(SelectedTaskId);

            return JobBL.CanUserUpdate(selectedJob, JobBL.Action.Update) || TaskBL.CanModify(selectedTask, selectedJob);
        }

        /// <summary>
        /// Builds a tag of the form "android:switcher:&lt;pager id&gt;:&lt;position&gt;", so
        /// position 1 gives "android:switcher:&lt;pager id&gt;:1", which GetCommentText uses to
        /// look up a page fragment.
        /// </summary>
        private static string GetFragmentTag(int pos)
        {
            return string.Format("android:switcher:{0}:{1}", Resource.Id.pager, pos);
        }

        /// <summary>
        /// Maps the comment type to its pager position, finds that page's fragment by tag, and
        /// reads its etxtEngineerComments box. The page's fragment and its view must already exist
        /// when this is called.
        /// </summary>
        private string GetCommentText(EngineerCommentsAdaptor.CommentType commentType)
        {
            var pageTag = GetFragmentTag(EngineerCommentsAdaptor.GetItemPostion(commentType));
            var currentFragment = SupportFragmentManager.FindFragmentByTag(pageTag);
            return currentFragment.View.FindViewById<EditText>(Resource.Id.etxtEngineerComments).Text;
        }
    }
}

/*
 * Shows the engineer comments of either a job or a task in a text box, with an optional abort-task
 * notice. The mode, the id and the notice flag come from the constructor and are carried across
 * recreation in the instance-state bundle. The box is enabled only if the business layer allows
 * the job or task to be changed.
 */
namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    using System;
    using System.Threading.Tasks;

    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Widget;

    using RalviNia.Pda.Sidekick.Common;
    using RalviNia.Pda.Sidekick.Common.TransferObjects;
    using RalviNia.Pda.Sidekick.Core.BL;


    public class EngineerCommentFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// When the fragment is recreated through this constructor, the properties start at their
        /// defaults (id 0, Job mode, no notice) until OnCreate reads the bundle.
        /// </summary>
        public EngineerCommentFragment()
        {
        }

        public EngineerCommentFragment(CommentsMode mode, int associatedId, bool displayAbortTaskNotice)
        {
            this.Mode = mode;
            this.AssociatedId = associatedId;
            this.DisplayAbortTaskNotice = displayAbortTaskNotice;
        }

        public enum CommentsMode
        {
            Job,
            Task
        }

        int AssociatedId { get; set; }

        CommentsMode Mode { get; set; }

        bool DisplayAbortTaskNotice { get; set; }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Each value falls back to the current property when the bundle is null or lacks the
            // key.
            this.AssociatedId = savedInstanceState == null ? this.AssociatedId : savedInstanceState.GetInt("AssociatedId", this.AssociatedId);
            this.Mode = (CommentsMode)(savedInstanceState == null ? (int)this.Mode : savedInstanceState.GetInt("Mode", (int)this.Mode));
            this.DisplayAbortTaskNotice = savedInstanceState == null ? this.DisplayAbortTaskNotice : savedInstanceState.GetBoolean("DisplayAbortTaskNotice", this.DisplayAbortTaskNotice);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View page = inflater.Inflate(Resource.Layout.engineer_comments, container, false);
            // The comments are read again by id each time the view is built. The FindById result
            // is used without a null check.
            string comments = this.Mode == CommentsMode.Job
                ? JobBL.FindById(this.AssociatedId).EngineerComments
                : TaskBL.FindById(this.AssociatedId).EngineerComments;

            var etxtEngineerComments = page.FindViewById<EditText>(Resource.Id.etxtEngineerComments);
            etxtEngineerComments.Text = comments;
            page.FindViewById<TextView>(Resource.Id.tvAbortTaskMessage).Visibility = this.DisplayAbortTaskNotice ? ViewStates.Visible : ViewStates.Gone;
            // Job mode asks JobBL.CanUserUpdate with the Update action, which loads the job a
            // second time; task mode uses TaskBL.CanModify.
            etxtEngineerComments.Enabled = this.Mode == CommentsMode.Job
                ? JobBL.CanUserUpdate(JobBL.FindById(this.AssociatedId), JobBL.Action.Update)
                : TaskBL.CanModify(this.AssociatedId);
            return page;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // These keys must match those read in OnCreate.
            outState.PutInt("AssociatedId", this.AssociatedId);
            outState.PutInt("Mode", (int)this.Mode);
            outState.PutBoolean("DisplayAbortTaskNotice", this.DisplayAbortTaskNotice);
        }
    }
}

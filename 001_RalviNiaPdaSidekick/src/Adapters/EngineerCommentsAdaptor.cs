/*
 * Supplies a two-page pager of comment fragments, one for the job and one for the task, titled
 * from a fixed array. The caller sets SelectedJobId, SelectedTaskId and IsAbortingTask before the
 * pager asks for pages, because GetItem reads them each time it builds a fragment.
 */
namespace RalviNia.Pda.Sidekick.Adapters
{
    using System.Linq;

    using Android.Support.V4.App;

    using RalviNia.Pda.Sidekick.Screens.Fragments;

    using Java.Lang;

    public class EngineerCommentsAdaptor : FragmentPagerAdapter
    {
        #region Constants

        /// <summary>
        /// The order fixes page positions: index 0 is the job page and 1 is the task page. Count
        /// and the titles both come from this array.
        /// </summary>
        private static readonly string[] FragmentTitles = { "Job", "Task" };
        #endregion

        #region Constructors and Destructors

        public EngineerCommentsAdaptor(FragmentManager fm)
            : base(fm)
        {
        }
        #endregion

        #region Public Properties

        public int SelectedJobId { get; set; }

        public int SelectedTaskId { get; set; }

        public bool IsAbortingTask { get; set; }
        #endregion

        #region Public Methods and Operators

        public override Fragment GetItem(int position)
        {
            if (position == 0)
            {
                return new EngineerCommentFragment(EngineerCommentFragment.CommentsMode.Job, SelectedJobId, false);
            }

            // Any position other than 0 gets the task page. The job page above always passes false
            // for the aborting flag.
            return new EngineerCommentFragment(EngineerCommentFragment.CommentsMode.Task, SelectedTaskId, IsAbortingTask);
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(FragmentTitles[position]);
        }

        public override int Count => FragmentTitles.Count();

        public static int GetItemPostion(CommentType commentType)
        {
            // Maps a CommentType to a page index. Any value except Job, including an undefined
            // one, gives 1.
            return commentType == CommentType.Job ? 0 : 1;
        }

        public enum CommentType
        {
            Job = 1,

            Task = 2
        }
        #endregion
    }
}

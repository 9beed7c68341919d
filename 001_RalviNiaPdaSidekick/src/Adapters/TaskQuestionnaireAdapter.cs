/*
 * Gives a view pager two fragment pages, a question list and a question detail, titled List and
 * Details. Both pages receive a bundle with TaskId under SelectedTaskId. The bundle is built at
 * the moment GetItem runs, so TaskId must be set before the pager first asks for a page.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Support.V4.App;
using RalviNia.Pda.Sidekick.Screens.Fragments;
using Java.Lang;

namespace RalviNia.Pda.Sidekick.Adapters
{
    public class TaskQuestionnaireAdapter : FragmentPagerAdapter
    {
        #region Static Fields

        /// <summary>
        /// The page count comes from this array, so the titles and the GetItem cases must stay in
        /// step.
        /// </summary>
        private static readonly string[] FragmentTitles = { "List", "Details"};

        #endregion

        #region Public Properties

        public int TaskId { get; set; }

        #endregion

        #region Constructors and Destructors

        public TaskQuestionnaireAdapter(FragmentManager fm)
            : base(fm)
        {
        }

        #endregion

        #region Public Methods and Operators

        public override Fragment GetItem(int position)
        {
            var args = new Bundle();
            args.PutInt("SelectedTaskId", TaskId);
            switch (position)
            {
                case 0:
                    return new QuestionList { Arguments = args };
                case 1:
                    return new QuestionDetail { Arguments = args };
                default:
                    // Any position other than 0 or 1 throws.
                    throw new ApplicationException("Dogh!");
            }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            // A position outside the title array throws IndexOutOfRangeException.
            return new Java.Lang.String(FragmentTitles[position]);
        }

        public override int Count
        {
            get
            {
                return FragmentTitles.Count();
            }
        }

        #endregion
    }
}

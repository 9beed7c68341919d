/*
 * Supplies a view pager with three fragment pages, Pre, Visual and Results, and creates each
 * fragment on request from its position. Only the Visual page receives arguments: a bundle
 * carrying JobId under SelectedJobId. The bundle is built when GetItem runs, so JobId must be set
 * before the pager asks for that page.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Support.V4.App;
using Java.Lang;
using RalviNia.Pda.Sidekick.Screens.Tasks.Pat;

namespace RalviNia.Pda.Sidekick.Adapters
{
    public class PatSectionAdapter : FragmentPagerAdapter
    {
        #region Static Fields

        /// <summary>
        /// The titles also give the page count, so a new page needs both a title here and a case in
        /// GetItem.
        /// </summary>
        private static readonly string[] FragmentTitles = { "Pre", "Visual", "Results" };

        #endregion

        #region Public Properties

        public int JobId { get; set; }

        #endregion

        #region Constructors and Destructors

        public PatSectionAdapter(FragmentManager fm)
            : base(fm)
        {
        }

        #endregion

        #region Public Methods and Operators

        public override Fragment GetItem(int position)
        {
            var args = new Bundle();
            args.PutInt("SelectedJobId", JobId);
            switch (position)
            {
                case 0:
                    return new Requirements();
                case 1:
                    return new Visual { Arguments = args };
                case 2:
                    return new Results();
                default:
                    // Positions beyond the three titles throw, because no fragment exists for
                    // them.
                    throw new ApplicationException("Dogh!");
            }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            // The title is wrapped as a Java string for the Android API; a position outside the
            // array throws IndexOutOfRangeException.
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

/*
 * Builds the job detail pager's pages from one of two title lists. The longer list, with a Further
 * Information page, is used when ClientBL says the client requires it. Each page's fragment is
 * picked by matching its title, so the title strings tie together page order, titles and
 * fragments. JobId and ClientId must be set before the pager asks for pages.
 */
namespace RalviNia.Pda.Sidekick.Adapters
{
    using System;
    using System.Linq;

    using Android.Support.V4.App;
    using Android.OS;

    using RalviNia.Pda.Sidekick.Core.BL;
    using RalviNia.Pda.Sidekick.Screens;
    using RalviNia.Pda.Sidekick.Screens.Fragments;

    using Java.Lang;

    public class JobDetailAdapter : FragmentPagerAdapter
    {
        #region Constructors and Destructors

        public JobDetailAdapter(FragmentManager fm)
            : base(fm)
        {
        }
        #endregion

        #region Constants

        private static readonly string[] FragmentTitles = { "Overview", "Task List", "Instructions", "Outlet Details", "Files" };

        private static readonly string[] FragmentTitlesFurther = { "Overview", "Task List", "Instructions", "Outlet Details", "Further Information", "Files" };
        #endregion

        #region Public Properties

        public int JobId { private get; set; }

        public int ClientId { private get; set; }

        /// <summary>
        /// Recomputed on every access, so Count, the titles and GetItem each call
        /// ClientBL.RequiresFurtherInformation with the current ClientId.
        /// </summary>
        private string[] DataSource
        {
            get
            {
                return ClientBL.RequiresFurtherInformation(ClientId) ? FragmentTitlesFurther : FragmentTitles;
            }
        }
        #endregion

        #region Public Methods and Operators

        public override Fragment GetItem(int position)
        {
	        // Only the task list fragment receives this bundle. Other pages take the job id by
	        // constructor or property, and Files takes nothing.
	        var bun = new Bundle();
			bun.PutInt("SelectedJobId", JobId);

            // Because the switch is on the title text, a title in either array with no matching
            // case falls through to the exception below.
            switch (DataSource[position])
            {
                case "Overview":

                    return new JobOverview(JobId);


                case "Task List":
                    var taskListFragment = new JobDetailsTaskList
                                          {
											  Arguments = bun
                                          };
                    return taskListFragment;

                case "Instructions":
                    return new JobDetailInstructions(JobId);

                case "Outlet Details":
                    return new JobDetailOutletDetail(JobId);

                case "Files":
                    var jobDetailFilesFragment = new JobDetailFiles();
                    return jobDetailFilesFragment;

                case "Further Information":
                    return new JobDetailFurtherInformation { JobId = JobId };
            }

            throw new System.ApplicationException($"Unexpected job details fragment: {position}");
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(DataSource[position]);
        }

        public override int Count => DataSource.Count();
        #endregion
    }
}

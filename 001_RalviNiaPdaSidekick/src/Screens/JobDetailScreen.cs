/*
 * Shows a job's details in a paged view. The job id comes from the "JobId" extra, and the job's
 * project supplies the client id; both are handed to the pager adapter. The action bar's home
 * button closes the screen.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Core.BL;

namespace RalviNia.Pda.Sidekick.Screens
{
    [Activity(Label = "Job Details", Icon = "@drawable/JobList")]
    public class JobDetailScreen : FragmentActivity
    {
        #region Event Handlers

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.TaskPager);

            var jobId = Intent.GetIntExtra("JobId", 0);
            // The job is looked up only to reach its project, so the client id is resolved once,
            // when the screen is created.
            var job = JobBL.FindById(jobId);

            var pager = FindViewById<ViewPager>(Resource.Id.pager);
            pager.Adapter = new JobDetailAdapter(SupportFragmentManager)
            {
                JobId = jobId,
                ClientId = ProjectBL.FindById(job.ProjectId).ClientId
            };

            // Add back button to actionbar
            ActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Finish returns to whichever screen started this one instead of navigating to a
                // fixed parent.
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        #endregion
    }
}

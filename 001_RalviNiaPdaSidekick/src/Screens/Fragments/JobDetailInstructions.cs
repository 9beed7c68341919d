/*
 * Shows the instruction text of one job, or a not-available message when it is empty. The job id
 * comes from the constructor or, on recreation, from the instance-state bundle.
 */
namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    #region Using

    using System;
    using RalviNia.Pda.Sidekick.Common;
    using RalviNia.Pda.Sidekick.Common.TransferObjects;
    using RalviNia.Pda.Sidekick.Core.BL;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using Android.Support.V4.App;

    #endregion


    [Activity(Label = "My Activity")]
    public class JobDetailInstructions : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// After recreation through this constructor, JobId starts at 0 until OnCreate reads the
        /// bundle.
        /// </summary>
        public JobDetailInstructions() { }
        /// <summary>
        /// Creates an instance of the <see cref="JobDetailInstructions"/> fragment.
        /// </summary>
        /// <param name="jobId">Identifier of a <see cref="Job"/></param>
        public JobDetailInstructions(int jobId)
        {
            this.JobId = jobId;
        }

        private int JobId { get; set; }

        private JobDTO Job { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Uses the saved id when a bundle exists, falling back to the current value if the key
            // is missing.
            this.JobId = savedInstanceState == null ? this.JobId : savedInstanceState.GetInt("JobId", this.JobId);

            // The job is loaded once per OnCreate; OnCreateView only reads this cached object.
            this.Job = JobBL.FindById(this.JobId);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View page = inflater.Inflate(Resource.Layout.job_instructions, container, false);
            // If no job was found, the text view keeps whatever the layout defines.
            if (this.Job != null)
            {
                page.FindViewById<TextView>(Resource.Id.textViewJobInstructions).Text = string.IsNullOrEmpty(this.Job.Instructions)
                    ? Resources.GetString(Resource.String.msgJobInstructionsNotAvailable)
                    : this.Job.Instructions;
            }
            return page;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // This key must match the one read in OnCreate.
            outState.PutInt("JobId", this.JobId);
        }
    }
}

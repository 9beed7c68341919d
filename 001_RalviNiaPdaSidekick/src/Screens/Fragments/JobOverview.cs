/*
 * Shows a summary of one job: photo count, type, service level, dates, project, client, estimated
 * time and project manager. It follows job to project to client by id and, if any record is
 * missing, logs it and alerts the user through ShowError, returning the view unfilled. The dial
 * icon is shown only when the project manager has a phone number. The job id comes from the
 * constructor and is kept across recreation through saved state.
 */
using System;
using Color = Android.Graphics.Color;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using Fragment = Android.Support.V4.App.Fragment;

namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    public class JobOverview : Fragment
    {
        public JobOverview() { }

        public JobOverview(int jobId)
        {
            JobId = jobId;
        }

        private int JobId { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // After recreation the parameterless constructor leaves JobId at 0, so it is restored
            // from the bundle under "JobId".
            JobId = savedInstanceState == null ? JobId : savedInstanceState.GetInt("JobId", JobId);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.JobOverview, container, false);

            var photosTakenView = view.FindViewById<TextView>(Resource.Id.Photos_Taken);
            var jobTypeView = view.FindViewById<TextView>(Resource.Id.JobType);
            var serviceLevelView = view.FindViewById<TextView>(Resource.Id.ServiceLevel);
            var fromDateView = view.FindViewById<TextView>(Resource.Id.FromDate);
            var toDateView = view.FindViewById<TextView>(Resource.Id.ToDate);
            var projectCodeView = view.FindViewById<TextView>(Resource.Id.ProjectCode);
            var clientNameView = view.FindViewById<TextView>(Resource.Id.ClientName);
            var estimatedTimeView = view.FindViewById<TextView>(Resource.Id.EstimatedTime);
            var projectManagerView = view.FindViewById<TextView>(Resource.Id.ProjectManager);
            var projectManagerDial = view.FindViewById<ImageView>(Resource.Id.Outlet_Detail_Phone_Dial);

            var job = JobBL.FindById(JobId);
            // Each lookup needs an id from the previous record, so job, project and client must be
            // fetched in this order; an early return leaves every field as inflated.
            if (job == null)
                return ShowError(view, new ApplicationException("Job was null when trying to populate job information!"));

            var project = ProjectBL.FindById(job.ProjectId);
            if (project == null)
                return ShowError(view, new ApplicationException("Project was null when trying to populate job information!"));

            var client = ClientBL.FindById(project.ClientId);
            if (client == null)
                return ShowError(view, new ApplicationException("Client was null when trying to populate job information!"));

            // Counts only task files of Image type across the whole job.
            photosTakenView.Text = TaskBL.FindTaskFileIdsByJobId(JobId, TaskBL.TaskFileType.Image).Count.ToString();
            // Numeric ids are cast to enums; ToString gives the member name, or the number itself
            // when no member matches.
            jobTypeView.Text = ((JobBL.JobType)job.TypeId).ToString();
            serviceLevelView.Text = ((JobBL.ServiceLevel) job.ServiceLevelTypeId).ToString();
            // Two-digit day and year, abbreviated month name and 24-hour time.
            fromDateView.Text = job.ScheduledDate.ToString("dd-MMM-yy HH:mm");
            toDateView.Text = job.RequiredDate.ToString("dd-MMM-yy HH:mm");
            projectCodeView.Text = project.Code;
            clientNameView.Text = client.Name;
            // A job with no estimated minutes shows the not-defined resource string instead of a
            // number.
            estimatedTimeView.Text = job.EstimatedMinutes.HasValue ? job.EstimatedMinutes.Value.ToString() : Resources.GetString(Resource.String.critera_not_defined);
            projectManagerView.Text = project.ProjectManager;

            // The click handler is still attached below, but a Gone view cannot be tapped, so no
            // empty number is dialled this way.
            projectManagerDial.Visibility = string.IsNullOrEmpty(project.ProjectManagerPhoneNumber) ? ViewStates.Gone : ViewStates.Visible;
            projectManagerDial.Click += (sender, args) =>
            {
                StartActivity(IntentFactory.MakePhoneCall(project.ProjectManagerPhoneNumber));
            };

            return view;
        }

        /// <summary>
        /// A record of the job is missing: logs it and tells the user, leaving the overview empty.
        /// </summary>
        private View ShowError(View view, Exception e)
        {
            // The job id is the only context string logged with the exception.
            Logging.SaveException(e, new string[] { JobId.ToString() });
            DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.error), Resources.GetString(Resource.String.genericError));
            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutInt("JobId", JobId);
        }
    }
}

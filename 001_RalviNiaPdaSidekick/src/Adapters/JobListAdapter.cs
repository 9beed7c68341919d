/*
 * Fills a job list view from JobListDTO rows, reusing recycled item views through a
 * JobListItemViewHolder stored in each view's Tag. Each row shows outlet, project, client, id and
 * dates, plus icons chosen from job type, status and service level, and a colour strip from
 * ColourManager. The row whose job id matches the selected id gets a blue highlight, and uploaded
 * jobs get dark green text. The adapter keeps the caller's list rather than a copy.
 */
namespace RalviNia.Pda.Sidekick.Adapters
{
    using System;
    using System.Collections.Generic;

    using Android.App;
    using Android.Graphics;
    using Android.Views;
    using Android.Widget;

	using Common;
	using Common.TransferObjects;
	using Core.BL;

	using RalviNia.Pda.Sidekick.Adapters.ViewHolders;

	public class JobListAdapter : BaseAdapter<JobListDTO>
    {
        #region Constructors and Destructors

        /// <summary>
        /// selectedJobId is set only here, so highlighting a different job needs a new adapter.
        /// </summary>
        public JobListAdapter(Activity context, IList<JobListDTO> jobs, int selectedJobId)
        {
            Context = context;
            Jobs = jobs;
            SelectedJobId = selectedJobId;
        }
        #endregion

        #region Public Properties

        private Activity Context { get; set; }

        private IList<JobListDTO> Jobs { get; set; }

        private int SelectedJobId { get; set; }
        #endregion

        #region Public Indexers

        public override JobListDTO this[int position] => Jobs[position];
        #endregion

        #region Public Methods and Operators

        public override long GetItemId(int position)
        {
            // The job id doubles as the row id.
            return Jobs[position].JobId;
        }

        public override int Count => Jobs.Count;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var listItem = Jobs[position];

            var view = convertView;

            JobListItemViewHolder holder;
            // A null convertView means there is no recycled row, so a new row is inflated and its
            // holder is cached in Tag. A recycled row reuses that holder, which must be a
            // JobListItemViewHolder.
            if (view == null)
            {
                view = Context.LayoutInflater.Inflate(Resource.Layout.JobListItem, parent, false);
                holder = new JobListItemViewHolder(view);
                view.Tag = holder;
            }
            else
            {
                holder = (JobListItemViewHolder)view.Tag;
            }

            // Every field and visibility is set on every call, because a recycled view still shows
            // the previous row's values.
            holder.OutletName.SetText(listItem.OutletName, TextView.BufferType.Normal);
            holder.OutletPostCode.SetText(listItem.OutletPostcode, TextView.BufferType.Normal);
            holder.ProjectAndClient.SetText($"{listItem.ProjectCode} ({listItem.ClientName})", TextView.BufferType.Normal);
            holder.JobId.SetText(listItem.JobId.ToString(), TextView.BufferType.Normal);
            // Dates show day and short month. For example, 5 March scheduled and 9 March required
            // appear as "5 Mar (S)" and "9 Mar (R)" under an English culture.
            holder.ScheduledDate.SetText($"{listItem.ScheduledDate.ToString("d MMM")} (S)", TextView.BufferType.Normal);
            holder.RequiredDate.SetText($"{listItem.RequiredDate.ToString("d MMM")} (R)", TextView.BufferType.Normal);
            holder.ImgJobType.SetImageResource(GetJobTypeResource(listItem.JobTypeId));
            holder.ImgJobStatus.SetImageResource(GetJobStatusResource(listItem));
            holder.ImgPatTest.SetImageResource(Resource.Drawable.icon_pat_test);
            holder.ImgSlaType.SetImageResource(GetServiceLevelResource(listItem.JobServiceLevelId));
	        // The strip colour comes from JobBL.CurrentServiceLevel for the row, not from the
	        // stored JobServiceLevelId used for the icon above.
	        holder.SlaLayout.SetBackgroundResource(ColourManager.ServiceLevelResource(JobBL.CurrentServiceLevel(listItem)));
			holder.ImgPatTest.Visibility = listItem.HasPatTest ? ViewStates.Visible : ViewStates.Gone;
            // The service-level icon is hidden only for RequiredBy jobs. It is shown for every
            // other level, including levels that map to the plain background drawable.
            holder.ImgSlaType.Visibility = listItem.JobServiceLevelId != (int)JobBL.ServiceLevel.RequiredBy ? ViewStates.Visible : ViewStates.Gone;

            // Set background colour
            if (holder.JobId.Text == SelectedJobId.ToString())
            {
                // The match compares the text just written to the JobId field with SelectedJobId
                // as a string, so job 42 is highlighted when SelectedJobId is 42.
                view.SetBackgroundColor(Color.ParseColor("#2691D7"));
            }
            else
            {
                // Non-selected rows are reset explicitly, because a recycled view may still carry
                // the highlight.
                view.SetBackgroundResource(Resource.Drawable.job_list_item_background_normal);
            }

            // Set Text colour
            holder.OutletName.SetTextColor(listItem.JobStatusId == (int)JobBL.JobStatus.Uploaded ? Color.DarkGreen : Color.Black);
            // Each text field is dark green for Uploaded jobs and black otherwise. A recycled
            // row's colour is overwritten the same way.
            holder.OutletPostCode.SetTextColor(listItem.JobStatusId == (int)JobBL.JobStatus.Uploaded ? Color.DarkGreen : Color.Black);
            holder.ProjectAndClient.SetTextColor(listItem.JobStatusId == (int)JobBL.JobStatus.Uploaded ? Color.DarkGreen : Color.Black);
            holder.JobId.SetTextColor(listItem.JobStatusId == (int)JobBL.JobStatus.Uploaded ? Color.DarkGreen : Color.Black);
            holder.ScheduledDate.SetTextColor(listItem.JobStatusId == (int)JobBL.JobStatus.Uploaded ? Color.DarkGreen : Color.Black);
            holder.RequiredDate.SetTextColor(listItem.JobStatusId == (int)JobBL.JobStatus.Uploaded ? Color.DarkGreen : Color.Black);

            return view;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Levels other than DateSpecific and DateTimeSpecific fall back to the plain row
        /// background. Any exception is logged with the level id and returns the same fallback.
        /// </summary>
        private static int GetServiceLevelResource(int serviceLevelId)
        {
            try
            {
                switch (serviceLevelId)
                {
                    case (int)JobBL.ServiceLevel.DateSpecific:

                        return Resource.Drawable.silver_class;
                    case (int)JobBL.ServiceLevel.DateTimeSpecific:

                        return Resource.Drawable.gold_class;
                    default:
                        return Resource.Drawable.job_list_item_background_normal;
                }
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex, serviceLevelId.ToString());
                return Resource.Drawable.job_list_item_background_normal;
            }
        }

        /// <summary>
        /// Unknown job types get the generic icon. Any exception is logged with the type id and
        /// also returns the generic icon.
        /// </summary>
        private static int GetJobTypeResource(int jobTypeId)
        {
            try
            {
                switch (jobTypeId)
                {
                    case (int)JobBL.JobType.EmergencyRepair:

                        return Resource.Drawable.job_type_icon_fix_r_fault;
                    case (int)JobBL.JobType.Questionnaire:

                        return Resource.Drawable.job_type_icon_audit;
                    case (int)JobBL.JobType.Installation:

                        return Resource.Drawable.job_type_icon_install;
                    case (int)JobBL.JobType.Uplift:

                        return Resource.Drawable.job_type_icon_removal;
                    case (int)JobBL.JobType.Survey:

                        return Resource.Drawable.job_type_icon_site_survey;
                    case (int)JobBL.JobType.StandardRepair:

                        return Resource.Drawable.job_type_icon_repair;
                    case (int)JobBL.JobType.Refurbishment:

                        return Resource.Drawable.job_type_icon_remediation_activity;
                    case (int)JobBL.JobType.StoreDevelopment:

                        return Resource.Drawable.job_type_icon_decorating;
                    case (int)JobBL.JobType.Maintenance:

                        return Resource.Drawable.job_type_icon_maintenance;
                    default:
                        return Resource.Drawable.job_type_icon_generic;
                }
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex, jobTypeId.ToString());
                return Resource.Drawable.job_type_icon_generic;
            }
        }

        /// <summary>
        /// Statuses other than the four listed get the plain row background drawable instead of a
        /// status icon. Errors are logged with the status id.
        /// </summary>
        private static int GetJobStatusResource(JobListDTO job)
        {
            try
            {
                switch (job.JobStatusId)
                {
                    case (int)JobBL.JobStatus.Downloaded:

                        return Resource.Drawable.icon_status_pink_wrench;

                    case (int)JobBL.JobStatus.InProgress:

                        return Resource.Drawable.icon_status_orange_wrench;

                    case (int)JobBL.JobStatus.Completed:

                        return Resource.Drawable.icon_status_green_wrench;

                    case (int)JobBL.JobStatus.Uploaded:

                        return Resource.Drawable.icon_status_smiley;
                    default:
                        return Resource.Drawable.job_list_item_background_normal;
                }
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex, job.JobStatusId.ToString());
                return Resource.Drawable.job_list_item_background_normal;
            }
        }
        #endregion
    }
}

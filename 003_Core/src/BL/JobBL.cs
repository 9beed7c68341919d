/*
 * Job business rules, sitting between callers and the data-access classes (JobDAL, TaskDAL,
 * ViewDAL, OutletDAL and the web service). A job's integer StatusId, compared against the
 * JobStatus enum, drives the lifecycle: Downloaded to InProgress through Start, then Completed or
 * Aborted, and back to Downloaded through ResetJob. Each transition loads the job, checks its
 * current status, writes the whole DTO back with JobDAL.InsertOrUpdate, then records the device
 * location in the background. The job-list display methods and the Display*Filters methods are
 * meant to be used together, because filter values are matched against the same string forms the
 * Display methods produce.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL.Enums;
using RalviNia.Pda.Sidekick.Core.DAL;

namespace RalviNia.Pda.Sidekick.Core.BL
{
	/// <summary>
	/// Business Logic class for Jobs.
	/// </summary>
    public static class JobBL
    {
        #region Actions

        /// <summary>
        /// Passed to CanUserUpdate, which maps each value to the only status in which that action
        /// is allowed.
        /// </summary>
        public enum Action
        {
            Start,
            Update
        }

        #endregion

        #region Enums

        /// <summary>
        /// Picks which field FindJobListByUserId filters on; NoFilter (0) skips filtering and
        /// ignores the value list entirely.
        /// </summary>
        public enum JobFilterCondition
        {
            NoFilter = 0,
            Client = 1,
            Required = 2,
            Scheduled = 3,
            PostCode = 4,
            JobType = 5,
            JobStatus = 6
        }

        /// <summary>
        /// Used both for database-side ordering (FindByUserId) and for in-memory ordering
        /// (FindJobListByUserId).
        /// </summary>
        public enum JobSortCondition
        {
            Scheduled = 0,
            Required = 1,
            JobType = 2,
            PostCode = 3,
            Client = 4
        }

        /// <summary>
        /// Values are compared against the integer StatusId on DTOs, so the numbers themselves
        /// matter, not just the names. Enum names also act as filter strings in the job-status
        /// filter.
        /// </summary>
        public enum JobStatus
        {
            Downloaded = 3,
            InProgress = 4,
            Completed = 5,
            Aborted = 6,
            Uploaded = 99
        }

        /// <summary>
        /// Names of these values are matched as strings by the job-type filter; an id with no
        /// member here formats as its number.
        /// </summary>
        public enum JobType
        {
            None = 0,
            Maintenance = 1,
            EmergencyRepair = 2,
            StandardRepair = 3,
            Survey = 4,
            Installation = 5,
            Delivery = 6,
            Refurbishment = 7,
            AdHocMerchandising = 8,
            HelpdeskDelivery = 9,
            Questionnaire = 10,
            StoreDevelopment = 11,
            Uplift = 12
        }

        /// <summary>
        /// Compared with JobListDTO.JobServiceLevelId in CurrentServiceLevel; any id other than
        /// DateTimeSpecific or DateSpecific falls into the RequiredBy rules.
        /// </summary>
        public enum ServiceLevel
        {
            RequiredBy = 1,
            DateSpecific = 2,
            DateTimeSpecific = 3
        }

        public enum SuggestedInputType
        {
            SimpleInput,
            MultiChoice
        }

        #endregion

        #region Job Statuses

        /// <summary>
        /// Every status after a job's working phase. GetCompletedJobs asks the DAL only for
        /// Completed and Aborted, not for this whole list.
        /// </summary>
        public static readonly List<JobStatus> CompletedStatuses = new List<JobStatus>{
            JobStatus.Completed,
            JobStatus.Aborted,
            JobStatus.Uploaded
        };

        #endregion
        
        #region Methods

        public static bool Delete(int jobId)
        {
            // Wraps the id so single and bulk deletes share the same task-then-job ordering.
            return Delete(new List<int> {jobId});
        }

        public static ServiceLevelResult CurrentServiceLevel(JobListDTO job)
        {
        	ServiceLevelResult result;

            //hours remaining
            if(job.JobServiceLevelId == (int)ServiceLevel.DateTimeSpecific)
            {
                // Floor rather than truncation, so a time already passed gives a negative value.
                // Example: 30 minutes overdue is -0.5 hours, which floors to -1 and gives Red. A
                // deadline 90 minutes away floors to 1 and gives Amber. Two or more whole hours
                // left gives Green.
                int hourDiff = (int)Math.Floor((job.RequiredDate - DateTime.Now).TotalHours);

				if(hourDiff < 0)
				{
					result = ServiceLevelResult.Red;
				}
				else if(hourDiff >= 2)
				{
					result = ServiceLevelResult.Green;
				}
				else
				{
					result = ServiceLevelResult.Amber;
				}
            }
            //days remaining
            else if (job.JobServiceLevelId == (int)ServiceLevel.DateSpecific)
            {
                // TimeSpan.Days truncates toward zero. With 20 hours left, or 20 hours overdue,
                // this is 0 and gives Amber. A full day either side is needed for Green or Red.
                int dayDiff = (job.RequiredDate - DateTime.Now).Days;

            	if(dayDiff < 0)
				{
					result = ServiceLevelResult.Red;
				}
				else if(dayDiff > 0)
				{
					result = ServiceLevelResult.Green;
				}
				else
				{
					result = ServiceLevelResult.Amber;
				}
            }
            else
            {
                // Stricter thresholds for the remaining levels. Under one whole day left (Days 0
                // or less) is Red. Exactly 1 to 3 whole days is Amber, for example 3 days 5 hours
                // gives Days 3. Four or more whole days is Green.
                int dayDiff = (job.RequiredDate - DateTime.Now).Days;

            	if(dayDiff <= 0)
				{
					result = ServiceLevelResult.Red;
				}
				else if(dayDiff > 3)
				{
					result = ServiceLevelResult.Green;
				}
				else
				{
					result = ServiceLevelResult.Amber;
				}
            }

            return result;
        }

        public static bool Delete(List<int> jobIds)
        {
            // Null or empty input counts as success with no database call.
            if (jobIds == null || !jobIds.Any())
            {
                return true;
            }

            // Tasks are removed first. If that fails, the jobs are left untouched and false is
            // returned.
            if(!TaskBL.DeleteByJob(jobIds))
            {
                return false;
            }

            return JobDAL.Delete(jobIds);
        }

        /// <summary>
        /// Insert or Update Job data.
        /// </summary>
        /// <param name="job">Job DTO Object.</param>
        /// <returns>True if successful.</returns>
        public static bool InsertOrUpdate(JobDTO job)
        {
            // Single-item wrapper over the list overload, which passes straight through to the
            // DAL.
            return InsertOrUpdate(new List<JobDTO> { job });
        }

        public static bool InsertOrUpdate(List<JobDTO> jobs)
        {
            return JobDAL.InsertOrUpdate(jobs);
        }

        public static bool CanUserUpdate(JobDTO job, Action action)
        {
            JobStatus status;
            // Any action without a case here is refused rather than treated as allowed.
            switch (action)
            {
                case Action.Start:
                    status = JobStatus.Downloaded;
                    break;
                case Action.Update:
                    status = JobStatus.InProgress;
                    break;
                default:
                    return false;
            }
            return job.StatusId == (int) status;
        }

        #region Dashboard Methods

        /// <summary>
        /// Gets a dictionary containing the jobstatus id, and a count of jobs at that status for all jobs currently assigned to a user.
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <returns>Dictionary containing a JobStatus Id, and a count for that job status.</returns>
        public static Dictionary<int, int> GetJobSummary(int userId)
        {
            // Returns the per-status counts built by the DAL. The overload without a user id asks
            // the DAL for the summary without a user restriction.
            return JobDAL.LocalJobSummary(userId);
        }

        public static Dictionary<int, int> GetJobSummary()
        {
            return JobDAL.LocalJobSummary();
        }

        #endregion

        #region FindByX() Methods

        /// <summary>
        /// Gets a list of jobs assigned to a user.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <returns>List of Job DTO objects.</returns>
        public static List<JobDTO> FindByUserId(int userId)
        {
            // Defaults to ascending scheduled-date order.
            return FindByUserId(userId, JobSortCondition.Scheduled, true);
        }

        /// <summary>
        /// Gets the exclusive jobs assigned to a user.
        /// </summary>
        /// <param name="userId">userId</param>
        /// <returns>List of JobDTOs</returns>
        public static List<JobDTO> FindByExclusiveUserId(int userId)
        {
            return JobDAL.FindByExclusiveUserId(userId);
        }

        public static List<OutletDTO> FindOutletsByUserId(int userId)
        {
            return OutletDAL.FindByUserId(userId);
        }

        public static List<JobType> FindJobTypesByUserId(int userId)
        {
            // The DAL returns raw type ids; each is cast to the enum without range checking, so
            // unknown ids stay as plain numbers.
            return JobDAL.FindJobTypesByUserId(userId).Select(jt => (JobType) jt).ToList();
        }

        public static List<JobStatus> FindJobStatusByUserId(int userId)
        {
            // Same cast-only conversion as the job-type lookup, here for status ids.
            return JobDAL.FindJobStatusByUserId(userId).Select(js => (JobStatus) js).ToList();
        }

        public static List<DateTime> FindScheduledDatesByUserId(int userId)
        {
            return JobDAL.FindScheduledDatesByUserId(userId);
        }

        public static List<DateTime> FindRequireDatesByUserId(int userId)
        {
            return JobDAL.FindRequiredDatesByUserId(userId);
        }

        /// <summary>
        /// Gets a list of jobs assigned to a user.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <returns>List of Job DTO objects.</returns>
        public static List<JobDTO> FindByUserId(int userId, JobSortCondition order, bool sortAscending)
        {
            // Each sort option is translated into a column expression handed to the DAL query.
            // Adding a new JobSortCondition needs a case here, otherwise it throws.
            switch (order)
            {
                case JobSortCondition.Scheduled:
                    return JobDAL.FindByUserId(userId, "j.ScheduledDate", sortAscending ? BaseDAL.QueryOrder.Ascending : BaseDAL.QueryOrder.Descending);
                case JobSortCondition.Required:
                    return JobDAL.FindByUserId(userId, "j.RequiredDate", sortAscending ? BaseDAL.QueryOrder.Ascending : BaseDAL.QueryOrder.Descending);
                case JobSortCondition.JobType:
                    return JobDAL.FindByUserId(userId, "j.TypeId", sortAscending ? BaseDAL.QueryOrder.Ascending : BaseDAL.QueryOrder.Descending);
                case JobSortCondition.Client:
                    return JobDAL.FindByUserId(userId, "c.Name", sortAscending ? BaseDAL.QueryOrder.Ascending : BaseDAL.QueryOrder.Descending);
                case JobSortCondition.PostCode:
                    return JobDAL.FindByUserId(userId, "o.PostCode", sortAscending ? BaseDAL.QueryOrder.Ascending : BaseDAL.QueryOrder.Descending);
                default:
                    throw new ApplicationException("Unknown order type");
            }
        }

        /// <summary>
        /// Gets a single Job DTO object by its unique 'Id'.
        /// </summary>
        /// <param name="id">Id of the job.</param>
        /// <returns>JobDTO object based on the database record with the given 'Id'.</returns>
        public static JobDTO FindById(int id)
        {
            return JobDAL.Find(id);
        }

        /// <summary>
        /// Gets a list of jobs that have been completed by a user.
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <returns>List of JobDTO Objects.</returns>
        public static List<JobDTO> GetCompletedJobs(int userId)
        {
            // Asks only for Completed and Aborted jobs, so Uploaded jobs are not included in the
            // result.
            return JobDAL.FindByUserAndStatus(userId, (int)JobStatus.Completed, (int)JobStatus.Aborted);
        }

        #endregion

        #region Start Job

        public static bool CanStartJob(JobDTO job)
        {
            // Same rule as CanUserUpdate with Action.Start.
            return job.StatusId == (int)JobStatus.Downloaded;
        }

        public static bool Start(int id)
        {
            // Start reloads the job by id rather than trusting caller state, so the status check
            // reflects what is stored.
            var job = FindById(id);

            //already started
            if(job.StatusId == (int)JobStatus.InProgress)
            {
                return true;
            }

            // Every status other than Downloaded is refused and logged; unlike Complete and Abort,
            // Start reports the failure through its return value rather than an exception.
            if(job.StatusId != (int)JobStatus.Downloaded)
            {
                Logging.SaveException(new Exception("Job not in expected status."));
                return false;
            }
            job.StatusId = (int)JobStatus.InProgress;
            if(!JobDAL.InsertOrUpdate(job))
            {
                Logging.SaveException(new Exception("Job not in expected status."));
                return false;
            }
            // The location lookup is not awaited: Start returns true as soon as the status is
            // saved, and the location is stored later with the JobStart type.
            Platform.GetLocation().ContinueWith(t => UserBL.SaveUserLocation(job.AssignedToUserId, t.Result, GeoLocationResult.LocationTypes.JobStart));

            return true;
        }

        #endregion
        
        #region Complete Job
        
        /// <summary>
        /// Unlike Start, this throws on a wrong status or a failed save, and it returns the updated
        /// DTO instead of a flag.
        /// </summary>
        internal static JobDTO Complete(int id)
        {
            var job = FindById(id);
            // Completing an already completed job returns it unchanged, keeping its original
            // CompletedDate.
            if(job.StatusId == (int)JobStatus.Completed)
            {
                return job;
            }
            if(job.StatusId != (int)JobStatus.InProgress)
            {
                throw new ApplicationException("Job not in expected status.");
            }
            job.StatusId = (int)JobStatus.Completed;
            // Local time, not UTC; ResetJob clears this again.
            job.CompletedDate = DateTime.Now;
            if(!JobDAL.InsertOrUpdate(job))
            {
                throw new ApplicationException("Error while updating job.");
            }
            // Fire-and-forget location capture, as in Start, tagged JobComplete.
            Platform.GetLocation().ContinueWith(t => UserBL.SaveUserLocation(job.AssignedToUserId, t.Result, GeoLocationResult.LocationTypes.JobComplete));

            return job;
        }

        #endregion
        
        #region Abort Job

        public static bool CanAbortJob(JobDTO job)
        {
            // Abort, like Complete, is only permitted from InProgress.
            return job.StatusId == (int)JobStatus.InProgress;
        }

        public static bool Abort(int id)
        {
            var job = FindById(id);

            //already aborted
            if(job.StatusId == (int)JobStatus.Aborted)
            {
                return true;
            }
            if(job.StatusId != (int)JobStatus.InProgress)
            {
                throw new ApplicationException("Job not in expected status.");
            }
            job.StatusId = (int) JobStatus.Aborted;
            // Aborted jobs are stamped the same way as completed ones, so CompletedDate alone does
            // not tell the two apart.
            job.CompletedDate = DateTime.Now;

            if(!JobDAL.InsertOrUpdate(job))
            {
                throw new ApplicationException("Error while updating job.");
            }
            Platform.GetLocation().ContinueWith(t => UserBL.SaveUserLocation(job.AssignedToUserId, t.Result, GeoLocationResult.LocationTypes.JobComplete));

            return true;
        }

        #endregion
        
        public static int TaskTypeCount(int jobId, int taskTypeId)
        {
            // Delegates the count of tasks of one type on a job to the task data layer.
            return TaskDAL.TaskTypeCount(jobId, taskTypeId);
        }

        #region Display Methods

        public static List<JobListDTO> FindJobListByUserId(int userId, JobSortCondition sortCondition, JobFilterCondition filterCondition, List<string> whereClause)
        {
            List<JobListDTO> results;

            results = ViewDAL.FindJobListByUserId(userId);
            // Sorting happens in memory after loading every list row for the user. JobId is always
            // the last tie-breaker so equal keys keep a stable order between calls. A value
            // without a case keeps the DAL's order.
            switch (sortCondition)
            {
                case JobSortCondition.Scheduled:
                    results = results.OrderBy(j => j.ScheduledDate).ThenBy(j => j.JobId).ToList();
                    break;
                case JobSortCondition.Required:
                    results = results.OrderBy(j => j.RequiredDate).ThenBy(j => j.JobId).ToList();
                    break;
                case JobSortCondition.JobType:
                    results = results.OrderBy(j => j.JobTypeId).ThenBy(j => j.ScheduledDate).ThenBy(j => j.JobId).ToList();
                    break;
                case JobSortCondition.PostCode:
                    results = results.OrderBy(j => j.OutletPostcode).ThenBy(j => j.ScheduledDate).ThenBy(j => j.JobId).ToList();
                    break;
                case JobSortCondition.Client:
                    results = results.OrderBy(j => j.ClientName).ThenBy(j => j.ScheduledDate).ThenBy(j => j.JobId).ToList();
                    break;
            }

            if(filterCondition != JobFilterCondition.NoFilter)
            {
                // Values are trimmed once here. Matching below is exact and case-sensitive
                // List.Contains against the strings the Display*Filters methods generate, for
                // example "Survey" for JobType or the short date string for dates.
                whereClause = whereClause.Select(c => c.Trim()).ToList();

                switch (filterCondition)
                {
                    case JobFilterCondition.Client:
                        results = results.Where(j => whereClause.Contains(j.ClientName)).ToList();
                        break;
                    case JobFilterCondition.JobStatus:
                        // Compares enum names, so the filter list must hold names such as
                        // "InProgress", not numeric ids.
                        results = results.Where(j => whereClause.Contains(((JobStatus) j.JobStatusId).ToString())).ToList();
                        break;
                    case JobFilterCondition.JobType:
                        results = results.Where(j => whereClause.Contains(((JobType)j.JobTypeId).ToString())).ToList();
                        break;
                    case JobFilterCondition.PostCode:
                        // Only the leading district part of the postcode is compared. For example
                        // "AB1 2CD" matches "AB1 ", which trims to "AB1". A postcode that does not
                        // match gives an empty string.
                        results = results.Where(j => whereClause.Contains(PostcodeDistrictRegex.Match(j.OutletPostcode.ToString()).Value.Trim())).ToList();
                        break;
                    case JobFilterCondition.Required:
                        // ToShortDateString is culture-dependent. This works because
                        // DisplayRequiredDateFilters formats the same dates the same way on the
                        // same device. The time of day is ignored.
                        results = results.Where(j => whereClause.Contains(j.RequiredDate.ToShortDateString())).ToList();
                        break;
                    case JobFilterCondition.Scheduled:
                        results = results.Where(j => whereClause.Contains(j.ScheduledDate.ToShortDateString())).ToList();
                        break;
                }
            }

            return results;
        }

        /// <summary>
        /// Every filter condition offers its values to choose from (the Display*Filters lists); only no filter takes plain input.
        /// </summary>
        public static SuggestedInputType GetSuggestedInputType(JobFilterCondition filterCondition)
        {
            return filterCondition == JobFilterCondition.NoFilter ? SuggestedInputType.SimpleInput : SuggestedInputType.MultiChoice;
        }

        public static List<string> DisplayJobTypeFilters(int userId)
        {
            // Distinct job types for the user, ordered from the highest enum value down, unlike
            // the other filter lists, which ascend.
            return FindJobTypesByUserId(userId).Distinct().OrderByDescending(j => j).Select(d => d.ToString()).ToList();
        }

        public static List<string> DisplayJobStatusFilters(int userId)
        {
            // Ascending by enum value, so Downloaded comes before InProgress, then Completed,
            // Aborted and Uploaded.
            return FindJobStatusByUserId(userId).Distinct().OrderBy(j => j).Select(d => d.ToString()).ToList();
        }

        public static List<string> DisplayPostAreaFilters(int userId)
        {
            // Filter values are the untrimmed district prefixes; the list filter trims both sides
            // before matching, so a trailing space here is harmless.
            return FindOutletsByUserId(userId).Select(pc => PostcodeDistrictRegex.Match(pc.PostCode).Value).Distinct().OrderBy(p => p).Select(d => d).ToList();
        }

        public static List<string> DisplayScheduledDateFilters(int userId)
        {
            // Dates are reduced to their date part before Distinct, so several jobs on one day
            // give one entry.
            return FindScheduledDatesByUserId(userId).Select(d => d.Date).Distinct().OrderBy(d => d).Select(d => d.ToShortDateString()).ToList();
        }

        public static List<string> DisplayRequiredDateFilters(int userId)
        {
            // Same date-only de-duplication and formatting as the scheduled list, which the
            // Required filter relies on.
            return FindRequireDatesByUserId(userId).Select(d => d.Date).Distinct().OrderBy(d => d).Select(d => d.ToShortDateString()).ToList();
        }

        public static List<string> DisplayClientFilters(int userId)
        {
            // Ordered by name with no de-duplication here, so client names appear exactly as
            // ClientBL returns them.
            return ClientBL.FindByUserId(userId).OrderBy(c => c.Name).Select(d => d.Name).ToList();
        }

        #endregion

        #region Released Job Methods

        /// <summary>
        /// Gets a count of the number of jobs a user has which are currently in a released state.
        /// Returns 0 if web service is not available.
        /// </summary>
        public static int GetReleasedJobCount(int userId)
        {
            try
            {
                // Credentials come from the locally stored user. An unknown user id gives 0
                // without calling the service.
                var user = UserBL.FindById(userId);
                return user == null ? 0 : DAL.Service.ReleasedJobCount(user.Username, user.Password);
            }
            catch (System.Net.WebException)
            {
                // Network failures are expected when offline and are swallowed without logging;
                // every other error is logged, and both return 0.
                return 0;
            }
            catch (Exception e)
            {
                Logging.SaveException(e);
                return 0;
            }
        }

        #endregion

        #region Job Photos

        public static bool CanViewJobPhotos(JobDTO job)
        {
            // Every defined status except Downloaded allows photos, meaning any job that has been
            // started.
            var progressableStatuses = new[] { JobStatus.InProgress, JobStatus.Completed, JobStatus.Aborted, JobStatus.Uploaded };

            return progressableStatuses.Contains((JobStatus) job.StatusId);
        }

        #endregion

        #region Reset Job

        public static bool CanResetJob(JobDTO job)
        {
            // Uploaded jobs are excluded, matching ResetJob, which refuses them.
            var resettableStatuses = new[] { (int) JobStatus.InProgress, (int) JobStatus.Completed, (int) JobStatus.Aborted };
            return resettableStatuses.Contains(job.StatusId);
        }

        public static bool ResetJob(int jobId)
        {
            var job = FindById(jobId);
            // Already in the reset state, so it succeeds without writes.
            if (job.StatusId == (int)JobStatus.Downloaded)
            {
                return true;
            }

            // Jobs already sent are never rolled back.
            if (job.StatusId == (int)JobStatus.Uploaded)
            {
                return false;
            }

            // Any status other than Downloaded or Uploaded is reset, including ids outside the
            // enum. Abort code, completion time and comments are cleared so the job looks freshly
            // downloaded.
            job.AbortCodeId = null;
            job.CompletedDate = null;
            job.EngineerComments = string.Empty;
            job.StatusId = (int) JobStatus.Downloaded;

            // The job row is saved before its tasks are reset. If TaskBL.ResetByJob then fails,
            // the job is already back at Downloaded while its tasks are not.
            if (!JobDAL.InsertOrUpdate(job))
            {
                return false;
            }

            return TaskBL.ResetByJob(job.Id);
        }

        #endregion

        #region Job Complete

        public static bool CanCompleteJob(int jobId)
        {
            var job = FindById(jobId);
            // The project's MinimumCommentLength decides how much engineer comment text a job must
            // carry before it can be completed.
            var project = ProjectBL.FindById(job.ProjectId);
            //comments not required
            //if jobcomments are long enough
            if (0 >= project.MinimumCommentLength
                || job.EngineerComments.Length >= project.MinimumCommentLength)
            {
                return true;
            }

            //otherwise, check the task comments
            var tasks = TaskBL.FindByJobId(jobId);
            // Task comments are joined with no separator. String.Format writes a null as empty, so
            // tasks without comments add nothing.
            var taskComments = tasks.Select(t => t.EngineerComments).Aggregate(string.Empty, (c, n) => string.Format("{0}{1}", c, n));

            // Counts job and task comment text together. Example: minimum 20, job comment of 8
            // characters, task comments of 3 and 9 characters, gives 20, which passes.
            return string.Format("{0}{1}", job.EngineerComments, taskComments).Length >= project.MinimumCommentLength;
        }

        #endregion

        #endregion
        #region Regex

        /// <summary>
        /// Matches one or two letters, then one or two digits, then an optional single whitespace
        /// character at the start of the string. The match is used for both filter values and
        /// filter checks.
        /// </summary>
        private static readonly Regex PostcodeDistrictRegex = new Regex(@"^[a-zA-Z]{1,2}\d{1,2}\s?", RegexOptions.Compiled);
        
        #endregion

        public static int GetJobCountByUserId(int userId)
        {
            // Passes straight through to the DAL count for the user.
            return JobDAL.GetCountByUserId(userId);
        }
    }
}

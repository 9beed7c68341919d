/*
 * Covers the job business layer: service level colours worked out from the time left before the
 * required date, sorting and filtering of the job list, and starting, deleting and resetting jobs.
 * Tests build jobs through CoreTestBase and AddListedJob, call JobBL through its static import,
 * and read the saved rows back with FindById.
 */
using System;
using System.Linq;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.BL.Enums;
using Xunit;
using static RalviNia.Pda.Sidekick.Core.BL.JobBL;

namespace RalviNia.Pda.Sidekick.Tests.Core
{
    public class JobTests : CoreTestBase
    {
        /// <summary>
        /// The hours sit on either side of each level's thresholds. A date-time specific job is red
        /// once it is past due and amber with an hour left. A required-by job is still red with 1
        /// hour left, amber at 49 and green at 97.
        /// </summary>
        [Theory]
        [InlineData(ServiceLevel.DateTimeSpecific, -1, ServiceLevelResult.Red)]
        [InlineData(ServiceLevel.DateTimeSpecific, 1, ServiceLevelResult.Amber)]
        [InlineData(ServiceLevel.DateTimeSpecific, 25, ServiceLevelResult.Green)]
        [InlineData(ServiceLevel.DateSpecific, -25, ServiceLevelResult.Red)]
        [InlineData(ServiceLevel.DateSpecific, 1, ServiceLevelResult.Amber)]
        [InlineData(ServiceLevel.DateSpecific, 25, ServiceLevelResult.Green)]
        [InlineData(ServiceLevel.RequiredBy, 1, ServiceLevelResult.Red)]
        [InlineData(ServiceLevel.RequiredBy, 49, ServiceLevelResult.Amber)]
        [InlineData(ServiceLevel.RequiredBy, 97, ServiceLevelResult.Green)]
        public void ServiceLevel_GoesFromGreenToRedAsTheRequiredDateNears(ServiceLevel level, int hoursLeft, ServiceLevelResult expected)
        {
            var job = new JobListDTO { JobServiceLevelId = (int)level, RequiredDate = DateTime.Now.AddHours(hoursLeft) };

            Assert.Equal(expected, CurrentServiceLevel(job));
        }

        /// <summary>
        /// Job 1 is Acme's outlet AB1 2CD, an installation in progress, required in 3 days and
        /// scheduled in 1. Job 2 is Acme's ZE9 9ZZ, maintenance, required in 1 and scheduled in 2.
        /// Job 3 is client Zed's B2 3EF, maintenance, required in 2 and scheduled today. Postcode
        /// order is therefore AB1, B2, ZE9, and client order is Acme, Acme, Zed.
        /// </summary>
        public static TheoryData<JobSortCondition, JobFilterCondition, string[], int[]> JobListCases => new TheoryData<JobSortCondition, JobFilterCondition, string[], int[]>
        {
            { JobSortCondition.Scheduled, JobFilterCondition.NoFilter, null, new[] { 3, 1, 2 } },
            { JobSortCondition.Required, JobFilterCondition.NoFilter, null, new[] { 2, 3, 1 } },
            { JobSortCondition.JobType, JobFilterCondition.NoFilter, null, new[] { 3, 2, 1 } },
            { JobSortCondition.PostCode, JobFilterCondition.NoFilter, null, new[] { 1, 3, 2 } },
            { JobSortCondition.Client, JobFilterCondition.NoFilter, null, new[] { 1, 2, 3 } },
            { JobSortCondition.Scheduled, JobFilterCondition.Client, new[] { "Acme" }, new[] { 1, 2 } },
            { JobSortCondition.Scheduled, JobFilterCondition.JobStatus, new[] { "InProgress" }, new[] { 1 } },
            { JobSortCondition.Scheduled, JobFilterCondition.JobType, new[] { " Maintenance " }, new[] { 3, 2 } },
            { JobSortCondition.Scheduled, JobFilterCondition.PostCode, new[] { "AB1", "ZE9" }, new[] { 1, 2 } },
            { JobSortCondition.Scheduled, JobFilterCondition.Required, new[] { DateTime.Today.AddDays(2).ToShortDateString() }, new[] { 3 } },
            { JobSortCondition.Scheduled, JobFilterCondition.Scheduled, new[] { DateTime.Today.AddDays(2).ToShortDateString() }, new[] { 2 } },
        };

        [Theory]
        [MemberData(nameof(JobListCases))]
        public void JobList_IsSortedAndFiltered(JobSortCondition sort, JobFilterCondition filter, string[] values, int[] expected)
        {
            Add(new ClientDTO { Id = 2, Name = "Zed" },
                new OutletDTO { Id = 101, ClientId = ClientId, PostCode = "ZE9 9ZZ" },
                new OutletDTO { Id = 102, ClientId = 2, PostCode = "B2 3EF" });
            AddListedJob(1, OutletId, JobType.Installation, JobStatus.InProgress, 3, 1);
            AddListedJob(2, 101, JobType.Maintenance, JobStatus.Downloaded, 1, 2);
            AddListedJob(3, 102, JobType.Maintenance, JobStatus.Downloaded, 2, 0);
            // Job 4 belongs to engineer 8 and must never appear in the list.
            AddJob(4, JobStatus.Downloaded, userId: 8);

            // The unfiltered cases pass null values, which is why the null-conditional ToList is
            // used.
            var jobs = FindJobListByUserId(UserId, sort, filter, values?.ToList());

            Assert.Equal(expected, jobs.Select(j => j.JobId));
        }

        /// <summary>
        /// Only a downloaded job can start. Starting a job already in progress still returns true
        /// and leaves it in progress, while a completed job stays completed and returns false.
        /// </summary>
        [Theory]
        [InlineData(JobStatus.Downloaded, true, JobStatus.InProgress)]
        [InlineData(JobStatus.InProgress, true, JobStatus.InProgress)]
        [InlineData(JobStatus.Completed, false, JobStatus.Completed)]
        public void Start_MovesADownloadedJobInProgress(JobStatus status, bool started, JobStatus after)
        {
            var job = AddJob(1, status);

            Assert.Equal(status == JobStatus.Downloaded, CanStartJob(job));
            Assert.Equal(started, Start(1));
            var saved = FindById(1);
            Assert.Equal((int)after, saved.StatusId);
            // A job is expected to be abortable only when it ends up in progress.
            Assert.Equal(after == JobStatus.InProgress, CanAbortJob(saved));
        }

        [Fact]
        public void Delete_RemovesTheJobWithItsTasks()
        {
            AddJob(1, JobStatus.Downloaded);
            AddTask(2, 1, TaskBL.TaskType.Maintenance, 1);

            // Deleting the job must also remove its task 2.
            Assert.True(Delete(1));

            Assert.Null(FindById(1));
            Assert.Empty(TaskBL.FindByJobId(1));
        }

        [Fact]
        public void ResetJob_PutsTheJobBackAsDownloaded_AndUndoesItsTasks()
        {
            // Job 1 is aborted with a code, completion date and comments. Its task 2 is started,
            // actioned and photographed, with an image file and two stock rows, one of them
            // created locally. Task −1 has a negative id, like the tasks FinishTask adds.
            var job = AddJob(1, JobStatus.Aborted);
            job.AbortCodeId = 2;
            job.CompletedDate = DateTime.Now;
            job.EngineerComments = "No access";
            JobBL.InsertOrUpdate(job);
            var task = AddTask(2, 1, TaskBL.TaskType.Maintenance, 1, started: true);
            task.Actioned = true;
            task.PhotoTaken = true;
            TaskBL.InsertOrUpdate(task);
            AddTask(-1, 1, TaskBL.TaskType.PatTest, 2, started: true);
            AddTaskFile(2, TaskBL.TaskFileType.Image);
            Add(new TaskStockDTO { TaskId = 2, StockId = 5, QuantityRequested = 2, QuantityInstalled = 2 },
                new TaskStockDTO { TaskId = 2, StockId = 6, QuantityInstalled = 1, CreatedLocally = true });
            // Job 3 is uploaded, so ResetJob refuses it and its status stays as it was.
            AddJob(3, JobStatus.Uploaded);

            Assert.True(ResetJob(1));
            Assert.False(ResetJob(3));

            var reset = FindById(1);
            // Status returns to Downloaded, the abort code and completed date return to null, and
            // the comments become an empty string.
            Assert.Equal(((int)JobStatus.Downloaded, (int?)null, (DateTime?)null, ""), (reset.StatusId, reset.AbortCodeId, reset.CompletedDate, reset.EngineerComments));
            var resetTask = Assert.Single(TaskBL.FindByJobId(1));
            // Only task 2 remains, because the negative-id task is removed. Task 2's actioned
            // flag, start time and photo flag are cleared.
            Assert.Equal((2, (bool?)null, (DateTime?)null, false), (resetTask.Id, resetTask.Actioned, resetTask.Started, resetTask.PhotoTaken));
            Assert.Empty(TaskBL.FindTaskFilesbyTaskId(2));
            var stock = Assert.Single(TaskBL.FindTaskStockByTaskId(2));
            // The locally created stock row is removed. The downloaded row keeps its request but
            // loses its installed quantity.
            Assert.Equal((5, (int?)null), (stock.StockId, stock.QuantityInstalled));
            Assert.Equal((int)JobStatus.Uploaded, FindById(3).StatusId);
        }

        /// <summary>
        /// Sets the type, plus required and scheduled dates counted in days from today, on a job
        /// made by AddJob, then saves it again through JobBL.
        /// </summary>
        private static void AddListedJob(int id, int outletId, JobType type, JobStatus status, int requiredInDays, int scheduledInDays)
        {
            var job = AddJob(id, status, outletId);
            job.TypeId = (int)type;
            job.RequiredDate = DateTime.Today.AddDays(requiredInDays);
            job.ScheduledDate = DateTime.Today.AddDays(scheduledInDays);
            JobBL.InsertOrUpdate(job);
        }
    }
}

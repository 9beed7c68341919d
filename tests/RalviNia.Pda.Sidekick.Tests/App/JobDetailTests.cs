using System.IO;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Tests.Service;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    public class JobDetailTests : JobTestBase
    {
        public JobDetailTests(ScalarServiceFixture service) : base(service) { }

        [Fact]
        public void JobDetail_ShowsTheJobsPages_AndTheTaskListOpensTheFirstTask()
        {
            var screen = OpenJob(1004);
            Assert.Contains("\"Overview\" \"Task List\" \"Instructions\" \"Outlet Details\" \"Further Information\" \"Files\"", screen);
            Assert.Contains("ClientName TextView \"Contoso Retail\"", screen);
            Assert.Contains("Visit Contoso Market Ripon and complete every task.", Do("item pager 2"));
            Assert.Contains("Reference TextView \"OUT-402\"", Do("item pager 3"));
            Assert.Contains("fragment_job_further_info_UNITMAN TextView \"Frigo\"", Do("item pager 4"));

            // Opening the first task from the task list is what the last two asserts rest on:
            // after it, the job is expected to be InProgress and task 5013 to have a start time.
            Assert.Contains("activity TaskAbortJob", OpenTask(0));
            Assert.Equal((int)JobBL.JobStatus.InProgress, JobBL.FindById(1004).StatusId);
            Assert.NotNull(TaskBL.FindById(5013).Started);
        }

        [Fact]
        public void JobDetail_OfAJobWhoseClientIsGone_ShowsAnError()
        {
            LoginAndDownload();
            // The client is removed only from the device's local store, after the download, by
            // following the job to its project and the project to its client id; the job and
            // project still point at it, so the detail screen is expected to fail with a generic
            // error rather than crash.
            ClientBL.DeleteClientById(ProjectBL.FindById(JobBL.FindById(1001).ProjectId).ClientId);

            Assert.Contains("message \"An error occurred\"", Do("item listJobs 0", "click btnDetails"));
        }

        [Fact]
        public void Job_AfterItsLastTask_IsCompleteAndUploadsWithItsFiles()
        {
            OpenJob(1003);
            OpenTask(0);
            Quantity(1, 1);
            // Each menu_finish_task moves on through the job's tasks, with the quantities, repair
            // type and dialog answers each task asks for entered first; the photo is taken on the
            // third task before it is finished.
            Do("select spnRepairType 1", "menu menu_finish_task", "button negative");
            Quantity(1, 1);
            Do("button neutral", "menu menu_finish_task");
            Quantity(1, 1);
            TakePhoto("Old unit");
            Do("menu menu_finish_task");
            Quantity(1, 1);
            Assert.Contains("activity JobDetailScreen", Do("menu menu_finish_task"));
            Assert.Equal((int)JobBL.JobStatus.Completed, JobBL.FindById(1003).StatusId);

            // Leaving the detail screen once the job is complete offers the upload, and the
            // positive button runs it.
            Assert.Contains("Upload completed jobs now?", Do("back"));
            Assert.Contains("toast \"Upload successful\"", Do("button positive"));
            Assert.Contains("\"Id\":1003,\"JobStatusId\":5", File.ReadAllText(Path.Combine(Service.OutFolder, "jobs.jsonl")));
            Assert.True(File.Exists(Path.Combine(Service.OutFolder, "taskfiles", "1003_5011_1_1.jpg")));
            Assert.Equal((int)JobBL.JobStatus.Uploaded, JobBL.FindById(1003).StatusId);
        }
    }
}

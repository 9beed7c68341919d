/*
 * Checks that a completed job not yet uploaded is offered for upload and then sent. Job 1004 is
 * marked Completed directly in the store after download, so opening Job Management raises the
 * prompt. The test cancels the prompt, uploads from the menu, and checks both the stored status
 * and the job's presence in the service's jobs.jsonl.
 */
using System;
using System.IO;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Tests.Service;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    /// <summary>
    /// Uploading changes what the server releases, so these tests have a server of their own.
    /// </summary>
    public class UploadTests : AppTestBase
    {
        public UploadTests(ScalarServiceFixture service) : base(service) { }

        [Fact]
        public void CompletedJobs_AreOfferedForUploadAndUploaded()
        {
            LoginAndDownload();
            var job = JobBL.FindById(1004);
            job.StatusId = (int)JobBL.JobStatus.Completed;
            job.CompletedDate = DateTime.Now;
            JobBL.InsertOrUpdate(job);

            // Drawer item 1 is Job Management, which shows the prompt because a completed job is
            // waiting.
            var screen = Do("item main_menu_nav_drawer_list_view 1");
            Assert.Contains("dialog AlertDialog \"Completed jobs not uploaded\"", screen);
            Assert.Contains("buttons: positive \"Upload\", negative \"Cancel\"", screen);

            // Cancelling the prompt still leaves the menu upload, which moves the job to Uploaded.
            screen = Do("button negative", "menu action_upload");
            Assert.Contains("toast \"Upload successful\"", screen);
            Assert.Equal((int)JobBL.JobStatus.Uploaded, JobBL.FindById(1004).StatusId);
            Assert.Contains("\"Id\":1004", File.ReadAllText(Path.Combine(Service.OutFolder, "jobs.jsonl")));
        }
    }
}

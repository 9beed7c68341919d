/*
 * xUnit tests that share one ScalarServiceFixture per class. They seed local data through
 * CoreTestBase helpers and call the static sync methods of DataSyncronisationBL against the stub
 * server. They then check local state and the files the server wrote to its output folder.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel.Description;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.Service;
using RalviNia.Pda.Sidekick.Tests.Core;
using Xunit;
using static RalviNia.Pda.Sidekick.Core.BL.DataSyncronisationBL;

namespace RalviNia.Pda.Sidekick.Tests.Service
{
    /// <summary>
    /// The app's round trip with the replacement Scalar server, whose sample data holds engineer 1 (engineer / password1).
    /// </summary>
    public class ScalarServiceTests : CoreTestBase, IClassFixture<ScalarServiceFixture>
    {
        private const int EngineerId = 1;
        private readonly ScalarServiceFixture _server;

        public ScalarServiceTests(ScalarServiceFixture server)
        {
            _server = server;
            // Set in every test instance, because xUnit builds one per test, while the URL stays
            // the same for the class.
            Environment.SetEnvironmentVariable("SCALAR_SERVICE_URL", server.Url);
        }

        [Fact]
        public void UploadJobs_SendsTheCompletedJobAndItsPhotoInChunks()
        {
            UserBL.Authenticate("engineer", "password1");
            var job = AddJob(1002, JobBL.JobStatus.Completed, userId: EngineerId);
            job.CompletedDate = DateTime.Now;
            Add(job);
            AddTask(5006, 1002, TaskBL.TaskType.PatTest, 1, started: true);
            // The byte cast wraps i modulo 256, giving a repeating 0–255 pattern, so a reordered
            // or lost chunk would change the compared bytes.
            var photo = Enumerable.Range(0, 100000).Select(i => (byte)i).ToArray();
            TaskBL.InsertOrUpdate(new TaskFileDTO { TaskId = 5006, TaskFileTypeId = (int)TaskBL.TaskFileType.Image, FileName = "p.jpg", EngineerComments = "front", File = photo });

            Assert.True(UploadJobs(null, EngineerId));

            Assert.Equal((int)JobBL.JobStatus.Uploaded, JobBL.FindById(1002).StatusId);
            // The trailing comma keeps ids that only start with 1002 from matching.
            Assert.Contains(File.ReadLines(Path.Combine(_server.OutFolder, "jobs.jsonl")), line => line.Contains("\"Id\":1002,"));
            // Single also requires that exactly one file was written for job 1002, task 5006.
            Assert.Equal(photo, File.ReadAllBytes(Directory.GetFiles(Path.Combine(_server.OutFolder, "taskfiles"), "1002_5006_*").Single()));
        }

        [Fact]
        public void WebMethods_SendTheAsmxSoapActions()
        {
            // Every operation's request action must be the ASMX default namespace followed by the
            // operation name.
            Assert.All(ContractDescription.GetContract(typeof(IScalar)).Operations, o => Assert.Equal("http://tempuri.org/" + o.Name, o.Messages[0].Action));
        }

        [Fact]
        public void DownloadData_ReportsADownloadWithoutItsClientInformationAsFailed()
        {
            UserBL.Authenticate("engineer", "password1");
            // The project refers to client 3, and the test expects the download to report failure.
            Add(new ProjectDTO { Id = 30, ClientId = 3, Code = "P30" });

            Assert.False(DownloadData(null, EngineerId));
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.BL.Enums;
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
            Environment.SetEnvironmentVariable("SCALAR_SERVICE_URL", server.Url);
        }

        private static void AddEngineer()
        {
            Add(new UserDTO { Id = EngineerId, Username = "engineer", Password = Security.Hash("password1") });
        }

        [Theory]
        [InlineData("password1", UserAuthenticationResults.Success)]
        [InlineData("wrong", UserAuthenticationResults.InvalidDetails)]
        public void Authenticate_FirstLoginOnline_StoresTheUserTheServerAccepts(string password, UserAuthenticationResults expected)
        {
            var result = UserBL.Authenticate("engineer", password);

            Assert.Equal(expected, result.Result);
            Assert.Equal(expected == UserAuthenticationResults.Success, UserBL.FindByUsername("engineer")?.Id == EngineerId);
        }

        [Fact]
        public void DownloadData_FillsTheDatabase_ReportingEachStageInOrder()
        {
            AddEngineer();
            var stages = new List<DownloadProgress>();

            Assert.True(DownloadData((sender, e) => stages.Add((DownloadProgress)e.ActionIndex), EngineerId));

            // every stage but repairing, and saving additional stock: the clients bring all the stock the engineer holds
            Assert.Equal(Enum.GetValues<DownloadProgress>().Except(new[] { DownloadProgress.SavingAdditionalStock, DownloadProgress.Repairing }), stages.Distinct());
            Assert.Equal(DownloadProgress.Complete, stages.Last());
            var jobIds = JobBL.FindByUserId(EngineerId).Select(j => j.Id).ToList();
            Assert.Contains(1001, jobIds);
            Assert.DoesNotContain(1005, jobIds);
            Assert.Equal(new[] { 5001, 5002, 5003, 5004 }, TaskBL.FindByJobId(1001).Select(t => t.Id).OrderBy(id => id));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, QuestionnaireBL.FindQuestionsByTaskId(5003).Select(q => q.Id));
            Assert.Equal("2", QuestionnaireBL.FindPrePopulationByTaskAndQuestion(5003, 1).Answer);
            Assert.Equal(5, StockBL.FindStockHoldingByStockId(EngineerId, 101).UsableQuantity);
            Assert.Equal(101, TaskBL.FindStockByTaskId(5001).Single().Id);
        }

        [Fact]
        public void UploadJobs_SendsTheCompletedJobAndItsPhoto()
        {
            AddEngineer();
            var job = AddJob(1002, JobBL.JobStatus.Completed, userId: EngineerId);
            job.CompletedDate = DateTime.Now;
            Add(job);
            AddTask(5006, 1002, TaskBL.TaskType.PatTest, 1, started: true);
            var photo = Enumerable.Range(0, 100000).Select(i => (byte)i).ToArray();
            TaskBL.InsertOrUpdate(new TaskFileDTO { TaskId = 5006, TaskFileTypeId = (int)TaskBL.TaskFileType.Image, FileName = "p.jpg", EngineerComments = "front", File = photo });

            Assert.True(UploadJobs(null, EngineerId));

            Assert.Equal((int)JobBL.JobStatus.Uploaded, JobBL.FindById(1002).StatusId);
            Assert.Contains(File.ReadLines(Path.Combine(_server.OutFolder, "jobs.jsonl")), line => line.Contains("\"Id\":1002,"));
            Assert.Equal(photo, File.ReadAllBytes(Directory.GetFiles(Path.Combine(_server.OutFolder, "taskfiles"), "1002_5006_*").Single()));
        }

        [Fact]
        public async Task UploadExceptions_SendsTheLogAndClearsIt()
        {
            Logging.SaveException(new InvalidOperationException("Sent to the Scalar service"));

            Assert.True(await Logging.UploadExceptions("engineer", Security.Hash("password1")));

            Assert.Equal(0, Logging.GetLogFileCount());
            Assert.Contains("Sent to the Scalar service", File.ReadAllText(Path.Combine(_server.OutFolder, "exceptions.jsonl")));
        }
    }
}

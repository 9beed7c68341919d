/*
 * Exercises the data layer: the job, task and stock list views, chunked deletes, kit part counts,
 * unused store areas, task file updates and the stock usage procedure. Each test seeds rows
 * through the CoreTestBase helpers, then reads them back through a DAL or BL finder. The checks
 * cover joins, dates surviving the round trip, per-user scoping and filters.
 */
using System;
using System.Linq;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.DAL;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.Core
{
    public class DataLayerTests : CoreTestBase
    {
        [Fact]
        public void JobListView_JoinsOutletProjectAndClient_AndKeepsDates()
        {
            var job = AddJob(1, JobBL.JobStatus.Downloaded);
            // A required date with seconds, and some instructions, are saved back, so the view
            // must return the exact date and report that instructions exist.
            job.RequiredDate = new DateTime(2031, 5, 6, 7, 8, 9);
            job.Instructions = "Ring first";
            JobBL.InsertOrUpdate(job);
            AddTask(2, 1, TaskBL.TaskType.PatTest, 1);
            // Job 3 belongs to engineer 8, so expecting a single row proves that the view filters
            // by user.
            AddJob(3, JobBL.JobStatus.Downloaded, userId: 8);

            var row = Assert.Single(ViewDAL.FindJobListByUserId(UserId));

            Assert.Equal((1, "Shop", "AB1 2CD", "P10", ClientId, "Acme"), (row.JobId, row.OutletName, row.OutletPostcode, row.ProjectCode, row.ClientId, row.ClientName));
            Assert.Equal(job.RequiredDate, row.RequiredDate);
            // The instructions set above and the PAT test task 2 are what make both flags true.
            Assert.True(row.HasInstructions && row.HasPatTest);
        }

        [Fact]
        public void TaskListView_CountsPhotosOfEachTask_AndKeepsDates()
        {
            AddJob(1, JobBL.JobStatus.InProgress);
            var started = AddTask(2, 1, TaskBL.TaskType.TakePhotos, 1, started: true);
            AddTask(3, 1, TaskBL.TaskType.Signature, 2);
            // Task 2 has two image files and task 3 only a signature file. The expected counts of
            // 2 and 0 therefore mean signature files are not counted as photos.
            AddTaskFile(2, TaskBL.TaskFileType.Image);
            AddTaskFile(2, TaskBL.TaskFileType.Image);
            AddTaskFile(3, TaskBL.TaskFileType.Signature);

            var tasks = TaskBL.FindInformationByJobId(1);

            Assert.Equal(new[] { (2, 2), (3, 0) }, tasks.Select(t => (t.TaskId, t.PhotoCount)));
            // Compared with the value AddTask wrote, to check that the view keeps the start time
            // unchanged.
            Assert.Equal(started.Started, tasks[0].Started);
        }

        [Fact]
        public void StockListView_GivesTheEngineersHoldingAndRequiredQuantities()
        {
            AddStock();

            // "art-a" is expected to find PART-A alone, so the search matches part of the code
            // regardless of case. "KIT" finds only KIT-1.
            var part = Assert.Single(StockBL.FindByStockInfoByUser(ClientId, UserId, "art-a"));
            var kit = Assert.Single(StockBL.FindByStockInfoByUser(ClientId, UserId, "KIT"));

            // Part 202 carries engineer 7's holding of 5 usable and 1 uplift, and no task requires
            // it.
            Assert.Equal((202, UserId, 5, 1, 0), (part.StockId, part.EngineerUserId, part.Usable, part.Uplift, part.Required));
            // Kit 201 has no holding, so the engineer id is null and usable is 0, while task 2
            // asks for 2.
            Assert.Equal((201, (int?)null, 0, 2), (kit.StockId, kit.EngineerUserId, kit.Usable, kit.Required));
        }

        /// <summary>
        /// No case expects part 204, which only engineer 8 holds. Required lists only the kit that
        /// task 2 asks for, and Available lists only part 202, which engineer 7 holds.
        /// </summary>
        [Theory]
        [InlineData(StockBL.StockFilter.All, new[] { 201, 202, 203 })]
        [InlineData(StockBL.StockFilter.Kit, new[] { 201 })]
        [InlineData(StockBL.StockFilter.NonKit, new[] { 202, 203 })]
        [InlineData(StockBL.StockFilter.Required, new[] { 201 })]
        [InlineData(StockBL.StockFilter.Available, new[] { 202 })]
        public void StockFinders_ListTheStockOfTheirFilter(StockBL.StockFilter filter, int[] expected)
        {
            AddStock();
            // Picks the finder that matches the filter, with All falling through to
            // FindByStockInfoByUser. An empty search text is passed, so only the filter narrows
            // the list.
            Func<int, int, string, System.Collections.Generic.List<StockListDTO>> find =
                filter == StockBL.StockFilter.Kit ? StockBL.FindKitStockInfoByUser
                : filter == StockBL.StockFilter.NonKit ? StockBL.FindNonKitStockInfoByUser
                : filter == StockBL.StockFilter.Required ? StockBL.FindRequiredStockInfoByUser
                : filter == StockBL.StockFilter.Available ? StockBL.FindAvailableStockInfoByUser
                : StockBL.FindByStockInfoByUser;

            Assert.Equal(expected, find(ClientId, UserId, string.Empty).Select(s => s.StockId).OrderBy(id => id));
        }

        [Fact]
        public void ChunkDeletes_DeletesEveryChunkOfALongIdList()
        {
            // One row for each task id from 1 to 1201.
            AnswerDropDownAnswerDAL.InsertOrUpdate(Enumerable.Range(1, 1201)
                .Select(id => new AnswerDropDownAnswerDTO { TaskId = id, InstanceId = 1, QuestionId = 1, DropDownAnswerId = 1 }).ToList());

            // Deleting ids 1 to 1200 must reach ids at the start, middle and end of the list, and
            // must leave id 1201 untouched.
            Assert.True(AnswerDropDownAnswerDAL.DeleteByTask(Enumerable.Range(1, 1200)));

            Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { 1, 600, 1200, 1201 }.Select(id => AnswerDropDownAnswerDAL.FindByTaskId(id).Count));
        }

        [Fact]
        public void PartItemsInstalledAsPartOfKit_AreTheKitsInstalledTimesThePartsInTheKit()
        {
            AddStock();
            // Kit 201 holds 3 of part 203, and task 2 installed 2 kits, so 2 × 3 = 6 of part 203
            // count as installed.
            Add(new StockKitDTO { KitStockId = 201, PartStockId = 203, Quantity = 3 },
                new TaskStockDTO { TaskId = 2, StockId = 201, QuantityRequested = 2, QuantityInstalled = 2 });

            Assert.Equal(6, StockKitPartDAL.GetPartItemInstalledAsPartOfKit(UserId, 203));
        }

        [Fact]
        public void UnusedStoreAreas_AreFoundAlongsideQuestionsWithoutStoreArea()
        {
            // Area 1 is used by question 1 and area 2 by no question. Question 2 has a null store
            // area, which must not stop area 2 from being reported as unused.
            Add(new StoreAreaDTO { Id = 1, Name = "Bar" }, new StoreAreaDTO { Id = 2, Name = "Cellar" },
                new PublishedQuestionDTO { Id = 1, Version = 1, StoreAreaId = 1 }, new PublishedQuestionDTO { Id = 2, Version = 1 });

            Assert.Equal(new[] { 2 }, StoreAreaDAL.FindUnusedStoreAreas().Select(sa => sa.Id));
        }

        [Fact]
        public void TaskFileInsertOrUpdate_UpdatesASavedFile()
        {
            var file = AddTaskFile(2, TaskBL.TaskFileType.Image);
            file.EngineerComments = "b";

            // Saving the already saved object must update its row, leaving a single file that
            // carries the new comment.
            Assert.True(TaskFileDAL.InsertOrUpdate(file));

            Assert.Equal("b", Assert.Single(TaskFileDAL.FindByTaskId(2)).EngineerComments);
        }

        [Fact]
        public async System.Threading.Tasks.Task StockUsage_SumsTheTasks_AndFindsTheTaskThatWentNegative()
        {
            AddJob(1, JobBL.JobStatus.InProgress);
            // The engineer holds 3 and tasks 2 and 3 each install 2. Usage therefore sums to 4,
            // and the holding goes 3 − 2 = 1 after task 2, then −1 after task 3.
            Add(new StockHoldingDTO { UserId = UserId, StockId = 202, UsableQuantity = 3 },
                new TaskStockDTO { TaskId = 2, StockId = 202, QuantityRequested = 2, QuantityInstalled = 2 },
                new TaskStockDTO { TaskId = 3, StockId = 202, QuantityRequested = 2, QuantityInstalled = 2 });
            AddTask(2, 1, TaskBL.TaskType.Installation, 1);
            AddTask(3, 1, TaskBL.TaskType.Installation, 2);

            Assert.Equal(4, Assert.Single(await StoredProcedureDAL.StockUsageSummary(UserId, 202)).Installed);
            // Task 3 is the task whose installation takes the holding below zero.
            Assert.True(await StockBL.HasCreatedNegatives(UserId, 3, 202));
        }

        /// <summary>
        /// Kit 201 (none held, 2 required by task 2), part 202 (5 usable, 1 uplift), part 203 (nothing), part 204 (held by engineer 8 only).
        /// </summary>
        private static void AddStock()
        {
            // Task 2 on job 1 is the task that requires the kit.
            AddJob(1, JobBL.JobStatus.InProgress);
            AddTask(2, 1, TaskBL.TaskType.Installation, 1);
            Add(new StockDTO { Id = 201, Code = "KIT-1", Description = "Kit", IsKit = true, ClientId = ClientId },
                new StockDTO { Id = 202, Code = "PART-A", Description = "Part", ClientId = ClientId },
                new StockDTO { Id = 203, Code = "PART-B", Description = "Part", ClientId = ClientId },
                new StockDTO { Id = 204, Code = "PART-C", Description = "Part", ClientId = ClientId },
                new StockHoldingDTO { UserId = UserId, StockId = 202, UsableQuantity = 5, UpliftQuantity = 1 },
                new StockHoldingDTO { UserId = 8, StockId = 204, UsableQuantity = 3 },
                new TaskStockDTO { TaskId = 2, StockId = 201, QuantityRequested = 2 });
        }
    }
}

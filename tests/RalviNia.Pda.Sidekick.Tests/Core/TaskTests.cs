/*
 * Covers the task business layer: which task starts next, the order tasks may start in, finishing
 * a task with its PAT prompts, and the checks each task type gets on finish. Tests build a job and
 * tasks through CoreTestBase, then set a task's actioned flag, comments and serialised data. The
 * outcome is read from FinishTask's result and from the saved rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.BL.Common;
using RalviNia.Pda.Sidekick.Core.BL.Enums;
using Xunit;
using static RalviNia.Pda.Sidekick.Core.BL.TaskBL;

namespace RalviNia.Pda.Sidekick.Tests.Core
{
    public class TaskTests : CoreTestBase
    {
        [Fact]
        public void StartNextUnactionedTask_StartsTheJobAbortTaskFirst()
        {
            AddJob(1, JobBL.JobStatus.InProgress);
            AddTask(2, 1, TaskType.Maintenance, 1);
            AddTask(3, 1, TaskType.JobAbort, 2);

            // The job abort task comes second by ordinal, yet it is the one started, and the
            // maintenance task stays unstarted.
            Assert.Equal(3, StartNextUnactionedTask(1).Id);
            Assert.NotNull(FindById(3).Started);
            Assert.Null(FindById(2).Started);
        }

        [Fact]
        public void AttemptStartTask_StartsATaskOnlyAfterTheOneBeforeIt()
        {
            AddJob(1, JobBL.JobStatus.InProgress);
            AddTask(2, 1, TaskType.Maintenance, 1, started: true);
            var second = AddTask(3, 1, TaskType.Maintenance, 2);
            var third = AddTask(4, 1, TaskType.Maintenance, 3);

            // Task 4 cannot start while task 3 before it is unstarted. Task 3 can start because
            // task 2 already has.
            Assert.Null(AttemptStartTask(third));
            Assert.NotNull(AttemptStartTask(second)?.Started);
        }

        /// <summary>
        /// A finished installation with no answer given asks for confirmation, unless the job
        /// already has a PAT test task. Answering "required" with "perform now" adds a PAT test,
        /// "required" without it adds a PAT survey, and "not required" adds nothing.
        /// </summary>
        [Theory]
        [InlineData(TaskType.Installation, null, null, false, FinishTaskStatus.PerformPatNowConfirmationRequired, null)]
        [InlineData(TaskType.Installation, null, null, true, FinishTaskStatus.TaskCompleted, null)]
        [InlineData(TaskType.Installation, true, true, false, FinishTaskStatus.TaskCompleted, TaskType.PatTest)]
        [InlineData(TaskType.Installation, true, false, false, FinishTaskStatus.TaskCompleted, TaskType.PatSurvey)]
        [InlineData(TaskType.Installation, false, false, false, FinishTaskStatus.TaskCompleted, null)]
        public void FinishTask_AsksForPatConfirmation_AndAddsThePatTaskChosen(TaskType type, bool? requiresPat, bool? performNow, bool hasPatTask,
                                                                              FinishTaskStatus expected, TaskType? created)
        {
            AddJob(1, JobBL.JobStatus.InProgress);
            var task = AddTask(2, 1, type, 1, started: true);
            if (hasPatTask)
            {
                AddTask(3, 1, TaskType.PatTest, 2);
            }
            task.Actioned = true;
            task.Finished = DateTime.Now;
            // Both confirmations are given together, or none at all. performNow is read only when
            // requiresPat has a value.
            var confirmation = requiresPat.HasValue
                ? new Dictionary<ActionConfirmation, bool> { { ActionConfirmation.RequiresPAT, requiresPat.Value }, { ActionConfirmation.PerformPATNow, performNow.Value } }
                : null;

            string message;
            Assert.Equal(expected, FinishTask(task, confirmation, out message).Status);

            // Tasks added by FinishTask are checked by their negative ids.
            var added = FindByJobId(1).Where(t => t.Id < 0).ToList();
            Assert.Equal(created.HasValue ? new[] { (int)created } : new int[0], added.Select(t => t.TypeId));
            // The saved task keeps its Finished time only when it completes. Asking for
            // confirmation leaves the saved row unfinished.
            Assert.Equal(expected == FinishTaskStatus.TaskCompleted, FindById(2).Finished.HasValue);
            if (created == TaskType.PatSurvey)
            {
                // The survey added for later is already marked completed, and its serialised data
                // records that PAT is required.
                Assert.True(added[0].Completed && Serialisation.Deserialize<PatSurveyData>(added[0].XmlFromPda).Required);
            }
        }

        /// <summary>
        /// Each row holds the task type, actioned flag, comments, data to serialise, task file type
        /// (0 for none), quantity installed of stock 5 out of 2 requested, and the expected status.
        /// A null actioned flag is invalid, and an unactioned task needs comments that are more
        /// than a space. A null installed quantity fails the stock check. An installation with 1 of
        /// 2 installed needs comments.
        /// </summary>
        public static TheoryData<TaskType, bool?, string, object, int, int?, TaskValidationStatus> ValidationCases => new TheoryData<TaskType, bool?, string, object, int, int?, TaskValidationStatus>
        {
            { TaskType.Maintenance, null, "", null, 0, 2, TaskValidationStatus.InvalidActionedState },
            { TaskType.Maintenance, false, " ", null, 0, 2, TaskValidationStatus.AbortTaskCommentsNeeded },
            { TaskType.Maintenance, true, "", null, 0, null, TaskValidationStatus.UnactionedStockItem },
            { TaskType.Installation, true, "", null, 0, 1, TaskValidationStatus.CommentsRequired },
            { TaskType.Uplift, true, "", null, 0, 2, TaskValidationStatus.Success },
            { TaskType.Repair, true, "", new RepairTypeData { RepairTypeId = 9 }, 0, 2, TaskValidationStatus.NoValidAnswer },
            { TaskType.TakePhotos, true, "", null, 0, 2, TaskValidationStatus.PhotoRequired },
            { TaskType.PatSurvey, true, "", null, 0, 2, TaskValidationStatus.NoValidAnswer },
            { TaskType.PatTest, true, "", new PatTestData { PreStepRequirement = PatTestResults.Requirements.Hardwired }, 0, 2, TaskValidationStatus.NoUnitCode },
            { TaskType.PatTest, true, "", Pat(PatTestResults.Requirements.AlreadyTested, DateTime.Today.AddMonths(2)), 0, 2, TaskValidationStatus.ExpiryDateTooClose },
            { TaskType.PatTest, true, "", Pat(PatTestResults.Requirements.Continue, null), 0, 2, TaskValidationStatus.Success },
            { TaskType.Signature, true, "", new SignatureData { Name = "Ann", Role = "Manager" }, 0, 2, TaskValidationStatus.NoSignatureCapture },
            { TaskType.Questionnaire, true, "", null, 0, 2, TaskValidationStatus.UnansweredQuestions },
            { TaskType.JobAbort, true, "", new AbortCodeInfo { Id = 1 }, (int)TaskFileType.Image, 2, TaskValidationStatus.AbortTaskCommentsNeeded },
            { TaskType.JobAbort, true, "", new AbortCodeInfo { Id = 2 }, 0, 2, TaskValidationStatus.PhotoRequired },
            { TaskType.MiniCool, true, "", null, 0, 2, TaskValidationStatus.UnexpectedTaskType },
        };

        [Theory]
        [MemberData(nameof(ValidationCases))]
        public void FinishTask_ValidatesEachTaskType(TaskType type, bool? actioned, string comments, object data, int fileType, int? installed,
                                                    TaskValidationStatus expected)
        {
            AddJob(1, JobBL.JobStatus.InProgress);
            var task = AddTask(2, 1, type, 1, started: true);
            task.Actioned = actioned;
            task.EngineerComments = comments;
            task.XmlFromPda = Xml(data);
            if (fileType != 0)
            {
                AddTaskFile(2, (TaskFileType)fileType);
            }
            // Every case gets the same questionnaire, the stock line of 2 requested, repair type 5
            // and abort codes 1 and 2. Only the task type, flags, data and file change between
            // cases.
            AddQuestionnaire(2);
            Add(new TaskStockDTO { TaskId = 2, StockId = 5, QuantityRequested = 2, QuantityInstalled = installed },
                new RepairTypeDTO { Id = 5, ClientId = ClientId, Name = "Door" },
                new AbortCodeDTO { Id = 1, Name = "Other (comment)" }, new AbortCodeDTO { Id = 2, Name = "No access" });

            string message;
            var result = FinishTask(task, out message);

            Assert.Equal(expected, result.ValidationStatus);
            // Any status other than Success must come back as a ValidationFail finish status.
            Assert.Equal(expected != TaskValidationStatus.Success, result.Status == FinishTaskStatus.ValidationFail);
        }

        /// <summary>
        /// Sets a unit code, completed paperwork and passing results, leaving the requirement and
        /// expiry to vary between cases.
        /// </summary>
        private static PatTestData Pat(PatTestResults.Requirements requirement, DateTime? expiry)
        {
            return new PatTestData
            {
                UnitCode = "U1", PreStepRequirement = requirement, ExpiryDate = expiry, PaperworkCompleted = true,
                VisualResult = true, EarthResult = true, BreakResult = true, FlashResult = true
            };
        }

        private static string Xml(object data)
        {
            // Each known data type is serialised in its own case. Null and any other value give an
            // empty string.
            switch (data)
            {
                case RepairTypeData repair: return Serialisation.Serialise(repair);
                case PatTestData pat: return Serialisation.Serialise(pat);
                case SignatureData signature: return Serialisation.Serialise(signature);
                case AbortCodeInfo abort: return Serialisation.Serialise(abort);
                default: return string.Empty;
            }
        }
    }
}

/*
 * Tests of the task screens of several jobs, each reached through JobTestBase's OpenJob and
 * OpenTask. Most tests first try to finish or abort the task so that the validation message shows,
 * then dismiss it with neutral and complete the step. Each test then checks the screen that
 * follows and the stored task in TaskBL or JobBL. Task indexes count from the job's task list, so
 * each test's task ids belong to the job it opens.
 */
using System.IO;
using System.Linq;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Tests.Service;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    public class TaskScreenTests : JobTestBase
    {
        public TaskScreenTests(ScalarServiceFixture service) : base(service) { }

        [Fact]
        public void Delivery_NeedsEveryQuantity_AddsStockFromTheSelection_AndFinishesToTheNextTask()
        {
            // Task 3 of job 1003 is the delivery task, 5012.
            OpenJob(1003);
            OpenTask(3);
            Assert.Contains("Every stock item needs to have a quantity installed against it", Do("menu menu_finish_task"));

            // After the message is dismissed, stock filter 4 leaves UNIT-S out, while filter 3
            // searched for "unit" finds it as the single item.
            Assert.DoesNotContain("UNIT-S", Do("button neutral", "menu menu_add_stock", "select spnStockFilter 4"));
            var screen = Do("select spnStockFilter 3", "click btnStockSearch", "type SearchCriteria unit", "click StockSearchSubmit");
            Assert.Contains("lstStock ListView 1 items", screen);
            Assert.Contains("UNIT-S", screen);
            // Picking the found item adds it to the task as stock 203.
            Do("item lstStock 0");
            // Entering the first quantity warns that negative stock was created, and neutral
            // dismisses that before the second quantity.
            Assert.Contains("Negative stock has been created", Quantity(1, 1));
            Do("button neutral");
            Quantity(2, 1);

            // Finishing moves on to the repair task. Both stock rows hold quantity 1, in stock id
            // order.
            Assert.Contains("activity TaskRepair", Do("menu menu_finish_task"));
            Assert.True(TaskBL.FindById(5012).Actioned);
            Assert.Equal(new int?[] { 1, 1 }, TaskBL.FindTaskStockByTaskId(5012).OrderBy(ts => ts.StockId).Select(ts => ts.QuantityInstalled));
            Assert.True(TaskBL.FindTaskStockByTaskAndStockId(5012, 203).CreatedLocally);
        }

        [Fact]
        public void Repair_NeedsARepairType_AndAsksThePatQuestions()
        {
            OpenJob(1003);
            // Task 0 of job 1003 is the repair task, 5009.
            OpenTask(0);
            Quantity(1, 1);
            Assert.Contains("You must supply a repair task type", Do("menu menu_finish_task"));

            // Repair type choice 2 is accepted, and the PAT questions follow.
            Assert.Contains("Does this job need a PAT test?", Do("button neutral", "select spnRepairType 2", "menu menu_finish_task"));
            Assert.Contains("Will you perform the PAT test now?", Do("button positive"));
            // Answering yes to needing a test and no to doing it now moves on to refurbishment.
            // Choice 2 is stored as repair type id 4, and the job's PAT survey task is actioned
            // with Required true.
            Assert.Contains("activity TaskRefurbishment", Do("button negative"));
            Assert.Contains("<RepairTypeId>4</RepairTypeId>", TaskBL.FindById(5009).XmlFromPda);
            var survey = TaskBL.FindByJobId(1003).Single(t => t.TypeId == (int)TaskBL.TaskType.PatSurvey);
            Assert.True(survey.Actioned);
            Assert.Contains("<Required>true</Required>", survey.XmlFromPda);
        }

        [Fact]
        public void Installation_InAJobWithAPatTest_FinishesToThePatTestWithoutThePatQuestions()
        {
            OpenJob(1002);
            // Task 0 of job 1002 is the installation with KIT-INS. Because the job already has a
            // PAT test, finishing goes straight to it.
            Assert.Contains("KIT-INS", OpenTask(0));
            Quantity(1, 1);

            Assert.Contains("activity TaskPatTest", Do("menu menu_finish_task"));
            Assert.True(TaskBL.FindById(5005).Actioned);
        }

        [Fact]
        public void PatSurvey_NeedsAnAnswer_AndSavesIt()
        {
            OpenJob(1002);
            // Task 2 of job 1002 is the PAT survey, 5007. A Yes is stored as Required true, and
            // finishing goes on to the installation.
            OpenTask(2);
            Assert.Contains("You must supply confirmation of whether or not a PAT survey is required", Do("menu menu_finish_task"));

            Assert.Contains("activity TaskInstallation", Do("button neutral", "check AnswerYes", "menu menu_finish_task"));
            Assert.Contains("<Required>true</Required>", TaskBL.FindById(5007).XmlFromPda);
        }

        [Fact]
        public void Photos_TakenAndAttached_AreCommentedAndDeletedInTheGallery()
        {
            OpenJob(1001);
            OpenTask(1);
            // One photo is taken and saved with a comment, and a second is attached, giving two
            // distinct stored local paths.
            Do("click btnNewPhoto", "photo " + PhotoFile, "type editTextPhotoComment AB123456", "click btnSavePhoto");
            Assert.Contains("toast \"Saved\"", Do("menu menu_attach_photo", "photo " + PhotoFile));
            Assert.Equal(2, TaskBL.FindTaskFilesbyTaskId(5002).Select(f => f.LocalPath).Distinct().Count());

            // The gallery starts at 1 / 2. The second photo gets an "Asset tag" comment, and
            // deleting the first leaves 1 / 1.
            Assert.Contains("txtImageCount TextView \"1 / 2\"", Do("menu menu_task_photos"));
            Assert.Contains("textViewTag TextView \"Asset tag\"", Do("item pager 1", "menu menu_add", "type txtComments Asset tag", "button positive"));
            Assert.Contains("txtImageCount TextView \"1 / 1\"", Do("item pager 0", "menu menu_delete", "button positive"));

            Assert.Contains("activity TaskMaintenance", Do("back", "click btnDone"));
            // The surviving file carries the tag as its comment, and Done marks task 5002
            // actioned.
            Assert.Equal("Asset tag", TaskBL.FindTaskFilesbyTaskId(5002).Single().EngineerComments);
            Assert.True(TaskBL.FindById(5002).Actioned);
        }

        [Fact]
        public void Photos_NotSaved_AreDeletedWhenDiscarded()
        {
            OpenJob(1001);
            OpenTask(1);
            // The folder under the emulated sdcard where taken photos are written.
            var camera = Path.Combine(DataFolder, "sdcard", "Pictures", "MediaPickerSample");
            // Taking a second new photo asks first, and accepting discards the unsaved one, so the
            // folder holds only one file.
            Do("click btnNewPhoto", "photo " + PhotoFile, "click btnNewPhoto", "button positive", "photo " + PhotoFile);
            Assert.Single(Directory.GetFiles(camera));

            // Done, once confirmed, deletes the last unsaved photo as well.
            Do("click btnDone", "button positive");
            Assert.Empty(Directory.GetFiles(camera));
        }

        [Fact]
        public void Comments_AreSaved_AndAbortingATaskNeedsThem()
        {
            OpenJob(1001);
            OpenTask(0);
            // Aborting with no comments is refused.
            Assert.Contains("When aborting a task comments must be supplied.", Do("menu menu_abort_task", "click btnSaveEngineerComments"));

            // The task comment is typed on the comments screen and the job comment on pager page
            // 0. One save stores both, as the two reads show.
            Do("button neutral", "menu menu_task_comments", "type etxtEngineerComments Fan was seized");
            Assert.Contains("toast \"Saved\"", Do("item pager 0", "type etxtEngineerComments Manager on site", "click btnSaveEngineerComments"));
            Assert.Equal("Manager on site", JobBL.FindById(1001).EngineerComments);
            Assert.Equal("Fan was seized", TaskBL.FindById(5001).EngineerComments);

            // With a task comment present, the abort goes through to the photo task. Task 5001
            // stays not actioned and keeps its comment.
            Assert.Contains("activity TaskTakePhoto", Do("menu menu_abort_task", "click btnSaveEngineerComments"));
            Assert.False(TaskBL.FindById(5001).Actioned);
            Assert.Equal("Fan was seized", TaskBL.FindById(5001).EngineerComments);
        }

        [Fact]
        public void Signature_NeedsNameRoleAndCapture_AndIsSaved()
        {
            OpenJob(1001);
            // Task 3 of job 1001 is the signature task, 5004.
            OpenTask(3);
            Do("type txtSignatureName Jo Bloggs", "type txtSignatureRole Store manager");
            Assert.Contains("You must supply a signature for this task.", Do("menu menu_finish_task"));

            // Saving with nothing drawn is refused, and a stroke on the pad lets it save.
            Assert.Contains("Please sign before saving", Do("button neutral", "click btnCaptureSignature", "click btnSaveSignature"));
            Assert.Contains("toast \"Saved\"", Do("button neutral", "stroke imgSignaturePad", "click btnSaveSignature"));

            Assert.Contains("activity TaskMaintenance", Do("menu menu_finish_task"));
            // Exactly one signature file is stored, and the name goes into the task's XML.
            Assert.Equal(1, TaskBL.TaskFileCount(5004, (int)TaskBL.TaskFileType.Signature));
            Assert.Contains("<Name>Jo Bloggs</Name>", TaskBL.FindById(5004).XmlFromPda);
        }

        [Fact]
        public void JobAbort_NeedsAnAbortCode_AndAbortsTheJob()
        {
            OpenJob(1004);
            OpenTask(0);
            // A photo is taken on job 1004's task 0 before finishing, so the only thing missing is
            // an abort code.
            TakePhoto("Shutters down");
            Assert.Contains("You must supply a reason for aborting the job - no abort code.", Do("menu menu_finish_task"));

            // Abort code choice 2 is stored as id 4, and finishing returns to the job screen with
            // the job marked Aborted.
            Assert.Contains("activity JobDetailScreen", Do("button neutral", "select spnAbortCode 2", "menu menu_finish_task"));
            Assert.Equal((int)JobBL.JobStatus.Aborted, JobBL.FindById(1004).StatusId);
            Assert.Contains("<Id>4</Id>", TaskBL.FindById(5013).XmlFromPda);
        }
    }
}

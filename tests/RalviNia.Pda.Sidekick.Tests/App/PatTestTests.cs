/*
 * Walks job 1002's PAT test task (5006) through its screen rules. The test checks which
 * requirement choices need an expiry date, refuses to finish while the date or a result is
 * missing, and finally checks the stored task and PAT test after a successful finish.
 */
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Tests.Service;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    public class PatTestTests : AppTestBase
    {
        public PatTestTests(ScalarServiceFixture service) : base(service) { }

        [Fact]
        public void PatTest_AlreadyTestedAsksForAnExpiryDate_AllResultsLetItFinish()
        {
            // Job 1002: the installation opened first starts the job, then the PAT test (task 5006) can be worked on
            LoginAndDownload();
            // Row 1 of the job list is job 1002. On its tasks page, item 0 (the installation) is
            // opened and left, then item 1 is the PAT test. With requirement choice 4, the expiry
            // date button stays hidden.
            var screen = Do("item listJobs 1", "click btnDetails", "item pager 1", "item android:list 0", "back", "item android:list 1",
                "type txtPatUnitCode U-778", "select spnPatRequirement 4");
            Assert.Contains("btnPatExpiryDate Button \"Select expiry date\" hidden", screen);

            screen = Do("select spnPatRequirement 3");
            // With choice 3 the button shows. The NewLine straight after its label proves there is
            // no "hidden" suffix.
            Assert.Contains("btnPatExpiryDate Button \"Select expiry date\"" + System.Environment.NewLine, screen);
            Assert.Contains("message \"Expiry date is required.\"", Do("menu menu_finish_task"));
            // Neutral dismisses the refusal. A date typed in year-month-day form is shown day
            // first.
            Assert.Contains("txtPatExpiryDate TextView \"31/03/2031\"", Do("button neutral", "click btnPatExpiryDate", "type DatePicker#0 2031-03-31", "button positive"));

            // Continuing to the test: three results of four are refused, the fourth and the paperwork let the task finish
            screen = Do("select spnPatRequirement 1", "item pager 2", "select spnPatVisualResult 1", "select spnPatEarthResult 1", "select spnPatBreakResult 2",
                "check chkPatPaperwork", "menu menu_finish_task");
            Assert.Contains("message \"Please ensure all results are answered.\"", screen);
            // With the flash result given too, finishing returns to the installation task.
            Assert.Contains("activity TaskInstallation", Do("button neutral", "select spnPatFlashResult 1", "menu menu_finish_task"));
            Assert.True(TaskBL.FindById(5006).Completed);
            // Break result choice 2 is stored as false.
            Assert.False(TaskBL.FindPatTestByTaskId(5006).BreakResult);
        }
    }
}

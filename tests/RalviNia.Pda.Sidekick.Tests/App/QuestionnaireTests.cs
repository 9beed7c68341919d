/*
 * Takes job 1001 through its survey task (5003) from start to upload. Aborting the two tasks
 * before it opens the survey. Then the test answers, revisits and skips questions while checking
 * what each page shows, and reads the stored statuses after each stage. Finally, it finishes the
 * remaining tasks, uploads the job and reads the survey answers back from the last line of the
 * service's jobs.jsonl.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Tests.Service;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    public class QuestionnaireTests : AppTestBase
    {
        /// <summary>
        /// Aborting needs engineer comments, so each abort types some before saving them.
        /// </summary>
        private static readonly string[] AbortTask = { "menu menu_abort_task", "type etxtEngineerComments Not needed on this visit.", "click btnSaveEngineerComments" };

        public QuestionnaireTests(ScalarServiceFixture service) : base(service) { }

        /// <summary>
        /// The status of each of task 5003's questions, in stored order.
        /// </summary>
        private static string[] Statuses() => QuestionnaireBL.FindQuestionInformationByTaskId(5003).Select(q => q.Status).ToArray();

        [Fact]
        public void Questionnaire_AnsweredSkippedAndFinished_UploadsItsAnswers()
        {
            // Job 1001: the maintenance and photo tasks aborted, which opens the survey (task 5003)
            LoginAndDownload();
            Do("item listJobs 0", "click btnDetails", "item pager 1", "item android:list 0");
            // The first abort leaves the maintenance task and the second leaves the photo task,
            // which lands on the survey.
            Do(AbortTask);
            Assert.Contains("activity TaskQuestionnaire", Do(AbortTask));
            Assert.All(Statuses(), s => Assert.Equal("Not Answered", s));
            // Finishing with nothing answered is refused, and the message names question 1.
            Assert.Contains("1 is the first unanswered question.", Do("menu menu_finish_task"));

            // An integer out of range is refused; the pre-populated answer is shown first
            var screen = Do("button neutral", "item pager 1");
            Assert.Contains("txtAnswer EditText \"2\"", screen);
            // The refused answer keeps the page open, so the next step dismisses the message with
            // neutral and types a valid answer.
            Assert.Contains("message \"The answer is not valid\"", Do("type txtAnswer 99999999999", "click btnNextQuestion"));
            // The questions are answered in turn: 3, then Yes, then two drop-down choices (first
            // level 1, second level 2), then a scanned barcode.
            screen = Do("button neutral", "type txtAnswer 3", "click btnNextQuestion", "check AnswerYes", "click btnNextQuestion",
                "select Spinner#0 1", "select Spinner#1 2", "click btnNextQuestion", "click ScanButton", "scan AB123456");
            Assert.Contains("AnswerText EditText \"AB123456\"", screen);
            screen = Do("click btnNextQuestion", "click SelectDate", "type DatePicker#0 2025-06-30", "button positive", "click btnNextQuestion");
            Assert.Contains("toast \"There are no more questions\"", screen);

            // Previous shows the saved answers again, the two-level drop-down included
            Assert.Contains("AnswerText EditText \"AB123456\"", Do("click btnPreviousQuestion"));
            // NoBarcode replaces the scanned answer, and two Previous steps bring back the
            // drop-down page with both saved levels checked.
            screen = Do("check NoBarcode", "click btnNextQuestion", "click btnPreviousQuestion", "click btnPreviousQuestion");
            Assert.Contains("[1] (x) Electrical", screen);
            Assert.Contains("[2] (x) Fuse", screen);
            Assert.DoesNotContain("\"Next\" disabled", screen);

            // "No" to question 2 jumps over question 3
            Assert.Contains("txtQuestion TextView \"4) Scan the asset barcode.\"", Do("click btnPreviousQuestion", "check AnswerNo", "click btnNextQuestion"));
            // After "No" to question 2, question 3 stays Skipped while the others are Answered.
            Assert.Equal(new[] { "Answered", "Answered", "Skipped", "Answered", "Answered" }, Statuses());

            // Finished, it opens the signature task; that aborted completes the job, which is uploaded
            Assert.Contains("activity TaskSignature", Do("menu menu_finish_task"));
            Do(AbortTask);
            // Two backs return to the job list, where the menu upload sends the job. The last line
            // of jobs.jsonl is therefore this job.
            Assert.Contains("toast \"Upload successful\"", Do("back", "back", "menu action_upload"));
            var job = JsonNode.Parse(File.ReadLines(Path.Combine(Service.OutFolder, "jobs.jsonl")).Last());
            var answers = job["Tasks"].AsArray().Single(t => (int)t["Id"] == 5003)["Answers"].AsArray()
                .Select(a => a["QuestionId"] + ":" + a["AnswerValue"] + ((bool)a["Skipped"] ? " skipped" : ""));
            // The "No" to question 2 goes out as 0. Question 3 keeps its earlier answer but is
            // flagged skipped, and the date goes out day first.
            Assert.Equal(new[] { "1:3", "2:0", "3:Fuse skipped", "4:No Barcode", "5:30/06/2025" }, answers);
        }
    }
}

/*
 * Covers questionnaire navigation and answer checks, plus the user side: offline login, saved
 * locations and clock in/out timings. Questionnaire tests answer questions one at a time through
 * Answer, which saves each answer and asks QuestionnaireBL for the next question. User tests point
 * the service at an unreachable port, so UserBL has to fall back on the local database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.BL.Enums;
using RalviNia.Pda.Sidekick.Core.DAL;
using RalviNia.Pda.Sidekick.Tests.Common;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.Core
{
    public class QuestionnaireAndUserTests : CoreTestBase
    {
        /// <summary>
        /// Answering 1 to 501 skips to 503, and 503 always skips to 505. Answering 0 walks 501,
        /// 502, 503 and then 505. Either way 504 is never reached.
        /// </summary>
        [Theory]
        [InlineData("1", new[] { 501, 503, 505 })]
        [InlineData("0", new[] { 501, 502, 503, 505 })]
        public void NextAndPreviousQuestion_FollowTheSkipConditions(string firstAnswer, int[] path)
        {
            AddJob(1, JobBL.JobStatus.InProgress);
            AddTask(2, 1, TaskBL.TaskType.Questionnaire, 1, started: true);
            AddQuestionnaire(2);
            QuestionnaireBL.CreateAnswers(2);

            var visited = new List<int> { 501 };
            // Every later question is answered "x". The loop ends when GetNextQuestion returns
            // null after the last question.
            for (var question = Answer(501, firstAnswer); question != null; question = Answer(question.Id, "x"))
            {
                visited.Add(question.Id);
            }
            var back = new List<int> { path.Last() };
            // Walking back from the last question with GetPreviousQuestion must retrace the same
            // path in reverse, passing over the skipped questions.
            for (var question = QuestionnaireBL.GetPreviousQuestion(2, QuestionnaireBL.FindQuestionById(path.Last(), 1)); question != null;
                 question = QuestionnaireBL.GetPreviousQuestion(2, question))
            {
                back.Add(question.Id);
            }

            Assert.Equal(path, visited);
            Assert.Equal(path.Reverse(), back);
            // Creating the blank answers again keeps the answers given
            Assert.True(QuestionnaireBL.CreateAnswers(2));
            // The questions off the path must be the ones marked skipped: 502 and 504 after a 1,
            // and only 504 after a 0.
            Assert.Equal(Enumerable.Range(501, 5).Except(path), QuestionnaireBL.FindAnswerByJob(1).Where(a => a.Skipped).Select(a => a.QuestionId));
            Assert.True(QuestionnaireBL.IsQuestionnaireComplete(2));
        }

        /// <summary>
        /// The cases rejected are a blank string, a non-number, a boolean other than 0 or 1, the
        /// empty drop-down text, and a selection with more values than the drop-down has options.
        /// </summary>
        [Theory]
        [InlineData(QuestionnaireBL.AnswerType.String, " ", false)]
        [InlineData(QuestionnaireBL.AnswerType.Integer, "12", true)]
        [InlineData(QuestionnaireBL.AnswerType.Integer, "1x", false)]
        [InlineData(QuestionnaireBL.AnswerType.Boolean, "0", true)]
        [InlineData(QuestionnaireBL.AnswerType.Boolean, "2", false)]
        [InlineData(QuestionnaireBL.AnswerType.DropDown, QuestionnaireBL.EmptyDropdownText, false)]
        [InlineData(QuestionnaireBL.AnswerType.Selection, "1,0", true)]
        [InlineData(QuestionnaireBL.AnswerType.Selection, "1,0,1", false)]
        public void IsAnswerValid_ChecksTheAnswerAgainstItsType(QuestionnaireBL.AnswerType type, string answer, bool expected)
        {
            // Drop-down type 3 has two options, so "1,0" fits and "1,0,1" does not.
            Add(new DropDownAnswerDTO { Id = 1, DropDownTypeId = 3, Text = "Red" }, new DropDownAnswerDTO { Id = 2, DropDownTypeId = 3, Text = "Blue" });

            Assert.Equal(expected, QuestionnaireBL.IsAnswerValid(new PublishedQuestionDTO { AnswerTypeId = (int)type, DropDownTypeId = 3 }, answer));
        }

        [Fact]
        public void DecodeValues_TakesTheOptionsMissingFromAnAnswerAsNotSelected()
        {
            Add(new DropDownAnswerDTO { Id = 1, DropDownTypeId = 3, Text = "Red" }, new DropDownAnswerDTO { Id = 2, DropDownTypeId = 3, Text = "Blue" });

            // With two options, "1" selects only option 1, because the missing second value counts
            // as not selected. An empty answer selects none.
            Assert.Equal(new[] { 1 }, QuestionnaireBL.DecodeValues(3, "1"));
            Assert.Empty(QuestionnaireBL.DecodeValues(3, ""));
        }

        /// <summary>
        /// With the service unreachable, only the saved password succeeds. A wrong password reports
        /// no connection rather than a bad password, and empty fields are caught before any of
        /// that.
        /// </summary>
        [Theory]
        [InlineData("", "secret", UserAuthenticationResults.MissingUsername)]
        [InlineData("bob", "", UserAuthenticationResults.MissingPassword)]
        [InlineData("bob", "secret", UserAuthenticationResults.Success)]
        [InlineData("bob", "wrong", UserAuthenticationResults.NoConnectionAvailable)]
        public void Authenticate_Offline_AcceptsOnlyTheSavedPassword(string username, string password, UserAuthenticationResults expected)
        {
            TestDevice.UseUnreachableService();
            var lastLogin = new DateTime(2020, 1, 1);
            // The stored password is the lowercase form of the hash, yet the test still expects
            // "secret" to match.
            Add(new UserDTO { Id = UserId, Username = "bob", Password = Security.Hash("secret").ToLower(), LastLogin = lastLogin });

            var result = UserBL.Authenticate(username, password);

            Assert.Equal(expected, result.Result);
            Assert.Equal(expected == UserAuthenticationResults.Success, result.User?.Id == UserId);
            // A successful login must move LastLogin past the saved value, and a failed one must
            // leave it alone.
            Assert.Equal(expected == UserAuthenticationResults.Success, UserBL.FindById(UserId).LastLogin > lastLogin);
        }

        [Fact]
        public void SaveUserLocation_Offline_KeepsTheLocationForTheNextUpload()
        {
            TestDevice.UseUnreachableService();
            Add(new UserDTO { Id = UserId, Username = "bob", Password = Security.Hash("secret").ToLower() });

            // While offline, saving must still report success and keep one location row for the
            // user.
            Assert.True(UserBL.SaveUserLocation(UserId, new GeoLocationResult { Latitude = 53.8, Longitude = -1.5 }, GeoLocationResult.LocationTypes.JobStart));

            Assert.Single(UserLocationDAL.FindByUserId(UserId));
        }

        [Fact]
        public void Timings_KeepTheClockInState()
        {
            // Clocking in sets HasClockedIn, and clocking out flips both flags. Engineer 8's later
            // clock-in must not affect engineer 7.
            var start = DateTime.Today.AddHours(8);
            Assert.False(UserBL.HasClockedIn(UserId) || UserBL.HasClockedOut(UserId));

            // The description "ignored" is expected back as an empty string, as the final
            // assertion shows.
            UserBL.InsertTiming(UserId, ClockingType.ClockIn, start, start, "ignored");
            Assert.True(UserBL.HasClockedIn(UserId) && !UserBL.HasClockedOut(UserId));

            UserBL.InsertTiming(UserId, ClockingType.ClockOut, start.AddHours(8), start.AddHours(8), string.Empty);
            UserBL.InsertTiming(8, ClockingType.ClockIn, start.AddHours(9), start.AddHours(9), string.Empty);
            Assert.True(!UserBL.HasClockedIn(UserId) && UserBL.HasClockedOut(UserId));

            var timings = UserBL.FindNonSyncedTimings(UserId);
            // Only engineer 7's two timings are returned, both with empty descriptions.
            Assert.Equal(new[] { (start, ""), (start.AddHours(8), "") }, timings.OrderBy(t => t.StartTime).Select(t => (t.StartTime, t.Description)));
        }

        private static PublishedQuestionDTO Answer(int questionId, string value)
        {
            // Task 2 with instance 1002 is the questionnaire that AddQuestionnaire attaches to
            // task 2.
            var answer = new AnswerDTO { TaskId = 2, InstanceId = 1002, QuestionId = questionId, Value = value };
            QuestionnaireBL.Insert(answer);
            return QuestionnaireBL.GetNextQuestion(answer);
        }
    }
}

/*
 * Tests of the background checks that run once the user has logged in. The checks store
 * notifications for the user, post them to the device and list them in the Notifications section.
 * Device.FireAlarms runs the scheduled checks again, and WaitIdle returning true shows they have
 * finished before anything is read. The service's calls.log shows whether a run contacted the
 * service. The constructor resets the run counter so each test's app starts from none.
 */
using System.IO;
using System.Text.RegularExpressions;
using Android.Emulator;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Tests.Service;
using Xunit;
using static RalviNia.Pda.Sidekick.Core.BL.ScheduledTasksBL;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    public class NotificationTests : AppTestBase
    {
        /// <summary>
        /// The id under which the logged-in user's notifications are stored and counted.
        /// </summary>
        private const int UserId = 1;

        // The row of the notifications list that shows the released jobs (rows made at once may come in any order).
        private static string ReleasedJobsRow(string screen) => Regex.Match(screen, @"\[(\d)\] ReleasedJobs").Groups[1].Value;

        public NotificationTests(ScalarServiceFixture service) : base(service)
        {
            // The background checks count their runs across app sessions of this process; a new app starts from none.
            ResetCounter();
        }

        [Fact]
        public void BackgroundChecks_StoreAndPostNotificationsOnceAndOpenTheList()
        {
            var screen = Login();

            // Right after login, the store holds a ReleasedJobs notification with value "4" and a
            // NegativeStock notification with value "1". On the device they are posted as
            // notifications 2 and 0.
            var stored = UserBL.FindNoficationsByUserId(UserId);
            Assert.Contains(stored, n => n.NotificationTypeId == (int)NotificationTypes.ReleasedJobs && n.NotificationValue == "4");
            Assert.Contains(stored, n => n.NotificationTypeId == (int)NotificationTypes.NegativeStock && n.NotificationValue == "1");
            Assert.Contains("notification 2 \"ReleasedJobs: 4 jobs are ready to download\"", screen);
            Assert.Contains("notification 0 \"NegativeStock: You have 1 instances of negative stock\"", screen);

            // Tapping device notification 2 opens the Notifications list with the entry unread and
            // removes that notification from the tray.
            screen = Do("notification 2");
            Assert.Contains("activity MainMenuNavigation \"Notifications\"", screen);
            var row = ReleasedJobsRow(screen);
            Assert.Contains($"[{row}] ReleasedJobs | 4 jobs are ready to download | Not Read", screen);
            Assert.DoesNotContain("notification 2 ", screen);

            // Read, so that only the checks' frequency keeps the next run from raising it again.
            Do("item android:list " + row, "button positive");
            // Firing the alarm reruns the checks. Neither a reposted notification 2 nor a second
            // stored ReleasedJobs row appears, so the run adds no duplicate.
            Device.FireAlarms();
            Assert.True(Device.WaitIdle());
            Assert.False(Device.NotificationTexts.ContainsKey(2));
            Assert.Single(UserBL.FindNoficationsByUserId(UserId), n => n.NotificationTypeId == (int)NotificationTypes.ReleasedJobs);
        }

        [Fact]
        public void NotificationsList_MarksReadAndTakesTheUserToTheJobs()
        {
            Login();
            // The unread count is taken before anything is read, so the drawer counter can be
            // checked as one less afterwards.
            var unread = UserBL.GetUnreadNotificationCountByUserId(UserId);

            var row = ReleasedJobsRow(Do("item main_menu_nav_drawer_list_view 2"));
            // Tapping a row marks it Read straight away, before either dialog button is pressed.
            var screen = Do("item android:list " + row);
            Assert.Contains($"[{row}] ReleasedJobs | 4 jobs are ready to download | Read", screen);
            Assert.Contains("buttons: positive \"Cancel\", negative \"Take me to it\"", screen);

            // The negative button, "Take me to it", goes to Job Management, and the drawer counter
            // drops by exactly one.
            screen = Do("button negative");
            Assert.Contains("activity MainMenuNavigation \"Job Management\"", screen);
            Assert.Contains("[2] Notifications | View current and past notifications | " + (unread - 1), screen);
        }

        [Fact]
        public void LogOut_ReturnsToLoginAndCancelsTheAlarm()
        {
            Login();

            // Before any download, drawer item 5 is log out, and the positive button confirms it.
            var screen = Do("item main_menu_nav_drawer_list_view 5", "button positive");
            Assert.Contains("activity LoginActivity", screen);
            Assert.DoesNotContain("notification ", screen);

            // calls.log is captured before the alarm fires. The unchanged log afterwards, together
            // with no posted notifications, shows that logging out cancelled the alarm.
            var calls = File.ReadAllText(Path.Combine(Service.OutFolder, "calls.log"));
            Device.FireAlarms();
            Assert.True(Device.WaitIdle());
            Assert.Empty(Device.NotificationTexts);
            Assert.Equal(calls, File.ReadAllText(Path.Combine(Service.OutFolder, "calls.log")));
        }
    }
}

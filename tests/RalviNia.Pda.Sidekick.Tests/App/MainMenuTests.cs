/*
 * Tests of the main menu that drive the app on the emulated device. Each test signs in through the
 * base class with Login or LoginAndDownload, then passes command strings to Do, which returns the
 * screen as text. Assertions match fragments of that text. JobIds reads row ids out of the text,
 * and ServiceLevelColours reads row backgrounds from the live list views because the text leaves
 * them out. After a download, the service supplies the released jobs 1001 to 1004, and later tests
 * reach into the stored jobs through JobBL before acting on the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Android.Emulator;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Tests.Common;
using RalviNia.Pda.Sidekick.Tests.Service;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    public class MainMenuTests : AppTestBase
    {
        public MainMenuTests(ScalarServiceFixture service) : base(service)
        {
            // The background checks count their runs across app sessions of this process; a new app starts from none.
            ScheduledTasksBL.ResetCounter();
        }

        // The job ids of the job list's rows, in order.
        private static string[] JobIds(string screen) => Regex.Matches(screen, @"\| (\d{4}) \|").Select(m => m.Groups[1].Value).ToArray();

        // The service-level colour each row of the job list shows (a background, which the screen text leaves out).
        private static string[] ServiceLevelColours()
        {
            // The list is found by its view id. GetView is given no view to reuse, so each row is
            // built anew by the adapter, and the colour is read from that row's relative_sla view.
            var list = (ListView)Device.FindView("listJobs");
            // BackgroundName is not public on View, so it is reached by reflection with the
            // instance and non-public flags.
            var background = typeof(View).GetProperty("BackgroundName", BindingFlags.Instance | BindingFlags.NonPublic);
            // The adapter is read inside Device.Run. The result has one colour name per adapter
            // row, in row order, so it lines up with JobIds.
            return Device.Run(() => Enumerable.Range(0, list.Adapter.Count)
                .Select(i => (string)background.GetValue(list.Adapter.GetView(i, null, list).FindViewById(Resource.Id.relative_sla))).ToArray());
        }

        [Fact]
        public void Drawer_ShowsCountersAndTheConfiguredSections()
        {
            // Before any download, the job counter reads 0 and the first screen has no Stock
            // Management section.
            var screen = Login();
            Assert.Contains("[1] Job Management | Sync, view and complete jobs | 0", screen);
            Assert.DoesNotContain("Stock Management", screen);

            // Downloading from the menu leaves the drawer open. The job counter then reads 4, one
            // for each released job. The notification count is read from the store rather than
            // fixed, because the background checks at login add notifications.
            screen = Do("menu action_download");
            Assert.Contains("drawer open", screen);
            Assert.Contains("[1] Job Management | Sync, view and complete jobs | 4", screen);
            Assert.Contains("[2] Notifications | View current and past notifications | " + UserBL.GetUnreadNotificationCountByUserId(1), screen);
            Assert.Contains("[3] Time Allocation", screen);
            Assert.Contains("[4] Stock Management", screen);
            Assert.Contains("[7] My Profile", screen);
        }

        [Fact]
        public void Download_ShowsItsProgressThenTheReleasedJobs()
        {
            var shown = new List<string>();
            // Each progress event takes a snapshot of the whole screen, so the dialog's stages can
            // be checked after Do has returned.
            EventHandler<ActionProgressEventArgs> look = (sender, e) => shown.Add(Device.Screen());
            Login();
            // The handler is added after login so that only this download's progress is collected.
            // It is removed in finally so that a failed assertion doesn't leave it collecting
            // screens.
            ThreadManager.OnJobDownloadProgress += look;
            try
            {
                var screen = Do("menu action_download");
                Assert.Equal(new[] { "1001", "1002", "1003", "1004" }, JobIds(screen));
                // By the time Do returns, the progress dialog has closed.
                Assert.DoesNotContain("ProgressDialog", screen);
            }
            finally
            {
                ThreadManager.OnJobDownloadProgress -= look;
            }

            // At least one snapshot shows the dialog at its saving stage. The last snapshot shows
            // completion, and its message and progress lines are joined by NewLine because the
            // screen text puts them on separate lines.
            Assert.Contains(shown, s => s.Contains("dialog ProgressDialog \"Downloading jobs…\"") && s.Contains("message \"Saving jobs…\""));
            Assert.Contains("message \"Complete\"" + Environment.NewLine + "  progress 100/100", shown.Last());
        }

        [Fact]
        public void Download_WhenTheServiceCannotBeReached_SaysItFailed()
        {
            Login();
            // The service is made unreachable only after login, so signing in still works and only
            // the download fails.
            TestDevice.UseUnreachableService();

            var screen = Do("menu action_download");
            Assert.Contains("toast \"Job download failed\"", screen);
            Assert.DoesNotContain("ProgressDialog", screen);
        }

        [Fact]
        public void JobList_ShowsServiceLevelColoursAndSortsByRequiredDate()
        {
            LoginAndDownload();
            // Job 1001 becomes due yesterday and job 1003 due in two days, while 1002 and 1004
            // keep their downloaded dates. Each change is saved through InsertOrUpdate so the list
            // reads it.
            foreach (var (id, days) in new[] { (1001, -1), (1003, 2) })
            {
                var job = JobBL.FindById(id);
                job.RequiredDate = DateTime.Now.AddDays(days);
                JobBL.InsertOrUpdate(job);
            }

            // Sort choice 1 is the one whose result below follows the required date.
            var screen = Do("menu action_Sort", "button 1");

            // Sorting by required date gives 1001 (overdue), then 1003 (two days), then the rest.
            // The colours follow the same rows: red for the overdue job, amber for the job due in
            // two days, and green for the others.
            Assert.Equal(new[] { "1001", "1003", "1002", "1004" }, JobIds(screen));
            Assert.Equal(new[] { "service_level_red", "service_level_amber", "service_level_green", "service_level_green" }, ServiceLevelColours());
        }

        [Fact]
        public void JobList_FiltersByAChosenClient()
        {
            LoginAndDownload();

            // The filter's button 1 opens a list of clients, each shown unchecked.
            var screen = Do("menu action_Filter", "button 1");
            Assert.Contains("item 0 [ ] \"Contoso Retail\"", screen);
            Assert.Contains("item 1 [ ] \"Northwind Coolers\"", screen);

            // Checking client 0 and confirming leaves only that client's jobs, 1003 and 1004.
            screen = Do("button 0", "button positive");
            Assert.Equal(new[] { "1003", "1004" }, JobIds(screen));

            // Button 0 of the filter menu clears the filter, and all four jobs come back.
            screen = Do("menu action_Filter", "button 0");
            Assert.Equal(4, JobIds(screen).Length);
        }

        [Fact]
        public void JobQuickActions_CallDirectionsAndDetails()
        {
            LoginAndDownload();

            // Row 2 of the list is job 1003, and tapping it opens that job's quick-action dialog
            // with its outlet name.
            var screen = Do("item listJobs 2");
            Assert.Contains("dialog Dialog \"Job - 1003\"", screen);
            Assert.Contains("txtOutletName TextView \"Contoso Market Harrogate\"", screen);

            // Call and Directions each hand a dial or geo intent to the system. Back returns to
            // the dialog before the next button is pressed.
            Assert.Contains("act=android.intent.action.DIAL dat=tel:0113 496 0000", Do("click btnCall"));
            Assert.Contains("act=android.intent.action.VIEW dat=geo:0,0?q=HG1 1AA", Do("back", "click btnDirections"));
            // Details opens the full job screen with the client's name.
            screen = Do("back", "click btnDetails");
            Assert.Contains("activity JobDetailScreen", screen);
            Assert.Contains("ClientName TextView \"Contoso Retail\"", screen);
        }

        [Fact]
        public void StockManagement_OpensThePortalAsTheUser()
        {
            LoginAndDownload();

            // After a download, drawer item 4 is Stock Management.
            var screen = Do("item main_menu_nav_drawer_list_view 4");

            Assert.Contains("activity MainMenuNavigation \"Stock Management\"", screen);
            // The portal address carries the user name and a hash parameter, and the test expects
            // that hash to have a fixed value.
            Assert.Contains("user=engineer&hash=7C6A180B36896A0A8C02787EEAFB0E4C", screen);
        }

        [Theory]
        [InlineData(3, "Time Allocation")]
        [InlineData(7, "My Profile")]
        public void AccountSections_OpenTheirScreens(int item, string title)
        {
            // Time Allocation (3) and My Profile (7) each open their own screen titled with the
            // section name, and the drawer closes behind them.
            LoginAndDownload();

            var screen = Do("item main_menu_nav_drawer_list_view " + item);

            Assert.Contains("activity MainMenuNavigation \"" + title + "\"", screen);
            Assert.Contains("drawer closed", screen);
        }
    }
}

/*
 * Tests of the Support section's read-outs and buttons. OpenSupport signs in and opens Support at
 * its place in the drawer before any download. Results are checked on the screen text, on the
 * intents handed to the system, and on files the service writes under its OutFolder.
 * Device.SetCallState and SetLocation stand in for phone-call and location events.
 */
using System;
using System.IO;
using Android.Emulator;
using Android.Telephony;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Tests.Service;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    public class SupportTests : AppTestBase
    {
        public SupportTests(ScalarServiceFixture service) : base(service) { }

        // Logs in and opens Support from the drawer (its item before the first download).
        private static string OpenSupport()
        {
            Login();
            // Support's place in the drawer moves after a download: it is item 5 then, as the
            // clear-database test shows.
            return Do("item main_menu_nav_drawer_list_view 3");
        }

        [Fact]
        public void Support_ShowsItsReadOutsAndUploadsTheLogFiles()
        {
            Login();
            // Saving an exception makes sure there is a log file to show. The count is read
            // afterwards, so the expected text follows the real number.
            Logging.SaveException(new InvalidOperationException("support test"));
            var logFiles = Logging.GetLogFileCount();

            var screen = Do("item main_menu_nav_drawer_list_view 3");
            Assert.Contains($"mainmenu_support_txtLogFileCount TextView \"Log files: {logFiles}\"", screen);
            Assert.Contains("mainmenu_support_txtDataSizeSummary TextView \"Pending data: 0.00 MB\"", screen);
            Assert.Contains("mainmenu_support_txtMemoryCardStatus TextView \"Memory card status: mounted\"", screen);
            Assert.Contains("mainmenu_support_txtDirectoryCount TextView \"Files awaiting upload: 0\"", screen);

            // Uploading the log files brings the count to 0 and calls api/exceptions under the
            // user name.
            screen = Do("click mainmenu_support_btnUploadLogFiles");
            Assert.Contains("\"Log files: 0\"", screen);
            Assert.Contains("toast \"Success\"", screen);
            Assert.Contains("api/exceptions engineer", File.ReadAllText(Path.Combine(Service.OutFolder, "calls.log")));
        }

        [Fact]
        public void Support_UploadsTheDatabase()
        {
            OpenSupport();

            var screen = Do("click mainmenu_support_btnUploadDatabase");

            Assert.Contains("toast \"Success\"", screen);
            // The service stores exactly one database file whose name starts "1_", with the same
            // size as the device's database file.
            var uploaded = Assert.Single(Directory.GetFiles(Path.Combine(Service.OutFolder, "database"), "1_*.db"));
            Assert.Equal(new FileInfo(IO.DatabaseFilePath).Length, new FileInfo(uploaded).Length);
        }

        [Fact]
        public void Support_ClearsTheDatabaseAfterTwoConfirmations()
        {
            LoginAndDownload();
            // Of the two task files, only the one not yet uploaded is counted as awaiting upload.
            TaskBL.InsertOrUpdate(new TaskFileDTO { TaskId = 5002, FileName = "a.jpg" });
            TaskBL.InsertOrUpdate(new TaskFileDTO { TaskId = 5002, FileName = "b.jpg", Uploaded = true });
            Assert.Contains("\"Files awaiting upload: 1\"", Do("item main_menu_nav_drawer_list_view 5"));

            // Refusing the first confirmation keeps all four jobs.
            Do("click mainmenu_support_btnClearDatabase", "button negative");
            Assert.Equal(4, JobBL.GetJobCountByUserId(1));

            // Accepting the first confirmation asks a second time, and accepting that clears the
            // data and returns to login.
            var screen = Do("click mainmenu_support_btnClearDatabase", "button positive");
            Assert.Contains("message \"All data will be lost. Are you really sure?\"", screen);
            screen = Do("button positive");
            Assert.Contains("activity LoginActivity", screen);
            Assert.Equal(0, JobBL.GetJobCountByUserId(1));
            // Once the user logs in again and opens Support (item 3, as no download has run), the
            // files awaiting upload are gone too.
            Assert.Contains("\"Files awaiting upload: 0\"", Do("type txtUsername engineer", "type txtPassword password1", "click btnLogin", "item main_menu_nav_drawer_list_view 3"));
        }

        [Fact]
        public void Support_CallsItSupportAndComesBackWhenTheCallEnds()
        {
            OpenSupport();

            Assert.Contains("act=android.intent.action.DIAL dat=tel:+44 1632 960 123", Do("click mainmenu_support_btnCallITSupport"));
            // Going off-hook and then idle marks the end of a call, after which the app brings
            // Support back to the front.
            Device.SetCallState(CallState.Offhook);
            Device.SetCallState(CallState.Idle);
            Assert.True(Device.WaitIdle());

            Assert.Contains("activity MainMenuNavigation \"Support\"", Device.Screen());
        }

        [Fact]
        public void Support_OnceLeft_NoLongerReopensWhenACallEnds()
        {
            OpenSupport();
            // Leaving Support for Notifications before the call stops the reopening.
            Do("menu home", "item main_menu_nav_drawer_list_view 2");

            Device.SetCallState(CallState.Offhook);
            Device.SetCallState(CallState.Idle);

            // The "screen" command only reads the current screen.
            Assert.Contains("activity MainMenuNavigation \"Notifications\"", Do("screen"));
        }

        [Fact]
        public void Support_DownloadsAndOpensTheHelpDocument()
        {
            OpenSupport();

            var screen = Do("click mainmenu_support_btnDownloadHelpFile");

            // The help document is saved to IO.HelpDocumentFilePath and handed to a viewer as a
            // PDF. The saved content starts with the PDF signature.
            Assert.Contains("act=android.intent.action.VIEW dat=file://" + IO.HelpDocumentFilePath + " typ=application/pdf", screen);
            Assert.StartsWith("%PDF", File.ReadAllText(IO.HelpDocumentFilePath));
        }

        [Fact]
        public void Support_TestsGpsAndBarcodeAndOpensLogMeIn()
        {
            OpenSupport();

            // GPS fails with no location and succeeds once SetLocation has given one.
            Assert.Contains("toast \"GPS location not found\"", Do("click mainmenu_support_btnTestGPS"));
            Device.SetLocation(53.8, -1.55);
            Assert.Contains("toast \"Success\"", Do("click mainmenu_support_btnTestGPS"));
            Assert.Contains("toast \"Success\"", Do("click mainmenu_support_btnTestBarcode", "scan 5012345678900"));
            // The remote-support button opens a store listing through the market scheme.
            Assert.Contains("dat=market://details?id=com.logmein.rescuemobile", Do("click mainmenu_support_btnOpenLogMeIn"));
        }
    }
}

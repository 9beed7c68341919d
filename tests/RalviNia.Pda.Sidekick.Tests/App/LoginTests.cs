using System;
using Android.Emulator;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Tests.Service;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    public class LoginTests : AppTestBase
    {
        public LoginTests(ScalarServiceFixture service) : base(service) { }

        /// <summary>
        /// Ends the app and starts it again on the same data folder, as after a reboot.
        /// </summary>
        private void Restart()
        {
            // Shutting down and starting again on the same DataFolder keeps the app's stored
            // files, which is what makes this behave like a reboot and not a fresh install.
            Device.Shutdown();
            Device.Start(typeof(Resource).Assembly, DataFolder);
            Assert.True(Device.WaitIdle());
        }

        [Fact]
        public void FirstRun_RunsTheSetupAndShowsVersionAndCopyright()
        {
            var screen = Device.Screen();

            Assert.Contains("dialog AlertDialog \"Executing one-time setup\"", screen);
            Assert.Contains("txtVersion TextView \"Version: 1.0\"", screen);
            Assert.Contains($"txtCopyright TextView \"Sidekick © 1995-{DateTime.Today.Year} Contoso Ltd\"", screen);
            // No user is stored until a login succeeds.
            Assert.Empty(UserBL.GetAll());
        }

        [Theory]
        [InlineData("", "password1", "Reason: Please supply a username..")]
        [InlineData("engineer", "wrong", "Reason: The username and password did not match..")]
        public void Login_RefusesMissingOrWrongDetails(string username, string password, string message)
        {
            var screen = Login(username, password);

            Assert.Contains("activity LoginActivity", screen);
            Assert.Contains("message \"" + message + "\"", screen);
        }

        [Fact]
        public void Login_FirstOnlineThenOfflineAfterARestart()
        {
            Assert.Contains("activity MainMenuNavigation \"Job Management\"", Login());
            Assert.Contains("drawer open", Device.Screen());

            Environment.SetEnvironmentVariable("SCALAR_SERVICE_URL", Service.Url + "/offline");
            Restart();
            var screen = Device.Screen();
            // The setup runs once per data folder, and the restarted app fills in the username
            // from the earlier login, so only the password is typed.
            Assert.DoesNotContain("one-time setup", screen);
            Assert.Contains("txtUsername EditText \"engineer\"", screen);

            screen = Do("type txtPassword password1", "click btnLogin");
            Assert.Contains("activity MainMenuNavigation \"Job Management\"", screen);
        }
    }
}

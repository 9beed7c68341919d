using System;
using System.IO;
using Android.Emulator;
using RalviNia.Pda.Sidekick.Tests.Service;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    /// <summary>
    /// Each test runs the app afresh on the device stand-in, with its own data folder, against the
    /// Scalar replacement, and drives it with the device console's commands.
    /// </summary>
    public abstract class AppTestBase : IClassFixture<ScalarServiceFixture>, IDisposable
    {
        protected AppTestBase(ScalarServiceFixture service)
        {
            Service = service;
            // Each test gets its own data folder, so nothing one test stores reaches the next.
            // Dispose deletes the folder with everything in it.
            DataFolder = Directory.CreateTempSubdirectory("sidekick-device-").FullName;
            // HOME and both service URLs are set before Device.Start. LoginTests changes the
            // service URL and then restarts, which shows the value counts from the start of the
            // app.
            Environment.SetEnvironmentVariable("HOME", DataFolder);
            Environment.SetEnvironmentVariable("SCALAR_SERVICE_URL", service.Url);
            Environment.SetEnvironmentVariable("SCALAR_PORTAL_URL", service.Url);
            Device.Start(typeof(Resource).Assembly, DataFolder);
            Device.WaitIdle();
        }

        protected ScalarServiceFixture Service { get; }

        protected string DataFolder { get; }

        /// <summary>
        /// Runs console commands, one a line, waiting after each as the console does; returns the screen.
        /// </summary>
        protected static string Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                global::Sidekick.Device.Program.Execute(command);
                // A command that leaves the app busy fails the test right here, naming that
                // command. Otherwise a later assertion would read a half-updated screen.
                Assert.True(Device.WaitIdle(), "the app did not settle after: " + command);
            }
            // Errors are checked once, after every command has run.
            Assert.Empty(Device.Errors);
            return Device.Screen();
        }

        /// <summary>
        /// First run: the one-time setup, then a login (the sample engineer's unless told otherwise).
        /// </summary>
        protected static string Login(string username = "engineer", string password = "password1")
        {
            return Do("button neutral", "type txtUsername " + username, "type txtPassword " + password, "click btnLogin");
        }

        /// <summary>
        /// Logs in and downloads the jobs released to the sample engineer.
        /// </summary>
        protected static string LoginAndDownload()
        {
            Login();
            return Do("menu action_download");
        }

        public void Dispose()
        {
            // Lets running work end before the app stops and its folder is deleted.
            Device.WaitIdle();
            Device.Shutdown();
            Directory.Delete(DataFolder, true);
        }
    }
}

/*
 * Checks that an exception upload which cannot reach the service reports failure and leaves the
 * saved log files in place.
 */
using System;
using System.Threading.Tasks;
using RalviNia.Pda.Sidekick.Common;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.Common
{
    public class LoggingTests
    {
        [Fact]
        public async Task UploadExceptions_ServiceUnreachable_KeepsTheLog()
        {
            // Saving one exception first means there is at least one log file to upload.
            Logging.SaveException(new InvalidOperationException("Task could not be finished"));
            var before = Logging.GetLogFileCount();
            // Points the service at a local port with no listener, so the upload cannot connect.
            TestDevice.UseUnreachableService();

            var uploaded = await Logging.UploadExceptions("engineer", Security.Hash("password"));

            Assert.False(uploaded);
            Assert.Equal(before, Logging.GetLogFileCount());
        }
    }
}

/*
 * Checks that when a service call throws an exception other than a connection failure,
 * ServiceQuery returns the supplied exception result and writes one more log file.
 */
using System;
using System.Threading.Tasks;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.DAL;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.Common
{
    public class BaseServiceAPITests
    {
        [Fact]
        public async Task ServiceQuery_OtherFailure_LogsItAndReturnsExceptionResult()
        {
            var before = Logging.GetLogFileCount();

            // The lambda throws InvalidOperationException, and the test expects the third argument
            // back rather than the second.
            var result = await BaseServiceAPI.ServiceQuery<string>(() => throw new InvalidOperationException("Bad reply"), "connection issue", "exception");

            Assert.Equal("exception", result);
            Assert.Equal(before + 1, Logging.GetLogFileCount());
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.DAL;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.Common
{
    public class BaseServiceAPITests
    {
        [Fact]
        public async Task ServiceQuery_ConnectionRefused_ReturnsConnectionIssueResult()
        {
            TestDevice.UseUnreachableService();
            var api = new ExceptionServiceAPI("engineer", Security.Hash("password"));

            var result = await BaseServiceAPI.ServiceQuery(() => api.UploadExceptions(new List<ExceptionDTO>()), "connection issue", "exception");

            Assert.Equal("connection issue", result);
        }

        [Fact]
        public async Task ServiceQuery_OtherFailure_LogsItAndReturnsExceptionResult()
        {
            var before = Logging.GetLogFileCount();

            var result = await BaseServiceAPI.ServiceQuery<string>(() => throw new InvalidOperationException("Bad reply"), "connection issue", "exception");

            Assert.Equal("exception", result);
            Assert.Equal(before + 1, Logging.GetLogFileCount());
        }
    }
}

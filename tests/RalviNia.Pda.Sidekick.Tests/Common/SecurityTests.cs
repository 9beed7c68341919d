/*
 * Checks that Security.Hash gives fixed uppercase hexadecimal digests, including one for a
 * non-ASCII character that depends on the text encoding.
 */
using RalviNia.Pda.Sidekick.Common;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.Common
{
    public class SecurityTests
    {
        [Theory]
        [InlineData("password", "5F9706BFAF87B74CDA08AE7B830DC6D0")]
        [InlineData("£", "D99731D14C7750048538404FEBB0E357")]
        public void Hash_IsTheUppercaseHexMd5OfTheUtf8Text(string data, string expected)
        {
            Assert.Equal(expected, Security.Hash(data));
        }
    }
}

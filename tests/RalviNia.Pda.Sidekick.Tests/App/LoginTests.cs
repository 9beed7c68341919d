using Android.Emulator;
using RalviNia.Pda.Sidekick.Tests.Service;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    public class LoginTests : AppTestBase
    {
        public LoginTests(ScalarServiceFixture service) : base(service) { }

        [Fact]
        public void Login_FirstRunOnline_OpensTheJobList()
        {
            var screen = Login();
            Assert.Contains("activity MainMenuNavigation", screen);
        }
    }
}

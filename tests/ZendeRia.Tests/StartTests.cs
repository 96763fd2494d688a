// Tests: starting the app.
using Xunit;

namespace ZendeRia.Tests
{
    [Collection("app")]
    public class StartTests
    {
        readonly AppFixture app;
        public StartTests(AppFixture app) => this.app = app;

        [Fact]
        public void ShowsLaunchPageWithLogin()
        {
            // With no account given, the update popup comes up first, so it is dismissed before
            // the test checks for the Login entry.
            using var phone = app.Phone();
            phone.WaitFor("== AppUpdatePopup ==");
            phone.Tap("Not Now");
            Assert.Contains("] Login", phone.WaitFor("== LaunchPage =="));
        }
    }
}

// Tests: signing in, the access gate, and the app-update popup.
using System;
using Xunit;
using ZendeRia.Host;

namespace ZendeRia.Tests
{
    [Collection("app")]
    public class SignInTests
    {
        readonly AppFixture app;
        public SignInTests(AppFixture app) => this.app = app;

        /// <summary>
        /// Dismisses the update popup that appears at start, then taps Login on LaunchPage. It
        /// returns without waiting for the result, so each test waits for its own outcome screen.
        /// The caller owns the returned phone and disposes it with using.
        /// </summary>
        Phone Login(string account)
        {
            var phone = app.Phone(account);
            phone.WaitFor("== AppUpdatePopup ==");
            phone.Tap("Not Now");
            phone.WaitFor("== LaunchPage ==");
            phone.Tap("Login");
            return phone;
        }

        [Fact]
        public void LearnerReachesTheTabsPage()
        {
            using var phone = Login(AppFixture.Learner);
            // After a successful login the update popup appears a second time, and it must be
            // closed before the tabs page shows.
            phone.WaitFor("== AppUpdatePopup ==");
            phone.Tap("Not Now");
            var screen = phone.WaitFor("== BottomNavigationPage ==");
            Assert.Contains("Recommended Courses", screen);
            // The check starts at "] " so it matches More whatever tap number comes before it.
            Assert.Contains("] More", screen);
        }

        [Fact]
        public void NoClaimAccountIsDeniedAndSignsOutThenGraphOnlyAccountDoesNotExist()
        {
            // After the access-denied page, the test signs out and confirms, then dismisses the
            // update popup again before it can reach Login.
            using var phone = Login("nora.kim@corp.example");
            Assert.Contains("Please Contact Administrator", phone.WaitFor("== AccessDeniedPage =="));
            phone.Tap("Sign Out");
            phone.WaitFor("Are you sure you want to logout?");
            phone.Tap("Ok");
            phone.WaitFor("== AppUpdatePopup ==");
            phone.Tap("Not Now");
            phone.WaitFor("] Login");

            // The variable is set for the whole process before Login is tapped again on the same
            // phone, so this second sign-in uses that account without opening a new phone.
            Environment.SetEnvironmentVariable("ZENDERIA_ACCOUNT", "greg.hall@corp.example");
            phone.Tap("Login");
            phone.WaitFor("Account does not exist. Please contact administrator.");
            phone.Tap("Ok");
            Assert.Contains("] Login", phone.WaitFor("== LaunchPage =="));
        }

        [Fact]
        public void RefusedSignInShowsLoginFailed()
        {
            // With an empty account the sign-in is refused. The alert is drawn over LaunchPage, so
            // one screen contains both texts.
            using var phone = Login("");
            var screen = phone.WaitFor("-- alert: Access Denied");
            Assert.Contains("You don't have enough permissions to use this application.", screen);
            Assert.Contains("== LaunchPage ==", screen);
        }

        [Fact]
        public void NewerVersionOpensUpdatePopupAndUpdateOpensItsUrl()
        {
            // Tapping Update shows up as an "opened:" line with the store address, and the app
            // then continues to LaunchPage.
            using var phone = app.Phone();
            phone.WaitFor("== AppUpdatePopup ==");
            phone.Tap("Update");
            var screen = phone.WaitFor("== LaunchPage ==");
            Assert.Contains("opened: https://play.google.com/store/apps/details?id=com.example.academy", screen);
        }
    }
}

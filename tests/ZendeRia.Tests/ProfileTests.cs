// Tests: the profile page and signing out from it.
using Xamarin.Essentials;
using Xunit;
using ZendeRia.Host;

namespace ZendeRia.Tests
{
    /// <summary>
    /// Runs on the shared server and changes only phone-side state.
    /// </summary>
    [Collection("app")]
    public class ProfileTests
    {
        readonly AppFixture app;
        public ProfileTests(AppFixture app) => this.app = app;

        /// <summary>
        /// Signs in and opens the profile from the menu; callers wait for the page.
        /// </summary>
        Phone OpenProfile()
        {
            var phone = app.SignIn();
            phone.Tap("(HamburgerMenu)");
            return phone;
        }

        [Fact]
        public void SignOutReturnsToLaunchPageAndLoginSignsInAgain()
        {
            using var phone = OpenProfile();
            var screen = phone.WaitFor("== NavigationProfilePage ==");
            Assert.Contains("Ann Lee", screen);
            Assert.Contains("App Version 1.0.1", screen);
            phone.Tap("Sign Out");
            phone.WaitFor("Are you sure you want to logout?");
            phone.Tap("Cancel");
            // Cancelling the confirmation leaves the profile open with no alert.
            Assert.DoesNotContain("-- alert", phone.WaitFor("== NavigationProfilePage =="));
            phone.Tap("Sign Out");
            phone.WaitFor("Are you sure you want to logout?");
            // Confirming signs out to the launch flow, which shows the update popup and Login
            // again.
            phone.Tap("Ok");
            phone.WaitFor("== AppUpdatePopup ==");
            phone.Tap("Not Now");
            phone.WaitFor("] Login");
            phone.Tap("Login");
            phone.WaitFor("== AppUpdatePopup ==");
            phone.Tap("Not Now");
            Assert.Contains("Recommended Courses", phone.WaitFor("== BottomNavigationPage =="));
        }

        [Fact]
        public void WithoutNetworkSignOutWarnsAndStays()
        {
            using var phone = OpenProfile();
            phone.WaitFor("== NavigationProfilePage ==");
            // Sets the process-wide network state to none so that signing out sees no network. It
            // is restored after the dialog so later tests in the shared collection have network
            // again.
            Connectivity.NetworkAccess = NetworkAccess.None;
            phone.Tap("Sign Out");
            phone.WaitFor("Unable to load data, please refresh again.");
            phone.Tap("Ok");
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            Assert.Contains("Ann Lee", phone.WaitFor("== NavigationProfilePage =="));
            // Close leaves the profile and returns to the tabs page.
            phone.Tap("(Close)");
            Assert.Contains("Recommended Courses", phone.WaitFor("== BottomNavigationPage =="));
        }
    }
}

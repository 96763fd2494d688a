// Tests: the Home tab of the tabs page.
using System.Linq;
using Xunit;
using ZendeRia.Host;

namespace ZendeRia.Tests
{
    /// <summary>
    /// Runs on its own server, since it adds to the cart and creates an order.
    /// </summary>
    [Collection("app")]
    public class HomeTests
    {
        readonly AppFixture app;
        public HomeTests(AppFixture app) => this.app = app;

        [Fact]
        public void HomeShowsCountsRecommendedCoursesVideosAndCartCount()
        {
            using var server = LearningApi.Server.StartAsync(0).GetAwaiter().GetResult();
            // Adds three sessions and charges them to the account, which turns them into
            // enrolments. Then one more session is left in the cart, so the badge shows 1.
            foreach (var session in new[] { 1081, 1021, 1042 })
                AppFixture.Post(server, "ShoppingCart/Add", $"{{\"addedBy\":\"{AppFixture.Learner}\",\"sessionId\":{session}}}");
            AppFixture.Post(server, "Payment/CreateOrder/ChargeAccount", $"{{\"userEmail\":\"{AppFixture.Learner}\"}}");
            AppFixture.Post(server, "ShoppingCart/Add", $"{{\"addedBy\":\"{AppFixture.Learner}\",\"sessionId\":1061}}");

            using var phone = app.SignIn(url: server.Urls.First());
            var home = phone.WaitFor("Thermostat Wiring");
            // The first button is the cart count, followed by the cart and menu icons.
            Assert.StartsWith("== BottomNavigationPage ==\n[1] 1\n[2] (ContinueShopping)\n[3] (HamburgerMenu)", home);
            // The tile counts come from the server's enrolments, including the order placed above.
            Assert.Contains("2 Due Soon Courses\n[6] 1 Newly enrolled courses \n[7] 1 Courses In Progress\n[8] 3 Courses Upcoming", home);
            Assert.Contains("Safety Basics", home);
            Assert.Contains("Customer Care Essentials", home);
            // Recommended courses and videos are shown only in part; the missing names must not
            // appear.
            Assert.DoesNotContain("Advanced Controls", home);
            Assert.Contains("Chiller Startup Checklist", home);
            Assert.DoesNotContain("Compressor Diagnostics", home);
            // The screen ends with the four tab buttons.
            Assert.EndsWith("[16] Home\n[17] Catalog\n[18] My Courses\n[19] More", home);

            // A video tile opens its link in the browser.
            phone.Tap("Chiller Startup Checklist");
            phone.WaitFor("opened: https://www.youtube.com/watch?v=chl0001");
            phone.Tap("More");
            Assert.Contains("[4] Course Approvals\n[5] Videos\n[6] Home", phone.WaitFor("Course Approvals"));
        }
    }
}

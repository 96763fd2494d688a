// Tests: course approvals (lists, status filter, approvers, approve and reject); fresh servers where requests change.
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;
using ZendeRia.Host;

namespace ZendeRia.Tests
{
    /// <summary>
    /// Joins the shared "app" collection, so all tests here share one AppFixture and its server.
    /// The assembly attribute turns off parallel runs, which matters because AppFixture.Phone
    /// passes the host and account through process-wide environment variables just before each
    /// phone starts.
    /// </summary>
    [Collection("app")]
    public class ApprovalsTests
    {
        /// <summary>
        /// Second account that makes the requests, while AppFixture.Learner acts as the approver.
        /// </summary>
        const string Requester = "ben.cole@corp.example";
        readonly AppFixture app;
        public ApprovalsTests(AppFixture app) => this.app = app;

        /// <summary>
        /// Signs in, goes through More to Course Approvals and returns only after the "Your
        /// Requests" heading shows, so callers start from a loaded page; a null url means the
        /// shared fixture server.
        /// </summary>
        Phone OpenApprovals(string account, string url = null)
        {
            var phone = app.SignIn(account, url);
            phone.Tap("More");
            phone.Tap("Course Approvals");
            phone.WaitFor("Your Requests");
            return phone;
        }

        /// <summary>
        /// Matches numbered buttons whose label is exactly text, as "[n] text" ending the line, so
        /// "Approve" does not also catch longer labels; group 1 holds the button number.
        /// </summary>
        static MatchCollection Buttons(string screen, string text) => Regex.Matches(screen, $@"\[(\d+)\] {text}(\n|$)");

        /// <summary>
        /// Taps the last matching button by its number: with "[12] Approve" and "[15] Approve" on
        /// screen it taps 15. Last() throws if nothing matches, which fails the test.
        /// </summary>
        static void TapLast(Phone phone, string text) => phone.Tap(int.Parse(Buttons(phone.Screen, text).Last().Groups[1].Value));

        [Fact]
        public async Task ApprovingAFreeRequestEnrolsTheRequester()
        {
            // Uses its own server because approving changes the requests and enrolments; await
            // using stops it when the test ends.
            await using var server = await LearningApi.Server.StartAsync(0);
            using (var approver = OpenApprovals(AppFixture.Learner, server.Urls.First()))
            {
                // The label carries the request count the page shows: 2 here, and 3 in the tests
                // that post one more request first.
                approver.Tap("Your Approval Requests 2");
                Assert.Contains("Advanced Controls - Dallas $0", approver.WaitFor("Reject\n"));
                // Approving a $0 request goes straight to an order confirmation, whereas the paid
                // request below lands in the cart.
                TapLast(approver, "Approve");
                var order = approver.WaitFor("Order Number");
                Assert.Contains("Learner's Name\n:\nBen Cole", order);
                Assert.Contains("Session Name\n:\nAdvanced Controls - Dallas", order);
            }
            // A second app session reads the change back from the server instead of trusting the
            // screen left by the approval.
            using (var approver = OpenApprovals(AppFixture.Learner, server.Urls.First()))
            {
                approver.Tap("Your Approval Requests");
                Assert.Contains("No Records Found", approver.WaitFor("[x] Pending"));
                approver.Tap("] Approved");
                // Once a row is approved it offers no Approve button.
                Assert.Empty(Buttons(approver.WaitFor("Advanced Controls - Dallas"), "Approve"));
            }
            // The requester sees the same request under Approved and then the new enrolment under
            // My Courses.
            using var requester = OpenApprovals(Requester, server.Urls.First());
            requester.Tap("] Approved");
            requester.Tap("Advanced Controls - Dallas");
            Assert.Contains("\nApproved\n", requester.WaitFor("Multiple Approvers"));
            requester.Back();
            requester.Tap("My Courses");
            requester.WaitFor("Advanced Controls Advanced Controls - Dallas");
        }

        [Fact]
        public async Task RejectingAPaidRequestInTheCartEmptiesItAndTellsTheRequester()
        {
            await using var server = await LearningApi.Server.StartAsync(0);
            // Posts a paid request before any phone starts, which raises the approver's count from
            // 2 to 3.
            AppFixture.Post(server, "Course/SaveApprovalRequest", $"{{\"email\":\"{Requester}\",\"sessionId\":1042}}");
            using (var approver = OpenApprovals(AppFixture.Learner, server.Urls.First()))
            {
                approver.Tap("Your Approval Requests 3");
                approver.WaitFor("Advanced Controls - Virtual $200");
                // Approving a paid request puts it in the approver's cart instead of ordering it.
                TapLast(approver, "Approve");
                var cart = approver.WaitFor("Shopping Cart (1)");
                Assert.Contains("Learner's Name: Ben Cole", cart);
                approver.Back();
                approver.WaitFor("Advanced Controls - Virtual $200");
                // A second approval of the same request is refused while it is still in the cart.
                TapLast(approver, "Approve");
                Assert.Contains("This course is already exists in your shopping cart", approver.WaitFor("-- dialog: Warning"));
                approver.Tap("Ok");
                // Rejecting the request takes it back out of the cart: the page returns with no
                // $200 row and the cart button first.
                TapLast(approver, "Reject");
                approver.WaitFor("Are you sure you want to reject?");
                approver.Tap("Yes");
                var after = approver.WaitFor("toast: Deleted Successfully");
                Assert.DoesNotContain("$200", after);
                Assert.StartsWith("== CourseApprovalsPage ==\n[1] (ContinueShopping)", after);
                approver.Tap("] Rejected");
                // Two matches under Rejected: the row already rejected on the server plus the one
                // just rejected.
                Assert.Equal(2, Regex.Matches(approver.WaitFor("Advanced Controls - Virtual $200"), "Advanced Controls - Virtual").Count);
            }
            using var requester = OpenApprovals(Requester, server.Urls.First());
            // The rejected request is gone from the requester's pending list.
            Assert.DoesNotContain("Advanced Controls - Virtual", requester.WaitFor("Your Requests 3"));
            requester.Tap("] Rejected");
            Assert.Equal(2, Regex.Matches(requester.WaitFor("Advanced Controls - Virtual"), "Advanced Controls - Virtual").Count);
        }

        [Fact]
        public async Task ApprovingARequesterWithoutAProfileStopsWithAnError()
        {
            await using var server = await LearningApi.Server.StartAsync(0);
            // Posts a request for an account the server has no profile for, so approving it has to
            // fail.
            AppFixture.Post(server, "Course/SaveApprovalRequest", "{\"email\":\"greg.hall@corp.example\",\"sessionId\":1041}");
            using var approver = OpenApprovals(AppFixture.Learner, server.Urls.First());
            approver.Tap("Your Approval Requests 3");
            approver.WaitFor("Reject\n");
            TapLast(approver, "Approve");
            Assert.Contains("Some Error Occured", approver.WaitFor("-- dialog: Warning"));
            approver.Tap("Ok");
            // After the warning no order confirmation is shown.
            Assert.DoesNotContain("Order Number", approver.Screen);
        }

        [Fact]
        public void StatusBoxesFilterAndApproversOpen()
        {
            // Runs read-only on the shared server; the requester has no approver section, and
            // Pending is the default filter.
            using var phone = OpenApprovals(Requester);
            var pending = phone.WaitFor("Advanced Controls - Dallas");
            Assert.DoesNotContain("Your Approval Requests", pending);
            Assert.DoesNotContain("Advanced Controls - Virtual", pending);
            phone.Tap("] Rejected");
            Assert.Contains("Advanced Controls - Dallas", phone.WaitFor("Advanced Controls - Virtual"));
            // Tapping a checked box unchecks it, leaving only Rejected, so the pending row
            // disappears.
            phone.Tap("[x] Pending");
            Assert.DoesNotContain("Advanced Controls - Dallas", phone.WaitFor("Advanced Controls - Virtual"));
            // Unchecking the last box brings Pending back as checked, with its row.
            phone.Tap("[x] Rejected");
            Assert.Contains("[x] Pending", phone.WaitFor("Advanced Controls - Dallas"));
            phone.Tap("Advanced Controls - Dallas");
            phone.Tap("Multiple Approvers");
            // The dialog lists the approvers in order under a close button.
            Assert.Contains("Approvers\n[1] (Close.png)\nAnn Lee\nManager\nNora Kim", phone.WaitFor("== CourseApproversDialog =="));
            phone.Tap("(Close.png)");
            phone.WaitFor("== CourseApprovalsPage ==");
        }
    }
}

// Tests: enrolling in a session (prerequisites, approval request, add to cart); fresh servers where the cart or requests change.
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace ZendeRia.Tests
{
    /// <summary>
    /// Every class in the "app" collection gets the same AppFixture through its constructor, and
    /// xUnit runs the tests of one collection one after another rather than in parallel.
    /// </summary>
    [Collection("app")]
    public class RegisterTests
    {
        readonly AppFixture app;
        public RegisterTests(AppFixture app) => this.app = app;

        [Fact]
        public async Task EnrollAddsToCartOnceAndOpensCart()
        {
            // This test starts its own server with port 0 and passes its first URL to OpenCourse,
            // so the cart it fills stays on that server, and await using disposes the server when
            // the test ends.
            await using var server = await LearningApi.Server.StartAsync(0);
            using var phone = CourseDetailsTests.OpenCourse(app, "Customer Care Essentials", url: server.Urls.First());
            // "[1] 1" must be missing before enrolling, so the StartsWith check on the cart shows
            // that enrolling produced that line.
            Assert.DoesNotContain("[1] 1\n", phone.WaitFor("Enroll"));
            phone.Tap("Enroll");
            var cart = phone.WaitFor("== CartPage ==");
            Assert.StartsWith("== CartPage ==\n[1] 1\n", cart);
            Assert.Contains("Session Name: Customer Care - Live", cart);
            // Going back to the same course and enrolling a second time must not add it again. The
            // app shows a Warning dialog instead.
            phone.Back();
            phone.WaitFor("== CourseDetailsPage ==");
            phone.Tap("Enroll");
            var alert = phone.WaitFor("-- dialog: Warning");
            Assert.Contains("This course is already exists in your shopping cart", alert);
        }

        [Fact]
        public void UnmetPrerequisitesShowTheServersMessage()
        {
            // No URL is passed, so OpenCourse uses its default server. The test only reads the
            // prerequisite check and does not change any data there.
            using var phone = CourseDetailsTests.OpenCourse(app, "Chiller Service", "ben.cole@corp.example");
            phone.WaitFor("Enroll");
            phone.Tap("Enroll");
            var dialog = phone.WaitFor("== PreRequisitesDialog ==");
            Assert.Contains("Please complete the prerequisite course(s) 'Safety Basics' before registering for this course.", dialog);
        }

        [Fact]
        public async Task ApprovalCourseFilesARequest()
        {
            // Filing an approval request changes what the server holds, and the second tap depends
            // on that request still being pending, so the test uses a fresh server.
            await using var server = await LearningApi.Server.StartAsync(0);
            using var phone = CourseDetailsTests.OpenCourse(app, "Advanced Controls", "ben.cole@corp.example", server.Urls.First());
            var page = phone.WaitFor("Course Approval Required");
            // The page can show more than one "[n] Enroll" entry, so the number of the last match
            // is parsed and tapped by index. For example, with "[7] Enroll" and "[12] Enroll" on
            // screen, the test taps 12.
            var virtualEnroll = int.Parse(Regex.Matches(page, @"\[(\d+)\] Enroll").Last().Groups[1].Value);
            phone.Tap(virtualEnroll);
            Assert.Contains("Are you sure you want to request for course approval?", phone.WaitFor("== CourseApprovalDialog =="));
            phone.Tap("Yes");
            Assert.Contains("Your course approval request has been submitted successfully", phone.WaitFor("-- dialog: Information"));
            phone.Tap("Ok");
            // The same index is tapped again after the Information dialog closes, and the server
            // refuses a second request while the first one is pending.
            phone.Tap(virtualEnroll);
            Assert.Contains("An approval request for this session is already pending", phone.WaitFor("-- dialog: Warning"));
        }
    }
}

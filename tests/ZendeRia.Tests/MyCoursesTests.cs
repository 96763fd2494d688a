// Tests: the My Courses tab (list, filter, search) and each row's actions.
using Xunit;
using ZendeRia.Host;

namespace ZendeRia.Tests
{
    /// <summary>
    /// Read-only tests on the shared server.
    /// </summary>
    [Collection("app")]
    public class MyCoursesTests
    {
        readonly AppFixture app;
        public MyCoursesTests(AppFixture app) => this.app = app;

        /// <summary>
        /// Signs in as the learner and waits for the home counts, so later taps land on a loaded
        /// page.
        /// </summary>
        Phone SignIn()
        {
            var phone = app.SignIn();
            phone.WaitFor("Courses Upcoming");
            return phone;
        }

        /// <summary>
        /// Opens My Courses and returns the screen once the result count shows.
        /// </summary>
        static string MyCourses(Phone phone)
        {
            phone.Tap("My Courses");
            return phone.WaitFor("Showing Results");
        }

        [Fact]
        public void ListsEnrolmentsAndFiltersThem()
        {
            using var phone = SignIn();
            var list = MyCourses(phone);
            // The default list shows four enrolments and leaves out the cancelled v2 course.
            Assert.Contains("Showing Results of 4 items", list);
            Assert.Contains("Safety Basics - Online $0", list);
            Assert.Contains("Virtual Troubleshooting - Live Due Soon $75", list);
            Assert.Contains("Refrigerant Handling (v1)", list);
            Assert.Contains("Advanced Controls - Dallas Newly enrolled courses", list);
            Assert.DoesNotContain("Refrigerant Handling (v2)", list);

            phone.Tap("(Filter.png)");
            // The filter dialog shows a count next to each status.
            Assert.Contains("Courses Upcoming 1\n[6] Completed Courses 1\n[7] Courses Cancelled  1\n[8] All Enrolled Courses 4",
                phone.WaitFor("== MyCoursesFilterDialog =="));
            phone.Tap("Courses Upcoming");
            list = phone.WaitFor("Showing Results of 1 items");
            Assert.Contains("Advanced Controls", list);
            Assert.DoesNotContain("Safety Basics", list);

            // After a status is chosen the icon is highlighted, and tapping it reopens the dialog
            // to switch status.
            phone.Tap("(FilterHighlighted)");
            phone.WaitFor("== MyCoursesFilterDialog ==");
            phone.Tap("Courses Cancelled");
            Assert.Contains("Refrigerant Handling (v2)", phone.WaitFor("Showing Results of 1 items"));
        }

        [Fact]
        public void NewlyAssignedListsABulkAssignedCourseNotYetStarted()
        {
            // Another account, whose only newly enrolled course is the bulk-assigned one.
            using var phone = app.SignIn("ben.cole@corp.example");
            MyCourses(phone);
            phone.Tap("(Filter.png)");
            phone.WaitFor("== MyCoursesFilterDialog ==");
            phone.Tap("Newly enrolled courses");
            var list = phone.WaitFor("Showing Results of 1 items");
            Assert.Contains("Customer Care - Live", list);
            Assert.DoesNotContain("Safety Basics", list);
        }

        [Fact]
        public void HomeTilesOpenMyCoursesWithTheirFilter()
        {
            using var phone = SignIn();
            // Each home tile opens My Courses with its own filter already applied.
            phone.Tap("Due Soon Courses");
            var list = phone.WaitFor("Showing Results of 1 items");
            Assert.Contains("Virtual Troubleshooting", list);
            Assert.DoesNotContain("Advanced Controls", list);

            phone.Tap("Home");
            phone.Tap("Newly enrolled courses");
            list = phone.WaitFor("Showing Results of 1 items");
            Assert.Contains("Advanced Controls", list);
            Assert.DoesNotContain("Virtual Troubleshooting", list);

            phone.Tap("Home");
            // View all opens the unfiltered list of four.
            phone.Tap("View all");
            Assert.Contains("Showing Results of 4 items", phone.WaitFor("Safety Basics - Online"));
        }

        [Fact]
        public void SearchNarrowsByCourseName()
        {
            using var phone = SignIn();
            MyCourses(phone);
            // The uppercase search still matches, so the search ignores case.
            phone.Type("Search by course name", "TROUBLE");
            var list = phone.WaitFor("Showing Results of 1 items");
            Assert.Contains("Virtual Troubleshooting", list);
            Assert.DoesNotContain("Safety Basics", list);
            // A search with no match shows 0 items.
            phone.Type("Search by course name", "zzz");
            Assert.DoesNotContain("Virtual Troubleshooting", phone.WaitFor("Showing Results of 0 items"));
        }

        [Fact]
        public void LaunchCourseOpensTheBrowserOrTheVirtualDialog()
        {
            using var phone = SignIn();
            MyCourses(phone);
            // Taps by button number because rows share labels; 9, 11 and 15 assume the default
            // order of the four rows.
            phone.Tap(9);
            Assert.Contains("opened: https://learn.example/d2l/home/101", phone.Screen);

            // A row with a virtual class opens a dialog offering both the class and the course
            // content.
            phone.Tap(11);
            phone.WaitFor("== LaunchCourseDialog ==");
            phone.Tap("Click here for virtual class");
            Assert.Contains("opened: https://meet.example/j/1031", phone.WaitFor("Showing Results"));

            phone.Tap(11);
            phone.WaitFor("== LaunchCourseDialog ==");
            phone.Tap("access course content");
            Assert.Contains("opened: https://learn.example/d2l/home/103", phone.WaitFor("Showing Results"));

            // A course whose enrolment is still in progress only shows a toast.
            phone.Tap(15);
            Assert.Contains("toast: Course Enrollment In Progress", phone.Screen);
        }

        [Fact]
        public void ExpandedRowShowsDetailsAndTheMeetingUrl()
        {
            using var phone = SignIn();
            MyCourses(phone);
            // Tapping a row expands it; the in-person row offers a schedule but no meeting link.
            phone.Tap("Advanced Controls");
            var row = phone.WaitFor("Carl Diaz");
            Assert.Contains("Dallas Training Center\n[16] View Schedule\n", row);
            Assert.DoesNotContain("View Meeting URL", row);

            phone.Tap("Virtual Troubleshooting");
            // The virtual row's meeting link dialog can copy the link and join; Cancel closes it
            // again.
            phone.Tap("View Meeting URL");
            Assert.Contains("[2] https://meet.example/j/1031", phone.WaitFor("== MeetingUrlDialog =="));
            phone.Tap("(CopyClipboard.png)");
            Assert.Contains("toast: Meeting URL Copied", phone.Screen);
            phone.Tap("Join");
            Assert.Contains("opened: https://meet.example/j/1031", phone.Screen);
            phone.Tap("Cancel");
            phone.WaitFor("Showing Results");
        }
    }
}

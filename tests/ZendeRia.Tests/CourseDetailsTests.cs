// Tests: opening a course (versions, details, attachments, prerequisites, session filter, view schedule).
using System;
using Xunit;
using ZendeRia.Host;

namespace ZendeRia.Tests
{
    /// <summary>
    /// Read-only tests on the shared server.
    /// </summary>
    [Collection("app")]
    public class CourseDetailsTests
    {
        readonly AppFixture app;
        public CourseDetailsTests(AppFixture app) => this.app = app;

        /// <summary>
        /// Shared with other test classes. It opens the catalog and taps the course without
        /// waiting, because callers may get the details page or the version picker.
        /// </summary>
        internal static Phone OpenCourse(AppFixture app, string course, string account = AppFixture.Learner, string url = null)
        {
            var phone = app.SignIn(account, url);
            phone.Tap("Catalog");
            phone.WaitFor("Course Catalog");
            phone.Tap(course);
            return phone;
        }

        /// <summary>
        /// Formats a date the given number of days from today as MM/dd/yyyy, the way the schedule
        /// shows session dates; Day(10) is ten days from today.
        /// </summary>
        static string Day(int days) => DateTime.Today.AddDays(days).ToString("MM/dd/yyyy");
        /// <summary>
        /// Takes the first three letters of the DayOfWeek enum name, for example "Mon". The name
        /// does not depend on the culture.
        /// </summary>
        static string Weekday(int days) => DateTime.Today.AddDays(days).DayOfWeek.ToString()[..3];

        [Fact]
        public void ShowsCourseWithSessionsAttachmentsPrerequisitesAndSchedule()
        {
            using var phone = OpenCourse(app, "Chiller Service");
            var page = phone.WaitFor("== CourseDetailsPage ==");
            Assert.Contains("Chiller Service\nHands-on chiller maintenance.", page);
            Assert.Contains("Carl Diaz\n09:00 AM EST to 05:00 PM EST\n100 Main St, Dallas, TX 75201, USA", page);
            Assert.Contains("] View Schedule\n[9] Enroll\nMaria Lopez", page);
            // The page ends with the last session's weekdays, 20 and 21 days from today, followed
            // by its View Schedule button.
            Assert.EndsWith($"{Weekday(20)}, {Weekday(21)}\n[10] View Schedule", page);
            phone.Tap("Service Manual");
            Assert.Contains("opened: https://cdn.example/docs/chiller-service-manual.pdf", phone.Screen);
            phone.Tap("Prerequisites");
            Assert.Contains("Prerequisites\nSafety Basics\nSession", phone.Screen);
            phone.Tap("View Schedule");
            var schedule = phone.WaitFor("== ViewScheduleDialog ==");
            Assert.Contains($"Chiller Service - Dallas\nSession Date\n{Day(10)} - {Day(12)}", schedule);
            // An in-person session's schedule has no meeting link.
            Assert.DoesNotContain("Join Meeting", schedule);
            // The tile view shows each day; day 11 is the middle day of the 10 to 12 range.
            phone.Tap("(TileView.png)");
            Assert.Contains($"Date\n{Day(11)}\nTime\n09:00 AM - 05:00 PM\nSession type\nIn-Person\nInstructor\nCarl Diaz", phone.Screen);
            phone.Tap("Close");
            phone.WaitFor("== CourseDetailsPage ==");
        }

        [Fact]
        public void ScheduleOfAVirtualSessionJoinsTheMeeting()
        {
            using var phone = OpenCourse(app, "Customer Care Essentials");
            phone.WaitFor("Enroll");
            phone.Tap("View Schedule");
            phone.WaitFor("Join Meeting");
            // A virtual session's schedule offers Join Meeting, which opens its link.
            phone.Tap("Join Meeting");
            Assert.Contains("opened: https://meet.example/j/1081", phone.Screen);
        }

        [Fact]
        public void SessionFilterNarrowsValidatesAndResets()
        {
            using var phone = OpenCourse(app, "Chiller Service");
            phone.WaitFor("Maria Lopez");
            phone.Tap("(Filter.png)");
            phone.WaitFor("Instructor");
            // Applying with nothing chosen gives the start and end date warning.
            phone.Tap("Apply Filter");
            Assert.Contains("Startdate, End date dropdown values should either selected or not selected.", phone.Screen);
            phone.Tap("Ok");
            phone.Tap("Instructor");
            phone.Tap("Carl Diaz");
            phone.Tap("Apply Filter");
            // The highlighted icon marks an active filter, and the second instructor's session is
            // hidden.
            var page = phone.WaitFor("(FilterHighlighted)");
            Assert.Contains("Carl Diaz", page);
            Assert.DoesNotContain("Maria Lopez", page);
            phone.Tap("(FilterHighlighted)");
            phone.WaitFor("Instructor");
            // Reset all clears the filter; closing the dialog then brings back the full list and
            // the plain icon.
            phone.Tap("Reset all");
            Assert.Contains("Filters Reset", phone.Screen);
            phone.Tap("Ok");
            phone.Tap("(Close.png)");
            Assert.Contains("Maria Lopez", phone.WaitFor("(Filter.png)"));
        }

        [Fact]
        public void CourseWithTwoVersionsAsksForTheVersionFirst()
        {
            // A course with two versions opens the version picker before any details; choosing v1
            // loads that version's page.
            using var phone = OpenCourse(app, "Refrigerant Handling");
            var versions = phone.WaitFor("== VersionedSessionsDialog ==");
            Assert.Contains("Multiple course version detected!. Please select version and continue.", versions);
            Assert.Contains("Refrigerant Handling (v2)", versions);
            phone.Tap("Refrigerant Handling (v1)");
            Assert.Contains("Refrigerant Handling (v1)\nSafe refrigerant recovery.", phone.WaitFor("== CourseDetailsPage =="));
        }
    }
}

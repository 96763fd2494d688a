// Tests: the Catalog tab (list, search, filter) and the catalog filter's validations.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZendeRia.Host;

namespace ZendeRia.Tests
{
    /// <summary>
    /// Uses the shared server except where a test has to stop its own.
    /// </summary>
    [Collection("app")]
    public class CatalogTests
    {
        readonly AppFixture app;
        public CatalogTests(AppFixture app) => this.app = app;

        /// <summary>
        /// A null url signs in against the shared fixture server.
        /// </summary>
        Phone OpenCatalog(string url = null)
        {
            var phone = app.SignIn(url: url);
            phone.Tap("Catalog");
            phone.WaitFor("Course Catalog");
            return phone;
        }

        /// <summary>
        /// Opens the calendar from an empty date field (placeholder "MMM dd"), steps it forward
        /// once, taps the day, confirms and waits for the filter dialog to come back.
        /// </summary>
        void PickDate(Phone phone, string day)
        {
            phone.Tap("MMM dd");
            phone.WaitFor("== CalendarDialog ==");
            phone.Tap("RightArrow");
            phone.Tap(day);
            phone.Tap("Ok");
            phone.WaitFor("== CatalogFilterDialog ==");
        }

        /// <summary>
        /// Applies the filter expecting a refusal: checks the warning text, then dismisses it while
        /// the filter dialog stays open.
        /// </summary>
        void Alert(Phone phone, string message)
        {
            phone.Tap("Apply Filter");
            Assert.Contains(message, phone.WaitFor("-- dialog: Warning"));
            phone.Tap("Ok");
        }

        [Fact]
        public void ListsSearchesAndFiltersCourses()
        {
            using var phone = OpenCatalog();
            Assert.Contains("Heat Pump Fundamentals", phone.Screen);
            // The lowercase "chil" still matches "Chiller Service", so the search ignores case.
            phone.Type("Search by course name", "chil");
            var screen = phone.Screen;
            Assert.Contains("Chiller Service", screen);
            Assert.DoesNotContain("Safety Basics", screen);

            phone.Tap("Filter.png");
            phone.Tap("Course Type");
            phone.Tap("Digital");
            phone.Tap("Apply Filter");
            // Once a filter is active the filter icon turns into the highlighted image.
            screen = phone.WaitFor("FilterHighlighted");
            Assert.Contains("Safety Basics", screen);
            Assert.Contains("Refrigerant Handling (v2)", screen);
            Assert.DoesNotContain("Chiller Service", screen);
            Assert.DoesNotContain("Customer Care Essentials", screen);
        }

        [Fact]
        public void FilterRejectsMissingOrWrongValues()
        {
            using var phone = OpenCatalog();
            phone.Tap("Filter.png");
            // Resetting with nothing selected already gives the at-least-one-filter warning.
            phone.Tap("Reset all");
            Assert.Contains("Please select at least one filter", phone.WaitFor("-- dialog: Warning"));
            phone.Tap("Ok");

            phone.Tap("Date");
            // A start date alone asks for an end date.
            PickDate(phone, "20");
            Alert(phone, "Select end date");
            // The second pick fills the end date field, which still shows the placeholder; this
            // pair gets the same-dates warning.
            PickDate(phone, "10");
            Alert(phone, "Both the dates are the same!");

            // The end date now shows as a date containing "/10/". Changing it to 25 leaves the
            // model as the only check that fails.
            phone.Tap("/10/");
            phone.WaitFor("== CalendarDialog ==");
            phone.Tap("RightArrow");
            phone.Tap("25");
            phone.Tap("Ok");
            phone.Tap("Model");
            // A two-character model number is rejected.
            phone.Type("Enter Product Model", "ab");
            Alert(phone, "Model Number invalid!");
        }

        [Fact]
        public void FilterThatCannotReachTheServerStaysOpenWithAnError()
        {
            // Uses its own server so stopping it leaves the shared one running.
            using var server = LearningApi.Server.StartAsync(0).GetAwaiter().GetResult();
            using var phone = OpenCatalog(server.Urls.First());
            phone.Tap("Filter.png");
            phone.Tap("Course Type");
            phone.Tap("Digital");
            server.StopAsync().GetAwaiter().GetResult();
            phone.Tap("Apply Filter");
            // After the error the filter dialog is still open.
            Assert.Contains("== CatalogFilterDialog ==", phone.WaitFor("Some Error Occured"));
        }

        /// <summary>
        /// Cancelling the calendar and then typing and clearing a search must not add duplicate
        /// items to the lists; exactly one Digital checkbox may remain.
        /// </summary>
        [Fact]
        public void FilterListsKeepEachItemOnceAfterTheCalendarIsCancelled()
        {
            using var phone = OpenCatalog();
            phone.Tap("Filter.png");
            phone.Tap("Course Type");
            phone.Tap("Date");
            phone.Tap("MMM dd");
            phone.WaitFor("== CalendarDialog ==");
            phone.Tap("Cancel");
            phone.WaitFor("== CatalogFilterDialog ==");
            phone.Type("Search by", "i");
            phone.Tap("Clear");
            Assert.Single(Regex.Matches(phone.Screen, @"\[ \] Digital"));
        }
    }
}

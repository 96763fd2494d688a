// Tests: the videos job (list, favourites, filter, watch history).
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZendeRia.Host;

namespace ZendeRia.Tests
{
    [Collection("app")]
    public class VideosTests
    {
        readonly AppFixture app;
        public VideosTests(AppFixture app) => this.app = app;

        /// <summary>
        /// Signs in and waits for the home screen to show "Thermostat Wiring". It then opens the
        /// videos list either from home or through More and Videos, and returns once "Controls
        /// Tuning Deep Dive" shows that the list has loaded.
        /// </summary>
        Phone OpenVideos(string url = null, bool fromHome = false)
        {
            var phone = app.SignIn(url: url);
            var home = phone.WaitFor("Thermostat Wiring");
            // Home can show more than one "View all", so the regex picks the one directly above a
            // "Chiller" line. For example, "[9] View all\n[10] Chiller" taps 9.
            if (fromHome)
                phone.Tap(int.Parse(Regex.Match(home, @"\[(\d+)\] View all\n\[\d+\] Chiller").Groups[1].Value));
            else
            {
                phone.Tap("More");
                phone.WaitFor("Videos");
                phone.Tap("Videos");
            }
            phone.WaitFor("Controls Tuning Deep Dive");
            return phone;
        }

        /// <summary>
        /// Joins with ", ", in screen order, every "[n] text" line whose text begins with two
        /// capitalised words. For example, "[7] Thermostat Wiring" gives "Thermostat Wiring", while
        /// "[5] [ ] Favourites" and "(Filter.png)" are skipped because they do not start with a
        /// capital letter.
        /// </summary>
        static string Titles(string screen) =>
            string.Join(", ", Regex.Matches(screen, @"^\[\d+\] ([A-Z]\w+ [A-Z].*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value));

        [Fact]
        public void VideosListAndMarkingAFavouriteShowsItUnderFavourites()
        {
            // Marking a favourite changes server data, so this test starts its own server. It
            // blocks on StartAsync because the test method is synchronous.
            using var server = LearningApi.Server.StartAsync(0).GetAwaiter().GetResult();
            using var phone = OpenVideos(server.Urls.First());
            var list = phone.Screen;
            Assert.Contains("Videos\n[4] (Filter.png)\n[5] [ ] Favourites\n[6] [ ] Watch History", list);
            Assert.Equal("Chiller Startup Checklist, Compressor Diagnostics, Thermostat Wiring, Refrigerant Recovery, Controls Tuning Deep Dive", Titles(list));
            // The star's tap number comes right after its title's number. For example, "[12]
            // Refrigerant Recovery" gives star 13.
            var star = int.Parse(Regex.Match(list, @"\[(\d+)\] Refrigerant Recovery").Groups[1].Value) + 1;
            phone.Tap(star);
            Assert.Contains($"Refrigerant Recovery\n[{star}] (FavouriteSelected)", phone.WaitFor($"[{star}] (FavouriteSelected)"));
            phone.Tap("Favourites");
            // With the Favourites box ticked, the list holds Chiller Startup Checklist together
            // with the video that was just marked.
            Assert.Equal("Chiller Startup Checklist, Refrigerant Recovery", Titles(phone.WaitFor("[x] Favourites")));
        }

        [Fact]
        public void FilteringByCategoryNarrowsTheList()
        {
            // No URL is passed, so the list comes from the default server, reached through the
            // home screen's "View all".
            using var phone = OpenVideos(fromHome: true);
            phone.Tap("(Filter.png)");
            phone.WaitFor("== VideosFilterDialog ==");
            phone.Tap("Apply Filter");
            // Applying with nothing chosen gives a Warning that names Startdate and End date.
            Assert.Contains("Startdate, End date", phone.WaitFor("-- dialog: Warning"));
            phone.Tap("Ok");
            phone.Tap("Category");
            phone.WaitFor("Safety");
            phone.Tap("Safety");
            phone.Tap("Apply Filter");
            // "(FilterHighlighted)" appears once a filter has been applied, which makes it the
            // point to wait for before reading the titles.
            var list = phone.WaitFor("(FilterHighlighted)");
            Assert.Equal("Chiller Startup Checklist, Refrigerant Recovery", Titles(list));
        }

        [Fact]
        public void FilterThatCannotReachTheServerStaysOpenWithAnError()
        {
            using var server = LearningApi.Server.StartAsync(0).GetAwaiter().GetResult();
            using var phone = OpenVideos(server.Urls.First());
            phone.Tap("(Filter.png)");
            phone.WaitFor("== VideosFilterDialog ==");
            phone.Tap("Category");
            phone.WaitFor("Safety");
            phone.Tap("Safety");
            // The server is stopped only after the category has been picked, so the Apply Filter
            // request is the step that fails. The dialog stays on screen with the error.
            server.StopAsync().GetAwaiter().GetResult();
            phone.Tap("Apply Filter");
            Assert.Contains("== VideosFilterDialog ==", phone.WaitFor("Some Error Occured"));
        }

        [Fact]
        public void OpeningAVideoAddsItToWatchHistory()
        {
            using var server = LearningApi.Server.StartAsync(0).GetAwaiter().GetResult();
            using var phone = OpenVideos(server.Urls.First());
            phone.Tap("Thermostat Wiring");
            // Opening a video shows up as an "opened:" line with its YouTube address. After that
            // the video appears in the watch history list.
            phone.WaitFor("opened: https://www.youtube.com/watch?v=thm0003");
            phone.Tap("Watch History");
            Assert.Equal("Chiller Startup Checklist, Compressor Diagnostics, Thermostat Wiring", Titles(phone.WaitFor("[x] Watch History")));
        }
    }
}

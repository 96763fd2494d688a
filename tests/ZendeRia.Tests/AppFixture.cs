// Test helper: the server stand-in, started in-process once for all tests, and a phone running the app against it.
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Xunit;
using ZendeRia.Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZendeRia.Tests
{
    public sealed class AppFixture : IDisposable
    {
        public const string Learner = "ann.lee@corp.example";
        /// <summary>
        /// Url is the first address this shared server reports listening on. Every test that passes
        /// no url of its own talks to this one server.
        /// </summary>
        readonly WebApplication server = LearningApi.Server.StartAsync(0).GetAwaiter().GetResult();

        public string Url => server.Urls.First();

        public Phone Phone(string account = Learner, string url = null)
        {
            // These settings are process-wide and are set just before the phone starts. That is
            // why the assembly turns off test parallelization: otherwise one test's phone could
            // start with another test's host or account.
            Environment.SetEnvironmentVariable("ZENDERIA_API_HOST", url ?? Url);
            Environment.SetEnvironmentVariable("ZENDERIA_ACCOUNT", account);
            return new Phone().Start();
        }

        // Launches the app, passes the update popup, logs in and passes it again: the tabs page.
        public Phone SignIn(string account = Learner, string url = null)
        {
            var phone = Phone(account, url);
            phone.WaitFor("== AppUpdatePopup ==");
            phone.Tap("Not Now");
            phone.WaitFor("] Login");
            phone.Tap("Login");
            phone.WaitFor("== AppUpdatePopup ==");
            phone.Tap("Not Now");
            phone.WaitFor("Recommended Courses");
            return phone;
        }

        // Arranges server state through the server stand-in's own endpoint.
        public static void Post(WebApplication server, string path, string json)
        {
            using var http = new HttpClient();
            var answer = http.PostAsync(server.Urls.First() + "/v1/api/v1/" + path, new StringContent(json, Encoding.UTF8, "application/json")).Result;
            // Accepts both "isSuccess" and "isSuccessful" answers. A refused arrangement fails the
            // test here instead of later on a screen.
            Assert.Matches("\"isSuccess(ful)?\":true", answer.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// Runs once, after every test in the "app" collection.
        /// </summary>
        public void Dispose() => server.StopAsync().GetAwaiter().GetResult();
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}

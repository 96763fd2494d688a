// Test helper: the server stand-in, started in-process once for all tests, and a phone running the app against it.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Xunit;
using ZendeRia.Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZendeRia.Tests
{
    public sealed class AppFixture : IDisposable
    {
        public const string Learner = "ann.lee@corp.example";
        readonly WebApplication server = LearningApi.Server.StartAsync(0).GetAwaiter().GetResult();

        public string Url => server.Urls.First();

        public Phone Phone(string account = Learner, string url = null)
        {
            Environment.SetEnvironmentVariable("ZENDERIA_API_HOST", url ?? Url);
            Environment.SetEnvironmentVariable("ZENDERIA_ACCOUNT", account);
            return new Phone().Start();
        }

        public void Dispose() => server.StopAsync().GetAwaiter().GetResult();
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}

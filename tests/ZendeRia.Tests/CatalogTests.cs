// Tests: the catalog job.
using System;
using System.Linq;
using Xunit;
using Xamarin.Forms;

namespace ZendeRia.Tests
{
    [Collection("app")]
    public class CatalogTests
    {
        readonly AppFixture app;
        public CatalogTests(AppFixture app) => this.app = app;

        [Fact]
        public void Debug()
        {
            using var phone = app.Phone();
            phone.WaitFor("Not Now"); phone.Tap("Not Now");
            phone.WaitFor("Login"); phone.Tap("Login");
            phone.WaitFor("Not Now"); phone.Tap("Not Now");
            phone.WaitFor("Catalog"); phone.Tap("Catalog");
            phone.WaitFor("Course Catalog");
            phone.Type("Search by course name", "Chil");
            Console.WriteLine(phone.Screen);
            System.Threading.Thread.Sleep(1000);
            Console.WriteLine(phone.Screen);
        }
    }
}

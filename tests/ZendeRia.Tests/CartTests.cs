// Tests: the cart and checkout jobs (each on a fresh server, since they change the cart and orders).
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Xunit;
using ZendeRia.Host;

namespace ZendeRia.Tests
{
    /// <summary>
    /// Shares the fixture only for signing in; each test starts its own server, because checkout
    /// changes the cart and the orders.
    /// </summary>
    [Collection("app")]
    public class CartTests
    {
        readonly AppFixture app;
        public CartTests(AppFixture app) => this.app = app;

        /// <summary>
        /// Starts a fresh server and adds each given session to the learner's cart in the order
        /// given; an empty list leaves the cart empty. The caller owns the returned server and
        /// disposes it.
        /// </summary>
        static WebApplication ServerWithCart(params int[] sessions)
        {
            var server = LearningApi.Server.StartAsync(0).GetAwaiter().GetResult();
            foreach (var s in sessions)
                AppFixture.Post(server, "ShoppingCart/Add", $"{{\"addedBy\":\"{AppFixture.Learner}\",\"sessionId\":{s}}}");
            return server;
        }

        /// <summary>
        /// Signs in against that server and opens the cart through its icon without waiting, so
        /// callers wait for the cart count they expect.
        /// </summary>
        Phone OpenCart(WebApplication server)
        {
            var phone = app.SignIn(url: server.Urls.First());
            phone.Tap("(ContinueShopping)");
            return phone;
        }

        [Fact]
        public void FreeCartIsOrderedFreeOfChargeAndShowsUnderMyCourses()
        {
            // using stops the server when the test ends.
            using var server = ServerWithCart(1081);
            using var phone = OpenCart(server);
            Assert.Contains("Session Name: Customer Care - Live", phone.WaitFor("Shopping Cart (1)"));
            // Ticks the terms box, which checkout requires, as the last test shows.
            phone.Tap("[ ]");
            phone.Tap("Check out");
            var order = phone.WaitFor("Order Number");
            // The order number is shown as ORD- followed by digits.
            Assert.Matches(@"Order Number\n:\nORD-\d+", order);
            Assert.Contains("Customer Care Essentials", order);
            Assert.Contains("Grand Total\n$0 USD", order);
            phone.Tap("Go to MyCourses");
            phone.WaitFor("Not Now");
            phone.Tap("Not Now");
            phone.WaitFor("Customer Care Essentials Customer Care - Live");
        }

        [Fact]
        public void PaidCartIsChargedOnAccountOnceEverySessionHasSeats()
        {
            // Three sessions make $300. One has no seats, so checkout is refused with a seat
            // warning naming that course.
            using var server = ServerWithCart(1022, 1021, 1081);
            using var phone = OpenCart(server);
            Assert.Contains("Grand Total :\n$300", phone.WaitFor("Shopping Cart (3)"));
            phone.Tap("[ ]");
            phone.Tap("Check out");
            Assert.Contains("Chiller Service Seat Availability", phone.WaitFor("-- dialog: Warning"));
            phone.Tap("Ok");
            // Deletes the first row, the session without seats, which takes the total from $300 to
            // $150.
            phone.Tap("(Delete.png)");
            phone.WaitFor("Are you sure you want to delete the item?");
            phone.Tap("Yes");
            var cart = phone.WaitFor("Shopping Cart (2)");
            Assert.DoesNotContain("Chiller Service - Chicago", cart);
            Assert.Contains("Grand Total :\n$150", cart);
            // The terms box is still ticked, so checkout goes on to payment for the $150 left.
            phone.Tap("Check out");
            Assert.Contains("Amount To Be Paid\n$150", phone.WaitFor("== PaymentInformationDialog =="));
            phone.Tap("Proceed");
            var order = phone.WaitFor("Order Number");
            Assert.Contains("Chiller Service - Dallas", order);
            Assert.Contains("Customer Care - Live", order);
            Assert.Contains("Order Total\n:\n$150 USD", order);
            phone.Tap("Continue shopping");
            phone.WaitFor("Not Now");
            phone.Tap("Not Now");
            phone.WaitFor("Recommended Courses");
            // After the order is placed the cart is empty.
            phone.Tap("(ContinueShopping)");
            phone.WaitFor("Cart Is Empty!");
        }

        [Fact]
        public void PaidCartGoesToPaymentAfterAFreeCheckoutWasRefused()
        {
            using var server = ServerWithCart(1081);
            using var phone = OpenCart(server);
            phone.WaitFor("Shopping Cart (1)");
            // Adds a paid session after the cart has loaded as free-only, so the free checkout is
            // refused with an error.
            AppFixture.Post(server, "ShoppingCart/Add", $"{{\"addedBy\":\"{AppFixture.Learner}\",\"sessionId\":1021}}");
            phone.Tap("[ ]");
            phone.Tap("Check out");
            phone.WaitFor("Some Error Occured");
            phone.Tap("Ok");
            // Once the row is deleted what remains is paid, so checkout now opens the payment
            // dialog.
            phone.Tap("(Delete.png)");
            phone.WaitFor("Are you sure you want to delete the item?");
            phone.Tap("Yes");
            phone.WaitFor("Chiller Service - Dallas");
            phone.Tap("Check out");
            Assert.Contains("Amount To Be Paid\n$150", phone.WaitFor("== PaymentInformationDialog =="));
        }

        [Fact]
        public void CheckoutStopsWithAnErrorWhenTheSeatCheckFails()
        {
            using var server = ServerWithCart(1021);
            using var phone = OpenCart(server);
            phone.WaitFor("Shopping Cart (1)");
            phone.Tap("[ ]");
            // Stops the server after the cart has loaded, so the seat check at checkout cannot
            // reach it.
            server.StopAsync().GetAwaiter().GetResult();
            phone.Tap("Check out");
            var screen = phone.WaitFor("Some Error Occured");
            // The error replaces the loading indicator, and dismissing it leaves the cart page
            // open.
            Assert.DoesNotContain("loading:", screen);
            phone.Tap("Ok");
            Assert.StartsWith("== CartPage ==", phone.Screen);
        }

        [Fact]
        public void CheckoutWantsTheTermsAndDeletingTheLastItemEmptiesTheCart()
        {
            using var server = ServerWithCart(1021);
            using var phone = OpenCart(server);
            phone.WaitFor("Shopping Cart (1)");
            // Without the terms box ticked, checkout only shows a toast and stays on the cart.
            phone.Tap("Check out");
            var screen = phone.Screen;
            Assert.StartsWith("== CartPage ==", screen);
            Assert.Contains("toast: By clicking confirm order, you agree with the teams & conditions", screen);
            phone.Tap("Terms & Conditions");
            // The terms link opens a document in the browser.
            Assert.Contains("opened: https://cdn.example/docs/terms-of-use.pdf", phone.Screen);
            phone.Tap("(Delete.png)");
            phone.WaitFor("Are you sure you want to delete the item?");
            phone.Tap("Yes");
            // Deleting the only item shows the empty-cart message.
            Assert.DoesNotContain("Chiller Service", phone.WaitFor("Cart Is Empty!"));
        }
    }
}

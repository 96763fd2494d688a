/*
 * A Xamarin.Forms page built from compiled XAML that sets its own title in code.
 */
namespace ZendeRia.Views.Pages {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderConfirmationPage : ContentPage {
        public OrderConfirmationPage () {
            // Loads the XAML layout, so it must run before later code uses the page's controls.
            InitializeComponent ();

            this.Title = "Order Confirmation";
        }

        protected override void OnAppearing () {
            base.OnAppearing ();
        }
    }
}

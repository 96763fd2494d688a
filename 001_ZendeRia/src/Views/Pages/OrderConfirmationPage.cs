namespace ZendeRia.Views.Pages {
    using Acr.UserDialogs;
    using ZendeRia.Models;
    using ZendeRia.Models.OrderConfirmation;
    using ZendeRia.Resources;
    using Prism.Navigation;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderConfirmationPage : ContentPage {
        public OrderConfirmationPage () {
            InitializeComponent ();

            this.Title = "Order Confirmation";
        }

        protected override void OnAppearing () {
            base.OnAppearing ();
        }
    }
}

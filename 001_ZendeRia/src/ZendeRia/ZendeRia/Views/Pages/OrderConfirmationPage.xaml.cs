using Xamarin.Forms;

namespace ZendeRia.Views.Pages
{
    public partial class OrderConfirmationPage : ContentPage
    {
        public OrderConfirmationPage()
        {
            InitializeComponent();
        }
    }
}

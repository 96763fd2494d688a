using Xamarin.Forms;
using Xamarin.Forms.Xaml;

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

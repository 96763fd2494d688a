using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Pages
{
    public partial class AccessDeniedPage : ContentPage
    {
        public AccessDeniedPage()
        {
            InitializeComponent();
        }
    }
}

using ZendeRia.ViewModels.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Pages
{
    public partial class NavigationProfilePage : ContentPage
    {
        public NavigationProfilePage()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML.
 */
using Xamarin.Forms;

namespace ZendeRia.Views.Pages
{
    public partial class NavigationProfilePage : ContentPage
    {
        public NavigationProfilePage()
        {
            // Loads the XAML-declared controls, so it must run before they are used.
            InitializeComponent();
        }
    }
}

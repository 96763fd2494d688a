/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML.
 */
using Xamarin.Forms;
namespace ZendeRia.Views.Pages
{
    public partial class BottomNavigationPage : ContentPage
    {
        public BottomNavigationPage()
        {
            // Builds the XAML-declared controls, so it must run before any are used.
            InitializeComponent();
        }
    }
}

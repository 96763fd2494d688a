/*
 * Code-behind that only loads the page's XAML layout.
 */
using Xamarin.Forms;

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

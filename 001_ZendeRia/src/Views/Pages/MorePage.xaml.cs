/*
 * Code-behind for a Xamarin.Forms view whose constructor loads its XAML layout.
 */
using Xamarin.Forms;

namespace ZendeRia.Views.Pages
{
    public partial class MorePage : ContentView
    {
        public MorePage()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}

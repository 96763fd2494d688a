/*
 * A reusable header view whose content comes only from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Custom_Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationHeader : ContentView
    {
        public NavigationHeader ()
        {
            // Loads the elements declared in the paired XAML; without this call the view shows
            // nothing.
            InitializeComponent();
        }
    }
}

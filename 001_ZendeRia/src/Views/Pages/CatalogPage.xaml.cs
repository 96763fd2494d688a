/*
 * Code-behind for a XAML-compiled content view; the constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CatalogPage : ContentView
    {
        public CatalogPage()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}

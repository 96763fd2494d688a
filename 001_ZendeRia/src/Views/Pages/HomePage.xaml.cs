/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentView
    {
        public HomePage()
        {
            // Builds the child elements declared in the XAML; without this call the view stays
            // empty.
            this.InitializeComponent();
        }
    }
}

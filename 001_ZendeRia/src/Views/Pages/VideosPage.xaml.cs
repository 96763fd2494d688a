/*
 * Code-behind of a XAML page for videos. It does nothing beyond loading the compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideosPage : ContentPage
    {
        public VideosPage()
        {
            InitializeComponent();
        }
    }
}

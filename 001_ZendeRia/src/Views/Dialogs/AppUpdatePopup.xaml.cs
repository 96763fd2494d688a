/*
 * Popup page whose visual content comes from its compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppUpdatePopup : PopupPage
    {
        public AppUpdatePopup()
        {
            // Builds the XAML-declared controls; without this call the popup is empty.
            InitializeComponent();
        }
    }
}

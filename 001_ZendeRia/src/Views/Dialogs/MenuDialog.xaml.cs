/*
 * Popup page whose content is defined entirely in its compiled XAML markup.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuDialog : PopupPage
    {
        public MenuDialog()
        {
            // Loads the controls declared in the XAML markup into this page.
            InitializeComponent();
        }
    }
}

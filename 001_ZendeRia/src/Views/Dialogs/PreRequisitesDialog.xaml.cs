/*
 * Popup page whose constructor builds the view declared in its XAML markup.
 */
using Rg.Plugins.Popup.Pages;

namespace ZendeRia.Views.Dialogs
{
    public partial class PreRequisitesDialog : PopupPage
    {
        public PreRequisitesDialog()
        {
            InitializeComponent();
        }
    }
}

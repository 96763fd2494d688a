/*
 * Code-behind for a popup dialog page whose constructor only loads its markup-defined layout.
 */
using Rg.Plugins.Popup.Pages;

namespace ZendeRia.Views.Dialogs
{
    public partial class VersionedSessionsDialog : PopupPage
    {
        public VersionedSessionsDialog()
        {
            InitializeComponent();
        }
    }
}

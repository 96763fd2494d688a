using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeetingUrlDialog : PopupPage
    {
        public MeetingUrlDialog()
        {
            InitializeComponent();
        }
    }
}

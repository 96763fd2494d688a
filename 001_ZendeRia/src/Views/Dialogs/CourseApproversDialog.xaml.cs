/*
 * Popup page whose whole layout is built from its paired XAML markup.
 */
using Rg.Plugins.Popup.Pages;

namespace ZendeRia.Views.Dialogs
{
    public partial class CourseApproversDialog : PopupPage
    {
        public CourseApproversDialog()
        {
            InitializeComponent();
        }
    }
}

/*
 * Xamarin.Forms view whose content comes only from its XAML, loaded at construction.
 */
using Xamarin.Forms;

namespace ZendeRia.Views.ContentViews
{
    public partial class CourseApprovalsUserRequestView : ContentView
    {
        public CourseApprovalsUserRequestView()
        {
            InitializeComponent();
        }
    }
}

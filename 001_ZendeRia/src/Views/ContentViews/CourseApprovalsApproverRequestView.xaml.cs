/*
 * Code-behind for a Xamarin.Forms content view; its constructor only loads the XAML-compiled
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseApprovalsApproverRequestView : ContentView
    {
        public CourseApprovalsApproverRequestView()
        {
            // Without this call the view's XAML-defined children are never created, so it renders
            // empty.
            InitializeComponent();
        }
    }
}

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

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

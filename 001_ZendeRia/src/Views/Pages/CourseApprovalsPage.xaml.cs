using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Pages
{
    public partial class CourseApprovalsPage : ContentPage
    {
        public CourseApprovalsPage()
        {
            InitializeComponent();
        }
    }
}

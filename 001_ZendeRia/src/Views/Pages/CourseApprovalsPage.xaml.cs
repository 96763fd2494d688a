/*
 * A Xamarin.Forms page whose layout comes from its paired XAML, loaded in the constructor.
 */
using Xamarin.Forms;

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

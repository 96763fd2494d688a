using ZendeRia.Models.MyCourses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Pages
{
	[XamlFilePath("Views/Pages/MyCoursesPage.xaml")]
	public partial class MyCoursesPage : ContentView
	{
		public MyCoursesPage ()
		{
			InitializeComponent ();
			Instructor.SetBinding(Entry.TextProperty, nameof(MyCourseModel.Instructor));
            SessionLocation.SetBinding(IsEnabledProperty, nameof(MyCourseModel.CanShowSessionLocation));
            SessionLocation.SetBinding(Entry.TextProperty, nameof(MyCourseModel.SessionLocation));
            Instructor.SetBinding(IsEnabledProperty, ".");
        }
	}
}

using ZendeRia.Models.MyCourses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Pages
{
	[XamlFilePath("Views/Pages/MyCoursesPage.xaml")]
	public partial class MyCoursesPage : ContentView
	{
	}
}

/*
 * Code-behind for a content page whose XAML markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Pages {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class LaunchPage : global::Xamarin.Forms.ContentPage {
		public LaunchPage ()
		{
			InitializeComponent ();
		}
	}
}

/*
 * Content view that loads its compiled markup and exposes one bindable string, DateString, for
 * callers to set or bind.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Custom_Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomeDateLabel : ContentView
	{
        /// <summary>
        /// The default value is "-", and TwoWay means bindings with no explicit mode write changes
        /// back to their source.
        /// </summary>
        public static readonly BindableProperty DateStringProperty =
           BindableProperty.Create(nameof(DateString), typeof(string), typeof(CustomeDateLabel), "-", BindingMode.TwoWay);

        public string DateString
        {
            get { return (string)GetValue(DateStringProperty); }
            set { SetValue(DateStringProperty, value); }
        }

        public CustomeDateLabel()
		{
			InitializeComponent();
		}
	}
}

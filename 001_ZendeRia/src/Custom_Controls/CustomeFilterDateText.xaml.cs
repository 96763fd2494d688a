/*
 * Frame subclass that loads its compiled markup in the constructor and exposes two bindable
 * strings, Title and DefaultDate, each keeping its default until a value is set or bound.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Custom_Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomeFilterDateText : Frame
    {
        /// <summary>
        /// Goes through TitleProperty, which is declared further down; static fields are
        /// initialised before any instance can exist, so the order is harmless.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly BindableProperty DefaultDateProperty =
            BindableProperty.Create(nameof(DefaultDate), typeof(string), typeof(CustomeFilterDateText), "Serach by date");

        public string DefaultDate
        {
            get { return (string)GetValue(DefaultDateProperty); }
            set { SetValue(DefaultDateProperty, value); }
        }


        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomeFilterDateText), "Date");



        public CustomeFilterDateText()
        {
            InitializeComponent();
        }
    }
}

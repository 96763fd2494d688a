/*
 * A Xamarin.Forms view that loads its XAML layout and exposes a percentage and a status text as
 * bindable properties.
 */
using Xamarin.Forms;

namespace ZendeRia.CustomControls
{
    public partial class SessionPercentageView : ContentView
    {
        /// <summary>
        /// Bindable so a data binding can supply the value; OneWay passes source changes into the
        /// view only, and it starts at 0.
        /// </summary>
        public static readonly BindableProperty PercentageProperty = BindableProperty.Create(nameof(Percentage), typeof(int), typeof(SessionPercentageView), default(int), BindingMode.OneWay);

        public SessionPercentageView()
        {
            InitializeComponent();
        }

        public int Percentage
        {
            get => (int)GetValue(PercentageProperty);
            set => SetValue(PercentageProperty, value);
        }

        /// <summary>
        /// Defaults to an empty string rather than null until something sets it.
        /// </summary>
        public static readonly BindableProperty SessionStatusProperty = BindableProperty.Create(nameof(SessionStatus), typeof(string), typeof(SessionPercentageView), string.Empty, BindingMode.OneWay);

        public string SessionStatus
        {
            get => (string)GetValue(SessionStatusProperty);
            set => SetValue(SessionStatusProperty, value);
        }
    }
}

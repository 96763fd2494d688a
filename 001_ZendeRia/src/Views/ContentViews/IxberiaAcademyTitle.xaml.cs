/*
 * A compiled-XAML content view exposing one bindable TextAlignment property, TextPosition, whose
 * getter and setter go through the BindableProperty store so XAML styles and bindings can set it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IxberiaAcademyTitle : ContentView
    {
        public IxberiaAcademyTitle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With no value set, TextPosition reads as default(TextAlignment), the enum's zero value.
        /// </summary>
        public static readonly BindableProperty TextPositionProperty =
                BindableProperty.Create(
                    propertyName: nameof(TextPosition),
                    returnType: typeof(TextAlignment),
                    declaringType: typeof(IxberiaAcademyTitle),
                    defaultValue: default(TextAlignment));

        public TextAlignment TextPosition
        {
            get => (TextAlignment)GetValue(TextPositionProperty);
            set => SetValue(TextPositionProperty, value);
        }
    }
}

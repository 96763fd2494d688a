/*
 * A reusable search view exposing heading text, placeholder text, an expanded flag and the search
 * text as bindable properties. Each CLR property only wraps SetValue/GetValue, so bindings, styles
 * and code share one value store. Only SearchText binds two-way by default.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Custom_Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomSearchExpander : ContentView
    {
        /// <summary>
        /// The property name string must match the CLR wrapper "HeadingText" for XAML lookups to
        /// resolve it. The value starts as an empty string rather than null.
        /// </summary>
        public static readonly BindableProperty HeadingTextProperty =
            BindableProperty.Create(propertyName: "HeadingText", returnType: typeof(string),
            declaringType: typeof(CustomSearchExpander), defaultValue: string.Empty,
                                    defaultBindingMode: BindingMode.OneWay);


        public string HeadingText
        {
            // XAML bindings call SetValue directly and skip this setter, so any logic added here
            // would not run for bound values.
            set { SetValue(HeadingTextProperty, value); }

            get { return (string)GetValue(HeadingTextProperty); }
        }

        public static readonly BindableProperty PlaceHolderTextProperty =
            BindableProperty.Create(propertyName: "PlaceHolderText", returnType: typeof(string),
            declaringType: typeof(CustomSearchExpander), defaultValue: string.Empty, defaultBindingMode: BindingMode.OneWay);


        public string PlaceHolderText
        {
            set { SetValue(PlaceHolderTextProperty, value); }

            get { return (string)GetValue(PlaceHolderTextProperty); }
        }


        /// <summary>
        /// Defaults to false, so the view starts collapsed until a binding or caller sets it.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(propertyName: "IsExpanded", returnType: typeof(bool),
            declaringType: typeof(CustomSearchExpander), defaultValue: false, defaultBindingMode: BindingMode.OneWay);


        public bool IsExpanded
        {
            set { SetValue(IsExpandedProperty, value); }

            get { return (bool)GetValue(IsExpandedProperty); }
        }

        /// <summary>
        /// Two-way by default, so text entered in the control flows back to the bound source
        /// without an explicit Mode.
        /// </summary>
        public static readonly BindableProperty SearchTextProperty =
            BindableProperty.Create(propertyName: "SearchText", returnType: typeof(string),
            declaringType: typeof(CustomSearchExpander), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);


        public string SearchText
        {
            set { SetValue(SearchTextProperty, value); }

            get { return (string)GetValue(SearchTextProperty); }
        }

        public CustomSearchExpander()
        {
            // Builds the child elements declared in XAML; named elements are usable only after
            // this call.
            InitializeComponent();
        }
    }
}

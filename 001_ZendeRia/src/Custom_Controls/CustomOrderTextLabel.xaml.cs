/*
 * Presents a key text and a value text, each with its own style, as four bindable properties of a
 * content view. Each wrapper property reads and writes through GetValue and SetValue, so data
 * bindings and styles can set these values.
 */
using System;
using Xamarin.Forms;

namespace ZendeRia.Custom_Controls
{
    public partial class CustomOrderTextLabel : ContentView
    {
        /// <summary>
        /// Both text properties default to an empty string rather than null. Registering them as
        /// TwoWay means a binding with no explicit mode also writes changes back to its source.
        /// </summary>
        public static readonly BindableProperty TextKeyProperty = BindableProperty.Create(nameof(TextKey), typeof(string), typeof(CustomOrderTextLabel), String.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty TextValueProperty = BindableProperty.Create(nameof(TextValue), typeof(string), typeof(CustomOrderTextLabel), String.Empty, BindingMode.TwoWay);
        /// <summary>
        /// Both style properties default to null, which leaves the styling to whatever the content
        /// applies.
        /// </summary>
        public static readonly BindableProperty TextKeyStyleProperty = BindableProperty.Create(nameof(TextKeyStyle), typeof(Style), typeof(CustomOrderTextLabel), null, BindingMode.TwoWay);
        public static readonly BindableProperty TextValueStyleProperty = BindableProperty.Create(nameof(TextValueStyle), typeof(Style), typeof(CustomOrderTextLabel), null, BindingMode.TwoWay);

        public CustomOrderTextLabel()
        {
            // Builds the content declared in the partial class's XAML.
            InitializeComponent();
        }

        #region Parameters

        public string TextKey
        {
            get
            {
                // The cast matches the string type given at registration.
                return (string)GetValue(TextKeyProperty);
            }
            set
            {
                SetValue(TextKeyProperty, value);
            }
        }
        public string TextValue
        {
            get
            {
                return (string)GetValue(TextValueProperty);
            }
            set
            {
                SetValue(TextValueProperty, value);
            }
        }
        public Style TextKeyStyle
        {
            get
            {
                return (Style)GetValue(TextKeyStyleProperty);
            }
            set
            {
                SetValue(TextKeyStyleProperty, value);
            }
        }
        public Style TextValueStyle
        {
            get
            {
                return (Style)GetValue(TextValueStyleProperty);
            }
            set
            {
                SetValue(TextValueStyleProperty, value);
            }
        }

        #endregion
    }
}

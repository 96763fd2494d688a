using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Custom_Controls
{
    /// <summary>
    /// Class reponsible for expanding the start and end date when a user taps on
    /// the custom calendar control
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomDateExpander : ContentView
    {
        /// <summary>
        /// Bindable property responsible for holding the heading text
        /// </summary>
        public static readonly BindableProperty HeadingTextProperty =
            BindableProperty.Create(nameof(HeadingText), typeof(string), typeof(CustomDateExpander), defaultValue: string.Empty);

        /// <summary>
        /// Bindable property responsible for determining whether the expander
        /// control opens or closed
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(CustomDateExpander), defaultValue: false);

        /// <summary>
        /// Bindable property responsible for holding and displaying the start date
        /// selected by the user.
        /// </summary>
        public static readonly BindableProperty StartDateProperty =
            BindableProperty.Create(nameof(StartDate), typeof(string), typeof(CustomDateExpander), defaultValue: null);

        /// <summary>
        /// Bindable property responsible for holding and displaying the end date
        /// selected by the user.
        /// </summary>
        public static readonly BindableProperty EndDateProperty =
            BindableProperty.Create(nameof(EndDate), typeof(string), typeof(CustomDateExpander), defaultValue: null);

        public CustomDateExpander()
        {
            // Loads the XAML layout; named elements do not exist before this call.
            InitializeComponent();
        }

        /// <summary>
        /// Getter and setter for accessing and setting the <see cref="HeadingTextProperty"/>
        /// </summary>
        public string HeadingText
        {
            // The value is stored as a string, so the cast matches the declared property type.
            get { return (string)GetValue(HeadingTextProperty); }
            set { SetValue(HeadingTextProperty, value); }
        }

        /// <summary>
        /// Getter and setter for accessing and setting the <see cref="IsExpandedProperty"/>
        /// </summary>
        public bool IsExpanded
        {
            // Starts false, so the control opens collapsed until the value is set or bound.
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// Getter and setter for accessing and setting the <see cref="StartDateProperty"/>
        /// </summary>
        public string StartDate
        {
            // Null, not empty, means no start date is chosen; ResetDate_Tapped returns to this
            // state.
            get { return (string)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }

        /// <summary>
        /// Getter and setter for accessing and setting the <see cref="EndDateProperty"/>
        /// </summary>
        public string EndDate
        {
            // Null means no end date is chosen, matching the declared default.
            get { return (string)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }

        /// <summary>
        /// Responsible for resetting the date property value back to default
        /// </summary>
        private void ResetDate_Tapped(object sender, EventArgs e)
        {
            // Both dates are cleared together, so a range is never left half reset.
            StartDate = null;
            EndDate = null;
        }
    }
}

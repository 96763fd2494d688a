/*
 * Shows a tappable card whose texts, image source, enrollment flag and width are bindable
 * properties, backed by the static BindableProperty fields at the end of the class. The
 * constructor loads the XAML layout and attaches one tap recognizer. A tap runs the bound Command
 * with CommandParameter when the command allows it. Dispose detaches that handler and removes
 * every gesture recognizer, so the card stops reacting to taps.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Custom_Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomCard : ContentView, IDisposable
    {
        /// <summary>
        /// InitializeComponent runs first so the XAML content exists. The recognizer goes on this
        /// view's own GestureRecognizers, so a tap anywhere on the card raises
        /// TapGestureRecognizer_Tapped.
        /// </summary>
        public CustomCard()
        {
            InitializeComponent();
            var tapEvent = new TapGestureRecognizer();
            tapEvent.Tapped += TapGestureRecognizer_Tapped;
            GestureRecognizers.Add(tapEvent);
        }

        public ICommand Command
        {
            // With nothing set this returns null, which the tap handler treats as no action.
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// The binding system calls this after CommandProperty changes. Only an ICommand value is
        /// written back through Command; a null new value is ignored here.
        /// </summary>
        static void CommandUpdated(object sender, object oldValue, object newValue)
        {
            if (sender is CustomCard card)
            {
                if (newValue is ICommand command)
                {
                    card.Command = command;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as CommandUpdated, but any non-null object passes through and
        /// null is skipped.
        /// </summary>
        static void CommandParameterUpdated(object sender, object oldValue, object newValue)
        {
            if (sender is CustomCard card)
            {
                if (newValue != null)
                {
                    card.CommandParameter = newValue;
                }
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // CanExecute and Execute get the same current CommandParameter. A tap does nothing
            // when Command is null or CanExecute returns false.
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// The handler is unsubscribed only when the first recognizer is a TapGestureRecognizer,
        /// which matches the one the constructor added. Clear then removes all recognizers,
        /// including any added later. Any exception is caught and only its message is written to
        /// the console.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (GestureRecognizers.Count > 0)
                {
                    if (GestureRecognizers[0] is TapGestureRecognizer tapEvent)
                    {
                        tapEvent.Tapped -= TapGestureRecognizer_Tapped;
                    }
                    GestureRecognizers.Clear();
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        public string HeadingText
        {
            get { return (string)GetValue(HeadingTextProperty); }
            set { SetValue(HeadingTextProperty, value); }
        }
        public string PriceText
        {
            get { return (string)GetValue(PriceTextProperty); }
            set { SetValue(PriceTextProperty, value); }
        }

        public string FooterText
        {
            get { return (string)GetValue(FooterTextProperty); }
            set { SetValue(FooterTextProperty, value); }
        }

        public string CourseOfferedBy
        {
            get { return (string)GetValue(CourseOfferedByProperty); }
            set { SetValue(CourseOfferedByProperty, value); }
        }

        public string StatusText
        {
            get { return (string)GetValue(StatusTextProperty); }
            set { SetValue(StatusTextProperty, value); }
        }

        public string SessionStatus
        {
            get { return (string)GetValue(SessionStatusProperty); }
            set { SetValue(SessionStatusProperty, value); }
        }
        public bool IsEnrolled
        {
            get { return (bool)GetValue(IsEnrolledProperty); }
            set { SetValue(IsEnrolledProperty, value); }
        }

        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// When the property is unset, the cast yields the 170.0 default.
        /// </summary>
        public double CardWidth
        {
            get { return (double)GetValue(CardWidthProperty); }
            set { SetValue(CardWidthProperty, value); }
        }

        /// <summary>
        /// Static fields are set before any instance exists, so declaring them after the properties
        /// is fine. String properties default to an empty string rather than null, and IsEnrolled
        /// defaults to false.
        /// </summary>
        public static readonly BindableProperty HeadingTextProperty = BindableProperty.Create(nameof(HeadingText), typeof(string), typeof(CustomCard), string.Empty);
        public static readonly BindableProperty PriceTextProperty = BindableProperty.Create(nameof(PriceText), typeof(string), typeof(CustomCard), string.Empty);
        public static readonly BindableProperty FooterTextProperty = BindableProperty.Create(nameof(FooterText), typeof(string), typeof(CustomCard), string.Empty);
        public static readonly BindableProperty CourseOfferedByProperty = BindableProperty.Create(nameof(CourseOfferedBy), typeof(string), typeof(CustomCard), string.Empty);
        public static readonly BindableProperty StatusTextProperty = BindableProperty.Create(nameof(StatusText), typeof(string), typeof(CustomCard), string.Empty);
        public static readonly BindableProperty SessionStatusProperty = BindableProperty.Create(nameof(SessionStatus), typeof(string), typeof(CustomCard), string.Empty);
        public static readonly BindableProperty IsEnrolledProperty = BindableProperty.Create(nameof(IsEnrolled), typeof(bool), typeof(CustomCard), false);
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(CustomCard), string.Empty);
        public static readonly BindableProperty CardWidthProperty = BindableProperty.Create(nameof(CardWidth), typeof(double), typeof(CustomCard), 170.0);
        /// <summary>
        /// The propertyChanged arguments tie these two properties to CommandUpdated and
        /// CommandParameterUpdated. Both properties default to null.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomCard), default(ICommand), propertyChanged: CommandUpdated);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomCard), default(object), propertyChanged: CommandParameterUpdated);
    }
}

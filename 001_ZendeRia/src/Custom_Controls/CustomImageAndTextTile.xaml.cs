/*
 * A tile view that shows footer text and an image source string, both exposed as bindable
 * properties, and runs a bound command when tapped. The constructor attaches a tap recognizer to
 * the whole view, and its handler passes CommandParameter to the command's CanExecute before
 * calling Execute. Dispose detaches that handler and clears the recognizers, after which taps no
 * longer reach the command.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Custom_Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomImageAndTextTile : ContentView, IDisposable
    {
        /// <summary>
        /// Both string properties default to an empty string and bind two-way, so a bound source
        /// can receive values set on the control.
        /// </summary>
        public static readonly BindableProperty FooterTextProperty = BindableProperty.Create(nameof(FooterText), typeof(string), typeof(CustomImageAndTextTile), string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(CustomImageAndTextTile), string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(CustomImageAndTextTile), default, BindingMode.TwoWay, propertyChanged: CommandUpdated);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomImageAndTextTile), default, BindingMode.TwoWay, propertyChanged: CommandParameterUpdated);



        public string FooterText
        {
            get => (string)GetValue(FooterTextProperty);
            set => SetValue(FooterTextProperty, value);
        }
        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public CustomImageAndTextTile()
        {
            InitializeComponent();
            // The recognizer sits on the whole ContentView, so a tap anywhere on the tile, image
            // or text, raises the same handler.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        private static void CommandUpdated(object sender, object oldValue, object newValue)
        {
            var tile = sender as CustomImageAndTextTile;
            if (tile != null)
            {
                var command = newValue as System.Windows.Input.ICommand;
                if (command != null)
                {
                    tile.Command = command;

                }
            }
        }

        private static void CommandParameterUpdated(object sender, object oldValue, object newValue)
        {
            var tile = sender as CustomImageAndTextTile;
            if (tile != null && newValue != null)
            {
                tile.CommandParameter = newValue;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Command and CommandParameter are read at tap time, so the latest bound values are
            // used; a null command or a false CanExecute makes the tap do nothing.
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }

        public void Dispose()
        {
            try
            {
                // Only the recognizer at index 0 is checked for the handler; all recognizers are
                // then removed whatever their type.
                if (GestureRecognizers.Count > 0)
                {
                    if (GestureRecognizers[0] is TapGestureRecognizer tapGestureRecognizer)
                        tapGestureRecognizer.Tapped -= TapGestureRecognizer_Tapped;

                    GestureRecognizers.Clear();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only written to the console, so Dispose never throws to its
                // caller.
                Console.WriteLine(ex.Message);
            }
        }
    }
}

/*
 * Implements a tappable tile view with bindable footer text, image source string, width (default
 * 170), command and command parameter. The constructor attaches a tap recognizer whose handler
 * runs the bound command with the bound parameter, but only when CanExecute allows it. Dispose
 * detaches that handler and clears the recognizers, so the tile stops reacting to taps afterwards.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Custom_Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomVideoTile : ContentView, IDisposable
    {
        public static readonly BindableProperty FooterTextProperty =
              BindableProperty.Create(nameof(FooterText), typeof(string), typeof(CustomVideoTile), string.Empty, BindingMode.OneWay);

        public string FooterText
        {
            get { return (string)GetValue(FooterTextProperty); }
            set { SetValue(FooterTextProperty, value); }
        }

        public static readonly BindableProperty ImageSourceProperty =
              BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(CustomVideoTile), string.Empty, BindingMode.OneWay);

        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// When nothing is bound, the width falls back to 170.
        /// </summary>
        public static readonly BindableProperty TileWidthProperty =
               BindableProperty.Create(nameof(TileWidth), typeof(double), typeof(CustomVideoTile), (double)170, BindingMode.OneWay);

        public double TileWidth
        {
            get { return (double)GetValue(TileWidthProperty); }
            set { SetValue(TileWidthProperty, value); }
        }

        public CustomVideoTile()
        {
            InitializeComponent();

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;

            // Dispose looks for this recognizer at index 0 of GestureRecognizers to unhook the
            // handler.
            this.GestureRecognizers.Add(tapGestureRecognizer);
        }

        public static readonly BindableProperty CommandProperty =
               BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomVideoTile), null, BindingMode.OneWay, null, CommandUpdated);
        public static readonly BindableProperty CommandParameterProperty =
               BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomVideoTile), null, BindingMode.OneWay, null, CommandParameterUpdated);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Property-changed callback that runs after the new value is already stored. Assigning
        /// that same value again raises no further change, so it does not recurse. A null or
        /// non-ICommand value is skipped here.
        /// </summary>
        private static void CommandUpdated(object sender, object oldValue, object newValue)
        {
            if (sender is CustomVideoTile tile)
            {
                if (newValue is ICommand)
                {
                    tile.Command = (ICommand)newValue;
                }
            }
        }

        /// <summary>
        /// Null values are skipped, but by this point the property already holds whatever was set,
        /// including null.
        /// </summary>
        private static void CommandParameterUpdated(object sender, object oldValue, object newValue)
        {
            if (sender is CustomVideoTile tile)
            {
                if (newValue != null)
                    tile.CommandParameter = newValue;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The type check is false for null, so a tap with no bound command does nothing.
            if (Command is ICommand && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }

        public void Dispose()
        {
            try
            {
                // Only the first recognizer is checked for the handler, but every recognizer is
                // then removed.
                if (this.GestureRecognizers.Count > 0)
                {
                    TapGestureRecognizer tapGestureRecognizer = this.GestureRecognizers[0] as TapGestureRecognizer;

                    if (tapGestureRecognizer != null)
                    {
                        tapGestureRecognizer.Tapped -= TapGestureRecognizer_Tapped;
                    }

                    this.GestureRecognizers.Clear();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}

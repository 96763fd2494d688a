/*
 * A tappable button view whose bindable properties push text, font, colour, border and icon
 * settings onto named child elements declared in its XAML, and whose single tap gesture runs a
 * bound ICommand. Each property's change callback copies the new value into the matching child, so
 * the children only change when a property is set. IconPosition rebuilds the icon image in a grid
 * column chosen by the position, and it reads IconSource at that moment. Dispose detaches the tap
 * handler and empties the gesture list.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ZendeRia.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Custom_Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALSANORButton : ContentView, IDisposable
    {
        public JALSANORButton()
        {
            // The XAML children such as jalsaNorButtonText, jalsaNorButtonView and
            // JALSANORButtonLayout only exist after this call, so the property callbacks below
            // depend on it having run.
            InitializeComponent();
            var tgr = new TapGestureRecognizer();
            tgr.Tapped += TapGestureRecognizer_Tapped;
            // The recognizer is added first to a fresh list, so Dispose can find it at index 0.
            GestureRecognizers.Add(tgr);
        }

        #region Bindable Properties

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set { SetValue(TextProperty, value); }
        }

        public Color TextColor
        {
            get
            {
                return (Color)GetValue(TextColorProperty);
            }
            set
            {
                SetValue(TextColorProperty, value);
            }
        }

        public int TextFontSize
        {
            get
            {
                return (int)GetValue(TextFontSizeProperty);
            }
            set { SetValue(TextFontSizeProperty, value); }
        }

        public string TextFontFamily
        {
            get
            {
                return (string)GetValue(TextFontFamilyProperty);
            }
            set { SetValue(TextFontFamilyProperty, value); }
        }

        public Color BorderColor
        {
            get
            {
                return (Color)GetValue(ButtonBorderColorProperty);
            }
            set { SetValue(ButtonBorderColorProperty, value); }
        }

        public Color BackgroundColour
        {
            get
            {
                return (Color)GetValue(BackgroundColourProperty);
            }
            set { SetValue(BackgroundColourProperty, value); }
        }

        public string IconSource
        {
            get
            {
                return (string)GetValue(IconSourceProperty);
            }
            set { SetValue(IconSourceProperty, value); }
        }

        /// <summary>
        /// The value is stored as a string, so the getter parses it back. If parsing fails, the
        /// getter returns the default value of Position.
        /// </summary>
        public Position IconPosition
        {
            get
            {
                // TryParse is case sensitive here, so "right" does not parse but "Right" does.
                Enum.TryParse((string)GetValue(IconPositionProperty), out Position position);
                return position;
            }
            // The setter stores the enum name, for example Position.Top becomes "Top", and the
            // IconPosition callback parses that string again.
            set { SetValue(IconPositionProperty, value.ToString()); }
        }

        public double ButtonHeight
        {
            get
            {
                return (double)GetValue(ButtonHeightProperty);
            }
            set { SetValue(ButtonHeightProperty, value); }
        }
        
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        public static readonly BindableProperty TextProperty =
          BindableProperty.Create("Text", typeof(string),
            typeof(JALSANORButton), string.Empty,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (JALSANORButton)bindable;
                // A null new value is skipped, so the label keeps the text it already had instead
                // of being cleared.
                if (oldVal == null && newVal == null) return;
                if (newVal != null)
                {
                    view.jalsaNorButtonText.Text = (string)newVal;
                }
            });

        public static readonly BindableProperty TextColorProperty =
          BindableProperty.Create("TextColor", typeof(Color),
            typeof(JALSANORButton), null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (JALSANORButton)bindable;
                if (oldVal == null && newVal == null) return;
                if (newVal != null)
                {
                    view.jalsaNorButtonText.TextColor = (Color)newVal;
                }
            });

        public static readonly BindableProperty TextFontSizeProperty =
          BindableProperty.Create("TextFontSize", typeof(int),
            typeof(JALSANORButton), 14,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (JALSANORButton)bindable;
                if (oldVal == null && newVal == null) return;
                if (newVal != null)
                {
                    // The int size is widened to the label's double FontSize. For example, 14
                    // becomes 14.0.
                    view.jalsaNorButtonText.FontSize = (int)newVal;
                }
            });

        public static readonly BindableProperty TextFontFamilyProperty =
          BindableProperty.Create("TextFontFamily", typeof(string),
            typeof(JALSANORButton), "NotoSansRegular",
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (JALSANORButton)bindable;
                if (oldVal == null && newVal == null) return;
                if (newVal != null)
                {
                    view.jalsaNorButtonText.FontFamily = (string)newVal;
                }
            });

        public static readonly BindableProperty ButtonBorderColorProperty =
          BindableProperty.Create("BorderColor", typeof(Color),
            typeof(JALSANORButton), null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (JALSANORButton)bindable;
                if (oldVal == null && newVal == null) return;
                if (newVal != null)
                {
                    // This changes the Color of the view's existing Border object rather than
                    // assigning a new Border.
                    view.jalsaNorButtonView.Border.Color = (Color)newVal;
                }
            });

        public static readonly BindableProperty BackgroundColourProperty =
          BindableProperty.Create("BackgroundColour", typeof(Color),
            typeof(JALSANORButton), null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (JALSANORButton)bindable;
                if (oldVal == null && newVal == null) return;
                if (newVal != null)
                {
                    view.jalsaNorButtonView.BackgroundColor = (Color)newVal;
                }
            });

        public static readonly BindableProperty IconSourceProperty =
          BindableProperty.Create("IconSource", typeof(string),
            typeof(JALSANORButton), string.Empty,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (JALSANORButton)bindable;
                if (oldVal == null && newVal == null) return;
                // Only Image children already in the layout are updated. If IconPosition has never
                // created an image, setting IconSource here shows nothing until IconPosition is
                // set, and the image it builds then takes its source from IconSource.
                foreach (var image in view.JALSANORButtonLayout.Children.OfType<Image>())
                {
                    // Unlike the other callbacks, this one has no null check on newVal, so a null
                    // source is passed on to every image.
                    image.Source = (string)newVal;
                }
            });

        public static readonly BindableProperty IconPositionProperty =
          BindableProperty.Create("IconPosition", typeof(string),
            typeof(JALSANORButton), string.Empty,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (JALSANORButton)bindable;
                if (oldVal == null && newVal == null) return;
                if (newVal != null)
                {
                    Position position = Position.Left;
                    Enum.TryParse((string)newVal, out position);
                    // ToList takes a snapshot of the images, because removing children while
                    // enumerating the live collection would change it during the loop. Each change
                    // of position therefore leaves exactly one icon image.
                    foreach (var oldImage in view.JALSANORButtonLayout.Children.OfType<Image>().ToList())
                    {
                        view.JALSANORButtonLayout.Children.Remove(oldImage);
                    }
                    Image image = new Image();
                    // The icon is fixed at 15 by 15 regardless of TextFontSize or ButtonHeight.
                    image.HeightRequest = 15;
                    image.WidthRequest = 15;
                    image.Source = view.IconSource;
                    image.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    image.VerticalOptions = LayoutOptions.CenterAndExpand;
                    // Right and Top share the same case and both place the icon in column 2.
                    // Bottom and any other parsed value place it in column 0. For example, "Top"
                    // puts the icon at column 2, row 0, and gives the text 5 units of left
                    // padding. "Bottom" puts the icon at column 0 and gives the text 5 units of
                    // right padding.
                    switch (position)
                    {
                        case Position.Right:
                        case Position.Top:
                            // Grid's Children.Add(view, left, top) overload puts the image in
                            // column 2 of row 0, so the layout is expected to be a Grid with at
                            // least three columns.
                            view.JALSANORButtonLayout.Children.Add(image, 2, 0);
                            // The 5-unit gap sits on the side of the text that faces the icon.
                            view.jalsaNorButtonText.Padding = new Thickness(5, 0, 0, 0);
                            break;
                        case Position.Bottom:
                        default:// left
                            view.JALSANORButtonLayout.Children.Add(image, 0, 0);
                            view.jalsaNorButtonText.Padding = new Thickness(0, 0, 5, 0);
                            break;
                    }
                }
            });

        /// <summary>
        /// No change callback is attached, so this value is only stored. Any effect on the layout
        /// has to come through a binding to ButtonHeight.
        /// </summary>
        public static readonly BindableProperty ButtonHeightProperty =
          BindableProperty.Create("ButtonHeight", typeof(double),
            typeof(JALSANORButton), 40.0,
            BindingMode.TwoWay);

        #endregion

        #region Command Setup
        public static readonly BindableProperty CommandProperty =
          BindableProperty.Create("Command", typeof(ICommand),
            typeof(JALSANORButton), null,
            BindingMode.TwoWay,
            propertyChanged: CommandUpdated);

        public static readonly BindableProperty CommandParameterProperty =
          BindableProperty.Create("CommandParameter", typeof(object),
          typeof(JALSANORButton), null,
          BindingMode.TwoWay,
          propertyChanged: CommandParameterUpdated);

        /// <summary>
        /// Writes a non-null command back into the same property. A null or non-ICommand value is
        /// not written back, but it stays in the property because the framework stored it before
        /// calling this method.
        /// </summary>
        static void CommandUpdated(object sender, object oldValue, object newValue)
        {
            var view = sender as JALSANORButton;
            if (view != null)
            {
                ICommand cmd = newValue as ICommand;
                if (cmd != null)
                {
                    view.Command = cmd;
                }
            }
        }

        /// <summary>
        /// A null parameter is not written back here, but the property still holds null, so the tap
        /// handler passes null to CanExecute and Execute.
        /// </summary>
        static void CommandParameterUpdated(object sender, object oldValue, object newValue)
        {
            var view = sender as JALSANORButton;
            if (view != null)
            {
                if (newValue != null)
                {
                    view.CommandParameter = newValue;
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Taps do nothing when no command is bound. CanExecute is checked first so that a command
        /// can turn the button off, and both calls receive the same current CommandParameter.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
        #endregion

        #region IDisposable Support
        /// <summary>
        /// Call this once the view is discarded, so the recognizer no longer holds a reference to
        /// this handler.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if(this.GestureRecognizers.Count > 0)
                {
                    // Only the first recognizer is checked, which matches the order used in the
                    // constructor. A tap recognizer added later keeps its own handlers, but Clear
                    // below still removes it from the view.
                    var tgr = this.GestureRecognizers[0] as TapGestureRecognizer;
                    if(tgr != null)
                    {
                        tgr.Tapped -= TapGestureRecognizer_Tapped;
                    }
                    this.GestureRecognizers.Clear();
                }
            }catch(Exception ex)
            {
                // Any exception is caught and only its message is printed, so Dispose never throws
                // from this block.
                Console.WriteLine(ex.Message);
            }
        }
        #endregion
    }
}

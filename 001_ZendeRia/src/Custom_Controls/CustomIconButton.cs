/*
 * A frame wrapping a 20 by 20 image that acts as a tappable icon button. Property-changed
 * callbacks copy BGColor to the frame's BackgroundColor and load IconSource into the image. A tap
 * runs Command with CommandParameter, but only when a command is bound and CanExecute accepts that
 * parameter.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace ZendeRia.Custom_Controls
{
    public class CustomIconButton : Frame
    {
        /// <summary>
        /// The callback fires only when the value changes, and a bindable property's default never
        /// raises it. So the White default is never copied to BackgroundColor: until BGColor is set
        /// to a different colour, the frame keeps its own background.
        /// </summary>
        public static readonly BindableProperty BGColorProperty = BindableProperty.Create(nameof(BGColor), typeof(Color), typeof(CustomIconButton), Color.White,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomIconButton)bindable).BackgroundColor = (Color)newValue);
        /// <summary>
        /// The callback writes to the icon field, which already exists at that point because field
        /// initializers run before the constructor body. Like BGColor, the empty default never
        /// reaches the image.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(CustomIconButton), string.Empty,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomIconButton)bindable).icon.Source = (string)newValue);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomIconButton));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomIconButton));

        private readonly Image icon = new Image { HeightRequest = 20, WidthRequest = 20 };

        public CustomIconButton()
        {
            HasShadow = false;
            Padding = new Thickness(8);
            CornerRadius = 4;
            Content = icon;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                if (Command != null && Command.CanExecute(CommandParameter))
                    Command.Execute(CommandParameter);
            };
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        public Color BGColor
        {
            get => (Color)GetValue(BGColorProperty);
            set => SetValue(BGColorProperty, value);
        }

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }
    }
}

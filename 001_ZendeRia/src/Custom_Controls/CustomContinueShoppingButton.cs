/*
 * A 160 by 35 frame that acts as a button, showing the localized continue-shopping label and
 * pushed to the end of its row. A tap runs the bound Command with a null parameter, but only when
 * a command is set and CanExecute(null) returns true.
 */
using System.Windows.Input;
using ZendeRia.Resources;
using Xamarin.Forms;

namespace ZendeRia.Custom_Controls
{
    public class CustomContinueShoppingButton : Frame
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomContinueShoppingButton));

        public CustomContinueShoppingButton()
        {
            WidthRequest = 160;
            HeightRequest = 35;
            HasShadow = false;
            Padding = new Thickness(0);
            CornerRadius = 4;
            HorizontalOptions = LayoutOptions.EndAndExpand;
            Content = new Label
            {
                Text = AppResource.Continue_shopping,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                // With no command bound, a tap does nothing.
                if (Command != null && Command.CanExecute(null))
                    Command.Execute(null);
            };
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}

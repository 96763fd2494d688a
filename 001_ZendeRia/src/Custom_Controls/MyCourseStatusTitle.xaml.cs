/*
 * Code-behind of a XAML content view for a course status tile. Its bindable properties are the
 * count, text, image source, background and border colours, and a command with its parameter. None
 * of these properties has a change callback here, so they take effect only through bindings to
 * them. TapGestureRecognizer_Tapped runs Command with CommandParameter, but only when a command is
 * bound and CanExecute accepts the parameter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Custom_Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyCourseStatusTitle : ContentView
    {
        /// <summary>
        /// Until they are set, the count reads as 0 and the text reads as an empty string.
        /// </summary>
        public static readonly BindableProperty StatusCountProperty = BindableProperty.Create(nameof(StatusCount), typeof(int), typeof(MyCourseStatusTitle), 0);
        public static readonly BindableProperty StatusTextProperty = BindableProperty.Create(nameof(StatusText), typeof(string), typeof(MyCourseStatusTitle), string.Empty);
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(MyCourseStatusTitle), string.Empty);
        /// <summary>
        /// Until they are set, the background reads as White and the border as Transparent, which
        /// shows no border.
        /// </summary>
        public static readonly BindableProperty BgColorProperty = BindableProperty.Create(nameof(BgColor), typeof(Color), typeof(MyCourseStatusTitle), Color.White);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(MyCourseStatusTitle), Color.Transparent);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MyCourseStatusTitle));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MyCourseStatusTitle));

        public MyCourseStatusTitle()
        {
            // InitializeComponent builds the children declared in the XAML, so it must run before
            // any code touches them.
            InitializeComponent();
        }

        public int StatusCount
        {
            get => (int)GetValue(StatusCountProperty);
            set => SetValue(StatusCountProperty, value);
        }

        public string StatusText
        {
            get => (string)GetValue(StatusTextProperty);
            set => SetValue(StatusTextProperty, value);
        }

        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public Color BgColor
        {
            get => (Color)GetValue(BgColorProperty);
            set => SetValue(BgColorProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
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

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}

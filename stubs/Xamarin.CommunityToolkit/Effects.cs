// Stand-in for Xamarin.CommunityToolkit effects, converters, behaviors and extensions: attached values held, no rendering.
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>
    /// These effects only hold their attached values and nothing draws them. The toolkit's effects
    /// render touch feedback, shadows and rounded corners on the native view.
    /// </summary>
    public static class TouchEffect
    {
        public static readonly BindableProperty NativeAnimationProperty = BindableProperty.CreateAttached("NativeAnimation", typeof(bool), typeof(TouchEffect), false);
    }

    public static class ShadowEffect
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.CreateAttached("Color", typeof(Color), typeof(ShadowEffect), Color.Default);
        public static readonly BindableProperty OpacityProperty = BindableProperty.CreateAttached("Opacity", typeof(double), typeof(ShadowEffect), 0d);
        public static readonly BindableProperty RadiusProperty = BindableProperty.CreateAttached("Radius", typeof(double), typeof(ShadowEffect), 0d);
        public static readonly BindableProperty OffsetXProperty = BindableProperty.CreateAttached("OffsetX", typeof(double), typeof(ShadowEffect), 0d);
        public static readonly BindableProperty OffsetYProperty = BindableProperty.CreateAttached("OffsetY", typeof(double), typeof(ShadowEffect), 0d);
    }

    public static class CornerRadiusEffect
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.CreateAttached("CornerRadius", typeof(CornerRadius), typeof(CornerRadiusEffect), default(CornerRadius));
    }
}

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : value;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : value;
    }
}

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public string EventName { get => (string)GetValue(EventNameProperty); set => SetValue(EventNameProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: bindable));
            var eventInfo = bindable.GetType().GetRuntimeEvent(EventName) ?? throw new ArgumentException("No event " + EventName);
            // Nothing removes this handler on detach. The toolkit's behavior unsubscribes when it
            // is detached.
            eventInfo.AddEventHandler(bindable, GetType().GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance).CreateDelegate(eventInfo.EventHandlerType, this));
        }

        void OnEvent(object sender, EventArgs e)
        {
            if (Command?.CanExecute(e) == true) Command.Execute(e);
        }
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    static class NavigationExtensions
    {
    }
}

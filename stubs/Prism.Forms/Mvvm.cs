// Stand-in for Prism.Forms: BindableBase, DelegateCommand, view model autowiring and EventToCommandBehavior.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if ((bool?)newValue == true)
                    ViewModelLocationProvider.AutoWireViewModelChanged(bindable);
            });

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);
    }

    public static class ViewModelLocationProvider
    {
        static readonly Dictionary<Type, Type> viewModels = new Dictionary<Type, Type>();
        static Func<Type, object> factory = Activator.CreateInstance;

        public static void SetDefaultViewModelFactory(Func<Type, object> viewModelFactory) => factory = viewModelFactory;

        public static void Register(Type viewType, Type viewModelType) => viewModels[viewType] = viewModelType;

        public static void AutoWireViewModelChanged(BindableObject view)
        {
            var viewType = view.GetType();
            if (!viewModels.TryGetValue(viewType, out var viewModelType))
            {
                var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
                viewModelType = viewType.Assembly.GetType(name + (name.EndsWith("View") ? "Model" : "ViewModel"));
            }
            if (viewModelType != null)
                view.BindingContext = factory(viewModelType);
        }
    }
}

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        readonly Action execute;

        public DelegateCommand(Action executeMethod) => execute = executeMethod;

        /// <summary>
        /// In this stub, CanExecute always gives true and subscriptions are dropped. Prism's
        /// DelegateCommand can take a canExecute delegate and raise CanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }

    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> execute;

        public DelegateCommand(Action<T> executeMethod) => execute = executeMethod;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter == null ? default : (T)parameter);
    }
}

namespace Prism.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public string EventName { get; set; }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: bindable));
            var eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"EventToCommandBehavior: no event '{EventName}' on {bindable.GetType().Name}");
            var method = typeof(EventToCommandBehavior).GetMethod(nameof(OnEventRaised), BindingFlags.NonPublic | BindingFlags.Instance);
            // Nothing removes this handler when the behavior is detached. Prism's behavior
            // unsubscribes in OnDetachingFrom, and it also offers CommandParameter and an
            // EventArgsConverter.
            eventInfo.AddEventHandler(bindable, method.CreateDelegate(eventInfo.EventHandlerType, this));
        }

        void OnEventRaised(object sender, EventArgs e)
        {
            if (Command != null && Command.CanExecute(e))
                Command.Execute(e);
        }
    }
}

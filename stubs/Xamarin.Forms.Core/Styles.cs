// Stand-in for Xamarin.Forms: styles, setters, triggers, behaviors, gestures and templates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [ContentProperty("Setters")]
    public sealed class Style
    {
        /// <summary>
        /// Only the target type and setters exist here; Xamarin.Forms Style also has BasedOn,
        /// Triggers, Behaviors and the other style options.
        /// </summary>
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    [ContentProperty("Value")]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }

        internal void Apply(BindableObject bindable)
        {
            if (Property == null) return;
            if (Value is BindingBase binding) bindable.SetBinding(Property, binding.Clone());
            else bindable.SetValueCore(Property, Value, true);
        }

        internal Action Remember(BindableObject bindable)
        {
            if (Property == null) return () => { };
            var wasSet = bindable.IsSet(Property);
            var old = bindable.GetValue(Property);
            var binding = bindable.GetBinding(Property);
            return () =>
            {
                if (binding != null) bindable.SetBinding(Property, binding);
                else if (wasSet) bindable.SetValueCore(Property, old, true);
                else bindable.ClearValue(Property);
            };
        }
    }

    public abstract class Condition
    {
        internal abstract BindableObject Watch(BindableObject target, Action changed);
        internal abstract bool IsMet(BindableObject target, BindableObject watcher);

        internal static bool Matches(object actual, object expected)
        {
            if (Equals(actual, expected)) return true;
            if (actual == null || expected == null) return false;
            return string.Equals(actual.ToString(), expected.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }

    sealed class ConditionHost : Element
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(ConditionHost), null,
            propertyChanged: (b, o, n) => ((ConditionHost)b).Changed?.Invoke());
        public Action Changed;
    }

    public sealed class BindingCondition : Condition
    {
        public BindingBase Binding { get; set; }
        public object Value { get; set; }

        internal override BindableObject Watch(BindableObject target, Action changed)
        {
            var host = new ConditionHost();
            if (Binding == null) return host;
            ((VisualElement)target).AddHost(host);
            host.SetBinding(ConditionHost.ValueProperty, Binding.Clone());
            host.Changed = changed;
            return host;
        }

        internal override bool IsMet(BindableObject target, BindableObject watcher) => Matches(watcher.GetValue(ConditionHost.ValueProperty), Value);
    }

    public abstract class TriggerBase : BindableObject
    {
        readonly Dictionary<BindableObject, Watch> watches = new Dictionary<BindableObject, Watch>();

        sealed class Watch
        {
            public List<BindableObject> Watchers = new List<BindableObject>();
            public List<Action> Restore;
        }

        internal TriggerBase(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        internal abstract IList<Condition> AllConditions { get; }
        internal abstract IList<Setter> AllSetters { get; }

        internal void Reattach()
        {
            foreach (var target in new List<BindableObject>(watches.Keys))
            {
                DetachFrom(target);
                AttachTo(target);
            }
        }

        internal void AttachTo(BindableObject bindable)
        {
            var watch = new Watch();
            watches[bindable] = watch;
            foreach (var c in AllConditions) watch.Watchers.Add(c.Watch(bindable, () => Evaluate(bindable)));
            Evaluate(bindable);
        }

        internal void DetachFrom(BindableObject bindable)
        {
            if (!watches.TryGetValue(bindable, out var watch)) return;
            watches.Remove(bindable);
            watch.Restore?.ForEach(r => r());
            foreach (var w in watch.Watchers)
                if (w is ConditionHost host)
                {
                    host.UnapplyBindings();
                    (bindable as VisualElement)?.RemoveHost(host);
                }
        }

        void Evaluate(BindableObject bindable)
        {
            if (!watches.TryGetValue(bindable, out var watch) || watch.Watchers.Count < AllConditions.Count
                || AllConditions.Any(c => c is BindingCondition b && b.Binding == null)) return;
            var met = true;
            for (var i = 0; i < AllConditions.Count && met; i++) met = AllConditions[i].IsMet(bindable, watch.Watchers[i]);
            if (met && watch.Restore == null)
            {
                watch.Restore = new List<Action>();
                foreach (var s in AllSetters)
                {
                    watch.Restore.Insert(0, s.Remember(bindable));
                    s.Apply(bindable);
                }
            }
            else if (!met && watch.Restore != null)
            {
                var restore = watch.Restore;
                watch.Restore = null;
                restore.ForEach(r => r());
            }
        }
    }

    [ContentProperty("Setters")]
    public sealed class DataTrigger : TriggerBase
    {
        readonly BindingCondition condition = new BindingCondition();
        public DataTrigger(Type targetType) : base(targetType) { }
        /// <summary>
        /// Setting Binding or Value after the trigger is attached detaches and reattaches it to
        /// every target here, whereas Xamarin.Forms throws InvalidOperationException once the
        /// condition has been applied.
        /// </summary>
        public BindingBase Binding { get => condition.Binding; set { condition.Binding = value; Reattach(); } }
        public object Value { get => condition.Value; set { condition.Value = value; Reattach(); } }
        public IList<Setter> Setters { get; } = new List<Setter>();
        internal override IList<Condition> AllConditions => new Condition[] { condition };
        internal override IList<Setter> AllSetters => Setters;
    }

    [ContentProperty("Setters")]
    public sealed class MultiTrigger : TriggerBase
    {
        public MultiTrigger(Type targetType) : base(targetType) { }
        public IList<Condition> Conditions { get; } = new List<Condition>();
        public IList<Setter> Setters { get; } = new List<Setter>();
        internal override IList<Condition> AllConditions => Conditions;
        internal override IList<Setter> AllSetters => Setters;
    }

    public abstract class Behavior : BindableObject
    {
        internal abstract void AttachTo(BindableObject bindable);
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        /// <summary>
        /// A target of the wrong type fails the cast with InvalidCastException, while Xamarin.Forms
        /// checks AssociatedType first and throws InvalidOperationException; there is no detach
        /// step and no OnDetachingFrom here.
        /// </summary>
        internal override void AttachTo(BindableObject bindable) => OnAttachedTo((T)bindable);
        protected virtual void OnAttachedTo(T bindable) { }
    }

    public interface IGestureRecognizer { }

    public sealed class TapGestureRecognizer : Element, IGestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create(nameof(NumberOfTapsRequired), typeof(int), typeof(TapGestureRecognizer), 1);

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int NumberOfTapsRequired { get => (int)GetValue(NumberOfTapsRequiredProperty); set => SetValue(NumberOfTapsRequiredProperty, value); }
        public event EventHandler Tapped;

        public void SendTapped(View sender)
        {
            var parameter = CommandParameter;
            if (Command != null && Command.CanExecute(parameter)) Command.Execute(parameter);
            // Handlers get EventArgs.Empty, whereas Xamarin.Forms raises Tapped with
            // TappedEventArgs that carry the CommandParameter.
            Tapped?.Invoke(sender, EventArgs.Empty);
        }
    }

    public class ElementTemplate : IDataTemplate
    {
        Func<object> loadTemplate;

        internal ElementTemplate() { }
        internal ElementTemplate(Func<object> loadTemplate) { this.loadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate)); }

        Func<object> IDataTemplate.LoadTemplate { get => loadTemplate; set => loadTemplate = value; }

        public object CreateContent()
        {
            if (loadTemplate == null) throw new InvalidOperationException("LoadTemplate should not be null");
            return loadTemplate();
        }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }
    }

    public class ControlTemplate : ElementTemplate
    {
        public ControlTemplate(Func<object> createTemplate) : base(createTemplate) { }
    }
}

namespace Xamarin.Forms.Internals
{
    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }
}

// Stand-in for Xamarin.Forms: bindings (paths, sources, relative sources, converters) and commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }

        internal BindableObject Target { get; private set; }
        internal BindableProperty Property { get; private set; }
        internal virtual bool IsRelative => false;

        internal BindingMode EffectiveMode(BindableProperty property) => Mode == BindingMode.Default ? property.DefaultBindingMode : Mode;

        internal BindingBase Attach(BindableObject target, BindableProperty property)
        {
            Target = target;
            Property = property;
            return this;
        }

        internal virtual void Detach() => Target = null;
        internal abstract void Apply(object context);
        internal virtual void TargetChanged() { }
        internal abstract BindingBase Clone();

        internal object ToTarget(object value, bool found)
        {
            if (!found) return Property.DefaultValue;
            if (StringFormat != null) value = string.Format(CultureInfo.CurrentCulture, StringFormat, value);
            return value;
        }
    }

    public enum RelativeBindingSourceMode { TemplatedParent, Self, FindAncestor, FindAncestorBindingContext }

    public sealed class RelativeBindingSource
    {
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null, int ancestorLevel = 1)
        {
            Mode = mode;
            AncestorType = ancestorType;
            AncestorLevel = ancestorLevel;
        }

        public RelativeBindingSourceMode Mode { get; }
        public Type AncestorType { get; }
        public int AncestorLevel { get; }
        public static RelativeBindingSource Self { get; } = new RelativeBindingSource(RelativeBindingSourceMode.Self);
        public static RelativeBindingSource TemplatedParent { get; } = new RelativeBindingSource(RelativeBindingSourceMode.TemplatedParent);

        internal object Resolve(BindableObject target)
        {
            if (Mode == RelativeBindingSourceMode.Self) return target is ConditionHost h ? h.Parent : target;
            var level = AncestorLevel < 1 ? 1 : AncestorLevel;
            var start = target is ConditionHost host ? host.Parent : target as Element;
            if (Mode != RelativeBindingSourceMode.TemplatedParent) start = start?.Parent;
            for (var e = start; e != null; e = e.Parent)
            {
                if (Mode == RelativeBindingSourceMode.TemplatedParent)
                {
                    if (e.TemplatedParent != null) return e.TemplatedParent;
                    continue;
                }
                var candidate = Mode == RelativeBindingSourceMode.FindAncestor ? e : e.BindingContext;
                if (candidate != null && AncestorType != null && AncestorType.IsInstanceOfType(candidate) && --level == 0) return candidate;
            }
            return null;
        }
    }

    public sealed class Binding : BindingBase
    {
        readonly List<Action> unsubscribe = new List<Action>();
        object lastOwner;
        PropertyInfo lastProperty;
        object[] lastIndex;
        bool busy;

        public Binding() { }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; } = ".";
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
        internal override bool IsRelative => Source is RelativeBindingSource;
        internal object Context;

        internal override BindingBase Clone() => new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source);

        internal override void Detach()
        {
            Unsubscribe();
            base.Detach();
        }

        void Unsubscribe()
        {
            foreach (var a in unsubscribe) a();
            unsubscribe.Clear();
        }

        object ResolveSource(object context) => Source is RelativeBindingSource rs ? rs.Resolve(Target) : Source ?? context;

        internal override void Apply(object context)
        {
            if (Target == null || busy) return;
            Context = context;
            Unsubscribe();
            var mode = EffectiveMode(Property);
            var source = ResolveSource(context);
            var found = Evaluate(source, mode != BindingMode.OneTime, out var value);
            if (mode == BindingMode.OneWayToSource)
            {
                TargetChanged();
                return;
            }
            if (found && Converter != null)
                value = Converter.Convert(value, Property.ReturnType, ConverterParameter, CultureInfo.CurrentUICulture);
            busy = true;
            try { Target.SetValueCore(Property, ToTarget(value, found), true); }
            finally { busy = false; }
        }

        bool Evaluate(object current, bool subscribe, out object value)
        {
            value = null;
            lastOwner = null;
            lastProperty = null;
            if (current == null) return false;
            foreach (var step in Steps(Path))
            {
                if (current == null) return false;
                var owner = current;
                PropertyInfo prop;
                object[] index = null;
                if (step.StartsWith("["))
                {
                    prop = owner.GetType().GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1);
                    if (prop == null) return false;
                    var raw = step.Substring(1, step.Length - 2);
                    var ptype = prop.GetIndexParameters()[0].ParameterType;
                    index = new[] { BindableObject.ConvertTo(raw, ptype, out _) };
                    if (owner is IList list && ptype == typeof(int) && (int)index[0] >= list.Count) return false;
                    if (owner is IDictionary dict && !dict.Contains(index[0])) return false;
                    if (subscribe && owner is INotifyCollectionChanged ncc)
                    {
                        NotifyCollectionChangedEventHandler h = (s, e) => Reapply();
                        ncc.CollectionChanged += h;
                        unsubscribe.Add(() => ncc.CollectionChanged -= h);
                    }
                }
                else
                {
                    prop = FindProperty(owner.GetType(), step);
                    if (prop == null) return false;
                }
                if (subscribe && owner is INotifyPropertyChanged npc)
                {
                    var name = prop.Name;
                    PropertyChangedEventHandler h = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name || (index != null && e.PropertyName.StartsWith("Item")))
                            Reapply();
                    };
                    npc.PropertyChanged += h;
                    unsubscribe.Add(() => npc.PropertyChanged -= h);
                }
                lastOwner = owner;
                lastProperty = prop;
                lastIndex = index;
                try { current = prop.GetValue(owner, index); }
                catch (Exception) { return false; }
            }
            value = current;
            return true;
        }

        void Reapply()
        {
            if (Target == null || busy) return;
            if (Device.IsInvokeRequired) Device.BeginInvokeOnMainThread(() => Apply(Context));
            else Apply(Context);
        }

        internal static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            foreach (var i in type.GetInterfaces())
            {
                var p = i.GetProperty(name);
                if (p != null) return p;
            }
            return null;
        }

        static IEnumerable<string> Steps(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || path.Trim() == ".") yield break;
            foreach (var part in path.Trim().Split('.'))
            {
                var p = part.Trim();
                var b = p.IndexOf('[');
                if (b < 0) { if (p.Length > 0) yield return p; continue; }
                if (b > 0) yield return p.Substring(0, b);
                yield return p.Substring(b);
            }
        }

        internal override void TargetChanged()
        {
            var mode = EffectiveMode(Property);
            if (Target == null || busy || (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource)) return;
            if (lastProperty == null || !lastProperty.CanWrite || lastOwner == null) return;
            object value = Target.GetValue(Property);
            if (Converter != null)
                value = Converter.ConvertBack(value, lastProperty.PropertyType, ConverterParameter, CultureInfo.CurrentUICulture);
            value = BindableObject.ConvertTo(value, lastProperty.PropertyType, out var ok);
            if (!ok) return;
            busy = true;
            try { lastProperty.SetValue(lastOwner, value, lastIndex); }
            finally { busy = false; }
        }
    }

    public sealed class TemplateBinding : BindingBase
    {
        Binding inner;

        public TemplateBinding() { }

        public TemplateBinding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
        }

        public string Path { get; set; } = ".";
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        internal override bool IsRelative => true;

        internal override BindingBase Clone() => new TemplateBinding(Path, Mode, Converter, ConverterParameter, StringFormat);

        internal override void Apply(object context)
        {
            if (Target == null) return;
            inner ??= (Binding)new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, RelativeBindingSource.TemplatedParent).Attach(Target, Property);
            inner.Apply(context);
        }

        internal override void TargetChanged() => inner?.TargetChanged();

        internal override void Detach()
        {
            inner?.Detach();
            inner = null;
            base.Detach();
        }
    }

    public class Command : ICommand
    {
        readonly Action<object> execute;
        readonly Func<object, bool> canExecute;

        public Command(Action<object> execute) { this.execute = execute ?? throw new ArgumentNullException(nameof(execute)); }
        public Command(Action execute) : this(o => execute()) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }
        public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute) { this.canExecute = canExecute; }
        public Command(Action execute, Func<bool> canExecute) : this(execute) { if (canExecute != null) this.canExecute = o => canExecute(); }

        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);
        public void Execute(object parameter) => execute(parameter);
        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute) : base(o => execute(Cast(o))) { }
        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute(Cast(o)), o => canExecute(Cast(o))) { }
        static T Cast(object o) => o is T t ? t : (T)BindableObject.ConvertTo(o, typeof(T), out _);
    }
}

// Stand-in for Xamarin.Forms: bindings (paths, sources, relative sources, converters) and commands.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public abstract class BindingBase
    {
        public string StringFormat { get; set; }

        internal BindableObject Target { get; private set; }
        internal BindableProperty Property { get; private set; }
        internal virtual bool IsRelative => false;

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
            // The format is applied whatever the target property's type; Forms applies
            // StringFormat only when the target is a string.
            if (StringFormat != null) value = string.Format(CultureInfo.CurrentCulture, StringFormat, value);
            return value;
        }
    }

    public enum RelativeBindingSourceMode { TemplatedParent, FindAncestor, FindAncestorBindingContext }

    public sealed class RelativeBindingSource
    {
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null)
        {
            Mode = mode;
            AncestorType = ancestorType;
        }

        public RelativeBindingSourceMode Mode { get; }
        public Type AncestorType { get; }

        internal object Resolve(BindableObject target)
        {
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
                if (candidate != null && AncestorType != null && AncestorType.IsInstanceOfType(candidate)) return candidate;
            }
            return null;
        }
    }

    public sealed class Binding : BindingBase
    {
        readonly List<Action> unsubscribe = new List<Action>();
        object lastOwner;
        PropertyInfo lastProperty;
        bool busy;

        public Binding() { }

        public Binding(string path, IValueConverter converter = null, string stringFormat = null, object source = null)
        {
            Path = path;
            Converter = converter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; } = ".";
        public IValueConverter Converter { get; set; }
        public object Source { get; set; }
        internal override bool IsRelative => Source is RelativeBindingSource;
        internal object Context;

        internal override BindingBase Clone() => new Binding(Path, Converter, StringFormat, Source);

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
            var found = Evaluate(ResolveSource(context), out var value);
            if (found && Converter != null)
                value = Converter.Convert(value, Property.ReturnType, null, CultureInfo.CurrentUICulture);
            busy = true;
            try { Target.SetValueCore(Property, ToTarget(value, found), true); }
            finally { busy = false; }
        }

        bool Evaluate(object current, out object value)
        {
            value = null;
            lastOwner = null;
            lastProperty = null;
            if (current == null) return false;
            foreach (var step in (Path ?? "").Split('.', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                if (current == null) return false;
                var owner = current;
                var prop = FindProperty(owner.GetType(), step);
                if (prop == null) return false;
                if (owner is INotifyPropertyChanged npc)
                {
                    var name = prop.Name;
                    PropertyChangedEventHandler h = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name) Reapply();
                    };
                    npc.PropertyChanged += h;
                    unsubscribe.Add(() => npc.PropertyChanged -= h);
                }
                lastOwner = owner;
                lastProperty = prop;
                try { current = prop.GetValue(owner); }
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
            return null;
        }

        internal override void TargetChanged()
        {
            if (Target == null || busy || Property.DefaultBindingMode != BindingMode.TwoWay) return;
            if (lastProperty == null || !lastProperty.CanWrite || lastOwner == null) return;
            // The target value is written back without Converter.ConvertBack, which Forms calls on
            // the way back for two-way bindings with a converter.
            var value = BindableObject.ConvertTo(Target.GetValue(Property), lastProperty.PropertyType, out var ok);
            if (!ok) return;
            busy = true;
            try { lastProperty.SetValue(lastOwner, value); }
            finally { busy = false; }
        }
    }

    public class Command : ICommand
    {
        readonly Action execute;

        public Command(Action execute) => this.execute = execute;

        /// <summary>
        /// CanExecute is always true, subscribers to CanExecuteChanged are dropped and the
        /// parameter is ignored; the Forms Command can take a canExecute delegate and raises
        /// CanExecuteChanged through ChangeCanExecute.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => execute();
    }
}

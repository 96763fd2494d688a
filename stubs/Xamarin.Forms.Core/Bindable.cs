// Stand-in for Xamarin.Forms: bindable objects and bindable properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    /// <summary>
    /// Forms also defines OneWayToSource and OneTime; this stub has only these three modes.
    /// </summary>
    public enum BindingMode { Default, TwoWay, OneWay }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public sealed class BindableProperty
    {
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode,
            ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged, CreateDefaultValueDelegate defaultValueCreator)
        {
            PropertyName = propertyName;
            ReturnType = returnType;
            DeclaringType = declaringType;
            if (defaultValue == null && returnType.IsValueType)
                defaultValue = Activator.CreateInstance(returnType);
            else if (defaultValue != null && !returnType.IsInstanceOfType(defaultValue))
                defaultValue = BindableObject.ConvertTo(defaultValue, returnType, out _);
            DefaultValue = defaultValue;
            DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode;
            ValidateValue = validateValue;
            PropertyChanged = propertyChanged;
            DefaultValueCreator = defaultValueCreator;
        }

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        internal ValidateValueDelegate ValidateValue { get; }
        internal BindingPropertyChangedDelegate PropertyChanged { get; }
        internal CreateDefaultValueDelegate DefaultValueCreator { get; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, defaultValueCreator);

        /// <summary>
        /// Unlike Forms, no binding mode or validation callback can be passed: attached properties
        /// created here are always OneWay and never validated.
        /// </summary>
        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingPropertyChangedDelegate propertyChanged = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, BindingMode.OneWay, null, propertyChanged, defaultValueCreator);

        public override string ToString() => DeclaringType.Name + "." + PropertyName;
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, string stringFormat = null)
            => self.SetBinding(targetProperty, new Binding(path, stringFormat: stringFormat));

        /// <summary>
        /// The dark color is ignored and the light one is set once as a plain value; Forms picks
        /// the color for the current app theme and switches it when the theme changes.
        /// </summary>
        public static void SetAppThemeColor(this BindableObject self, BindableProperty targetProperty, Color light, Color dark) => self.SetValue(targetProperty, light);
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null,
            propertyChanged: (b, o, n) => b.ContextChanged());

        sealed class Slot
        {
            public object Value;
            public bool IsSet;
            public BindingBase Binding;
        }

        readonly Dictionary<BindableProperty, Slot> slots = new Dictionary<BindableProperty, Slot>();
        object inheritedContext;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        public object GetValue(BindableProperty property)
        {
            if (slots.TryGetValue(property, out var slot) && slot.IsSet) return slot.Value;
            if (property == BindingContextProperty) return inheritedContext;
            if (property.DefaultValueCreator != null)
            {
                slot ??= slots[property] = new Slot();
                slot.Value = property.DefaultValueCreator(this);
                slot.IsSet = true;
                return slot.Value;
            }
            return property.DefaultValue;
        }

        public bool IsSet(BindableProperty property) => slots.TryGetValue(property, out var s) && s.IsSet;

        public void SetValue(BindableProperty property, object value) => SetValueCore(property, value, false);

        public void ClearValue(BindableProperty property)
        {
            if (!slots.TryGetValue(property, out var slot) || !slot.IsSet) return;
            var old = slot.Value;
            slot.IsSet = false;
            slot.Value = null;
            var now = GetValue(property);
            if (!Equals(old, now)) Changed(property, old, now);
        }

        internal void SetValueCore(BindableProperty property, object value, bool fromBinding)
        {
            if (!property.ReturnType.IsInstanceOfType(value) && !(value == null && !property.ReturnType.IsValueType))
            {
                value = ConvertTo(value, property.ReturnType, out var ok);
                if (!ok)
                {
                    if (fromBinding) return;
                    throw new ArgumentException($"Value is not of type {property.ReturnType} for {property}.");
                }
            }
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));

            slots.TryGetValue(property, out var slot);
            // Bindings here carry no Mode of their own: the property's default mode alone decides
            // that a direct set drops a OneWay binding and that a TwoWay one writes back, whereas
            // Forms lets each binding override the mode.
            if (!fromBinding && slot?.Binding != null && property.DefaultBindingMode == BindingMode.OneWay) RemoveBinding(property);
            var old = GetValue(property);
            slot ??= slots[property] = new Slot();
            slot.Value = value;
            slot.IsSet = true;
            if (Equals(old, value)) return;
            if (!fromBinding) slot.Binding?.TargetChanged();
            Changed(property, old, value);
        }

        void Changed(BindableProperty property, object old, object value)
        {
            property.PropertyChanged?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        internal static object ConvertTo(object value, Type type, out bool ok)
        {
            ok = true;
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            var under = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (under == typeof(string)) return value.ToString();
                if (under.IsEnum) return value is string s ? Enum.Parse(under, s, true) : Enum.ToObject(under, value);
                var op = under.GetMethod("op_Implicit", BindingFlags.Public | BindingFlags.Static, new[] { value.GetType() });
                if (op != null && op.ReturnType == under) return op.Invoke(null, new[] { value });
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(under))
                    return System.Convert.ChangeType(value, under, CultureInfo.InvariantCulture);
                var tc = TypeDescriptor.GetConverter(under);
                if (tc.CanConvertFrom(value.GetType())) return tc.ConvertFrom(null, CultureInfo.InvariantCulture, value);
            }
            catch (Exception) { }
            ok = false;
            return null;
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            RemoveBinding(targetProperty);
            if (binding.Target != null && binding.Target != this) binding = binding.Clone();
            if (!slots.TryGetValue(targetProperty, out var slot)) slot = slots[targetProperty] = new Slot();
            slot.Binding = binding;
            binding.Attach(this, targetProperty);
            binding.Apply(targetProperty == BindingContextProperty ? inheritedContext : BindingContext);
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (slots.TryGetValue(property, out var slot) && slot.Binding != null)
            {
                slot.Binding.Detach();
                slot.Binding = null;
            }
        }

        internal BindingBase GetBinding(BindableProperty property) => slots.TryGetValue(property, out var s) ? s.Binding : null;

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable == null || ReferenceEquals(bindable.inheritedContext, value)) return;
            var old = bindable.inheritedContext;
            bindable.inheritedContext = value;
            var ctxBinding = bindable.GetBinding(BindingContextProperty);
            if (ctxBinding != null) ctxBinding.Apply(value);
            else if (!bindable.IsSet(BindingContextProperty)) bindable.Changed(BindingContextProperty, old, value);
        }

        void ContextChanged()
        {
            var ctx = BindingContext;
            foreach (var pair in new List<KeyValuePair<BindableProperty, Slot>>(slots))
                if (pair.Value.Binding != null && pair.Key != BindingContextProperty) pair.Value.Binding.Apply(ctx);
            OnBindingContextChanged();
        }

        internal void ReapplyBindings(bool relativeOnly)
        {
            foreach (var pair in new List<KeyValuePair<BindableProperty, Slot>>(slots))
            {
                var b = pair.Value.Binding;
                if (b != null && (!relativeOnly || b.IsRelative))
                    b.Apply(pair.Key == BindingContextProperty ? inheritedContext : BindingContext);
            }
        }

        protected virtual void OnBindingContextChanged() { }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        internal void UnapplyBindings()
        {
            foreach (var slot in slots.Values) slot.Binding?.Detach();
        }
    }
}

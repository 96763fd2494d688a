// Stand-in for Xamarin.Forms: the element tree, resources, name scopes, visual elements and views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// Elements here form a tree in which setting Parent pushes the parent's binding context down
    /// and re-resolves bindings and dynamic resources for the whole subtree. Resource lookups climb
    /// parents and then fall back to Application.Current. Name lookups stop at the nearest name
    /// scope.
    /// </summary>
    public abstract class Element : BindableObject
    {
        Element parent;
        Dictionary<BindableProperty, string> dynamicResources;

        public string StyleId { get; set; }
        internal Element TemplatedParent { get; set; }

        /// <summary>
        /// Setting Parent raises no ParentSet event and calls no OnParentSet here, unlike
        /// Xamarin.Forms.
        /// </summary>
        public Element Parent
        {
            get => parent;
            set
            {
                if (parent == value) return;
                parent = value;
                if (parent != null)
                {
                    SetInheritedBindingContext(this, parent.BindingContext);
                    Refresh(this);
                }
            }
        }

        public virtual IReadOnlyList<Element> LogicalChildren => Array.Empty<Element>();

        internal virtual IEnumerable<Element> ContextChildren => LogicalChildren;

        static void Refresh(Element e)
        {
            e.ReapplyBindings(true);
            if (e.dynamicResources != null)
                foreach (var pair in e.dynamicResources) e.ResolveDynamic(pair.Key, pair.Value);
            foreach (var child in e.ContextChildren) Refresh(child);
        }

        internal void AddChild(Element child)
        {
            if (child != null) child.Parent = this;
        }

        internal void RemoveChild(Element child)
        {
            if (child?.Parent == this) child.Parent = null;
        }

        protected override void OnBindingContextChanged()
        {
            var ctx = BindingContext;
            foreach (var child in ContextChildren) SetInheritedBindingContext(child, ctx);
            base.OnBindingContextChanged();
        }

        /// <summary>
        /// With no name scope on this element or any ancestor, this returns null, unlike
        /// Xamarin.Forms, which throws InvalidOperationException.
        /// </summary>
        public object FindByName(string name)
        {
            for (var e = this; e != null; e = e.Parent)
            {
                var scope = NameScope.GetNameScope(e);
                if (scope != null) return scope.FindByName(name);
            }
            return null;
        }

        public void SetDynamicResource(BindableProperty property, string key)
        {
            (dynamicResources ??= new Dictionary<BindableProperty, string>())[property] = key;
            ResolveDynamic(property, key);
        }

        void ResolveDynamic(BindableProperty property, string key)
        {
            if (TryFindResource(this, key, out var value)) SetValueCore(property, value, true);
        }

        internal static bool TryFindResource(Element element, string key, out object value)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                var rd = e is VisualElement ve ? ve.ResourcesOrNull : (e as Application)?.ResourcesOrNull;
                if (rd != null && rd.TryGetValue(key, out value)) return true;
            }
            value = null;
            return Application.Current?.ResourcesOrNull?.TryGetValue(key, out value) == true;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    internal class AttachedList<T> : Collection<T>
    {
        readonly Action<T> added, removed;
        public AttachedList(Action<T> added, Action<T> removed) { this.added = added; this.removed = removed; }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); added(item); }
        protected override void RemoveItem(int index) { var item = this[index]; base.RemoveItem(index); removed(item); }
        protected override void ClearItems() { var items = new List<T>(this); base.ClearItems(); items.ForEach(removed); }
    }

    /// <summary>
    /// Lookups here see only this dictionary's own entries, with no MergedDictionaries, and the
    /// indexer has no setter, unlike the Xamarin.Forms ResourceDictionary.
    /// </summary>
    public class ResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public object this[string key] => TryGetValue(key, out var v) ? v : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");

        public void Add(string key, object value) => items.Add(key, value);

        public bool TryGetValue(string key, out object value)
        {
            value = null;
            return key != null && items.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class VisualElement : Element
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement), null,
            propertyChanged: (b, o, n) => ((VisualElement)b).ApplyStyle((Style)n));

        ResourceDictionary resources;
        IList<Behavior> behaviors;
        IList<TriggerBase> triggers;
        HashSet<BindableProperty> styled;
        List<Element> hosts;

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        /// <summary>
        /// Height just echoes HeightRequest, so it is -1 unless a request is set, unlike
        /// Xamarin.Forms, where Height is the size given by layout.
        /// </summary>
        public double Height => HeightRequest;

        public ResourceDictionary Resources { get => resources ??= new ResourceDictionary(); set => resources = value; }
        internal ResourceDictionary ResourcesOrNull => resources;
        /// <summary>
        /// Removing a behavior does nothing here, unlike Xamarin.Forms, which detaches it from the
        /// element.
        /// </summary>
        public IList<Behavior> Behaviors => behaviors ??= new AttachedList<Behavior>(b => b.AttachTo(this), b => { });
        public IList<TriggerBase> Triggers => triggers ??= new AttachedList<TriggerBase>(t => t.AttachTo(this), t => t.DetachFrom(this));
        public INavigation Navigation => new NavigationProxy(this);

        internal void AddHost(Element host)
        {
            (hosts ??= new List<Element>()).Add(host);
            host.Parent = this;
        }

        internal void RemoveHost(Element host) => hosts?.Remove(host);

        internal override IEnumerable<Element> ContextChildren
        {
            get
            {
                foreach (var c in LogicalChildren) yield return c;
                if (hosts != null)
                    foreach (var h in hosts.ToArray()) yield return h;
            }
        }

        /// <summary>
        /// Values from a replaced style are not removed: a new style overwrites only properties
        /// that are unset or that an earlier style set. Xamarin.Forms removes the old style's
        /// values first.
        /// </summary>
        void ApplyStyle(Style style)
        {
            if (style == null) return;
            styled ??= new HashSet<BindableProperty>();
            foreach (var setter in style.Setters)
                if (!IsSet(setter.Property) || styled.Contains(setter.Property))
                {
                    setter.Apply(this);
                    styled.Add(setter.Property);
                }
        }
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));

        IList<IGestureRecognizer> gestures;

        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }

        public IList<IGestureRecognizer> GestureRecognizers => gestures ??= new AttachedList<IGestureRecognizer>(g => AddChild(g as Element), g => RemoveChild(g as Element));

        internal override IEnumerable<Element> ContextChildren
        {
            get
            {
                foreach (var c in base.ContextChildren) yield return c;
                if (gestures != null)
                    foreach (var g in gestures)
                        if (g is Element e) yield return e;
            }
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
    }

    public class NameScope : INameScope
    {
        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope value) => bindable.SetValue(NameScopeProperty, value);

        public object FindByName(string name) => names.TryGetValue(name, out var o) ? o : null;

        public void RegisterName(string name, object scopedElement)
        {
            if (names.ContainsKey(name)) throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            names[name] = scopedElement;
        }
    }
}

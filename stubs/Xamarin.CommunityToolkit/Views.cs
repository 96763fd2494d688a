// Stand-in for Xamarin.CommunityToolkit views: Expander and TabView, built from Forms primitives.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Expander : View
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).OnHeaderChanged((View)o, (View)n));
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).Attach((View)o, (View)n));
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).Realize());
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Expander)b).Realize());
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Expander));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Expander));

        readonly TapGestureRecognizer headerTap = new TapGestureRecognizer();

        public Expander() => headerTap.Tapped += (s, e) =>
        {
            IsExpanded = !IsExpanded;
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        };

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public override IReadOnlyList<Element> LogicalChildren
        {
            get
            {
                var list = new List<Element>();
                if (Header != null) list.Add(Header);
                if (IsExpanded && Content != null) list.Add(Content);
                return list;
            }
        }

        void OnHeaderChanged(View oldHeader, View newHeader)
        {
            oldHeader?.GestureRecognizers.Remove(headerTap);
            newHeader?.GestureRecognizers.Add(headerTap);
            Attach(oldHeader, newHeader);
        }

        void Attach(View oldView, View newView)
        {
            if (oldView != null) oldView.Parent = null;
            if (newView != null) newView.Parent = this;
        }

        void Realize()
        {
            if (IsExpanded && Content == null && ContentTemplate != null) Content = (View)ContentTemplate.CreateContent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Content != null) SetInheritedBindingContext(Content, BindingContext);
        }
    }

    public enum TabStripPlacement { Top, Bottom }

    public enum TabIndicatorPlacement { Top, Center }

    public class TabSelectionChangedEventArgs : EventArgs { }

    [ContentProperty(nameof(TabItems))]
    public class TabView : View
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((TabView)b).OnSelectedIndexChanged());

        public TabView()
        {
            TabItems.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (TabViewItem item in e.NewItems)
                    {
                        item.Parent = this;
                        var tap = new TapGestureRecognizer();
                        tap.Tapped += (_, __) => SelectedIndex = TabItems.IndexOf(item);
                        item.GestureRecognizers.Add(tap);
                    }
                UpdateSelection();
            };
        }

        public event EventHandler<TabSelectionChangedEventArgs> SelectionChanged;

        public ObservableCollection<TabViewItem> TabItems { get; } = new ObservableCollection<TabViewItem>();
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        /// <summary>
        /// These are plain properties in this stub, not bindable ones as in the toolkit's TabView,
        /// so they take no binding, style or change notice, and nothing here reads them.
        /// </summary>
        public TabStripPlacement TabStripPlacement { get; set; }
        public TabIndicatorPlacement TabIndicatorPlacement { get; set; }
        public bool IsSwipeEnabled { get; set; } = true;
        public Color TabStripBackgroundColor { get; set; }
        public Color TabContentBackgroundColor { get; set; }
        public double TabStripHeight { get; set; }

        public override IReadOnlyList<Element> LogicalChildren
        {
            get
            {
                var list = new List<Element>(TabItems);
                var index = SelectedIndex;
                var content = index >= 0 && index < TabItems.Count ? TabItems[index].Content : null;
                if (content != null) list.Insert(TabStripPlacement == TabStripPlacement.Bottom ? 0 : list.Count, content);
                return list;
            }
        }

        void OnSelectedIndexChanged()
        {
            UpdateSelection();
            SelectionChanged?.Invoke(this, new TabSelectionChangedEventArgs());
        }

        void UpdateSelection()
        {
            for (var i = 0; i < TabItems.Count; i++) TabItems[i].IsSelected = i == SelectedIndex;
        }
    }

    [ContentProperty(nameof(Content))]
    public class TabViewItem : TemplatedView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TabViewItem));
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(TabViewItem));
        public static readonly BindableProperty IconSelectedProperty = BindableProperty.Create(nameof(IconSelected), typeof(ImageSource), typeof(TabViewItem));
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(TabViewItem), false);
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(TabViewItem), null,
            propertyChanged: (b, o, n) =>
            {
                if (o is View old) old.Parent = null;
                if (n is View view) view.Parent = (Element)b;
            });

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public ImageSource IconSelected { get => (ImageSource)GetValue(IconSelectedProperty); set => SetValue(IconSelectedProperty, value); }
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Content != null) SetInheritedBindingContext(Content, BindingContext);
        }
    }
}

namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    /// <summary>
    /// Empty and internal in this stub, while the toolkit's ToastOptions is public and carries
    /// message, background color, duration and layout direction settings.
    /// </summary>
    class ToastOptions
    {
    }
}

// Stand-in for Xamarin.Forms: item views (CollectionView, BindableLayout) realizing one view per item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Xamarin.Forms
{
    /// <summary>
    /// Item views here build one child view per source item, all at once, through ItemsRealizer. It
    /// rebuilds every view when the source, template or empty view changes. It applies indexed adds
    /// and removes from collection-change events and inserts an empty view at index 0 when no items
    /// remain. Xamarin.Forms CollectionView instead creates item views on the platform as they come
    /// into view.
    /// </summary>
    sealed class ItemsRealizer
    {
        readonly Action<int, View> insert;
        readonly Action<int> removeAt;
        readonly Action clear;
        IEnumerable source;
        int count;
        bool empty;

        public ItemsRealizer(Action<int, View> insert, Action<int> removeAt, Action clear)
        {
            this.insert = insert;
            this.removeAt = removeAt;
            this.clear = clear;
        }

        public DataTemplate Template;
        public object EmptyView;
        public DataTemplate EmptyViewTemplate;

        public void SetSource(IEnumerable value)
        {
            if (source is INotifyCollectionChanged old) old.CollectionChanged -= CollectionChanged;
            source = value;
            if (source is INotifyCollectionChanged now) now.CollectionChanged += CollectionChanged;
            Rebuild();
        }

        public void Rebuild()
        {
            clear();
            count = 0;
            empty = false;
            if (source != null)
                foreach (var item in source.Cast<object>().ToList()) insert(count++, Create(item));
            if (count == 0) ShowEmpty();
        }

        View Create(object item)
        {
            var view = Template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            return view;
        }

        void ShowEmpty()
        {
            var view = EmptyView as View;
            if (view == null && EmptyViewTemplate != null)
            {
                view = EmptyViewTemplate.CreateContent() as View;
                if (view != null && EmptyView != null) view.BindingContext = EmptyView;
            }
            if (view == null && EmptyView != null) view = new Label { Text = EmptyView.ToString() };
            if (view == null) return;
            insert(0, view);
            empty = true;
        }

        void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(Rebuild);
                return;
            }
            if (empty || e.Action == NotifyCollectionChangedAction.Reset || e.Action == NotifyCollectionChangedAction.Move
                || (e.NewItems != null && e.NewStartingIndex < 0) || (e.OldItems != null && e.OldStartingIndex < 0))
            {
                Rebuild();
                return;
            }
            if (e.OldItems != null)
                for (var i = 0; i < e.OldItems.Count; i++)
                {
                    removeAt(e.OldStartingIndex);
                    count--;
                }
            if (e.NewItems != null)
                for (var i = 0; i < e.NewItems.Count; i++)
                {
                    insert(e.NewStartingIndex + i, Create(e.NewItems[i]));
                    count++;
                }
            if (count == 0) ShowEmpty();
        }
    }

    public interface IItemsLayout { }

    public class GridItemsLayout : BindableObject, IItemsLayout
    {
        public static readonly BindableProperty SpanProperty = BindableProperty.Create(nameof(Span), typeof(int), typeof(GridItemsLayout), 1);
        public GridItemsLayout() { }
        public GridItemsLayout(ItemsLayoutOrientation orientation) { Orientation = orientation; }
        public ItemsLayoutOrientation Orientation { get; set; }
        public int Span { get => (int)GetValue(SpanProperty); set => SetValue(SpanProperty, value); }
        public double VerticalItemSpacing { get; set; }
        public double HorizontalItemSpacing { get; set; }
    }

    public abstract class ItemsView : View
    {
        static void Refresh(BindableObject b, Action<ItemsRealizer> set)
        {
            var view = (ItemsView)b;
            set(view.realizer);
            view.realizer.Rebuild();
        }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).realizer.SetSource((IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => Refresh(b, r => r.Template = (DataTemplate)n));
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => Refresh(b, r => r.EmptyView = n));
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);

        readonly List<View> items = new List<View>();
        readonly ItemsRealizer realizer;

        protected ItemsView()
        {
            realizer = new ItemsRealizer(
                (i, v) => { items.Insert(i, v); AddChild(v); },
                i => { var v = items[i]; items.RemoveAt(i); RemoveChild(v); },
                () => { var old = items.ToList(); items.Clear(); old.ForEach(RemoveChild); });
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public override IReadOnlyList<Element> LogicalChildren => items.ToArray();
    }

    public class CollectionView : ItemsView
    {
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(CollectionView), null);
        public IItemsLayout ItemsLayout { get => (IItemsLayout)GetValue(ItemsLayoutProperty); set => SetValue(ItemsLayoutProperty, value); }
    }

    public static class BindableLayout
    {
        static void Refresh(BindableObject b, Action<ItemsRealizer> set)
        {
            var r = Realizer(b);
            if (r == null) return;
            set(r);
            if (GetItemsSource(b) != null) r.Rebuild();
        }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Realizer(b)?.SetSource((IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Refresh(b, r => r.Template = (DataTemplate)n));
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.CreateAttached("EmptyView", typeof(object), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Refresh(b, r => r.EmptyView = n));
        public static readonly BindableProperty EmptyViewTemplateProperty = BindableProperty.CreateAttached("EmptyViewTemplate", typeof(DataTemplate), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Refresh(b, r => r.EmptyViewTemplate = (DataTemplate)n));
        static readonly BindableProperty RealizerProperty = BindableProperty.CreateAttached("Realizer", typeof(ItemsRealizer), typeof(Layout<View>), null,
            defaultValueCreator: b => b is Layout<View> layout
                ? new ItemsRealizer((i, v) => layout.Children.Insert(i, v), i => layout.Children.RemoveAt(i), () => layout.Children.Clear())
                {
                    Template = GetItemTemplate(b),
                    EmptyView = GetEmptyView(b),
                    EmptyViewTemplate = GetEmptyViewTemplate(b),
                }
                : null);

        static ItemsRealizer Realizer(BindableObject b) => (ItemsRealizer)b.GetValue(RealizerProperty);

        public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
        public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);
        public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);
        public static object GetEmptyView(BindableObject b) => b.GetValue(EmptyViewProperty);
        public static DataTemplate GetEmptyViewTemplate(BindableObject b) => (DataTemplate)b.GetValue(EmptyViewTemplateProperty);
        public static void SetEmptyViewTemplate(BindableObject b, DataTemplate value) => b.SetValue(EmptyViewTemplateProperty, value);
    }
}

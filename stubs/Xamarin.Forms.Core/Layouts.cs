// Stand-in for Xamarin.Forms: layouts and content holders (StackLayout, Grid, ContentView, Frame, ScrollView ...).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));

        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        internal static BindableProperty MakeContentProperty<T>() where T : Element =>
            BindableProperty.Create("Content", typeof(View), typeof(T), null, propertyChanged: (b, o, n) =>
            {
                var owner = (Element)b;
                if (o is Element old) owner.RemoveChild(old);
                if (n is Element now) owner.AddChild(now);
            });
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        readonly AttachedList<T> children;

        protected Layout() { children = MakeChildren(); }

        internal virtual AttachedList<T> MakeChildren() => new AttachedList<T>(AddChild, RemoveChild);

        public IList<T> Children => children;
        public override IReadOnlyList<Element> LogicalChildren => children;
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6d);
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, -1, -1));
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);
    }

    public interface IGridList<T> : IList<T> where T : View
    {
        /// <summary>
        /// Only the row-and-column overload is declared here; the Xamarin.Forms list also offers
        /// Add with left, right, top and bottom bounds, plus AddHorizontal and AddVertical.
        /// </summary>
        void Add(View view, int left, int top);
    }

    public sealed class RowDefinition : BindableObject
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star);
        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
    }

    public sealed class ColumnDefinition : BindableObject
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);
        public ColumnDefinition() { }
        public ColumnDefinition(GridLength width) { Width = width; }
        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
    }

    public sealed class RowDefinitionCollection : Collection<RowDefinition> { }
    public sealed class ColumnDefinitionCollection : Collection<ColumnDefinition> { }

    /// <summary>
    /// This is a plain class with one method, not a TypeConverter subclass as in Xamarin.Forms, so
    /// it can only be called directly.
    /// </summary>
    public sealed class ColumnDefinitionCollectionTypeConverter
    {
        public object ConvertFromInvariantString(string value)
        {
            var columns = new ColumnDefinitionCollection();
            // A null string is treated as empty here and gives one definition parsed from "",
            // whereas the Xamarin.Forms converter throws InvalidOperationException for null.
            foreach (var part in (value ?? "").Split(',')) columns.Add(new ColumnDefinition(GridLength.Parse(part)));
            return columns;
        }
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new RowDefinitionCollection());
        public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new ColumnDefinitionCollection());

        sealed class GridList : AttachedList<View>, IGridList<View>
        {
            public GridList(Grid grid) : base(grid.AddChild, grid.RemoveChild) { }

            public void Add(View view, int left, int top)
            {
                SetColumn(view, left);
                SetRow(view, top);
                Add(view);
            }
        }

        internal override AttachedList<View> MakeChildren() => new GridList(this);
        public new IGridList<View> Children => (IGridList<View>)base.Children;

        public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }
        public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }
        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
    }

    public class TemplatedView : Layout
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedView), null,
            propertyChanged: (b, o, n) => ((TemplatedView)b).TemplateChanged((ControlTemplate)n));

        Element templateRoot;

        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }
        internal Element TemplateRoot => templateRoot;
        public override IReadOnlyList<Element> LogicalChildren => templateRoot != null ? new[] { templateRoot } : Array.Empty<Element>();

        void TemplateChanged(ControlTemplate template)
        {
            RemoveChild(templateRoot);
            templateRoot = template?.CreateContent() as Element;
            if (templateRoot == null) return;
            templateRoot.TemplatedParent = this;
            AddChild(templateRoot);
        }
    }

    [ContentProperty("Content")]
    public class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = MakeContentProperty<ContentView>();
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public override IReadOnlyList<Element> LogicalChildren => TemplateRoot != null ? base.LogicalChildren : Content != null ? new Element[] { Content } : Array.Empty<Element>();
    }

    public class Frame : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Frame), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1f);
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);

        public Frame() { Padding = new Thickness(20); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
    }

    [ContentProperty("Content")]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = MakeContentProperty<ScrollView>();
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ScrollOrientation Orientation { get => (ScrollOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public override IReadOnlyList<Element> LogicalChildren => Content != null ? new Element[] { Content } : Array.Empty<Element>();
    }

    public class RefreshView : ContentView
    {
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(RefreshView), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RefreshView)b).RefreshingChanged((bool)n));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RefreshView), null);

        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        /// <summary>
        /// The command always receives null as its parameter because this stub has no
        /// CommandParameter property; Xamarin.Forms RefreshView has one and passes it to Execute.
        /// </summary>
        void RefreshingChanged(bool refreshing)
        {
            if (!refreshing) return;
            if (Command != null && Command.CanExecute(null)) Command.Execute(null);
        }
    }
}

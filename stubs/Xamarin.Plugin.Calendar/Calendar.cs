// Stand-in for Xamarin.Plugin.Calendar: a month of tappable days, a header template and the selected day's events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Enums;
using Xamarin.Plugin.Calendar.Models;

namespace Xamarin.Plugin.Calendar.Enums
{
    public enum DaysTitleMaxLength { TwoChars, ThreeChars }

    public enum EventIndicatorType { BottomDot, Background }
}

namespace Xamarin.Plugin.Calendar.Models
{
    public class EventCollection : Dictionary<DateTime, ICollection>
    {
        internal event EventHandler Changed;

        /// <summary>
        /// Only Add raises Changed, so entries changed through the indexer or Remove leave the
        /// calendar showing stale days; the plugin's collection also reports those changes.
        /// </summary>
        public new void Add(DateTime dateTime, ICollection events)
        {
            base.Add(dateTime, events);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Xamarin.Plugin.Calendar.Controls
{
    public class Calendar : ContentView
    {
        static BindableProperty Create(string name, Type type, object defaultValue, BindingMode mode = BindingMode.OneWay) =>
            BindableProperty.Create(name, type, typeof(Calendar), defaultValue, mode, propertyChanged: (b, o, n) => ((Calendar)b).OnChanged(name, o, n));

        public static readonly BindableProperty ShownDateProperty = Create(nameof(ShownDate), typeof(DateTime), DateTime.Today);
        public static readonly BindableProperty SelectedDateProperty = Create(nameof(SelectedDate), typeof(DateTime), DateTime.Today, BindingMode.TwoWay);
        public static readonly BindableProperty EventsProperty = Create(nameof(Events), typeof(EventCollection), null);
        public static readonly BindableProperty HeaderSectionTemplateProperty = Create(nameof(HeaderSectionTemplate), typeof(DataTemplate), null);
        public static readonly BindableProperty HeaderSectionVisibleProperty = Create("HeaderSectionVisible", typeof(bool), true);
        public static readonly BindableProperty EventTemplateProperty = Create(nameof(EventTemplate), typeof(DataTemplate), null);
        public static readonly BindableProperty FooterSectionVisibleProperty = Create("FooterSectionVisible", typeof(bool), true);
        public static readonly BindableProperty SwipeToChangeMonthEnabledProperty = Create("SwipeToChangeMonthEnabled", typeof(bool), true);
        public static readonly BindableProperty SwipeUpToHideEnabledProperty = Create("SwipeUpToHideEnabled", typeof(bool), true);
        public static readonly BindableProperty OtherMonthDayIsVisibleProperty = Create("OtherMonthDayIsVisible", typeof(bool), true);
        public static readonly BindableProperty DaysTitleMaximumLengthProperty = Create("DaysTitleMaximumLength", typeof(DaysTitleMaxLength), DaysTitleMaxLength.ThreeChars);
        public static readonly BindableProperty DaysTitleColorProperty = Create("DaysTitleColor", typeof(Color), Color.Default);
        public static readonly BindableProperty DayViewSizeProperty = Create("DayViewSize", typeof(double), 40d);
        public static readonly BindableProperty DayViewCornerRadiusProperty = Create("DayViewCornerRadius", typeof(float), 20f);
        public static readonly BindableProperty EventIndicatorTypeProperty = Create("EventIndicatorType", typeof(EventIndicatorType), EventIndicatorType.BottomDot);
        public static readonly BindableProperty EventIndicatorTextColorProperty = Create("EventIndicatorTextColor", typeof(Color), Color.Default);

        readonly StackLayout layout = new StackLayout();
        readonly Grid days = new Grid();
        readonly StackLayout events = new StackLayout();
        View header;

        public Calendar()
        {
            PrevLayoutUnitCommand = new Command(() => ShownDate = ShownDate.AddMonths(-1));
            NextLayoutUnitCommand = new Command(() => ShownDate = ShownDate.AddMonths(1));
            layout.Children.Add(days);
            layout.Children.Add(events);
            Content = layout;
            Render();
        }

        public ICommand PrevLayoutUnitCommand { get; }
        public ICommand NextLayoutUnitCommand { get; }
        public DateTime ShownDate { get => (DateTime)GetValue(ShownDateProperty); set => SetValue(ShownDateProperty, value); }
        public int Month => ShownDate.Month;
        public int Year => ShownDate.Year;
        public DateTime SelectedDate { get => (DateTime)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public EventCollection Events { get => (EventCollection)GetValue(EventsProperty); set => SetValue(EventsProperty, value); }
        public DataTemplate HeaderSectionTemplate { get => (DataTemplate)GetValue(HeaderSectionTemplateProperty); set => SetValue(HeaderSectionTemplateProperty, value); }
        public DataTemplate EventTemplate { get => (DataTemplate)GetValue(EventTemplateProperty); set => SetValue(EventTemplateProperty, value); }
        /// <summary>
        /// Render never reads these colours and styles, while the plugin applies them to its day
        /// views.
        /// </summary>
        public Color DeselectedDayTextColor { get; set; }
        public Color OtherMonthDayColor { get; set; }
        public Color SelectedDayTextColor { get; set; }
        public Color SelectedDayBackgroundColor { get; set; }
        public Color EventIndicatorColor { get; set; }
        public Color EventIndicatorSelectedColor { get; set; }
        public Color EventIndicatorSelectedTextColor { get; set; }
        public Style DaysLabelStyle { get; set; }
        public Style DaysTitleLabelStyle { get; set; }

        void OnChanged(string name, object oldValue, object newValue)
        {
            switch (name)
            {
                case nameof(ShownDate):
                    OnPropertyChanged(nameof(Month));
                    OnPropertyChanged(nameof(Year));
                    break;
                case nameof(Events):
                    if (oldValue is EventCollection oldEvents) oldEvents.Changed -= OnEventsChanged;
                    if (newValue is EventCollection newEvents) newEvents.Changed += OnEventsChanged;
                    break;
                case nameof(HeaderSectionTemplate):
                case "HeaderSectionVisible":
                    if (header != null) layout.Children.Remove(header);
                    header = HeaderSectionVisible() ? (View)HeaderSectionTemplate.CreateContent() : null;
                    if (header != null)
                    {
                        header.BindingContext = this;
                        layout.Children.Insert(0, header);
                    }
                    return;
                default:
                    if (name != nameof(SelectedDate) && name != nameof(EventTemplate)) return;
                    break;
            }
            Render();
        }

        bool HeaderSectionVisible() => HeaderSectionTemplate != null && (bool)GetValue(HeaderSectionVisibleProperty);

        void OnEventsChanged(object sender, EventArgs e) => Render();

        /// <summary>
        /// Every day is drawn as a plain label, with brackets for the selected day and an asterisk
        /// for a day with events. Sizes, colours, indicator settings, other-month days and swipe
        /// options are ignored, unlike the plugin, which draws its own day views from them.
        /// </summary>
        void Render()
        {
            days.Children.Clear();
            events.Children.Clear();
            var first = new DateTime(ShownDate.Year, ShownDate.Month, 1);
            var offset = ((int)first.DayOfWeek + 6) % 7;
            for (var date = first; date.Month == first.Month; date = date.AddDays(1))
            {
                var day = date;
                var label = new Label { Text = (day == SelectedDate.Date ? "(" + day.Day + ")" : day.Day.ToString()) + (EventsOn(day).Any() ? "*" : "") };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => SelectedDate = day;
                label.GestureRecognizers.Add(tap);
                var cell = offset + day.Day - 1;
                Grid.SetColumn(label, cell % 7);
                Grid.SetRow(label, cell / 7);
                days.Children.Add(label);
            }
            if (EventTemplate == null) return;
            foreach (var item in EventsOn(SelectedDate.Date))
            {
                var view = (View)EventTemplate.CreateContent();
                view.BindingContext = item;
                events.Children.Add(view);
            }
        }

        IEnumerable<object> EventsOn(DateTime date) =>
            Events == null ? Enumerable.Empty<object>() : Events.Where(e => e.Key.Date == date).SelectMany(e => e.Value.Cast<object>());
    }
}

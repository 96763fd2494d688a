/*
 * Builds the item template for the schedule list and resolves the styles and colors it needs by
 * key. Each item shows a session-type label and a label reading "date, start - end", placed in a
 * bordered frame inside an outer padded grid. Keys are looked up first in the page's own
 * resources, then in the application's.
 */
using ZendeRia.Models.CourseDetails;
using Xamarin.Forms;

namespace ZendeRia.Views.Dialogs
{
    public partial class ViewScheduleDialog : Rg.Plugins.Popup.Pages.PopupPage
    {
        private DataTemplate CreateScheduleItemTemplate()
        {
            // The factory runs once for each rendered item, and the item becomes the binding
            // context, so the bindings below read that item's ViewScheduleModel properties.
            return new DataTemplate(() =>
            {
                // A missing Style key leaves the style null, but a missing color key makes the
                // unboxing cast to Color throw, so color keys must resolve.
                var sessionTypeLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = (Style)FindStaticResource("SmallHeaderStyle"),
                    TextColor = (Color)FindStaticResource("VampireBlack")
                };
                sessionTypeLabel.SetBinding(Label.TextProperty, new Binding(nameof(ViewScheduleModel.SessionType)));

                var startDateSpan = new Span();
                startDateSpan.SetBinding(Span.TextProperty, new Binding(nameof(ViewScheduleModel.StartDate), stringFormat: "{0:MM/dd/yyyy}"));

                var startTimeSpan = new Span();
                // hh is the 12-hour hour with a leading zero and tt is the AM/PM designator, so
                // 14:05 shows as "02:05 PM".
                startTimeSpan.SetBinding(Span.TextProperty, new Binding(nameof(ViewScheduleModel.StartTime), stringFormat: "{0:hh:mm tt}"));

                var endTimeSpan = new Span();
                endTimeSpan.SetBinding(Span.TextProperty, new Binding(nameof(ViewScheduleModel.EndTime), stringFormat: "{0:hh:mm tt}"));

                var formattedText = new FormattedString();
                formattedText.Spans.Add(startDateSpan);
                formattedText.Spans.Add(new Span { Text = ", " });
                formattedText.Spans.Add(startTimeSpan);
                formattedText.Spans.Add(new Span { Text = " - " });
                formattedText.Spans.Add(endTimeSpan);

                var timeLabel = new Label
                {
                    Style = (Style)FindStaticResource("DetailBodyStyle"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    FormattedText = formattedText
                };

                // With no rows or columns defined, both labels share one cell, and the time
                // label's End alignment holds it at the right edge.
                var contentGrid = new Grid
                {
                    Margin = new Thickness(10)
                };
                contentGrid.Children.Add(sessionTypeLabel);
                contentGrid.Children.Add(timeLabel);

                var frame = new Frame
                {
                    BorderColor = (Color)FindStaticResource("Gainsboro"),
                    HasShadow = false,
                    Padding = new Thickness(0),
                    CornerRadius = 4f,
                    Content = contentGrid
                };

                var rootGrid = new Grid
                {
                    Padding = new Thickness(0, 5, 2, 0)
                };
                rootGrid.Children.Add(frame);

                return rootGrid;
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources, and the method returns null
        /// when neither holds the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}

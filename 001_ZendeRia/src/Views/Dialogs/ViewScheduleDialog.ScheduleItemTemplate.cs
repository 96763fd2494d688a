/*
 * Builds the display for one schedule entry: a borderless-shadow frame holding a four-row,
 * two-column grid, with a caption label on the left and a bound value label on the right of each
 * row. The rows show the date, time range, session type and instructor. Each value label binds by
 * property name, so the text comes from the BindingContext the returned frame ends up with. Every
 * style and colour is looked up by key through GetResource, so the listed keys must exist in the
 * application's resources before this runs.
 */
namespace ZendeRia.Views.Dialogs
{
    using ZendeRia.Resources;
    using Xamarin.Forms;

    public partial class ViewScheduleDialog : Rg.Plugins.Popup.Pages.PopupPage
    {
        private sealed partial class ScheduleItemTemplate
        {
            /// <summary>
            /// Creates a fresh frame, grid and labels on every call, so no controls are shared
            /// between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Padding = new Thickness(5d),
                    Margin = new Thickness(0d, 5d),
                    HasShadow = false,
                    BorderColor = GetResource<Color>("Gainsboro"),
                };

                // One auto-height row per field. The 40/60 star widths split the space left after
                // column spacing, so 300 units become 120 for captions and 180 for values.
                var grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(40d, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(60d, GridUnitType.Star) },
                    },
                };

                var dateCaption = new Label
                {
                    Text = AppResource.Date,
                    Style = GetResource<Style>("SmallHeaderStyle"),
                    TextColor = GetResource<Color>("VampireBlack"),
                };
                // With no row or column set, this label takes the grid's defaults of row 0, column
                // 0.
                grid.Children.Add(dateCaption);

                var dateValue = new Label();
                // Shows the month first, then the day, then a four-digit year, each separated by
                // slashes.
                dateValue.SetBinding(Label.TextProperty, "StartDate", stringFormat: "{0:MM/dd/yyyy}");
                Grid.SetColumn(dateValue, 1);
                dateValue.Style = GetResource<Style>("RegularVampireBlack");
                grid.Children.Add(dateValue);

                var timeCaption = new Label { Text = AppResource.Time };
                Grid.SetRow(timeCaption, 1);
                timeCaption.Style = GetResource<Style>("SmallHeaderStyle");
                timeCaption.TextColor = GetResource<Color>("VampireBlack");
                grid.Children.Add(timeCaption);

                var timeValue = new Label();
                Grid.SetColumn(timeValue, 1);
                Grid.SetRow(timeValue, 1);
                timeValue.Style = GetResource<Style>("RegularVampireBlack");
                // Start and end are bound as separate spans, so the label shows both ends of the
                // range on one line. The hh:mm tt format gives 12-hour times, so 14:05 to 15:30
                // renders as "02:05 PM - 03:30 PM".
                var startSpan = new Span();
                startSpan.SetBinding(Span.TextProperty, new Binding("StartTime", stringFormat: "{0:hh:mm tt}"));
                var separatorSpan = new Span { Text = " - " };
                var endSpan = new Span();
                endSpan.SetBinding(Span.TextProperty, new Binding("EndTime", stringFormat: "{0:hh:mm tt}"));
                var timeText = new FormattedString();
                timeText.Spans.Add(startSpan);
                timeText.Spans.Add(separatorSpan);
                timeText.Spans.Add(endSpan);
                timeValue.FormattedText = timeText;
                grid.Children.Add(timeValue);

                var sessionTypeCaption = new Label { Text = AppResource.Session_Type };
                Grid.SetRow(sessionTypeCaption, 2);
                sessionTypeCaption.Style = GetResource<Style>("SmallHeaderStyle");
                sessionTypeCaption.TextColor = GetResource<Color>("VampireBlack");
                grid.Children.Add(sessionTypeCaption);

                var sessionTypeValue = new Label();
                // No format is given, so the bound value is shown through its default text
                // conversion.
                sessionTypeValue.SetBinding(Label.TextProperty, "SessionType");
                Grid.SetColumn(sessionTypeValue, 1);
                Grid.SetRow(sessionTypeValue, 2);
                sessionTypeValue.Style = GetResource<Style>("RegularVampireBlack");
                grid.Children.Add(sessionTypeValue);

                var instructorCaption = new Label { Text = AppResource.Instructor };
                Grid.SetRow(instructorCaption, 3);
                instructorCaption.Style = GetResource<Style>("SmallHeaderStyle");
                instructorCaption.TextColor = GetResource<Color>("VampireBlack");
                grid.Children.Add(instructorCaption);

                var instructorValue = new Label();
                instructorValue.SetBinding(Label.TextProperty, "Instructor");
                Grid.SetColumn(instructorValue, 1);
                Grid.SetRow(instructorValue, 3);
                instructorValue.Style = GetResource<Style>("RegularVampireBlack");
                grid.Children.Add(instructorValue);

                // The grid is the frame's single child, and the frame is the root that callers
                // receive.
                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Looks only in the application-level dictionary. A missing key or a value of another
            /// type makes the lookup or the cast throw instead of returning a default.
            /// </summary>
            private static T GetResource<T>(string key)
            {
                return (T)Application.Current.Resources[key];
            }
        }
    }
}

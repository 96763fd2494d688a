/*
 * Builds the header shown above each month of the schedule calendar in code: a colored frame
 * holding a back arrow, a month-and-year label and a forward arrow in a three-column grid.
 * Resources are looked up on the dialog first, then on the application. The label binds to
 * calendarPopup's Month and Year, and the arrows call the dialog's PreviousMonthButton_Clicked and
 * NextMonthButton_Clicked handlers.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewScheduleDialog : PopupPage
    {
        string[] longMonths = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };

        /// <summary>
        /// Returns null when neither the page nor the application has the key, or when there is no
        /// current application, so callers must use 'as' or 'is' to tolerate a missing resource.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private DataTemplate CreateMonthHeaderTemplate()
        {
            // The factory runs for every header instance, so each one gets its own controls,
            // bindings and Clicked subscriptions.
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    CornerRadius = 0f,
                    Padding = new Thickness(15d, 0d),
                    HasShadow = false
                };
                // If the resource is missing or is not a Color, the frame keeps its default
                // background.
                if (FindResource("ToreaBayColor") is Color headerColor)
                    frame.BackgroundColor = headerColor;

                var grid = new Grid
                {
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*,Auto"),
                    VerticalOptions = LayoutOptions.Start
                };

                var backButton = new ImageButton
                {
                    Source = "LeftArrow",
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 17d,
                    WidthRequest = 17d,
                    VerticalOptions = LayoutOptions.Center
                };
                backButton.Clicked += PreviousMonthButton_Clicked;
                // No column is set, so the back button stays in the default column 0.
                grid.Children.Add(backButton);

                var headerLabel = new Label();
                headerLabel.Style = FindResource("CalendarDateHeaderStyle") as Style;
                Grid.SetColumn(headerLabel, 1);
                headerLabel.TextColor = Color.White;
                headerLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                headerLabel.VerticalOptions = LayoutOptions.Center;

                var formattedText = new FormattedString();
                var monthSpan = new Span();
                // If "intconverter" is not found, the converter is null and the raw Month value is
                // displayed.
                monthSpan.SetBinding(Span.TextProperty, new Binding("Month", converter: FindResource("intconverter") as IValueConverter, source: calendarPopup));
                formattedText.Spans.Add(monthSpan);
                formattedText.Spans.Add(new Span { Text = " " });
                var yearSpan = new Span();
                yearSpan.SetBinding(Span.TextProperty, new Binding("Year", source: calendarPopup));
                formattedText.Spans.Add(yearSpan);
                headerLabel.FormattedText = formattedText;
                grid.Children.Add(headerLabel);

                var forwardButton = new ImageButton
                {
                    Source = "RightArrow",
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 17d,
                    WidthRequest = 17d,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(forwardButton, 2);
                forwardButton.Clicked += NextMonthButton_Clicked;
                grid.Children.Add(forwardButton);

                frame.Content = grid;
                return frame;
            });
        }
    }
}

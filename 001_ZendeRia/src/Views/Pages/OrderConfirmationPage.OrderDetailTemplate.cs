/*
 * Builds in code the view for one order line on the confirmation page: a styled Frame holding a
 * vertical stack of rows whose values are bound to properties of the inherited BindingContext.
 * LoadDataTemplate assembles the tree, calling CreateDetailLabel for each caption and value pair
 * and CreateAmountLabel for the two money rows, which uses CreateHeaderSpan for its caption parts.
 * Styles and colours are set as dynamic resources, so they are looked up by key and follow later
 * changes to those entries.
 */
using ZendeRia.Custom_Controls;
using ZendeRia.Resources;
using Xamarin.Forms;

namespace ZendeRia.Views.Pages
{
    public partial class OrderConfirmationPage : global::Xamarin.Forms.ContentPage
    {
        private sealed class OrderDetailTemplate
        {
            internal object[] parentValues;
            internal object root;

            /// <summary>
            /// Creates a fresh Frame on every call, so each item gets its own tree. Bindings carry
            /// no source and resolve against whatever BindingContext the frame inherits.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new Frame();
                frame.SetDynamicResource(VisualElement.StyleProperty, "FrameStyle");

                var content = new StackLayout();

                var courseNameLabel = new Label();
                courseNameLabel.SetBinding(Label.TextProperty, "CourseName");
                courseNameLabel.SetDynamicResource(VisualElement.StyleProperty, "DetailHeadingStyle");
                courseNameLabel.SetDynamicResource(Label.TextColorProperty, "BlackColor");
                content.Children.Add(courseNameLabel);

                // The order of these Add calls fixes the top-to-bottom order of the rows. Captions
                // come from localized resources, and values come from bound paths.
                content.Children.Add(CreateDetailLabel(AppResource.Learners_Name, "FullName"));
                content.Children.Add(CreateDetailLabel(AppResource.Session_Type, "SessionTypeDescription"));
                content.Children.Add(CreateDetailLabel(AppResource.Session_Name, "SessionName"));
                content.Children.Add(CreateDetailLabel(AppResource.Session_Start_Date, "StartDate"));
                content.Children.Add(CreateDetailLabel(AppResource.Session_End_Date, "EndDate"));

                // Splits the row 60:40 between quantity and price. For example, a width of 300
                // gives 180 and 120.
                var priceRow = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) }
                    }
                };

                // The colon column takes only its own width, and the rest is shared 3:1. For
                // example, 160 left over gives 120 to the caption and 40 to the value.
                var quantityGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }
                };

                var quantityLabel = new Label { Text = AppResource.Quantity };
                quantityLabel.SetDynamicResource(Label.TextColorProperty, "BlackColor");
                quantityLabel.SetDynamicResource(VisualElement.StyleProperty, "SmallHeaderStyle");
                // No column is set, so the caption stays in column 0.
                quantityGrid.Children.Add(quantityLabel);

                var quantityColonLabel = new Label { Text = AppResource.Colon };
                quantityColonLabel.SetDynamicResource(Label.TextColorProperty, "BlackColor");
                quantityColonLabel.SetDynamicResource(VisualElement.StyleProperty, "DetailBodyStyle");
                Grid.SetColumn(quantityColonLabel, 1);
                quantityGrid.Children.Add(quantityColonLabel);

                // Adds 10 on the left and right, with none above or below, to separate the value
                // from the colon.
                var quantityValueLabel = new Label { Margin = new Thickness(10d, 0d) };
                quantityValueLabel.SetBinding(Label.TextProperty, "OrderedQty");
                quantityValueLabel.SetDynamicResource(VisualElement.StyleProperty, "DetailBodyStyle");
                quantityValueLabel.SetDynamicResource(Label.TextColorProperty, "BlackColor");
                Grid.SetColumn(quantityValueLabel, 2);
                quantityGrid.Children.Add(quantityValueLabel);

                // Goes into column 0 of priceRow by default.
                priceRow.Children.Add(quantityGrid);

                var priceStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                // Column 1 is the 40 share, and End pushes the price to its right edge.
                Grid.SetColumn(priceStack, 1);
                priceStack.Children.Add(CreateAmountLabel(AppResource.Price, "Price"));
                priceRow.Children.Add(priceStack);

                content.Children.Add(priceRow);

                // Added to the outer stack rather than to the grid, so it spans the full width and
                // sits right-aligned under the price row.
                var promotionStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                promotionStack.Children.Add(CreateAmountLabel(AppResource.Promotion, "PromotionTotal"));
                content.Children.Add(promotionStack);

                frame.Content = content;
                return frame;
            }

            /// <summary>
            /// The key is already localized text set as a fixed value, while only the value side is
            /// bound through valuePath.
            /// </summary>
            private static CustomOrderTextLabel CreateDetailLabel(string key, string valuePath)
            {
                var label = new CustomOrderTextLabel();
                label.SetValue(CustomOrderTextLabel.TextKeyProperty, key);
                label.SetDynamicResource(CustomOrderTextLabel.TextKeyStyleProperty, "SmallHeaderStyle");
                label.SetDynamicResource(CustomOrderTextLabel.TextValueStyleProperty, "DetailBodyStyle");
                label.SetBinding(CustomOrderTextLabel.TextValueProperty, valuePath);
                return label;
            }

            private static Label CreateAmountLabel(string caption, string amountPath)
            {
                var formattedText = new FormattedString();
                formattedText.Spans.Add(CreateHeaderSpan(caption));
                formattedText.Spans.Add(CreateHeaderSpan(AppResource.Colon));

                var amountSpan = new Span();
                // Formats the bound value with no numeric specifier, so 12.5 shows as "$12.5 USD",
                // and the number keeps its default text form.
                amountSpan.SetBinding(Span.TextProperty, new Binding(amountPath, stringFormat: "${0} USD"));
                amountSpan.SetDynamicResource(Span.StyleProperty, "DetailBodyStyle");
                amountSpan.SetDynamicResource(Span.TextColorProperty, "BlackColor");
                formattedText.Spans.Add(amountSpan);

                return new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FormattedText = formattedText
                };
            }

            /// <summary>
            /// Shared by the caption and the colon so both carry the same header style and colour.
            /// </summary>
            private static Span CreateHeaderSpan(string text)
            {
                var span = new Span { Text = text };
                span.SetDynamicResource(Span.TextColorProperty, "BlackColor");
                span.SetDynamicResource(Span.StyleProperty, "SmallHeaderStyle");
                return span;
            }
        }
    }
}

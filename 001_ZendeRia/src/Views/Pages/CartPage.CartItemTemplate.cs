/*
 * Builds, in code, the look of one shopping cart entry and installs it as the item template of
 * ShoppingCartStackLayout, so each entry bound to that layout is drawn as a card. The card stacks
 * several rows: a header with the course name and a delete button, the session type, three
 * two-column rows, a separator line and a start/end date row. Each of the three two-column rows
 * puts a caption and value on the left and an amount on the right. Each value span is bound to a
 * property path on the entry itself, while the delete tap reaches past the entry to a command on
 * the layout's own binding context. Colours and styles are looked up by key through FindResource,
 * and fixed captions come from AppResource.
 */
using ZendeRia.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace ZendeRia.Views.Pages
{
    public partial class CartPage : ContentPage
    {
        /// <summary>
        /// Only sets the template; no views are created here. The factory lambda below runs once
        /// for each item the layout renders, so every card gets its own fresh controls and
        /// bindings.
        /// </summary>
        private void LoadDataTemplate()
        {
            // Because the template is built from a factory rather than a shared view, the locals
            // declared inside the lambda belong to a single card and are never shared between
            // rows.
            BindableLayout.SetItemTemplate(ShoppingCartStackLayout, new DataTemplate(() =>
            {
                // The explicit casts on FindResource results throw if a key resolves to something
                // that is not a Color or Style, so each key used in this template must hold a
                // value of the matching type.
                Border border = new Border
                {
                    Color = (Color)FindResource("GalleryColor"),
                    Thickness = 1
                };

                // Outer card that every other element ends up inside; the Border gives it a
                // one-unit outline and the padding keeps content off that edge.
                PancakeView itemCard = new PancakeView
                {
                    BackgroundColor = (Color)FindResource("WhiteColor"),
                    CornerRadius = 4,
                    Border = border,
                    Padding = 10
                };
                // The shadow is applied through ShadowEffect attached properties on the card
                // rather than PancakeView's own settings. The colour is a hex string that includes
                // an alpha part.
                itemCard.SetValue(ShadowEffect.ColorProperty, Color.FromHex("#2D2D2D12"));
                itemCard.SetValue(ShadowEffect.OpacityProperty, 1d);
                itemCard.SetValue(ShadowEffect.OffsetYProperty, 3d);
                itemCard.SetValue(ShadowEffect.RadiusProperty, 6d);

                // StartAndExpand makes the name take all spare width in the header row, which is
                // what pushes the delete button to the far right.
                Label courseNameLabel = new Label
                {
                    TextColor = (Color)FindResource("VampireBlack"),
                    Style = (Style)FindResource("SmallHeaderStyle"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Plain path binding, resolved against the cart entry that is the card's binding
                // context.
                courseNameLabel.SetBinding(Label.TextProperty, "CourseName");

                // A single tap is enough to trigger the delete command; there is no confirmation
                // step in this template.
                TapGestureRecognizer deleteTapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // Inside a template the binding context is the cart entry, which has no delete
                // command. Setting the source to ShoppingCartStackLayout makes the path read
                // BindingContext.DeleteCartItemCommand from the layout, the context the command
                // actually lives on.
                deleteTapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DeleteCartItemCommand", source: ShoppingCartStackLayout));
                // The path "." binds to the binding context itself, so the command receives the
                // whole cart entry that was tapped as its parameter.
                deleteTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // Fixed 25 by 25 button with the tap recognizer attached, so the whole frame, not
                // just the 15 by 15 icon, is the tap area.
                Frame deleteFrame = new Frame
                {
                    HeightRequest = 25,
                    WidthRequest = 25,
                    HasShadow = false,
                    Padding = 0,
                    CornerRadius = 2,
                    BackgroundColor = (Color)FindResource("MercuryColor"),
                    HorizontalOptions = LayoutOptions.End,
                    GestureRecognizers = { deleteTapGesture },
                    Content = new Image
                    {
                        Source = ImageSource.FromFile("Delete.png"),
                        HeightRequest = 15,
                        WidthRequest = 15,
                        VerticalOptions = LayoutOptions.Center
                    }
                };
                // Turns on the native press animation from TouchEffect so the delete button gives
                // visual feedback when touched.
                deleteFrame.SetValue(TouchEffect.NativeAnimationProperty, true);

                // Horizontal row that pairs the expanding course name with the end-aligned delete
                // button.
                StackLayout deleteCartItemHeader = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        courseNameLabel,
                        deleteFrame
                    }
                };

                // Value part of the session type line; the caption and value are separate spans so
                // they can carry different styles within one label.
                Span sessionTypeValueSpan = new Span
                {
                    Style = (Style)FindResource("RegularTextStyle"),
                    TextColor = (Color)FindResource("MineShaftColor")
                };
                // The string format adds the colon, so a Session.Type of "Online" shows as ":
                // Online" right after the caption span.
                sessionTypeValueSpan.SetBinding(Span.TextProperty, new Binding("Session.Type", stringFormat: ": {0}"));

                // A FormattedString lets one label mix the bold caption and the regular value on a
                // single line.
                Label sessionTypeLabel = new Label
                {
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span
                            {
                                // Caption text comes from localized resources, while the colon
                                // comes from the value binding's format.
                                Text = AppResource.Session_Type,
                                TextColor = (Color)FindResource("BlackColor"),
                                Style = (Style)FindResource("HeaderSemiBoldStyle")
                            },
                            sessionTypeValueSpan
                        }
                    }
                };

                // Same caption-plus-value pattern as the session type, bound to Session.Name.
                Span sessionNameValueSpan = new Span
                {
                    Style = (Style)FindResource("RegularTextStyle"),
                    TextColor = (Color)FindResource("MineShaftColor")
                };
                sessionNameValueSpan.SetBinding(Span.TextProperty, new Binding("Session.Name", stringFormat: ": {0}"));

                Label sessionNameLabel = new Label
                {
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span { Text = AppResource.Session_Name,
                                TextColor = (Color)FindResource("BlackColor"),
                                Style = (Style)FindResource("HeaderSemiBoldStyle")
                            },
                            sessionNameValueSpan
                        }
                    },
                    VerticalTextAlignment = TextAlignment.Center
                };

                // Bold value span for the price; the dollar sign is added by the binding format,
                // not by the data.
                Span unitPriceValueSpan = new Span
                {
                    TextColor = (Color)FindResource("MineShaftColor"),
                    Style = (Style)FindResource("HeaderBoldStyle")
                };
                // With a UnitPrice of 25 the span reads ": $25"; any number formatting beyond that
                // depends on how the value converts to text.
                unitPriceValueSpan.SetBinding(Span.TextProperty, new Binding("UnitPrice", stringFormat: ": ${0}"));

                Label unitPriceLabel = new Label
                {
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span { Text = AppResource.Price,
                                Style = (Style)FindResource("RegularTextStyle"),
                                TextColor = (Color)FindResource("MineShaftColor")
                            },
                            unitPriceValueSpan
                        }
                    },
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                // Column 1 is the Auto column of the grid below; labels without SetColumn stay in
                // column 0.
                Grid.SetColumn(unitPriceLabel, 1);

                // The Star column takes whatever width is left after the Auto column sizes to the
                // price text, so the amount always gets its full width and a long session name is
                // the one that gets squeezed.
                Grid sessionNameGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    Children =
                    {
                        sessionNameLabel,
                        unitPriceLabel
                    }
                };

                // Learner name value, following the same caption-plus-value layout as the other
                // left-hand labels.
                Span learnerNameValueSpan = new Span
                {
                    Style = (Style)FindResource("RegularTextStyle"),
                    TextColor = (Color)FindResource("MineShaftColor")
                };
                // Binds LearnerName on the cart entry with the shared ": {0}" prefix.
                learnerNameValueSpan.SetBinding(Span.TextProperty, new Binding("LearnerName", stringFormat: ": {0}"));

                Label learnerNameLabel = new Label
                {
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span { Text = AppResource.Learners_Name,
                                TextColor = (Color)FindResource("BlackColor"),
                                Style = (Style)FindResource("HeaderSemiBoldStyle")
                            },
                            learnerNameValueSpan
                        }
                    },
                    VerticalTextAlignment = TextAlignment.Center
                };

                // Bold value span for the promotion amount shown on the right of the learner row.
                Span promotionValueSpan = new Span
                {
                    TextColor = (Color)FindResource("MineShaftColor"),
                    Style = (Style)FindResource("HeaderBoldStyle")
                };
                // A PromotionTotal of 5 renders as ": $5".
                promotionValueSpan.SetBinding(Span.TextProperty, new Binding("PromotionTotal", stringFormat: ": ${0}"));

                Label promotionLabel = new Label
                {
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span { Text = AppResource.Promo,
                                Style = (Style)FindResource("RegularTextStyle"),
                                TextColor = (Color)FindResource("MineShaftColor")
                            },
                            promotionValueSpan
                        }
                    },
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                // Places the promotion amount in the Auto column so it lines up with the price and
                // total above and below it.
                Grid.SetColumn(promotionLabel, 1);

                // Same two-column shape as sessionNameGrid, so the right-hand amounts in every row
                // align on the card's right edge.
                Grid learnerGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    Children =
                    {
                        learnerNameLabel,
                        promotionLabel
                    }
                };

                // Quantity value, plain formatted and left-aligned like the other descriptive
                // values.
                Span quantityValueSpan = new Span
                {
                    Style = (Style)FindResource("RegularTextStyle"),
                    TextColor = (Color)FindResource("MineShaftColor")
                };
                // A Quantity of 2 renders as ": 2".
                quantityValueSpan.SetBinding(Span.TextProperty, new Binding("Quantity", stringFormat: ": {0}"));

                Label quantityLabel = new Label
                {
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span { Text = AppResource.Quantity,
                                TextColor = (Color)FindResource("BlackColor"),
                                Style = (Style)FindResource("HeaderSemiBoldStyle")
                            },
                            quantityValueSpan
                        }
                    }
                };

                // Bold value span for the line total, the last amount in the right-hand column.
                Span totalPriceValueSpan = new Span
                {
                    TextColor = (Color)FindResource("MineShaftColor"),
                    Style = (Style)FindResource("HeaderBoldStyle")
                };
                // Shows TotalPrice as stored on the entry; nothing here computes it from quantity,
                // price or promotion.
                totalPriceValueSpan.SetBinding(Span.TextProperty, new Binding("TotalPrice", stringFormat: ": ${0}"));

                Label totalPriceLabel = new Label
                {
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span { Text = AppResource.Total_Price,
                                Style = (Style)FindResource("RegularTextStyle"),
                                TextColor = (Color)FindResource("MineShaftColor")
                            },
                            totalPriceValueSpan
                        }
                    },
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                // Right-hand column again, keeping the total under the price and promotion.
                Grid.SetColumn(totalPriceLabel, 1);

                // Third two-column row, pairing quantity on the left with total price on the
                // right.
                Grid quantityGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    Children =
                    {
                        quantityLabel,
                        totalPriceLabel
                    }
                };

                // One-unit-high line in the outline colour that divides the amounts from the date
                // row.
                BoxView separatorBoxView = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = (Color)FindResource("GalleryColor")
                };

                // The explicit FontFamily sits next to the DateTextStyle style on the same span.
                Span startDateValueSpan = new Span
                {
                    FontFamily = "NotoSansRegular",
                    Style = (Style)FindResource("DateTextStyle")
                };
                // The value is first passed through the converter looked up under
                // "dateTimeToDateConvertor", and the converter's output is then wrapped by the ":
                // {0}" format.
                startDateValueSpan.SetBinding(Span.TextProperty,
                    new Binding("Session.StartDate",
                        converter: (IValueConverter)FindResource("dateTimeToDateConvertor"),
                        stringFormat: ": {0}"));

                // Start date caption and value on one line, both sharing DateTextStyle.
                Label startDateLabel = new Label
                {
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span {
                                Text = AppResource.Start_Date,
                                Style = (Style)FindResource("DateTextStyle")
                            },
                            startDateValueSpan
                        }
                    }
                };

                // Mirrors the start date span, for the session end date.
                Span endDateValueSpan = new Span
                {
                    FontFamily = "NotoSansRegular",
                    Style = (Style)FindResource("DateTextStyle")
                };
                // Same converter and format as the start date, so both dates display in the same
                // form.
                endDateValueSpan.SetBinding(Span.TextProperty,
                    new Binding("Session.EndDate",
                        converter: (IValueConverter)FindResource("dateTimeToDateConvertor"),
                        stringFormat: ": {0}"));

                // The left margin of 10 separates the end date from the start date in the shared
                // horizontal row.
                Label endDateLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span {
                                Text = AppResource.End_Date,
                                Style = (Style)FindResource("DateTextStyle")
                            },
                            endDateValueSpan
                        }
                    }
                };

                // Start and end dates sit side by side at their natural widths.
                StackLayout datesLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        startDateLabel,
                        endDateLabel
                    }
                };

                // Order of children here is the top-to-bottom order on the card: header, type,
                // name/price, learner/promotion, quantity/total, separator, dates.
                itemCard.Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        deleteCartItemHeader,
                        sessionTypeLabel,
                        sessionNameGrid,
                        learnerGrid,
                        quantityGrid,
                        separatorBoxView,
                        datesLayout
                    }
                };

                // The card is the root view the template produces for one cart entry; its binding
                // context is the entry, which all the relative paths above resolve against.
                return itemCard;
            }));
        }
    }
}

/*
 * Builds the cart page's controls in code and binds them to properties and commands of the page's
 * BindingContext. The constructor runs InitializeComponent, which first registers two converters
 * in the page resources so that FindResource can resolve them. It then assembles the header, item
 * list, totals, checkout row and empty-cart message. The cart block binds IsCartEmpty through the
 * "converter" resource, while the empty grid binds it directly.
 */
using ZendeRia.Converters;
using ZendeRia.Custom_Controls;
using ZendeRia.Resources;
using Xamarin.Forms;

namespace ZendeRia.Views.Pages
{
    public partial class CartPage : ContentPage
    {
        private StackLayout ShoppingCartStackLayout;
        private Frame CheckFrame;

        public CartPage()
        {
            InitializeComponent();
        }

        private object FindResource(string key)
        {
            // Page resources are checked first, then application resources; the application
            // indexer throws KeyNotFoundException if neither has the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "converter", new InverseBoolConverter() },
                { "dateTimeToDateConvertor", new DateTimeToDateConverter() }
            };

            NavigationPage.SetHasNavigationBar(this, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BackgroundColor = (Color)FindResource("LightWhite");

            // Header row: back link and continue shopping button
            var backStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCommand");
            backStack.GestureRecognizers.Add(backTap);
            backStack.Children.Add(new Image
            {
                Source = "Back.png",
                Style = (Style)FindResource("ImageStyle"),
                VerticalOptions = LayoutOptions.Center
            });
            backStack.Children.Add(new Label
            {
                Text = AppResource.Back,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12d,
                TextColor = (Color)FindResource("OuterSpace")
            });

            var continueFrame = new Frame
            {
                WidthRequest = 160d,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 35d,
                HasShadow = false,
                Padding = new Thickness(0d),
                BorderColor = (Color)FindResource("ToreaBayColor"),
                BackgroundColor = (Color)FindResource("WhiteColor"),
                CornerRadius = 4f
            };
            continueFrame.SetValue(Xamarin.CommunityToolkit.Effects.TouchEffect.NativeAnimationProperty, true);
            var continueTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            continueTap.SetBinding(TapGestureRecognizer.CommandProperty, "ContinueShoppingCommand");
            continueFrame.GestureRecognizers.Add(continueTap);
            var continueStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            continueStack.Children.Add(new Image
            {
                Source = "ContinueShoppingActive.png",
                WidthRequest = 15d,
                Margin = new Thickness(15d, 0d, 0d, 0d),
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 15d
            });
            continueStack.Children.Add(new Label
            {
                Text = AppResource.Continue_shopping,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("DescriptionStyle"),
                TextColor = (Color)FindResource("ToreaBayColor")
            });
            continueFrame.Content = continueStack;

            var headerStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            headerStack.Children.Add(backStack);
            headerStack.Children.Add(continueFrame);

            // Cart content, shown while the cart has items
            var cartStack = new StackLayout();
            cartStack.SetBinding(IsVisibleProperty, new Binding("IsCartEmpty", converter: (IValueConverter)FindResource("converter")));

            var cartTitle = new Label
            {
                Margin = new Thickness(0d, 10d),
                Style = (Style)FindResource("HeadingStyle"),
                TextColor = (Color)FindResource("ToreaBayColor")
            };
            cartTitle.SetBinding(Label.TextProperty, new Binding("CartCount", stringFormat: "Shopping Cart ({0})"));
            cartStack.Children.Add(cartTitle);

            ShoppingCartStackLayout = new StackLayout();
            ShoppingCartStackLayout.SetBinding(BindableLayout.ItemsSourceProperty, "CartItems");
            LoadDataTemplate();
            cartStack.Children.Add(ShoppingCartStackLayout);

            var promoStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0d, 10d, 0d, 0d),
                IsVisible = false
            };
            promoStack.Children.Add(new Label
            {
                Margin = new Thickness(0d, 10d),
                Text = "Promo Code",
                Style = (Style)FindResource("HeadingStyle"),
                TextColor = (Color)FindResource("ToreaBayColor")
            });
            var promoFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(10d),
                BorderColor = (Color)FindResource("ToreaBayColor")
            };
            var promoRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 5d
            };
            promoRow.Children.Add(new Image
            {
                Source = "Percentage.png",
                HeightRequest = 20d,
                WidthRequest = 20d,
                HorizontalOptions = LayoutOptions.Start
            });
            promoRow.Children.Add(new Label
            {
                Text = "Add/Edit Promo Code",
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)FindResource("ToreaBayColor"),
                Style = (Style)FindResource("SmallHeaderStyle"),
                HorizontalOptions = LayoutOptions.Start
            });
            promoRow.Children.Add(new Image
            {
                Source = "ArrowBlue.png",
                HeightRequest = 10d,
                WidthRequest = 10d,
                HorizontalOptions = LayoutOptions.EndAndExpand
            });
            promoFrame.Content = promoRow;
            promoStack.Children.Add(promoFrame);
            cartStack.Children.Add(promoStack);

            // Totals
            var subTotalRow = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0d, 15d, 0d, 0d) };
            subTotalRow.Children.Add(CreateTotalCaption(AppResource.Price, "NotoSansRegular"));
            subTotalRow.Children.Add(CreateTotalValue("SubTotal"));
            cartStack.Children.Add(subTotalRow);

            var promotionRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            promotionRow.Children.Add(CreateTotalCaption(AppResource.Promotion, "NotoSansRegular"));
            promotionRow.Children.Add(CreateTotalValue("PromotionTotal"));
            cartStack.Children.Add(promotionRow);

            var taxRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            taxRow.Children.Add(CreateTotalCaption(AppResource.Tax, "NotoSansRegular"));
            taxRow.Children.Add(CreateTotalValue("TotalTax"));
            cartStack.Children.Add(taxRow);

            cartStack.Children.Add(new BoxView
            {
                HeightRequest = 1d,
                Margin = new Thickness(0d, 10d),
                BackgroundColor = (Color)FindResource("GalleryColor")
            });

            var grandTotalRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            grandTotalRow.Children.Add(CreateTotalCaption(AppResource.Grand_Total, "NotoSansMedium"));
            grandTotalRow.Children.Add(CreateTotalValue("GrandTotal"));
            cartStack.Children.Add(grandTotalRow);

            // Terms and checkout
            var checkoutGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*,Auto"),
                Margin = new Thickness(0d, 30d)
            };

            var termsCheckBox = new Plugin.InputKit.Shared.Controls.CheckBox
            {
                Margin = new Thickness(5d, 0d),
                Color = (Color)FindResource("ToreaBayColor"),
                IconColor = (Color)FindResource("WhiteColor"),
                Type = Plugin.InputKit.Shared.Controls.CheckBox.CheckType.Material
            };
            termsCheckBox.SetBinding(Plugin.InputKit.Shared.Controls.CheckBox.IsCheckedProperty, "IsChecked");
            checkoutGrid.Children.Add(termsCheckBox);

            var termsLabel = new Label
            {
                Text = AppResource.Terms,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("UltramarineColor"),
                Style = (Style)FindResource("HyperLinkTitleStyle"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(termsLabel, 1);
            var termsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            termsTap.SetBinding(TapGestureRecognizer.CommandProperty, "TermsCommand");
            termsLabel.GestureRecognizers.Add(termsTap);
            checkoutGrid.Children.Add(termsLabel);

            CheckFrame = new Frame
            {
                CornerRadius = 4f,
                HeightRequest = 35d,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(0d),
                HasShadow = false,
                WidthRequest = 102d,
                BackgroundColor = (Color)FindResource("ToreaBayColor")
            };
            Grid.SetColumn(CheckFrame, 2);
            CheckFrame.SetBinding(IsEnabledProperty, "IsChecked");
            CheckFrame.SetValue(Xamarin.CommunityToolkit.Effects.TouchEffect.NativeAnimationProperty, true);
            var checkoutTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            checkoutTap.SetBinding(TapGestureRecognizer.CommandProperty, "CheckoutCommand");
            CheckFrame.GestureRecognizers.Add(checkoutTap);
            var disabledTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsChecked"),
                Value = "False"
            };
            disabledTrigger.Setters.Add(new Setter { Property = OpacityProperty, Value = 0.5 });
            CheckFrame.Triggers.Add(disabledTrigger);
            var checkoutStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            checkoutStack.Children.Add(new Image
            {
                Source = "ContinueShopping.png",
                HeightRequest = 15d,
                WidthRequest = 15d,
                Margin = new Thickness(15d, 0d, 0d, 0d)
            });
            checkoutStack.Children.Add(new Label
            {
                Text = AppResource.Check_out,
                Style = (Style)FindResource("DescriptionStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("WhiteColor")
            });
            CheckFrame.Content = checkoutStack;
            checkoutGrid.Children.Add(CheckFrame);
            cartStack.Children.Add(checkoutGrid);

            // Empty cart message
            var emptyGrid = new Grid
            {
                HeightRequest = 400d,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            emptyGrid.SetBinding(IsVisibleProperty, "IsCartEmpty");
            emptyGrid.Children.Add(new Label
            {
                Text = AppResource.Cart_Is_Empty,
                Style = (Style)FindResource("HeadingStyle"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });

            var bodyStack = new StackLayout { Margin = new Thickness(15d, 10d) };
            bodyStack.Children.Add(headerStack);
            bodyStack.Children.Add(cartStack);
            bodyStack.Children.Add(emptyGrid);

            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = bodyStack
            };

            var rootStack = new StackLayout();
            rootStack.Children.Add(new NavigationHeader());
            rootStack.Children.Add(scrollView);
            Content = rootStack;
        }

        private Label CreateTotalCaption(string caption, string fontFamily)
        {
            return new Label
            {
                Style = (Style)FindResource("PriceStyle"),
                FontFamily = fontFamily,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = caption },
                        new Span { Text = AppResource.Colon }
                    }
                }
            };
        }

        private Label CreateTotalValue(string path)
        {
            var label = new Label
            {
                Style = (Style)FindResource("PriceStyle"),
                HorizontalOptions = LayoutOptions.End
            };
            // The raw value is inserted after a dollar sign with no number formatting, so 12.5
            // renders as "$12.5".
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: "${0}"));
            return label;
        }
    }
}

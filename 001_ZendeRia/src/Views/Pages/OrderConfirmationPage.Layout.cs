/*
 * Builds the order confirmation screen in code; IsBusy swaps order details for a loading
 * indicator.
 */
using ZendeRia.Converters;
using ZendeRia.Custom_Controls;
using ZendeRia.Resources;
using Xamarin.Forms;

namespace ZendeRia.Views.Pages
{
    public partial class OrderConfirmationPage : ContentPage
    {
        /// <summary>
        /// Resource keys are looked up on the page first, then in application resources.
        /// </summary>
        private void InitializeComponent()
        {
            InverseBoolConverter inverse_bool_converter = new InverseBoolConverter();
            ResourceDictionary page_resources = new ResourceDictionary();
            page_resources.Add("inverseboolconverter", inverse_bool_converter);
            Resources = page_resources;

            object Resource(string key)
            {
                if (Resources.TryGetValue(key, out object value))
                    return value;
                return Application.Current.Resources[key];
            }

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);
            BackgroundColor = (Color)Resource("LightWhite");

            StackLayout parent_stack_layout = new StackLayout();
            NavigationHeader navigation_header = new NavigationHeader();
            parent_stack_layout.Children.Add(navigation_header);

            StackLayout base_stack_layout = new StackLayout();
            base_stack_layout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverse_bool_converter));

            CustomContinueShoppingButton continue_shopping_button = new CustomContinueShoppingButton();
            continue_shopping_button.Margin = new Thickness(0, 5, 10, 0);
            continue_shopping_button.SetBinding(CustomContinueShoppingButton.CommandProperty, new Binding("ContinueShoppingCommand"));
            base_stack_layout.Children.Add(continue_shopping_button);

            ScrollView scroll_view = new ScrollView();
            scroll_view.Orientation = ScrollOrientation.Vertical;
            scroll_view.VerticalScrollBarVisibility = ScrollBarVisibility.Never;

            Frame content_frame = new Frame();
            content_frame.Style = (Style)Resource("FrameStyle");
            content_frame.Margin = new Thickness(10, 5, 10, 10);
            content_frame.BackgroundColor = (Color)Resource("WhiteColor");

            StackLayout content_stack_layout = new StackLayout();

            Grid header_grid = new Grid();
            header_grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto"));

            Label thanks_label = new Label();
            thanks_label.Text = AppResource.Thanks;
            thanks_label.Style = (Style)Resource("HeadingStyleBlack");
            thanks_label.TextColor = (Color)Resource("BlackColor");
            thanks_label.FontSize = 16;
            thanks_label.Margin = new Thickness(0, 5);
            thanks_label.HorizontalTextAlignment = TextAlignment.Start;
            header_grid.Children.Add(thanks_label);

            Label my_courses_label = new Label();
            Grid.SetColumn(my_courses_label, 1);
            my_courses_label.VerticalTextAlignment = TextAlignment.Center;
            my_courses_label.Text = AppResource.Go_to_MyCourses;
            my_courses_label.Style = (Style)Resource("UnderLineTextStyle");
            TapGestureRecognizer my_courses_tap = new TapGestureRecognizer();
            my_courses_tap.NumberOfTapsRequired = 1;
            my_courses_tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateToMyCoursesCommand"));
            my_courses_label.GestureRecognizers.Add(my_courses_tap);
            header_grid.Children.Add(my_courses_label);
            content_stack_layout.Children.Add(header_grid);

            BoxView separator = new BoxView();
            separator.HeightRequest = 1;
            separator.Margin = new Thickness(0, 5);
            separator.Color = (Color)Resource("LightSilver");
            content_stack_layout.Children.Add(separator);

            CustomOrderTextLabel order_number_label = new CustomOrderTextLabel();
            order_number_label.SetValue(CustomOrderTextLabel.TextKeyProperty, AppResource.Order_Number);
            order_number_label.SetBinding(CustomOrderTextLabel.TextValueProperty, new Binding("OrderItems.OrderNumber"));
            order_number_label.TextKeyStyle = (Style)Resource("DetailBodyStyle");
            order_number_label.TextValueStyle = (Style)Resource("SmallHeaderStyle");
            content_stack_layout.Children.Add(order_number_label);

            CustomOrderTextLabel order_date_label = new CustomOrderTextLabel();
            order_date_label.SetValue(CustomOrderTextLabel.TextKeyProperty, AppResource.Order_Date);
            order_date_label.SetBinding(CustomOrderTextLabel.TextValueProperty, new Binding("OrderItems.OrderDate"));
            order_date_label.TextKeyStyle = (Style)Resource("DetailBodyStyle");
            order_date_label.TextValueStyle = (Style)Resource("SmallHeaderStyle");
            content_stack_layout.Children.Add(order_date_label);

            CustomOrderTextLabel order_payment_label = new CustomOrderTextLabel();
            order_payment_label.SetValue(CustomOrderTextLabel.TextKeyProperty, AppResource.Transcation_Id);
            order_payment_label.SetValue(CustomOrderTextLabel.TextValueProperty, "On Account");
            order_payment_label.TextKeyStyle = (Style)Resource("DetailBodyStyle");
            order_payment_label.TextValueStyle = (Style)Resource("SmallHeaderStyle");
            content_stack_layout.Children.Add(order_payment_label);

            CustomOrderTextLabel order_total_label = new CustomOrderTextLabel();
            order_total_label.SetValue(CustomOrderTextLabel.TextKeyProperty, AppResource.Order_Total);
            order_total_label.SetBinding(CustomOrderTextLabel.TextValueProperty, new Binding("OrderItems.Total", stringFormat: "${0} USD"));
            order_total_label.TextKeyStyle = (Style)Resource("DetailBodyStyle");
            order_total_label.TextValueStyle = (Style)Resource("SmallHeaderStyle");
            content_stack_layout.Children.Add(order_total_label);

            Label order_summary_label = new Label();
            order_summary_label.Text = AppResource.Order_Summary;
            order_summary_label.Style = (Style)Resource("DetailHeadingStyle");
            order_summary_label.TextColor = (Color)Resource("BlackColor");
            content_stack_layout.Children.Add(order_summary_label);

            StackLayout order_details_stack_layout = new StackLayout();
            order_details_stack_layout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("OrderItems.OrderDetails"));
            order_details_stack_layout.Orientation = StackOrientation.Vertical;
            DataTemplate order_detail_template = new DataTemplate();
            OrderDetailTemplate order_detail_template_loader = new OrderDetailTemplate();
            order_detail_template_loader.parentValues = new object[] {
                        order_detail_template,
                        order_details_stack_layout,
                        content_stack_layout,
                        content_frame,
                        scroll_view,
                        base_stack_layout,
                        parent_stack_layout,
                        this};
            order_detail_template_loader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)order_detail_template).LoadTemplate = order_detail_template_loader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(order_details_stack_layout, order_detail_template);
            content_stack_layout.Children.Add(order_details_stack_layout);

            Frame summary_frame = new Frame();
            summary_frame.Style = (Style)Resource("FrameStyle");
            StackLayout summary_stack_layout = new StackLayout();

            Grid sub_total_grid = new Grid();
            sub_total_grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*"));
            Label sub_total_label = new Label();
            sub_total_label.Text = AppResource.Sub_Total;
            sub_total_label.TextColor = (Color)Resource("BlackColor");
            sub_total_label.Style = (Style)Resource("DetailBodyStyle");
            sub_total_grid.Children.Add(sub_total_label);
            Label sub_total_value_label = new Label();
            Grid.SetColumn(sub_total_value_label, 1);
            sub_total_value_label.SetBinding(Label.TextProperty, new Binding("OrderItems.SubTotalPrice", stringFormat: "${0} USD"));
            sub_total_value_label.TextColor = (Color)Resource("BlackColor");
            sub_total_value_label.Style = (Style)Resource("DetailBodyStyle");
            sub_total_value_label.HorizontalOptions = LayoutOptions.EndAndExpand;
            sub_total_grid.Children.Add(sub_total_value_label);
            summary_stack_layout.Children.Add(sub_total_grid);

            Grid promotion_grid = new Grid();
            promotion_grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*"));
            Label promotion_label = new Label();
            promotion_label.Text = AppResource.Promotion;
            promotion_label.TextColor = (Color)Resource("BlackColor");
            promotion_label.Style = (Style)Resource("DetailBodyStyle");
            promotion_grid.Children.Add(promotion_label);
            Label promotion_value_label = new Label();
            Grid.SetColumn(promotion_value_label, 1);
            promotion_value_label.SetBinding(Label.TextProperty, new Binding("OrderItems.PromotionTotal", stringFormat: "${0} USD"));
            promotion_value_label.TextColor = (Color)Resource("BlackColor");
            promotion_value_label.Style = (Style)Resource("DetailBodyStyle");
            promotion_value_label.HorizontalOptions = LayoutOptions.EndAndExpand;
            promotion_grid.Children.Add(promotion_value_label);
            summary_stack_layout.Children.Add(promotion_grid);

            Grid tax_grid = new Grid();
            tax_grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*"));
            Label tax_label = new Label();
            tax_label.Text = AppResource.Tax;
            tax_label.TextColor = (Color)Resource("BlackColor");
            tax_label.Style = (Style)Resource("DetailBodyStyle");
            tax_grid.Children.Add(tax_label);
            Label tax_value_label = new Label();
            Grid.SetColumn(tax_value_label, 1);
            tax_value_label.SetBinding(Label.TextProperty, new Binding("OrderItems.Tax", stringFormat: "${0} USD"));
            tax_value_label.TextColor = (Color)Resource("BlackColor");
            tax_value_label.Style = (Style)Resource("DetailBodyStyle");
            tax_value_label.HorizontalOptions = LayoutOptions.EndAndExpand;
            tax_grid.Children.Add(tax_value_label);
            summary_stack_layout.Children.Add(tax_grid);

            summary_frame.Content = summary_stack_layout;
            content_stack_layout.Children.Add(summary_frame);

            Frame grand_total_frame = new Frame();
            grand_total_frame.Style = (Style)Resource("FrameStyle");
            grand_total_frame.BackgroundColor = (Color)Resource("WildsandColor");
            Grid grand_total_grid = new Grid();
            grand_total_grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*"));
            Label grand_total_label = new Label();
            grand_total_label.Text = AppResource.Grand_Total;
            grand_total_label.Style = (Style)Resource("HeadingStyleBlack");
            grand_total_label.TextColor = (Color)Resource("BlackColor");
            grand_total_grid.Children.Add(grand_total_label);
            Label grand_total_value_label = new Label();
            Grid.SetColumn(grand_total_value_label, 1);
            grand_total_value_label.SetBinding(Label.TextProperty, new Binding("OrderItems.Total", stringFormat: "${0} USD"));
            grand_total_value_label.Style = (Style)Resource("HeadingStyleBlack");
            grand_total_value_label.TextColor = (Color)Resource("BlackColor");
            grand_total_value_label.HorizontalOptions = LayoutOptions.EndAndExpand;
            grand_total_grid.Children.Add(grand_total_value_label);
            grand_total_frame.Content = grand_total_grid;
            content_stack_layout.Children.Add(grand_total_frame);

            content_frame.Content = content_stack_layout;
            scroll_view.Content = content_frame;
            base_stack_layout.Children.Add(scroll_view);
            parent_stack_layout.Children.Add(base_stack_layout);

            StackLayout busy_stack_layout = new StackLayout();
            busy_stack_layout.VerticalOptions = LayoutOptions.FillAndExpand;
            busy_stack_layout.HorizontalOptions = LayoutOptions.FillAndExpand;
            busy_stack_layout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

            StackLayout loading_stack_layout = new StackLayout();
            loading_stack_layout.VerticalOptions = LayoutOptions.CenterAndExpand;
            loading_stack_layout.HorizontalOptions = LayoutOptions.CenterAndExpand;

            ActivityIndicator loading_indicator = new ActivityIndicator();
            loading_indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            loading_stack_layout.Children.Add(loading_indicator);

            Label loading_label = new Label();
            loading_label.Text = AppResource.Loading;
            loading_label.SetAppThemeColor(Label.TextColorProperty, (Color)Resource("BlackColor"), (Color)Resource("BlackColor"));
            loading_label.HorizontalTextAlignment = TextAlignment.Center;
            loading_label.VerticalTextAlignment = TextAlignment.Center;
            loading_stack_layout.Children.Add(loading_label);

            busy_stack_layout.Children.Add(loading_stack_layout);
            parent_stack_layout.Children.Add(busy_stack_layout);

            Content = parent_stack_layout;
        }
    }
}

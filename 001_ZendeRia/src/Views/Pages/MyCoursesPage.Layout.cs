/*
 * Builds the course list view in code: header actions, bound search box, result count and
 * pull-to-refresh list, swapped with a loading panel by IsHomePageLoading.
 */
using ZendeRia.Converters;
using ZendeRia.CustomRenderers;
using ZendeRia.Resources;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZendeRia.Views.Pages
{
    public partial class MyCoursesPage : ContentView
    {
        private CustomEntry SearchBox;
        private CollectionView My_Courses_Collection;

        private void InitializeComponent()
        {
            var inverseBoolConverter = new InverseBoolConverter();
            this.Resources = new ResourceDictionary
            {
                { "inverseboolconverter", inverseBoolConverter }
            };
            this.BackgroundColor = FromAppResources<Color>("LightWhite");

            var headerLabel = new Label
            {
                Text = AppResource.My_Courses,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = FromAppResources<Style>("HeadingStyle")
            };

            var awardsFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(12d, 5d),
                CornerRadius = 3f,
                BorderColor = FromAppResources<Color>("ToreaBayColor"),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Image
                        {
                            Source = "CourseApprovalStar",
                            WidthRequest = 20d,
                            VerticalOptions = LayoutOptions.Center,
                            HeightRequest = 20d
                        },
                        new Label
                        {
                            Text = AppResource.Awards,
                            FontSize = 12d,
                            TextColor = FromAppResources<Color>("ToreaBayColor"),
                            VerticalTextAlignment = TextAlignment.Center
                        }
                    }
                }
            };
            var openAwardsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            openAwardsTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenAwardsCommand");
            awardsFrame.GestureRecognizers.Add(openAwardsTap);
            var awardsNoCoursesTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("MyCoursesBackup.Count"),
                Value = "0"
            };
            awardsNoCoursesTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            awardsNoCoursesTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.7 });
            awardsFrame.Triggers.Add(awardsNoCoursesTrigger);

            var filterImage = new Image
            {
                Source = "Filter.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            var filterAppliedImageTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("IsMyCoursesFilterApplied"),
                Value = "true"
            };
            filterAppliedImageTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = (ImageSource)"FilterHighlighted" });
            filterImage.Triggers.Add(filterAppliedImageTrigger);

            var filterFrame = new Frame
            {
                Style = FromAppResources<Style>("FilterFrameStyle"),
                Padding = new Thickness(2d, 8d),
                Content = filterImage
            };
            filterFrame.SetValue(TouchEffect.NativeAnimationProperty, true);
            var filterTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            filterTap.SetBinding(TapGestureRecognizer.CommandProperty, "MyCourseFilterCommand");
            filterFrame.GestureRecognizers.Add(filterTap);
            var filterAppliedFrameTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsMyCoursesFilterApplied"),
                Value = "true"
            };
            filterAppliedFrameTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FromAppResources<Color>("ToreaBayColor") });
            filterFrame.Triggers.Add(filterAppliedFrameTrigger);
            var filterNoCoursesTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("MyCoursesBackup.Count"),
                Value = "0"
            };
            filterNoCoursesTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            filterFrame.Triggers.Add(filterNoCoursesTrigger);

            var headerActions = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Children = { awardsFrame, filterFrame }
            };
            Grid.SetColumn(headerActions, 1);

            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                HeightRequest = 40d,
                Children = { headerLabel, headerActions }
            };

            var searchEntry = new CustomEntry
            {
                Placeholder = AppResource.MyCourses_Placeholder_Text,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10d,
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing,
                TextColor = FromAppResources<Color>("BlackColor"),
                BackgroundColor = FromAppResources<Color>("AlabasterColor"),
                FontFamily = "NotoSansRegular",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                PlaceholderColor = FromAppResources<Color>("AltoColor")
            };
            searchEntry.SetBinding(Entry.TextProperty, "SearchText");
            var searchBehavior = new EventToCommandBehavior { EventName = "TextChanged" };
            searchBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SearchMyCoursesCommand");
            searchEntry.Behaviors.Add(searchBehavior);

            var searchButton = new ImageButton
            {
                Source = "FilterSearch.png",
                WidthRequest = 14d,
                HeightRequest = 14d,
                BackgroundColor = FromAppResources<Color>("AlabasterColor"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };

            var searchFrame = new Frame
            {
                BackgroundColor = FromAppResources<Color>("AlabasterColor"),
                HeightRequest = 35d,
                CornerRadius = 4f,
                Padding = new Thickness(6d, 0d),
                HasShadow = false,
                Margin = new Thickness(0d, 5d),
                BorderColor = FromAppResources<Color>("GalleryColor"),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5d,
                    BackgroundColor = FromAppResources<Color>("AlabasterColor"),
                    Children = { searchEntry, searchButton }
                }
            };
            Grid.SetRow(searchFrame, 1);

            var coursesCountLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0d, 0d, 0d, 5d),
                Style = FromAppResources<Style>("RegularTextStyle")
            };
            coursesCountLabel.SetBinding(Label.TextProperty, new Binding("RegisteredCoursesCount", stringFormat: "Showing Results of {0} items"));
            Grid.SetRow(coursesCountLabel, 2);

            var emptyLabel = new Label
            {
                Text = AppResource.No_Courses_Found,
                Style = FromAppResources<Style>("DetailHeadingStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            emptyLabel.SetBinding(VisualElement.IsVisibleProperty, "IsMyCoursesListEmptyView");

            var coursesCollection = new CollectionView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                EmptyView = emptyLabel,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    VerticalItemSpacing = 10d
                },
                Margin = Device.RuntimePlatform == Device.Android ? new Thickness(0d, 0d, 0d, 25d) : default(Thickness)
            };
            coursesCollection.SetBinding(ItemsView.ItemsSourceProperty, "MyCoursesList");

            var refreshView = new RefreshView();
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsHomePageLoading");
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshMyCoursesCommand");
            Grid.SetRow(refreshView, 3);

            var contentGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                Padding = new Thickness(10d)
            };
            contentGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsHomePageLoading", converter: inverseBoolConverter));

            var rootStack = new StackLayout();

            var itemTemplate = new DataTemplate();
            var templateLoader = new CourseItemTemplateLoader
            {
                parentValues = new object[] { itemTemplate, coursesCollection, refreshView, contentGrid, rootStack, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            coursesCollection.ItemTemplate = itemTemplate;

            refreshView.Content = coursesCollection;
            contentGrid.Children.Add(headerGrid);
            contentGrid.Children.Add(searchFrame);
            contentGrid.Children.Add(coursesCountLabel);
            contentGrid.Children.Add(refreshView);
            rootStack.Children.Add(contentGrid);

            var loadingLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            new ActivityIndicator { IsRunning = true },
                            new Label
                            {
                                Text = AppResource.Loading,
                                TextColor = FromAppResources<Color>("BlackColor"),
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalTextAlignment = TextAlignment.Center
                            }
                        }
                    }
                }
            };
            loadingLayout.SetBinding(VisualElement.IsVisibleProperty, "IsHomePageLoading");
            rootStack.Children.Add(loadingLayout);

            this.Content = rootStack;

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("SearchBox", searchEntry);
            if (searchEntry.StyleId == null)
                searchEntry.StyleId = "SearchBox";
            nameScope.RegisterName("My_Courses_Collection", coursesCollection);
            if (coursesCollection.StyleId == null)
                coursesCollection.StyleId = "My_Courses_Collection";

            SearchBox = searchEntry;
            My_Courses_Collection = coursesCollection;
        }

        /// <summary>
        /// Needs Application.Current set; a stored value of another type makes the cast throw.
        /// </summary>
        private static T FromAppResources<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }
    }
}

/*
 * Builds the schedule popup's layout in code and binds it to its binding context, where IsBusy
 * swaps spinner and content and IsTileSelected switches between calendar and tile list.
 */
using Xamarin.Forms;

using ZendeRia.Converters;
using ZendeRia.Custom_Controls;
using ZendeRia.Resources;
using Xamarin.Plugin.Calendar.Controls;
using Xamarin.Plugin.Calendar.Enums;
namespace ZendeRia.Views.Dialogs 
{
	public partial class ViewScheduleDialog : Rg.Plugins.Popup.Pages.PopupPage
	{
		private Calendar calendarPopup;
		private Frame calenderView;
		private StackLayout instructorLayout;
		private CustomIconButton calendarIcon;
		private CustomIconButton tileIcon;
		private CollectionView tileView;

		private void InitializeComponent()
		{
			var intToMonthConverter = new IntToMonthConverter();
			var inverseBoolConverter = new InverseBoolConverter();
			Resources = new ResourceDictionary
			{
				{ "intconverter", intToMonthConverter },
				{ "inverseboolconverter", inverseBoolConverter }
			};
			CloseWhenBackgroundIsClicked = false;
			Padding = new Thickness(20, 0, 20, 30);
			HasKeyboardOffset = true;
			BackgroundInputTransparent = true;

			// Header with title and close button
			var headerGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			var titleLabel = new Label
			{
				Text = AppResource.View_Schedule,
				Style = GetResource<Style>("SmallHeaderStyle"),
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = GetResource<Color>("ToreaBayColor")
			};
			headerGrid.Children.Add(titleLabel);
			var closeImageButton = new ImageButton
			{
				HorizontalOptions = LayoutOptions.End,
				Source = "Close",
				Style = GetResource<Style>("CloseButtonStyle")
			};
			Grid.SetColumn(closeImageButton, 1);
			closeImageButton.SetBinding(ImageButton.CommandProperty, "CloseCommand");
			headerGrid.Children.Add(closeImageButton);

			var busyIndicator = new ActivityIndicator
			{
				IsRunning = true,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

			var contentLayout = new StackLayout();
			contentLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverseBoolConverter));

			var courseNameLabel = new Label
			{
				Style = GetResource<Style>("SmallHeaderStyle"),
				Margin = new Thickness(0, 5),
				TextColor = GetResource<Color>("VampireBlack")
			};
			courseNameLabel.SetBinding(Label.TextProperty, "CourseName");
			contentLayout.Children.Add(courseNameLabel);

			var nameLabel = new Label
			{
				Style = GetResource<Style>("MediumTextStyle"),
				TextColor = GetResource<Color>("VampireBlack")
			};
			nameLabel.SetBinding(Label.TextProperty, "Name");
			contentLayout.Children.Add(nameLabel);

			// Session dates, instructor and view toggle
			var detailsGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto }
				}
			};

			var sessionLayout = new StackLayout();
			sessionLayout.Children.Add(new Label
			{
				Text = AppResource.Session_Date,
				Style = GetResource<Style>("SmallHeaderStyle"),
				TextColor = GetResource<Color>("VampireBlack")
			});

			var startDateSpan = new Span();
			startDateSpan.SetBinding(Span.TextProperty, "StartDate");
			var endDateSpan = new Span();
			endDateSpan.SetBinding(Span.TextProperty, "EndDate");
			sessionLayout.Children.Add(new Label
			{
				Style = GetResource<Style>("RegularVampireBlack"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				FormattedText = new FormattedString
				{
					Spans = { startDateSpan, new Span { Text = " - " }, endDateSpan }
				}
			});

			instructorLayout = new StackLayout
			{
				Margin = new Thickness(0, 5, 0, 0),
				IsVisible = false
			};
			instructorLayout.Triggers.Add(new DataTrigger(typeof(StackLayout))
			{
				Binding = new Binding("IsTileSelected"),
				Value = "True",
				Setters =
				{
					new Setter { Property = VisualElement.IsVisibleProperty, Value = true }
				}
			});
			instructorLayout.Children.Add(new Label
			{
				Text = AppResource.Instructor,
				Style = GetResource<Style>("SmallHeaderStyle"),
				TextColor = GetResource<Color>("VampireBlack")
			});
			var instructorLabel = new Label
			{
				Style = GetResource<Style>("MediumTextStyle"),
				TextColor = GetResource<Color>("VampireBlack")
			};
			instructorLabel.SetBinding(Label.TextProperty, "Instructor");
			instructorLayout.Children.Add(instructorLabel);
			sessionLayout.Children.Add(instructorLayout);
			detailsGrid.Children.Add(sessionLayout);

			var iconLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetColumn(iconLayout, 1);

			calendarIcon = new CustomIconButton
			{
				BGColor = GetResource<Color>("ToreaBayColor")
			};
			Grid.SetColumn(calendarIcon, 1);
			calendarIcon.SetValue(CustomIconButton.IconSourceProperty, "CalendarActive.png");
			calendarIcon.BorderColor = GetResource<Color>("MercuryColor");
			calendarIcon.SetBinding(CustomIconButton.CommandProperty, "IconClickCommand");
			calendarIcon.SetValue(CustomIconButton.CommandParameterProperty, "CalendarIcon");
			calendarIcon.Triggers.Add(new DataTrigger(typeof(CustomIconButton))
			{
				Binding = new Binding("IsTileSelected"),
				Value = "True",
				Setters =
				{
					new Setter { Property = CustomIconButton.BGColorProperty, Value = Color.White },
					new Setter { Property = CustomIconButton.IconSourceProperty, Value = "Calendar.png" }
				}
			});
			iconLayout.Children.Add(calendarIcon);

			tileIcon = new CustomIconButton
			{
				BGColor = GetResource<Color>("WhiteColor")
			};
			Grid.SetColumn(tileIcon, 1);
			tileIcon.SetValue(CustomIconButton.IconSourceProperty, "TileView.png");
			tileIcon.BorderColor = GetResource<Color>("MercuryColor");
			tileIcon.SetBinding(CustomIconButton.CommandProperty, "IconClickCommand");
			tileIcon.SetValue(CustomIconButton.CommandParameterProperty, "TileIcon");
			tileIcon.Triggers.Add(new DataTrigger(typeof(CustomIconButton))
			{
				Binding = new Binding("IsTileSelected"),
				Value = "True",
				Setters =
				{
					new Setter { Property = CustomIconButton.BGColorProperty, Value = GetResource<object>("ToreaBayColor") },
					new Setter { Property = CustomIconButton.IconSourceProperty, Value = "TileViewActive.png" }
				}
			});
			iconLayout.Children.Add(tileIcon);
			detailsGrid.Children.Add(iconLayout);
			contentLayout.Children.Add(detailsGrid);

			// Calendar and tile views
			var scheduleScrollView = new ScrollView { Margin = new Thickness(0, 10) };
			var scheduleLayout = new StackLayout { VerticalOptions = LayoutOptions.StartAndExpand };

			calenderView = new Frame
			{
				CornerRadius = 5,
				Padding = new Thickness(0)
			};
			calenderView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTileSelected", converter: inverseBoolConverter));
			calenderView.HasShadow = false;

			var calendarGrid = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(50) },
					new RowDefinition { Height = GridLength.Auto }
				}
			};
			calendarGrid.Children.Add(new BoxView
			{
				BackgroundColor = GetResource<Color>("ToreaBayColor"),
				CornerRadius = new CornerRadius(5),
				HeightRequest = 100
			});

			calendarPopup = new Calendar();
			calendarPopup.SetValue(Calendar.SwipeToChangeMonthEnabledProperty, false);
			calendarPopup.SetValue(Calendar.SwipeUpToHideEnabledProperty, false);
			calendarPopup.SetBinding(Calendar.EventsProperty, "Events");
			Grid.SetRowSpan(calendarPopup, 2);
			calendarPopup.Padding = new Thickness(0);
			calendarPopup.SetValue(Calendar.EventIndicatorTypeProperty, EventIndicatorType.Background);
			calendarPopup.EventIndicatorColor = GetResource<Color>("JungleGreenColor");
			calendarPopup.EventIndicatorSelectedColor = GetResource<Color>("SupernovaColor");
			calendarPopup.EventIndicatorSelectedTextColor = GetResource<Color>("ToreaBayColor");
			calendarPopup.SetValue(Calendar.EventIndicatorTextColorProperty, Color.White);
			calendarPopup.SetValue(Calendar.FooterSectionVisibleProperty, false);
			calendarPopup.SetValue(Calendar.HeaderSectionVisibleProperty, true);
			calendarPopup.SetBinding(Calendar.ShownDateProperty, "SelectedDate");
			calendarPopup.SetValue(Calendar.DaysTitleMaximumLengthProperty, DaysTitleMaxLength.TwoChars);
			calendarPopup.DaysLabelStyle = GetResource<Style>("CalendarDayStyle");
			calendarPopup.SetValue(Calendar.DaysTitleColorProperty, Color.White);
			calendarPopup.SetValue(Calendar.OtherMonthDayIsVisibleProperty, false);
			calendarPopup.DeselectedDayTextColor = GetResource<Color>("BlackColor");
			calendarPopup.OtherMonthDayColor = GetResource<Color>("GrayColor");
			calendarPopup.SetValue(Calendar.DayViewSizeProperty, 30d);
			calendarPopup.SelectedDayTextColor = GetResource<Color>("ToreaBayColor");
			calendarPopup.SelectedDayBackgroundColor = GetResource<Color>("SupernovaColor");
			calendarPopup.DaysTitleLabelStyle = GetResource<Style>("CalendarDayTitleStyle");
			calendarPopup.SetValue(Calendar.DayViewCornerRadiusProperty, 5f);
			calendarPopup.SetValue(Calendar.HeaderSectionTemplateProperty, CreateMonthHeaderTemplate());
			calendarPopup.SetValue(Calendar.EventTemplateProperty, CreateScheduleItemTemplate());
			calendarGrid.Children.Add(calendarPopup);
			calenderView.Content = calendarGrid;
			scheduleLayout.Children.Add(calenderView);

			tileView = new CollectionView();
			tileView.SetBinding(ItemsView.ItemsSourceProperty, "SessionScheduleList");
			tileView.HeightRequest = 300;
			tileView.SetBinding(VisualElement.IsVisibleProperty, "IsTileSelected");
			tileView.ItemTemplate = new DataTemplate(new ScheduleItemTemplate().LoadDataTemplate);
			scheduleLayout.Children.Add(tileView);
			scheduleScrollView.Content = scheduleLayout;
			contentLayout.Children.Add(scheduleScrollView);

			var joinMeetingButton = new Button
			{
				Text = AppResource.Join_Meeting,
				Style = GetResource<Style>("ApproveRejectButtonStyle")
			};
			joinMeetingButton.SetBinding(Button.CommandProperty, "JoinMeetingCommand");
			joinMeetingButton.Triggers.Add(new DataTrigger(typeof(Button))
			{
				Binding = new Binding("MeetingUrl"),
				Value = null,
				Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
			});
			contentLayout.Children.Add(joinMeetingButton);

			// Close button
			var closeFrame = new Frame
			{
				WidthRequest = 70,
				HeightRequest = 35,
				Padding = new Thickness(0),
				BorderColor = GetResource<Color>("ToreaBayColor"),
				HasShadow = false,
				CornerRadius = 4,
				HorizontalOptions = LayoutOptions.End
			};
			var closeTapGesture = new TapGestureRecognizer();
			closeTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
			closeFrame.GestureRecognizers.Add(closeTapGesture);
			closeFrame.Content = new Label
			{
				Text = AppResource.Close,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				TextTransform = TextTransform.None,
				Style = GetResource<Style>("ButtonTransparentStyle")
			};
			contentLayout.Children.Add(closeFrame);

			var innerLayout = new StackLayout { Margin = new Thickness(10) };
			innerLayout.Children.Add(headerGrid);
			innerLayout.Children.Add(busyIndicator);
			innerLayout.Children.Add(contentLayout);

			var outerFrame = new Frame
			{
				Padding = new Thickness(0),
				Margin = new Thickness(15, 70, 15, 15),
				HasShadow = false,
				CornerRadius = 4,
				Content = innerLayout
			};

			var rootLayout = new StackLayout();
			rootLayout.Children.Add(outerFrame);
			Content = rootLayout;
		}

		/// <summary>
		/// Reads the application-wide resources, not this page's Resources, and casts directly, so
		/// each key must exist there with the requested type.
		/// </summary>
		private static T GetResource<T>(string key)
		{
			return (T)Application.Current.Resources[key];
		}
	}
}

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZendeRia.Resources;

namespace ZendeRia.Views.Pages
{
	public partial class CourseDetailsPage : ContentPage
	{
		/// <summary>
		/// Builds one expandable session card. The card gets its own name scope, so "ExpanderFrame"
		/// is registered once per card and names from different cards never clash.
		/// </summary>
		View CreateSessionDetailsView()
		{
			var expanderFrame = new Frame
			{
				HasShadow = false,
				Padding = new Thickness(15),
				CornerRadius = 5,
				BorderColor = (Color)FindStaticResource("LightSilver")
			};

			INameScope nameScope = new NameScope();
			NameScope.SetNameScope(expanderFrame, nameScope);
			nameScope.RegisterName("ExpanderFrame", expanderFrame);
			expanderFrame.StyleId = "ExpanderFrame";

			// While the enclosing Expander is open, the corners are squared. The trigger reads
			// IsExpanded from the nearest Expander ancestor.
			var expandedTrigger = new DataTrigger(typeof(Frame))
			{
				Binding = new Binding("IsExpanded", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Xamarin.CommunityToolkit.UI.Views.Expander))),
				Value = "True"
			};
			expandedTrigger.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 0f });
			expanderFrame.Triggers.Add(expandedTrigger);

			// Rows hold instructor and timings (0), location (1), schedule (2) and the enroll
			// button (3). A child without Grid.SetRow lands in row 0.
			var grid = new Grid
			{
				RowSpacing = 10,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				}
			};

			var headerLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 25 };

			var instructorLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
			instructorLayout.Children.Add(CreateIcon("Instructor"));
			instructorLayout.Children.Add(CreateText("InstructorName"));
			headerLayout.Children.Add(instructorLayout);

			var timingLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
			timingLayout.Children.Add(CreateIcon("TimeandDate"));
			timingLayout.Children.Add(CreateText("Timings"));
			headerLayout.Children.Add(timingLayout);

			grid.Children.Add(headerLayout);

			var locationLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
			locationLayout.SetBinding(IsVisibleProperty, "IsLocationVisible");
			Grid.SetRow(locationLayout, 1);
			locationLayout.Children.Add(CreateIcon("Location"));
			locationLayout.Children.Add(CreateText("LocationFullAddress"));
			grid.Children.Add(locationLayout);

			var scheduleLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
			Grid.SetRow(scheduleLayout, 2);

			var scheduleIcon = CreateIcon("Schedule");
			scheduleIcon.VerticalOptions = LayoutOptions.Center;
			scheduleLayout.Children.Add(scheduleIcon);
			scheduleLayout.Children.Add(CreateText("ScheduledDays"));

			var viewScheduleLabel = new Label
			{
				Text = AppResource.View_Schedule,
				Margin = new Thickness(10, 0, 0, 0),
				Style = (Style)FindStaticResource("HyperLinkTitleStyle")
			};
			var viewScheduleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			// The commands live on SessionListLayout's BindingContext, while "." passes the
			// session item this card is bound to.
			viewScheduleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewScheduleCommand", source: SessionListLayout));
			viewScheduleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
			viewScheduleLabel.GestureRecognizers.Add(viewScheduleTap);
			scheduleLayout.Children.Add(viewScheduleLabel);

			grid.Children.Add(scheduleLayout);

			var enrollButton = new Button
			{
				Text = AppResource.Enroll,
				HorizontalOptions = LayoutOptions.End,
				Style = (Style)FindStaticResource("ApproveRejectButtonStyle")
			};
			Grid.SetRow(enrollButton, 3);
			// The button is shown when CanEnroll is true and is tappable only while
			// IsSessionEnabled is true.
			enrollButton.SetBinding(IsVisibleProperty, "CanEnroll");
			enrollButton.SetBinding(IsEnabledProperty, "IsSessionEnabled");
			enrollButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.SessionButtonClickedCommand", source: SessionListLayout));
			enrollButton.SetBinding(Button.CommandParameterProperty, ".");
			grid.Children.Add(enrollButton);

			expanderFrame.Content = grid;
			return expanderFrame;
		}

		Image CreateIcon(string source)
		{
			return new Image
			{
				Source = source,
				Style = (Style)FindStaticResource("ImageStyle")
			};
		}

		Label CreateText(string path)
		{
			var label = new Label { Style = (Style)FindStaticResource("RegularTextStyle") };
			label.SetBinding(Label.TextProperty, path);
			return label;
		}

		/// <summary>
		/// Looks in page resources first, then application resources. Returns null when neither
		/// holds the key or there is no current Application.
		/// </summary>
		object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;

			object appValue = null;
			Application.Current?.Resources?.TryGetValue(key, out appValue);
			return appValue;
		}
	}
}

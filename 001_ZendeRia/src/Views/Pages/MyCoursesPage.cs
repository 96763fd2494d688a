/*
 * Builds the collapsible details panel for one course entry in code rather than XAML. The panel is
 * a frame holding an instructor row, a location row, a schedule link and a meeting link, each
 * bound to a MyCourseModel item. The two tap commands come from the binding context of
 * My_Courses_Collection, and the course item itself is passed as the command parameter. Styles and
 * colors are looked up through GetStaticResource, which checks the view's own resources before the
 * application's.
 */
using ZendeRia.Models.MyCourses;
using ZendeRia.Resources;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyCoursesPage : ContentView
    {
        public MyCoursesPage()
        {
            // Must run before the details view is built, because that builder reads Resources and
            // My_Courses_Collection, which are set up here.
            InitializeComponent();
        }

        private View CreateCourseDetailsView()
        {
            var expanderFrame = new Frame
            {
                StyleId = "ExpanderFrame",
                HasShadow = false,
                Padding = new Thickness(15),
                CornerRadius = 5f,
                BorderColor = (Color)GetStaticResource("LightSilver")
            };
            // Each frame gets its own name scope, so "ExpanderFrame" can be registered again for
            // every generated instance without clashing with a name already registered in a shared
            // scope.
            var frameScope = new NameScope();
            NameScope.SetNameScope(expanderFrame, frameScope);
            ((INameScope)frameScope).RegisterName("ExpanderFrame", expanderFrame);

            // While the nearest ancestor Expander has IsExpanded set, the corner radius drops from
            // 5 to 0. If there is no Expander ancestor, the binding has no source and the frame
            // keeps its 5.
            var expandedTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsExpanded", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
                Value = "True"
            };
            expandedTrigger.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 0f });
            expanderFrame.Triggers.Add(expandedTrigger);

            var detailsLayout = new StackLayout();

            var instructorLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            instructorLayout.Children.Add(new Image
            {
                Source = "Instructor",
                Style = (Style)GetStaticResource("ImageStyle")
            });
            var instructorLabel = new Label { Style = (Style)GetStaticResource("RegularTextStyle") };
            instructorLabel.SetBinding(Label.TextProperty, nameof(MyCourseModel.Instructor));
            instructorLayout.Children.Add(instructorLabel);
            detailsLayout.Children.Add(instructorLayout);

            var locationLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            // When CanShowSessionLocation is false, the whole row is hidden, including its icon.
            locationLayout.SetBinding(IsVisibleProperty, nameof(MyCourseModel.CanShowSessionLocation));
            locationLayout.Children.Add(new Image
            {
                Source = "Location",
                Style = (Style)GetStaticResource("ImageStyle")
            });
            var locationLabel = new Label { Style = (Style)GetStaticResource("RegularTextStyle") };
            locationLabel.SetBinding(Label.TextProperty, nameof(MyCourseModel.SessionLocation));
            locationLayout.Children.Add(locationLabel);
            detailsLayout.Children.Add(locationLayout);

            var scheduleLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            scheduleLayout.Children.Add(new Image
            {
                Source = "Schedule",
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)GetStaticResource("ImageStyle")
            });
            var scheduleLabel = new Label
            {
                Text = AppResource.View_Schedule,
                Style = (Style)GetStaticResource("HyperLinkTitleStyle")
            };
            var scheduleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The binding source is the collection, not the item, so the command comes from the
            // page-level context. The "." parameter binding supplies the course item that was
            // tapped.
            scheduleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewScheduleCommand", source: My_Courses_Collection));
            scheduleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            scheduleLabel.GestureRecognizers.Add(scheduleTap);
            scheduleLayout.Children.Add(scheduleLabel);
            detailsLayout.Children.Add(scheduleLayout);

            var meetingUrlLabel = new Label
            {
                Text = AppResource.View_Meeting_Url,
                Style = (Style)GetStaticResource("HyperLinkTitleStyle")
            };
            // The link is hidden unless CanShowMeetingUrl is true, but its tap command is still
            // wired the same way as the schedule link's.
            meetingUrlLabel.SetBinding(IsVisibleProperty, nameof(MyCourseModel.CanShowMeetingUrl));
            var meetingUrlTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            meetingUrlTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewMeetingURLCommand", source: My_Courses_Collection));
            meetingUrlTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            meetingUrlLabel.GestureRecognizers.Add(meetingUrlTap);
            detailsLayout.Children.Add(meetingUrlLabel);

            expanderFrame.Content = detailsLayout;
            return expanderFrame;
        }

        /// <summary>
        /// Checks this view's dictionary first, then the application's. The application indexer
        /// throws if the key is missing there too, and a wrong type fails at the caller's cast.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}

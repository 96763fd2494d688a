/*
 * Builds the visual tree for one row of the courses list in code: an outer frame holding an
 * expander whose header shows the course title, session status, price, dates, progress and action
 * buttons, and whose expanded body comes from the page's CreateCourseDetailsView. The caller sets
 * parentValues and root before calling LoadDataTemplate. Styles and colours are looked up through
 * FindStaticResource, and the named courses collection through FindReference. Every binding
 * without an explicit source reads from the row's item. Each command binding reads from the
 * collection's BindingContext and passes the row item itself as its parameter.
 */
using System.Collections.Generic;
using ZendeRia.CustomControls;
using ZendeRia.Resources;
using ZendeRia.Utilities;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Expander = Xamarin.CommunityToolkit.UI.Views.Expander;

namespace ZendeRia.Views.Pages
{
    public partial class MyCoursesPage : ContentView
    {
        private sealed partial class CourseItemTemplateLoader
        {
            /// <summary>
            /// Objects the lookups search, in array order, before falling back to root. Both lookup
            /// helpers iterate it with foreach, so it must be assigned and non-null before
            /// LoadDataTemplate runs.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Must be the MyCoursesPage instance. LoadDataTemplate casts it to that type to reach
            /// CreateCourseDetailsView, so any other object makes the cast throw
            /// InvalidCastException. It is also the second-to-last stop for resource lookups and
            /// the last stop for name lookups.
            /// </summary>
            internal object root;

            /// <summary>
            /// Called once per generated row. Each call builds a fresh, independent set of controls
            /// and returns the root StackLayout, so no control instance is shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var rootLayout = new StackLayout();
                // Each row gets its own name scope, so every instance of the template can register
                // the same "Expander_List" name without a duplicate-name clash across rows.
                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(rootLayout, nameScope);

                var courseExpander = new Expander();
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Expander_List", courseExpander);
                // A StyleId that is already set is kept; only a null one takes the registered
                // name.
                if (courseExpander.StyleId == null)
                {
                    courseExpander.StyleId = "Expander_List";
                }

                // Resolved once per row, before any command binding below needs it. If no searched
                // object can find the name, the whole template load fails with
                // KeyNotFoundException.
                var coursesCollection = FindReference("My_Courses_Collection");

                var outerFrame = new Frame
                {
                    HasShadow = false,
                    Padding = new Thickness(0),
                    BorderColor = (Color)FindStaticResource("LightSilver"),
                    CornerRadius = 5f,
                    Margin = new Thickness(0, 0, 2, 0)
                };

                // Two-way state is not implied here; the binding uses the default mode of
                // Expander.IsExpandedProperty, tying the open or closed state to the item's
                // IsExpanderExpanded.
                courseExpander.SetBinding(Expander.IsExpandedProperty, new Binding("IsExpanderExpanded"));
                // The command is taken from the collection's BindingContext, not from the row
                // item, because the item does not carry the page-level commands.
                courseExpander.SetBinding(Expander.CommandProperty,
                    new Binding("BindingContext.MyCoursesExpanderTappedCommand", source: coursesCollection));
                // The "." path passes the row's own data item, so the command receives the course
                // that was tapped.
                courseExpander.SetBinding(Expander.CommandParameterProperty, new Binding("."));

                // Header
                var headerFrame = new Frame
                {
                    HasShadow = false,
                    Padding = new Thickness(0),
                    CornerRadius = 5f,
                    BorderColor = (Color)FindStaticResource("LightSilver")
                };
                // Finds the nearest ancestor Expander, which is courseExpander once the header is
                // attached, and reacts to its IsExpanded state. While it is expanded, the header
                // gets the highlight background and square corners. When it collapses, both revert
                // to the frame's own values.
                var headerExpandedTrigger = new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding("IsExpanded",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
                    Value = "True"
                };
                headerExpandedTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = FindStaticResource("WhiteLicalicColor")
                });
                headerExpandedTrigger.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 0f });
                headerFrame.Triggers.Add(headerExpandedTrigger);

                var headerLayout = new StackLayout { Padding = new Thickness(15, 10) };

                // Title row
                var titleRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                // The title uses the PriceStyle resource rather than a title style. Its text comes
                // from the item's DisplayName.
                var titleLabel = new Label { Style = (Style)FindStaticResource("PriceStyle") };
                titleLabel.SetBinding(Label.TextProperty, new Binding("DisplayName"));
                titleRow.Children.Add(titleLabel);

                var arrowImage = new Image
                {
                    Source = "DownArrowBlue.png",
                    Margin = new Thickness(0, 0, 10, 0),
                    Style = (Style)FindStaticResource("ImageStyle"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // The arrow is hidden for digital sessions. A true IsDigitalSession becomes false
                // through the inverse converter.
                arrowImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsDigitalSession", converter: (IValueConverter)FindStaticResource("inverseboolconverter")));
                // Swaps the down arrow for the up arrow while the ancestor expander is open. The
                // trigger restores DownArrowBlue.png when it collapses.
                var arrowExpandedTrigger = new DataTrigger(typeof(Image))
                {
                    Binding = new Binding("IsExpanded",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
                    Value = "True"
                };
                arrowExpandedTrigger.Setters.Add(new Setter
                {
                    Property = Image.SourceProperty,
                    Value = (ImageSource)"UpArrowBlue.png"
                });
                arrowImage.Triggers.Add(arrowExpandedTrigger);
                titleRow.Children.Add(arrowImage);
                headerLayout.Children.Add(titleRow);

                // Session name, status and price
                var sessionGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    ColumnSpacing = 10
                };
                // Occupies column 0, the star column, so the session name takes all width left
                // over after the status and price column sizes to its content.
                var sessionNameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = (Color)FindStaticResource("VampireBlack"),
                    Style = (Style)FindStaticResource("MediumTextStyle")
                };
                sessionNameLabel.SetBinding(Label.TextProperty, new Binding("SessionName"));
                sessionGrid.Children.Add(sessionNameLabel);

                var statusLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                // Moves the status and price block into the auto-sized second column.
                Grid.SetColumn(statusLayout, 1);

                var statusLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindStaticResource("RedColor"),
                    Style = (Style)FindStaticResource("SmallHeaderStyle")
                };
                statusLabel.SetBinding(Label.TextProperty, new Binding("SessionStatusText"));
                // Hides the status text for cancelled sessions. The cancelled marker further down
                // covers that case instead.
                statusLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsCancelledSession", converter: new InvertedBoolConverter()));
                // The status text is red by default and turns GulfBlueColor only when it exactly
                // equals the localized Newly_Assigned string. That string is read once, when the
                // template is built.
                var newlyAssignedTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("SessionStatusText"),
                    Value = AppResource.Newly_Assigned
                };
                newlyAssignedTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = FindStaticResource("GulfBlueColor")
                });
                statusLabel.Triggers.Add(newlyAssignedTrigger);
                statusLayout.Children.Add(statusLabel);

                var priceLabel = new Label
                {
                    Style = (Style)FindStaticResource("BoldPriceStyle"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // The format prefixes a dollar sign. For example, a Price of 25 renders as "$25",
                // and a Price of 12.5 as "$12.5", since no numeric format is applied.
                priceLabel.SetBinding(Label.TextProperty, new Binding("Price", stringFormat: "${0}"));
                statusLayout.Children.Add(priceLabel);
                sessionGrid.Children.Add(statusLayout);
                headerLayout.Children.Add(sessionGrid);

                // Dates and session type
                var detailsLayout = new StackLayout();

                var datesRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                var calendarImage = new Image
                {
                    Source = "Calendar",
                    VerticalOptions = LayoutOptions.Center,
                    Style = (Style)FindStaticResource("ImageStyle")
                };
                datesRow.Children.Add(calendarImage);
                var datesLabel = new Label { Style = (Style)FindStaticResource("RegularTextStyle") };
                datesLabel.SetBinding(Label.TextProperty, new Binding("StartAndEndDate"));
                datesRow.Children.Add(datesLabel);
                detailsLayout.Children.Add(datesRow);

                var sessionTypeRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                var userImage = new Image
                {
                    Source = "User",
                    VerticalOptions = LayoutOptions.Center,
                    Style = (Style)FindStaticResource("ImageStyle")
                };
                sessionTypeRow.Children.Add(userImage);
                var sessionTypeLabel = new Label { Style = (Style)FindStaticResource("RegularTextStyle") };
                sessionTypeLabel.SetBinding(Label.TextProperty, new Binding("SessionType"));
                sessionTypeRow.Children.Add(sessionTypeLabel);
                detailsLayout.Children.Add(sessionTypeRow);
                headerLayout.Children.Add(detailsLayout);

                // Progress and actions
                var progressGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                // The whole progress and actions row is hidden for cancelled sessions.
                // cancelledLayout below uses the opposite condition, so for any item exactly one
                // of the two is visible.
                progressGrid.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsCancelledSession", converter: new InvertedBoolConverter()));

                // The badge and percentageView both sit in column 0 but use opposite
                // IsDigitalSession conditions. Non-digital sessions show this badge, and digital
                // sessions show the percentage view.
                var statusBadgeLayout = new StackLayout();
                statusBadgeLayout.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsDigitalSession", converter: new InvertedBoolConverter()));
                Grid.SetColumn(statusBadgeLayout, 0);

                var statusBadgeFrame = new Frame
                {
                    HasShadow = false,
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 30,
                    CornerRadius = 3f,
                    BackgroundColor = (Color)FindStaticResource("JungleGreenColor")
                };
                // The badge is hidden when IsJustEnrolled is true, via the page-level inverse
                // converter rather than the toolkit converter used elsewhere.
                statusBadgeFrame.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsJustEnrolled", converter: (IValueConverter)FindStaticResource("inverseboolconverter")));
                // JungleGreenColor is the default badge background. It becomes TangoColor only
                // when SessionCompletionStatus equals the localized InProgress text. Any other
                // status keeps green.
                var inProgressBadgeTrigger = new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding("SessionCompletionStatus"),
                    Value = AppResource.InProgress
                };
                inProgressBadgeTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = FindStaticResource("TangoColor")
                });
                statusBadgeFrame.Triggers.Add(inProgressBadgeTrigger);

                var statusBadgeContent = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(5)
                };
                var statusBadgeImage = new Image
                {
                    Source = "en",
                    Style = (Style)FindStaticResource("ImageStyle")
                };
                // Mirrors the badge background trigger. The "en" image changes to "Inprogress"
                // under the same InProgress condition, so colour and icon always switch together.
                var inProgressImageTrigger = new DataTrigger(typeof(Image))
                {
                    Binding = new Binding("SessionCompletionStatus"),
                    Value = AppResource.InProgress
                };
                inProgressImageTrigger.Setters.Add(new Setter
                {
                    Property = Image.SourceProperty,
                    Value = (ImageSource)"Inprogress"
                });
                statusBadgeImage.Triggers.Add(inProgressImageTrigger);
                statusBadgeContent.Children.Add(statusBadgeImage);

                var statusBadgeLabel = new Label
                {
                    TextColor = (Color)FindStaticResource("WhiteColor"),
                    FontSize = 12,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The badge text is the raw completion status, which is the same value the two
                // triggers above compare against.
                statusBadgeLabel.SetBinding(Label.TextProperty, new Binding("SessionCompletionStatus"));
                statusBadgeContent.Children.Add(statusBadgeLabel);
                statusBadgeFrame.Content = statusBadgeContent;
                statusBadgeLayout.Children.Add(statusBadgeFrame);
                progressGrid.Children.Add(statusBadgeLayout);

                // Shown only for digital sessions. It takes both the completed percentage and the
                // completion status, so it can show progress for the same states the badge covers.
                var percentageView = new SessionPercentageView();
                percentageView.SetBinding(SessionPercentageView.PercentageProperty, new Binding("CompletedPercentage"));
                percentageView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDigitalSession"));
                Grid.SetColumn(percentageView, 0);
                percentageView.SetBinding(SessionPercentageView.SessionStatusProperty, new Binding("SessionCompletionStatus"));
                progressGrid.Children.Add(percentageView);

                var actionsLayout = new StackLayout();
                // Places the action buttons in the last auto-width column, with the star column
                // between pushing them to the right edge.
                Grid.SetColumn(actionsLayout, 2);

                // Virtual class link
                var virtualClassLabel = new Label
                {
                    Text = AppResource.Click_here_for_virtual_class,
                    IsVisible = false,
                    FontSize = 14,
                    TextColor = (Color)FindStaticResource("BrandeisBlue"),
                    TextDecorations = TextDecorations.Underline
                };
                // A MultiTrigger fires only when all of its conditions match. The link therefore
                // appears only for a session that is both created by a Distributor and has
                // SessionType "Virtual". In every other case it stays at its initial IsVisible
                // false.
                var virtualClassTrigger = new MultiTrigger(typeof(Label));
                virtualClassTrigger.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding("CourseCreatedUserType"),
                    Value = UserType.Distributor
                });
                virtualClassTrigger.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding("SessionType"),
                    Value = "Virtual"
                });
                virtualClassTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                virtualClassLabel.Triggers.Add(virtualClassTrigger);

                // A single tap runs VirtualCourseCommand from the collection's context, with the
                // row item as parameter.
                var virtualClassTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                virtualClassTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.VirtualCourseCommand", source: coursesCollection));
                virtualClassTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                virtualClassLabel.GestureRecognizers.Add(virtualClassTap);
                actionsLayout.Children.Add(virtualClassLabel);

                // Launch course button
                var launchCourseFrame = new Frame
                {
                    HasShadow = false,
                    Padding = new Thickness(8),
                    CornerRadius = 3f,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BackgroundColor = (Color)FindStaticResource("ToreaBayColor")
                };

                // The launch button starts visible, and each of the next three triggers can hide
                // it. It is hidden for Distributor-created In-Person sessions, for
                // Distributor-created Virtual sessions, and for migrated courses. The In-Person
                // check reads SessionTypeDescription, while the Virtual check reads SessionType.
                var inPersonDistributorTrigger = new MultiTrigger(typeof(Frame));
                inPersonDistributorTrigger.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding("CourseCreatedUserType"),
                    Value = UserType.Distributor
                });
                inPersonDistributorTrigger.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding("SessionTypeDescription"),
                    Value = "In-Person"
                });
                inPersonDistributorTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                launchCourseFrame.Triggers.Add(inPersonDistributorTrigger);

                var virtualDistributorTrigger = new MultiTrigger(typeof(Frame));
                virtualDistributorTrigger.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding("CourseCreatedUserType"),
                    Value = UserType.Distributor
                });
                virtualDistributorTrigger.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding("SessionType"),
                    Value = "Virtual"
                });
                virtualDistributorTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                launchCourseFrame.Triggers.Add(virtualDistributorTrigger);

                // The trigger value is the string "True" compared against the IsMigratedCourse
                // binding. When it matches, the launch button is hidden whatever the session type.
                var migratedCourseTrigger = new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding("IsMigratedCourse"),
                    Value = "True"
                };
                migratedCourseTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                launchCourseFrame.Triggers.Add(migratedCourseTrigger);

                // When the item is not enrolled in D2L, the button stays visible but is drawn at
                // half opacity. The tap recognizer is not removed, so taps still reach
                // LaunchCourseCommand.
                var notEnrolledTrigger = new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding("IsEnrolledInD2L"),
                    Value = "False"
                };
                notEnrolledTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
                launchCourseFrame.Triggers.Add(notEnrolledTrigger);

                // Tapping anywhere on the frame invokes LaunchCourseCommand with the row item. The
                // frame, not the label, carries the gesture.
                var launchCourseTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                launchCourseTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.LaunchCourseCommand", source: coursesCollection));
                launchCourseTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                launchCourseFrame.GestureRecognizers.Add(launchCourseTap);

                var launchCourseContent = new StackLayout { Orientation = StackOrientation.Horizontal };
                var rocketImage = new Image
                {
                    Source = "Rocket",
                    Style = (Style)FindStaticResource("ImageStyle")
                };
                launchCourseContent.Children.Add(rocketImage);
                var launchCourseLabel = new Label
                {
                    Text = AppResource.Launch_Course,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindStaticResource("WhiteColor"),
                    FontSize = 12
                };
                launchCourseContent.Children.Add(launchCourseLabel);

                var virtualArrowImage = new Image
                {
                    Source = "DownArrow",
                    IsVisible = false,
                    Style = (Style)FindStaticResource("ImageStyle")
                };
                // Shows the extra arrow only for Virtual sessions. Because
                // virtualDistributorTrigger hides the whole launch frame for Distributor-created
                // Virtual sessions, the arrow can only be seen on Virtual sessions created by
                // other user types.
                var virtualArrowTrigger = new DataTrigger(typeof(Image))
                {
                    Binding = new Binding("SessionType"),
                    Value = "Virtual"
                };
                virtualArrowTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                virtualArrowImage.Triggers.Add(virtualArrowTrigger);
                launchCourseContent.Children.Add(virtualArrowImage);
                launchCourseFrame.Content = launchCourseContent;
                actionsLayout.Children.Add(launchCourseFrame);

                // Enroll in instructor-led session button
                var enrollInstructorFrame = new Frame
                {
                    HasShadow = false,
                    Padding = new Thickness(8),
                    CornerRadius = 3f,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BackgroundColor = (Color)FindStaticResource("ToreaBayColor")
                };
                // Visibility is taken directly from the item's CanShowInstructorLeadButton, with
                // no triggers involved.
                enrollInstructorFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanShowInstructorLeadButton"));

                // Tapping runs EnrollInstructorCommand from the collection's context with the row
                // item, following the same pattern as the other action buttons.
                var enrollInstructorTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                enrollInstructorTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.EnrollInstructorCommand", source: coursesCollection));
                enrollInstructorTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                enrollInstructorFrame.GestureRecognizers.Add(enrollInstructorTap);

                var enrollInstructorContent = new StackLayout { Orientation = StackOrientation.Horizontal };
                var enrollImage = new Image
                {
                    Source = "Enroll",
                    Style = (Style)FindStaticResource("ImageStyle")
                };
                enrollInstructorContent.Children.Add(enrollImage);
                var enrollInstructorLabel = new Label
                {
                    Text = AppResource.Enroll_Instructor_Session,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindStaticResource("WhiteColor"),
                    FontSize = 12
                };
                enrollInstructorContent.Children.Add(enrollInstructorLabel);
                enrollInstructorFrame.Content = enrollInstructorContent;
                actionsLayout.Children.Add(enrollInstructorFrame);

                progressGrid.Children.Add(actionsLayout);
                headerLayout.Children.Add(progressGrid);

                // Cancelled marker
                var cancelledLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                // Visible only for cancelled sessions, which is the inverse of the progress grid
                // and status label conditions above.
                cancelledLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCancelledSession"));
                var cancelledImage = new Image
                {
                    Source = "CloseBlack",
                    Style = (Style)FindStaticResource("ImageStyle")
                };
                cancelledLayout.Children.Add(cancelledImage);
                // This text is a fixed literal and does not come from AppResource like the other
                // captions.
                var cancelledLabel = new Label
                {
                    Text = "Cancelled",
                    Style = (Style)FindStaticResource("RegularTextStyle")
                };
                cancelledLayout.Children.Add(cancelledLabel);
                headerLayout.Children.Add(cancelledLayout);

                headerFrame.Content = headerLayout;
                courseExpander.Header = headerFrame;

                // Expanded content
                var contentTemplate = new DataTemplate();
                ((Xamarin.Forms.Internals.IDataTemplate)contentTemplate).LoadTemplate = ((MyCoursesPage)root).CreateCourseDetailsView;
                courseExpander.ContentTemplate = contentTemplate;

                outerFrame.Content = courseExpander;
                rootLayout.Children.Add(outerFrame);
                // The returned StackLayout is the row's root and owns the name scope created at
                // the start.
                return rootLayout;
            }

            /// <summary>
            /// Looks up a resource key in three steps, and the first hit wins. It checks each
            /// parentValues element's own Resources in array order, then root's Resources, then the
            /// application's Resources. Non-VisualElement entries are skipped. If no step finds the
            /// key, KeyNotFoundException is thrown, so a mistyped key fails the whole row load
            /// rather than yielding a default.
            /// </summary>
            private object FindStaticResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                if (root is VisualElement rootElement && rootElement.Resources.TryGetValue(key, out var rootValue))
                {
                    return rootValue;
                }
                // Application.Current may be null, for example outside a running app. In that case
                // this step is skipped and the method falls through to the exception.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }
                throw new KeyNotFoundException($"No static resource found for key '{key}'.");
            }

            /// <summary>
            /// Resolves a named element through name scopes. It searches each parentValues element
            /// that is a BindableObject and has a scope, in array order, then root. The first
            /// non-null match is returned. Objects without a name scope are passed over through the
            /// null-conditional call, and a name found nowhere ends in KeyNotFoundException.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        var found = Xamarin.Forms.Internals.NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                if (root is BindableObject rootBindable)
                {
                    var found = Xamarin.Forms.Internals.NameScope.GetNameScope(rootBindable)?.FindByName(name);
                    if (found != null)
                    {
                        return found;
                    }
                }
                throw new KeyNotFoundException($"Cannot find the object referenced by '{name}'.");
            }
        }
    }
}

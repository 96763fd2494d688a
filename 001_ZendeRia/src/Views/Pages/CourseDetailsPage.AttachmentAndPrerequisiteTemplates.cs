/*
 * Builds, in code, the item templates the course details page uses for its attachments and
 * prerequisite courses. Each template wraps a factory lambda, so every item gets its own fresh
 * views. An attachment row sends taps to a command on the attachments list's binding context. The
 * prerequisite template nests a bindable layout whose rows come from the per-item template. Styles
 * and colors are found through FindResource, which checks page resources before application
 * resources.
 */
using ZendeRia.Models.CourseDetails;
using Xamarin.Forms;

namespace ZendeRia.Views.Pages
{
    public partial class CourseDetailsPage : ContentPage
    {
        private DataTemplate CreateAttachmentItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var attachmentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(10, 5)
                };

                var attachmentTap = new TapGestureRecognizer();
                // The command is bound through AttachmentsList rather than the row, because the
                // row's binding context is the attachment item itself, so AttachmentsList must
                // already exist when rows are created.
                attachmentTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.AttachmentCommand", source: AttachmentsList));
                // The "." path passes the whole bound item as the command parameter.
                attachmentTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                attachmentLayout.GestureRecognizers.Add(attachmentTap);

                var attachmentIcon = new Image
                {
                    Source = "PDF",
                    VerticalOptions = LayoutOptions.Center
                };
                attachmentLayout.Children.Add(attachmentIcon);

                var attachmentName = new Label();
                attachmentName.SetBinding(Label.TextProperty, nameof(AttachmentsModel.Name));
                attachmentName.Style = (Style)FindResource("HyperLinkTitleStyle");
                attachmentName.VerticalOptions = LayoutOptions.Center;
                attachmentLayout.Children.Add(attachmentName);

                return attachmentLayout;
            });
        }

        private DataTemplate CreatePrerequisiteCoursesTemplate()
        {
            return new DataTemplate(() =>
            {
                var prerequisitesLayout = new StackLayout();
                // The path is resolved against the item this template is bound to, so that item
                // must expose CourseDetails.PrerequisiteCourses.
                prerequisitesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "CourseDetails.PrerequisiteCourses");
                prerequisitesLayout.Margin = new Thickness(10, 3);
                // Each row of the nested layout is built by CreatePrerequisiteItemTemplate.
                BindableLayout.SetItemTemplate(prerequisitesLayout, CreatePrerequisiteItemTemplate());
                return prerequisitesLayout;
            });
        }

        private DataTemplate CreatePrerequisiteItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var prerequisiteLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0)
                };

                var prerequisiteIcon = new Image
                {
                    Source = "Prerequisits.png",
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 15,
                    HeightRequest = 15
                };
                prerequisiteLayout.Children.Add(prerequisiteIcon);

                var prerequisiteName = new Label();
                // The name is read from each item's Name property.
                prerequisiteName.SetBinding(Label.TextProperty, nameof(SelectItem.Name));
                prerequisiteName.TextColor = (Color)FindResource("BlackColor");
                prerequisiteName.FontSize = 12;
                prerequisiteName.VerticalTextAlignment = TextAlignment.Center;
                prerequisiteName.VerticalOptions = LayoutOptions.Center;
                prerequisiteLayout.Children.Add(prerequisiteName);

                return prerequisiteLayout;
            });
        }

        private object FindResource(string key)
        {
            // A key in the page's own resources takes priority over the same key at application
            // level.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // If neither dictionary holds the key, the dictionary indexer throws rather than
            // returning null.
            return Xamarin.Forms.Application.Current.Resources[key];
        }
    }

}

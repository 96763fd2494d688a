/*
 * Builds a template that shows a centered label with the localized "no session" text. The label's
 * heading style is looked up first in the page's resources, then in the application's.
 */
using Xamarin.Forms;
using ZendeRia.Resources;

namespace ZendeRia.Views.Pages
{
    public partial class CourseDetailsPage : ContentPage
    {
        /// <summary>
        /// Each read of this property creates a new DataTemplate, and its factory builds a fresh
        /// label for every use.
        /// </summary>
        private DataTemplate NoSessionTemplate => new DataTemplate(() =>
        {
            var label = new Label
            {
                Text = AppResource.No_Session_Available
            };
            label.Style = FindStyle("DetailHeadingStyle");
            label.HorizontalTextAlignment = TextAlignment.Center;
            return label;
        });

        /// <summary>
        /// Page resources take precedence over application resources. Returns null when neither has
        /// the key or the found value is not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }
    }
}

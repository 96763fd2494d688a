/*
 * Builds the course details page in code, attaching templates for sessions, attachments and
 * prerequisites and hiding the navigation bar and back button. Two views keep their measured
 * height while the page is hidden and return to automatic sizing when it reappears.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseDetailsPage : ContentPage
    {
        public CourseDetailsPage()
        {
            InitializeComponent();
            // NoSessionTemplate is shown when the bound session list has no items.
            BindableLayout.SetItemTemplate(SessionListLayout, new DataTemplate(CreateSessionDetailsView));
            BindableLayout.SetEmptyViewTemplate(SessionListLayout, NoSessionTemplate);
            AttachmentsList.ItemTemplate = CreateAttachmentItemTemplate();
            PrerequisitesExpander.ContentTemplate = CreatePrerequisiteCoursesTemplate();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
        }
        /// <summary>
        /// The navigation service is ignored and setup runs in the parameterless constructor.
        /// </summary>
        public CourseDetailsPage(INavigationService navigationService) : this()
        {

        }
        protected override void OnDisappearing()
        {
            coursedetails.HeightRequest = coursedetails.Height;
            courseName.HeightRequest = courseName.Height;
            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            // -1 clears the pinned height so layout sizes these views from content again.
            coursedetails.HeightRequest = -1;
            courseName.HeightRequest = -1;
            base.OnAppearing();
        }
    }
}

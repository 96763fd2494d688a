/*
 * Bootstraps the Prism application on the DryIoc container. Prism calls RegisterTypes first to
 * fill the container with services and with navigable pages and dialogs. OnInitialized then loads
 * the XAML and navigates to the first page, and OnStart turns on App Center analytics and crash
 * reporting. Every navigation name used later, including the one in OnInitialized, resolves only
 * because its view is registered in RegisterTypes.
 */
using Prism;
using Prism.Ioc;
using ZendeRia.Views;
using Prism.DryIoc;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Plugin.Popups;
using ZendeRia.Views.Pages;
using ZendeRia.ViewModels.Pages;
using ZendeRia.Services;
using ZendeRia.Services.Interfaces;
using ZendeRia.Views.Dialogs;
using ZendeRia.ViewModels.Dialogs;

namespace ZendeRia
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Delegates with no platform initializer; platform projects can pass one through the other
        /// overload.
        /// </summary>
        public App() : this(null) { }

        public App(IPlatformInitializer initializer) : base(initializer) { }

        protected override async void OnInitialized()
        {
            // Loads the App.xaml resources before any page is created, so pages can use them.
            InitializeComponent();

            // The URI builds a two-level stack, with LaunchPage pushed inside a
            // NavigationPageExtension; each segment matches the type name it is registered under
            // below.
            await NavigationService.NavigateAsync("NavigationPageExtension/LaunchPage");
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Register creates a new RestService on every resolve, and GraphService below works
            // the same way.
            containerRegistry.Register<IRestService, RestService>();
            // Singleton, so every view model that asks for IAuthService shares one AuthService and
            // any state it holds.
            containerRegistry.RegisterSingleton<IAuthService, AuthService>();
            containerRegistry.Register<IGraphService, GraphService>();
            // Lets view models open the popup dialogs registered below through navigation.
            containerRegistry.RegisterPopupNavigationService();

            // Registered without a view model because it only hosts the pages pushed into it.
            containerRegistry.RegisterForNavigation<NavigationPageExtension>();
            containerRegistry.RegisterForNavigation<LaunchPage, LaunchPageViewModel>();
            containerRegistry.RegisterForNavigation<AccessDeniedPage, AccessDeniedPageViewModel>();
            containerRegistry.RegisterForNavigation<BottomNavigationPage, BottomNavigationPageViewModel>();
            containerRegistry.RegisterForNavigation<CourseDetailsPage, CourseDetailsPageViewModel>();
            containerRegistry.RegisterForNavigation<CartPage, CartPageViewModel>();
            containerRegistry.RegisterForNavigation<OrderConfirmationPage, OrderConfirmationPageViewModel>();
            containerRegistry.RegisterForNavigation<CourseApprovalsPage, CourseApprovalsPageViewModel>();
            containerRegistry.RegisterForNavigation<NavigationProfilePage, NavigationProfilePageViewModel>();
            containerRegistry.RegisterForNavigation<VideosPage, VideosPageViewModel>();

            // Dialogs and popups are registered like pages, each paired with its view model, so
            // they are opened by name.
            containerRegistry.RegisterForNavigation<AppUpdatePopup, AppUpdatePopupViewModel>();
            containerRegistry.RegisterForNavigation<CalendarDialog, CalendarDialogViewModel>();
            containerRegistry.RegisterForNavigation<CatalogFilterDialog, CatalogFilterDialogViewModel>();
            containerRegistry.RegisterForNavigation<CourseApprovalDialog, CourseApprovalDialogViewModel>();
            containerRegistry.RegisterForNavigation<CourseApproversDialog, CourseApproversDialogViewModel>();
            containerRegistry.RegisterForNavigation<CourseDetailsFilterDialog, CourseDetailsFilterDialogViewModel>();
            containerRegistry.RegisterForNavigation<LaunchCourseDialog, LaunchCourseDialogViewModel>();
            containerRegistry.RegisterForNavigation<MeetingUrlDialog, MeetingUrlDialogViewModel>();
            containerRegistry.RegisterForNavigation<MenuDialog, MenuDialogViewModel>();
            containerRegistry.RegisterForNavigation<MyCoursesFilterDialog, MyCoursesFilterDialogViewModel>();
            containerRegistry.RegisterForNavigation<PaymentInformationDialog, PaymentInformationDialogViewModel>();
            containerRegistry.RegisterForNavigation<PreRequisitesDialog, PreRequisitesDialogViewModel>();
            containerRegistry.RegisterForNavigation<VersionedSessionsDialog, VersionedSessionsDialogViewModel>();
            containerRegistry.RegisterForNavigation<VideosFilterDialog, VideosFilterDialogViewModel>();
            containerRegistry.RegisterForNavigation<ViewScheduleDialog, ViewScheduleDialogViewModel>();
        }

        protected override void OnStart()
        {
            // One key string covers both Android and iOS, and Analytics and Crashes are the
            // services enabled for the run.
            AppCenter.Start("android=<APP_CENTER_ANDROID_SECRET>;ios=<APP_CENTER_IOS_SECRET>", typeof(Analytics), typeof(Crashes));
        }
    }
}

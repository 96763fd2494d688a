/*
 * Backs a menu popup whose entries dismiss it and move the user elsewhere. The featured-courses
 * and recommended-videos entries share one method. It closes the popup and opens
 * BottomNavigationPage only when that page was not already on top. Course approvals uses
 * NavigateToCourseApprovals, and the close entry only goes back.
 */
using ZendeRia.Services.Interfaces;
using ZendeRia.ViewModels.Base;
using ZendeRia.Views.Pages;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Linq;
using Xamarin.Forms;

namespace ZendeRia.ViewModels.Dialogs
{
    public class MenuDialogViewModel : PageViewModelBase
    {
        DelegateCommand featuredCoursesCommand;
        DelegateCommand courseApprovalCommand;
        DelegateCommand recommendedVideosCommand;
        DelegateCommand disscussionBoardCommand;
        DelegateCommand reportsCommand;
        DelegateCommand closePopUpCommand;


        public DelegateCommand FeaturedCoursesCommand => featuredCoursesCommand ?? (featuredCoursesCommand = new DelegateCommand(async () => await ValidateTheCurrentPageIsBottomTabsPage()));
        public DelegateCommand CourseApprovalCommand => courseApprovalCommand ?? (courseApprovalCommand = new DelegateCommand(async () => await NavigateToCourseApprovals()));
        public DelegateCommand RecommendedVideosCommand => recommendedVideosCommand ?? (recommendedVideosCommand = new DelegateCommand(async () => await ValidateTheCurrentPageIsBottomTabsPage()));
        public DelegateCommand DisscussionBoardCommand => disscussionBoardCommand ?? (disscussionBoardCommand = new DelegateCommand(async () => { }));
        public DelegateCommand ReportsCommand => reportsCommand ?? (reportsCommand = new DelegateCommand(async () => { }));
        public DelegateCommand ClosePopUpCommand => closePopUpCommand ?? (closePopUpCommand = new DelegateCommand(async () => await navigationService.GoBackAsync()));

        public MenuDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService,
            IPageDialogService pageDialogService) :
            base(restService, navigationService, authService, pageDialogService)
        {

        }

        /// <summary>
        /// The top page is read before GoBackAsync, because going back can change the navigation
        /// stack that the check depends on. Example: if the stack ends in a detail page,
        /// isBottomTabsPage is false, so after the popup closes the app navigates to
        /// BottomNavigationPage with AfterLogin set to true. If the stack already ends in
        /// BottomNavigationPage, closing the popup is all that happens.
        /// </summary>
        async System.Threading.Tasks.Task ValidateTheCurrentPageIsBottomTabsPage()
        {
            bool isBottomTabsPage = Application.Current.MainPage.Navigation.NavigationStack.
                Last() is BottomNavigationPage;

            await navigationService.GoBackAsync();

            if (!isBottomTabsPage)
            {
                var navParams = new NavigationParameters
                {
                    { "AfterLogin", true },
                };

                await navigationService.NavigateAsync("BottomNavigationPage", navParams);
            }

        }
    }
}

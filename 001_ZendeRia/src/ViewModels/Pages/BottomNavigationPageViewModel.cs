/*
 * Loads and shows three bottom tabs: home (recommended courses and videos), the course catalog,
 * and the user's registered courses. FetchBottomTabsData runs the my-courses, recommended-course,
 * cart and video fetches together. It then builds the my-courses filter entries and then loads the
 * catalog and its filter options. OnNavigatedTo starts it after login or when GoToMycourses is
 * passed. Course lists are kept twice, as a bound ObservableCollection and as a backup list copied
 * through JSON, and the search and filter methods rebuild the bound collection from the backup or
 * from the filtered subset. The CatalogFilterHelper singleton carries filter entries and the
 * filter-applied flag between this view model and the filter dialogs.
 */
using Acr.UserDialogs;
using ZendeRia.Logger;
using ZendeRia.Models;
using ZendeRia.Models.Classes.MockData;
using ZendeRia.Models.Courses;
using ZendeRia.Models.MyCourses;
using ZendeRia.Models.Videos;
using ZendeRia.Resources;
using ZendeRia.Services;
using ZendeRia.Services.Interfaces;
using ZendeRia.Utilities;
using ZendeRia.Utilities.Extensions;
using ZendeRia.ViewModels.Base;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ZendeRia.ViewModels.Pages
{
    /// <summary>
    /// Members used here but not declared, such as restService, navigationService, CartCount,
    /// UserSelectedTabIndex and the launch and navigation helpers, come from PageViewModelBase,
    /// because the class is not partial. The constructor only forwards the injected services to
    /// that base.
    /// </summary>
    public class BottomNavigationPageViewModel : PageViewModelBase
    {
        #region Private Variables     
        /// <summary>
        /// Holds a copy of the at most eight recommended courses. The copy is made by a JSON round
        /// trip, so it holds separate Course objects from the ones bound to the home tab.
        /// </summary>
        private List<Course> RecommendedCoursesBackup;
        /// <summary>
        /// Holds the full catalog result as separate copies. Search, the catalog filter dialog and
        /// OnNavigatedTo rebuild CatalogCourses from it. The first course's CourseCatalogFilters
        /// also seed every catalog filter option.
        /// </summary>
        private List<Course> CatalogCoursesBackup;
        /// <summary>
        /// Filter entries built by GetMyCoursesFilterData. Each call appends seven entries to this
        /// list, so it grows unless the list is emptied between calls.
        /// </summary>
        private List<MyCourseFilterModel> CourseTypeList = new List<MyCourseFilterModel>();
        /// <summary>
        /// Holds every registered course, including cancelled ones, as JSON copies. Status filters
        /// and searches read from this list and never from the bound MyCoursesList.
        /// </summary>
        private List<MyCourseModel> myCoursesBackup = new List<MyCourseModel>();
        /// <summary>
        /// Result of the last status filter. The search reads it instead of MyCoursesBackup while
        /// IsMyCoursesFilterApplied is true.
        /// </summary>
        private List<MyCourseModel> FilteredMyCourses;
        /// <summary>
        /// The courses the catalog filter dialog returns under CatalogFilteredData. The catalog
        /// search reads this list while isCatlogFilterApplied is true.
        /// </summary>
        private List<Course> FilteredCatalogCoursesBackup;
        /// <summary>
        /// Set from RegisteredCourses.AwardsLink in AssignMyCourses. It stays null until my courses
        /// have loaded at least once.
        /// </summary>
        private string awardsUrl;
        private ObservableCollection<CourseCategory> courseCategories;
        private ObservableCollection<Course> catalogCourses;
        private RegisteredCoursesModel registeredCourses;
        private ObservableCollection<MyCourseModel> myCoursesList = new ObservableCollection<MyCourseModel>();
        private ObservableCollection<Course> recommendedCourses;
        private ObservableCollection<VideoResponseModel> recommendedVideos = new ObservableCollection<VideoResponseModel>();
        /// <summary>
        /// Chooses which list ExecuteSearchCatalogCoursesCommand searches: the filtered backup when
        /// true, the full catalog backup when false.
        /// </summary>
        private bool isCatlogFilterApplied;
        /// <summary>
        /// Count of what MyCoursesList currently shows after filtering or searching. It is not the
        /// server's total.
        /// </summary>
        private int registeredCoursesCount;
        private bool isMyCoursesFilterApplied;
        private string searchText;
        private bool isHomePageLoading;
        private bool isCatalogPageLoading;
        private int dueSoonCoursesCount;
        private int inProgressCoursesCount;
        private int newlyAssignedCoursesCount;
        private int upComingCoursesCount;
        private string courseCatalogSearchText;
        private bool recommendVideosEmptyView;
        private bool loaderView;
        private bool recommendedCoursesEmptyView;
        private bool isCatalogCoursesEmptyView;
        private bool isMyCoursesListEmptyView;
        #endregion

        #region Public Properties
        public ObservableCollection<CourseCategory> CourseCategories
        {
            get { return courseCategories; }
            set { SetProperty(ref courseCategories, value); }
        }

        /// <summary>
        /// Public so the view can bind to it. AssignMyCourses replaces the whole list rather than
        /// changing it in place.
        /// </summary>
        public List<MyCourseModel> MyCoursesBackup
        {
            get { return myCoursesBackup; }
            set { SetProperty(ref myCoursesBackup, value); }
        }

        /// <summary>
        /// Gets or sets the CatalogCourses
        /// </summary>            
        public ObservableCollection<Course> CatalogCourses
        {
            get { return catalogCourses; }
            set { SetProperty(ref catalogCourses, value); }
        }

        /// <summary>
        /// Gets or sets the RegisteredCourses
        /// </summary>            
        public RegisteredCoursesModel RegisteredCourses
        {
            get { return registeredCourses; }
            set { SetProperty(ref registeredCourses, value); }
        }

        /// <summary>
        /// Gets or sets the MyCoursesList
        /// </summary>            
        public ObservableCollection<MyCourseModel> MyCoursesList
        {
            get { return myCoursesList; }
            set { SetProperty(ref myCoursesList, value); }
        }

        /// <summary>
        /// Gets or sets the RecommendedCourses
        /// </summary>            
        public ObservableCollection<Course> RecommendedCourses
        {
            get { return recommendedCourses; }
            set { SetProperty(ref recommendedCourses, value); }
        }

        /// <summary>
        /// Gets or sets the RecommendedVideos
        /// </summary>            
        public ObservableCollection<VideoResponseModel> RecommendedVideos
        {
            get { return recommendedVideos; }
            set { SetProperty(ref recommendedVideos, value); }
        }

        /// <summary>
        /// Gets or sets the IsCatlogFilterApplied
        /// </summary>            
        public bool IsCatlogFilterApplied
        {
            get { return isCatlogFilterApplied; }
            set { SetProperty(ref isCatlogFilterApplied, value); }
        }

        /// <summary>
        /// Gets or sets the RegisteredCoursesCount
        /// </summary>            
        public int RegisteredCoursesCount
        {
            get { return registeredCoursesCount; }
            set { SetProperty(ref registeredCoursesCount, value); }
        }

        /// <summary>
        /// Gets or sets the IsMyCoursesFilterApplied
        /// </summary>            
        public bool IsMyCoursesFilterApplied
        {
            get { return isMyCoursesFilterApplied; }
            set { SetProperty(ref isMyCoursesFilterApplied, value); }
        }

        /// <summary>
        /// Gets or sets the SearchText
        /// </summary>            
        public string SearchText
        {
            get { return searchText; }
            set { SetProperty(ref searchText, value); }
        }

        /// <summary>
        /// Gets or sets the IsHomePageLoading
        /// </summary>            
        public bool IsHomePageLoading
        {
            get { return isHomePageLoading; }
            set { SetProperty(ref isHomePageLoading, value); }
        }

        /// <summary>
        /// Gets or sets the IsCatalogPageLoading
        /// </summary>            
        public bool IsCatalogPageLoading
        {
            get { return isCatalogPageLoading; }
            set { SetProperty(ref isCatalogPageLoading, value); }
        }

        /// <summary>
        /// Gets or sets the DueSoonCoursesCount
        /// </summary>            
        public int DueSoonCoursesCount
        {
            get { return dueSoonCoursesCount; }
            set { SetProperty(ref dueSoonCoursesCount, value); }
        }

        /// <summary>
        /// Gets or sets the InProgressCoursesCount
        /// </summary>            
        public int InProgressCoursesCount
        {
            get { return inProgressCoursesCount; }
            set { SetProperty(ref inProgressCoursesCount, value); }
        }

        /// <summary>
        /// Gets or sets the NewlyAssignedCoursesCount
        /// </summary>            
        public int NewlyAssignedCoursesCount
        {
            get { return newlyAssignedCoursesCount; }
            set { SetProperty(ref newlyAssignedCoursesCount, value); }
        }

        /// <summary>
        /// Gets or sets the UpComingCoursesCount
        /// </summary>            
        public int UpComingCoursesCount
        {
            get { return upComingCoursesCount; }
            set { SetProperty(ref upComingCoursesCount, value); }
        }

        /// <summary>
        /// Gets or sets the CourseCatalogSearchText
        /// </summary>            
        public string CourseCatalogSearchText
        {
            get { return courseCatalogSearchText; }
            set { SetProperty(ref courseCatalogSearchText, value); }
        }

        /// <summary>
        /// Gets or sets the RecommendVideosEmptyView
        /// </summary>            
        public bool RecommendVideosEmptyView
        {
            get { return recommendVideosEmptyView; }
            set { SetProperty(ref recommendVideosEmptyView, value); }
        }

        /// <summary>
        /// Gets or sets the LoaderView
        /// </summary>            
        public bool LoaderView
        {
            get { return loaderView; }
            set { SetProperty(ref loaderView, value); }
        }

        /// <summary>
        /// Gets or sets the RecommendedCoursesEmptyView
        /// </summary>            
        public bool RecommendedCoursesEmptyView
        {
            get { return recommendedCoursesEmptyView; }
            set { SetProperty(ref recommendedCoursesEmptyView, value); }
        }

        /// <summary>
        /// Gets or sets the IsCatalogCoursesEmptyView
        /// </summary>            
        public bool IsCatalogCoursesEmptyView
        {
            get { return isCatalogCoursesEmptyView; }
            set { SetProperty(ref isCatalogCoursesEmptyView, value); }
        }

        /// <summary>
        /// Gets or sets the IsMyCoursesListEmptyView
        /// </summary>            
        public bool IsMyCoursesListEmptyView
        {
            get { return isMyCoursesListEmptyView; }
            set { SetProperty(ref isMyCoursesListEmptyView, value); }
        }
        #endregion


        #region Commands            
        private DelegateCommand<Course> cardCommand;
        /// <summary>
        /// Each command is created on the first read of its property and the same instance is
        /// returned afterwards.
        /// </summary>
        public DelegateCommand<Course> CardCommand =>
            cardCommand ?? (cardCommand = new DelegateCommand<Course>(async (course) =>
            {
                await ExecuteCardCommand(course);
            }));

        private DelegateCommand filterCommand;
        public DelegateCommand FilterCommand =>
            filterCommand ?? (filterCommand = new DelegateCommand(() =>
            {
                ExecuteFilterCommand();
            }));

        private DelegateCommand goBackCommand;
        public DelegateCommand GoBackCommand =>
            goBackCommand ?? (goBackCommand = new DelegateCommand(() =>
            {
                ExecuteGoBackCommand();
            }));

        private DelegateCommand<MyCourseModel> viewScheduleCommand;
        public DelegateCommand<MyCourseModel> ViewScheduleCommand =>
            viewScheduleCommand ?? (viewScheduleCommand = new DelegateCommand<MyCourseModel>((myCourseModel) =>
            {
                ExecuteViewScheduleCommand(myCourseModel);
            }));

        private DelegateCommand<MyCourseModel> launchCourseCommand;
        public DelegateCommand<MyCourseModel> LaunchCourseCommand =>
            launchCourseCommand ?? (launchCourseCommand = new DelegateCommand<MyCourseModel>(async (myCourseModel) =>
            {
                // Copies the launch and meeting addresses and the session type, so the launch
                // helper does not depend on the MyCourseModel itself.
                var launchCourseModel = new LaunchCourseModel()
                {
                    BrightSpaceUrl = myCourseModel.BrightSpaceLaunchCourseUrl,
                    MeetingUrl = myCourseModel.MeetingUrl,
                    SessionType = myCourseModel.SessionType
                };
                // When the course is not yet enrolled in D2L, only the course's RetryCount is
                // passed on to CheckRetryCount and no launch happens here. Enrolled courses go to
                // IsVirtualSession with the built launch model.
                if (!myCourseModel.IsEnrolledInD2L)
                {
                    CheckRetryCount(myCourseModel.RetryCount);
                }
                else
                {
                    await IsVirtualSession(launchCourseModel);
                }
            }));

        private DelegateCommand<MyCourseModel> viewMeetingURLCommand;
        public DelegateCommand<MyCourseModel> ViewMeetingURLCommand =>
            viewMeetingURLCommand ?? (viewMeetingURLCommand = new DelegateCommand<MyCourseModel>(async (myCourseModel) =>
            {
                await ExecuteViewMeetingURLCommand(myCourseModel);
            }));

        private DelegateCommand myCourseFilterCommand;
        public DelegateCommand MyCourseFilterCommand =>
            myCourseFilterCommand ?? (myCourseFilterCommand = new DelegateCommand(() =>
            {
                ExecutemyCourseFilterCommand();
            }));

        private DelegateCommand searchMyCoursesCommand;
        public DelegateCommand SearchMyCoursesCommand =>
            searchMyCoursesCommand ?? (searchMyCoursesCommand = new DelegateCommand(() =>
            {
                ExecuteSearchMyCoursesCommand();
            }));

        private DelegateCommand<MyCourseModel> myCoursesExpanderTappedCommand;
        public DelegateCommand<MyCourseModel> MyCoursesExpanderTappedCommand =>
            myCoursesExpanderTappedCommand ?? (myCoursesExpanderTappedCommand = new DelegateCommand<MyCourseModel>((myCourseModel) =>
            {
                ExecuteMyCoursesExpanderTappedCommand(myCourseModel);
            }));

        private DelegateCommand<string> filterMyCoursesPage;
        public DelegateCommand<string> FilterMyCoursesPage =>
            filterMyCoursesPage ?? (filterMyCoursesPage = new DelegateCommand<string>((string parameter) =>
            {
                ExecuteFilterMyCoursesPage(parameter);
            }));

        private DelegateCommand viewAllRecommedeVideosCommand;
        public DelegateCommand ViewAllRecommedeVideosCommand =>
            viewAllRecommedeVideosCommand ?? (viewAllRecommedeVideosCommand = new DelegateCommand(async () =>
            {
                await NavigateToVideosPage();
            }));

        private DelegateCommand viewAllRecommededCoursesCommand;
        public DelegateCommand ViewAllRecommededCoursesCommand =>
            viewAllRecommededCoursesCommand ?? (viewAllRecommededCoursesCommand = new DelegateCommand(() =>
            {

            }));

        private DelegateCommand<VideoResponseModel> openVideoInBrowserCommand;
        public DelegateCommand<VideoResponseModel> OpenVideoInBrowserCommand =>
            openVideoInBrowserCommand ?? (openVideoInBrowserCommand = new DelegateCommand<VideoResponseModel>(async (VideoResponseModel videoResponseModel) =>
            {
                // Xamarin.Essentials Launcher hands the video's Url to the platform's default
                // handler for that address.
                await Xamarin.Essentials.Launcher.OpenAsync(videoResponseModel.Url);
            }));

        private DelegateCommand courseApprovalsCommand;
        public DelegateCommand CourseApprovalsCommand =>
            courseApprovalsCommand ?? (courseApprovalsCommand = new DelegateCommand(async () =>
            {
                await NavigateToCourseApprovals();
            }));

        private DelegateCommand careerPathCommand;
        public DelegateCommand CareerPathCommand =>
            careerPathCommand ?? (careerPathCommand = new DelegateCommand(() =>
            {

            }));

        private DelegateCommand certificationsCommand;
        public DelegateCommand CertificationsCommand =>
            certificationsCommand ?? (certificationsCommand = new DelegateCommand(() =>
            {

            }));

        private DelegateCommand videosCommand;
        public DelegateCommand VideosCommand =>
            videosCommand ?? (videosCommand = new DelegateCommand(async () =>
            {
                await NavigateToVideosPage();
            }));

        private DelegateCommand discussionBoardsCommand;
        public DelegateCommand DiscussionBoardsCommand =>
            discussionBoardsCommand ?? (discussionBoardsCommand = new DelegateCommand(() =>
            {

            }));

        private DelegateCommand reportsCommand;
        public DelegateCommand ReportsCommand =>
            reportsCommand ?? (reportsCommand = new DelegateCommand(() =>
            {

            }));

        private DelegateCommand<VideoResponseModel> recommendedVideosCommand;
        public DelegateCommand<VideoResponseModel> RecommendedVideosCommand =>
            recommendedVideosCommand ?? (recommendedVideosCommand = new DelegateCommand<VideoResponseModel>(async (VideoResponseModel videoResponseModel) =>
            {
                await Xamarin.Essentials.Launcher.OpenAsync(videoResponseModel.Url);
            }));

        private DelegateCommand selectionChangedCommand;
        public DelegateCommand SelectionChangedCommand =>
            selectionChangedCommand ?? (selectionChangedCommand = new DelegateCommand(() =>
            {
                // Clears both the catalog and the my-courses search text whenever the selection
                // changes. The loading dialog is shown and hidden around the change.
                UserDialogs.Instance.ShowLoading();
                SearchText = string.Empty;
                CourseCatalogSearchText = string.Empty;
                UserDialogs.Instance.HideLoading();
            }));

        private DelegateCommand<MyCourseModel> enrollInstructorCommand;
        public DelegateCommand<MyCourseModel> EnrollInstructorCommand =>
            enrollInstructorCommand ?? (enrollInstructorCommand = new DelegateCommand<MyCourseModel>(async (myCourseModel) =>
            {
                await ExceuteEnrollInstructorCommand(myCourseModel);
            }));

        private DelegateCommand openAwardsCommand;
        public DelegateCommand OpenAwardsCommand =>
            openAwardsCommand ?? (openAwardsCommand = new DelegateCommand(async () =>
            {
                await ExceuteOpenAwardsCommand();
            }));

        private DelegateCommand refreshMyCoursesCommand;
        public DelegateCommand RefreshMyCoursesCommand =>
            refreshMyCoursesCommand ?? (refreshMyCoursesCommand = new DelegateCommand(async () =>
            {
                await ExceuteRefreshMyCoursesCommand();
            }));

        private DelegateCommand refreshCatalogCoursesCommand;
        public DelegateCommand RefreshCatalogCoursesCommand =>
            refreshCatalogCoursesCommand ?? (refreshCatalogCoursesCommand = new DelegateCommand(async () =>
            {
                await GetCatalogPageData();
            }));

        private DelegateCommand searchCatalogCoursesCommand;
        public DelegateCommand SearchCatalogCoursesCommand =>
            searchCatalogCoursesCommand ?? (searchCatalogCoursesCommand = new DelegateCommand(() =>
            {
                ExecuteSearchCatalogCoursesCommand();
            }));

        private DelegateCommand<MyCourseModel> virtualCourseCommand;
        public DelegateCommand<MyCourseModel> VirtualCourseCommand =>
            virtualCourseCommand ?? (virtualCourseCommand = new DelegateCommand<MyCourseModel>(async (myCourseModel) =>
            {
                await ExecuteVirtualCourseCommand(myCourseModel);
            }));
        #endregion


        /// <summary>
        /// No extra setup is done here. Data is loaded only from OnNavigatedTo and the refresh
        /// commands.
        /// </summary>
        public BottomNavigationPageViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {
        }

        #region Execute Methods

        /// <summary>
        /// Executes the VirtualCourseCommand command
        /// </summary>            
        async Task ExecuteVirtualCourseCommand(MyCourseModel myCourseModel)
        {
            // A virtual course opens its MeetingUrl through the shared launch helper, not its
            // BrightSpace address.
            await ExecuteLaunchCourseCommand(myCourseModel.MeetingUrl);
        }

        /// <summary>
        /// Executes the RefreshMyCoursesCommand command
        /// </summary>            
        async Task ExceuteRefreshMyCoursesCommand()
        {
            try
            {
                // Resets IsMyCoursesFilterApplied before the fetch so that a search after a
                // refresh reads the full backup. FetchMyCourses then applies the all-courses view.
                // The filter entries are rebuilt afterwards because the counts may have changed.
                IsHomePageLoading = true;
                IsMyCoursesFilterApplied = false;
                await FetchMyCourses();
                PopulateMycoursesPersistModel();
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
            finally
            {
                // Runs in finally, so the home loading indicator clears even when the fetch
                // throws.
                IsHomePageLoading = false;
            }
        }

        /// <summary>
        /// Executes the OpenAwardsCommand command
        /// </summary>            
        async Task ExceuteOpenAwardsCommand()
        {
            // Passes awardsUrl as it stands, so before my courses have loaded the helper receives
            // null.
            await ExecuteLaunchCourseCommand(awardsUrl);
        }

        async Task ExecuteCardCommand(Course courseData)
        {
            try
            {
                // A course card first checks for other versions of the course. GetCourseVersions
                // decides between the version picker and the details page.
                await GetCourseVersions(courseData.Id);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        async Task GetCourseVersions(int courseId)
        {
            try
            {
                // The loading dialog stays up across the version lookup and the navigation. The
                // finally block hides it on every path.
                UserDialogs.Instance.ShowLoading(AppResource.Loading);
                var courseIds = await restService.GetVersionedIds(courseId);
                // The version picker opens only when the service returns more than one ID and more
                // than one of those courses can be loaded. For example, IDs [5, 9] with both
                // courses returned opens VersionedSessionsDialog. IDs [5], a null result, or only
                // one loaded course open CourseDetailsPage for the tapped course's own ID.
                if (courseIds.Result != null && courseIds.Result.Count > 1)
                {
                    var coursesList = await GetVersionedCourses(courseIds.Result);
                    if (coursesList?.Count > 1)
                    {
                        NavigationParameters navigationParams = new NavigationParameters();
                        // Passes the loaded Course objects themselves, not their IDs, to the
                        // version dialog.
                        navigationParams.Add("VersionedCoursesList", coursesList);
                        await navigationService.NavigateAsync("VersionedSessionsDialog", navigationParams);
                    }
                    else
                    {
                        await NavigateToCourseDetailsScreen(courseId);
                    }
                }
                else
                {
                    await NavigateToCourseDetailsScreen(courseId);
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Shared by every path that opens a single course. The details page receives only the
        /// integer CourseId.
        /// </summary>
        async Task NavigateToCourseDetailsScreen(int courseId)
        {
            NavigationParameters navigationParams = new NavigationParameters();
            navigationParams.Add("CourseId", courseId);
            await navigationService.NavigateAsync("CourseDetailsPage", navigationParams);
        }

        async Task<List<Course>> GetVersionedCourses(List<int?> courseIds)
        {
            var versionedCourses = new List<Course>();
            try
            {
                // Guid.Parse throws when ObjectId is null or malformed. The catch below logs it
                // and the method returns an empty list, so the caller falls back to the details
                // page.
                var userAADId = Guid.Parse(AppConfig.UserProfile?.ObjectId);
                CourseType courseType = CourseType.All;
                var applicationType = ApplicationType.MobileApp;

                // CourseType.All with the mobile application type. The DTO carries the versioned
                // IDs so that only those courses are requested.
                var courseDTO = new CourseDTO()
                {
                    UserAADId = userAADId,
                    OrganizationId = AppConfig.UserProfile?.CompanyId ?? default(int),
                    MainCompanyId = AppConfig.UserProfile?.MainCompanyId ?? default(int),
                    CourseType = courseType,
                    ApplicationType = applicationType,
                    UserType = AppConfig.UserProfile.UserType.ToJalsanorUserType(),
                    CourseIds = courseIds
                };
                var courses = await restService.GetVersionedCourses(courseDTO);

                // Any() is evaluated before Status, so a null Result throws here and ends up in
                // the catch rather than being skipped.
                if (courses.Result.Any() && courses.Status)
                {
                    versionedCourses = courses.Result.ToList();
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
            // Returns an empty list, never null, on failure or when nothing was found.
            return versionedCourses;
        }

        /// <summary>
        /// Executes the EnrollInstructorCommand command
        /// </summary>            
        async Task ExceuteEnrollInstructorCommand(MyCourseModel myCourseModel)
        {
            NavigationParameters navigationParams = new NavigationParameters();
            // Opens the same CourseDetailsPage as a catalog card, using the registered course's
            // CourseId.
            navigationParams.Add("CourseId", myCourseModel.CourseId);
            await navigationService.NavigateAsync("CourseDetailsPage", navigationParams);
        }

        /// <summary>
        /// Method to Fetch Recommended Courses
        /// </summary>      
        async Task GetRecommendedCourses()
        {
            try
            {
                // GetCourseDTO asks for the first page of eight recommended courses for all course
                // types.
                var courseDTO = GetCourseDTO(CourseType.All);
                var courses = await restService.GetFeaturedCatalogCourses(courseDTO);
                if (courses.Result != null && courses.Status && courses.Result.Count > 0)
                {
                    // Take(8) caps the home list at eight even if the service returns more.
                    RecommendedCourses = new ObservableCollection<Course>(courses.Result.Take(8));
                    // The serialize and deserialize round trip builds new Course instances, so
                    // later changes to bound items do not reach RecommendedCoursesBackup.
                    var serializedData = JsonConvert.SerializeObject(RecommendedCourses);
                    RecommendedCoursesBackup = JsonConvert.DeserializeObject<List<Course>>(serializedData);
                }
                else
                {
                    // On failure or an empty result the user sees a two-second toast, and any
                    // previously loaded RecommendedCourses stay as they were.
                    UserDialogs.Instance.Toast(AppResource.ErrorMessage_RecommendedCourses, TimeSpan.FromSeconds(2));
                }
                // The empty view shows when nothing has ever loaded, or when the current
                // collection is empty.
                RecommendedCoursesEmptyView = RecommendedCourses == null || RecommendedCourses.Count == 0;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }



        /// <summary>
        /// Method to Fetch Catalog Courses
        /// </summary>      
        async Task GetCatalogCourses()
        {
            try
            {
                // Clears the catalog search box because the list below is rebuilt unsearched.
                CourseCatalogSearchText = string.Empty;
                // The catalog request sends job type names as user groups and business segment
                // IDs, both taken from the profile. They stay empty lists when the profile has
                // none.
                var userGroups = new List<string>();
                if (AppConfig.UserProfile?.JobTypes != null)
                {
                    foreach (var jobtypes in AppConfig.UserProfile?.JobTypes)
                    {
                        userGroups.Add(jobtypes.Name);
                    }
                }
                var businessSegmentIds = new List<int>();
                if (AppConfig.UserProfile?.BusinessTypes != null)
                {
                    foreach (var business in AppConfig.UserProfile?.BusinessTypes)
                    {
                        businessSegmentIds.Add(business.BusinessSegmentId);
                    }
                }

                // The same service call as the recommended courses, but without pagination and
                // with IsRecommended false, so the whole catalog comes back.
                var courseDTO = new CourseDTO()
                {
                    UserAADId = Guid.Parse(AppConfig.UserProfile?.ObjectId),
                    OrganizationId = AppConfig.UserProfile?.CompanyId ?? default(int),
                    MainCompanyId = AppConfig.UserProfile?.MainCompanyId ?? default(int),
                    CourseType = CourseType.All,
                    ApplicationType = ApplicationType.MobileApp,
                    UserType = AppConfig.UserProfile.UserType.ToJalsanorUserType(),
                    IsFilterNeeded = false,
                    IsPaginationRequired = false,
                    IsRecommended = false,
                    UserGroups = userGroups,
                    BusinessSegmentsIds = businessSegmentIds
                };
                var courses = await restService.GetFeaturedCatalogCourses(courseDTO);

                if (courses.Result != null && courses.Status && courses.Result.Count > 0)
                {
                    // CatalogCourses and its JSON-copied backup are replaced only on a successful,
                    // non-empty response.
                    CatalogCourses = new ObservableCollection<Course>(courses.Result);
                    var serializedData = JsonConvert.SerializeObject(CatalogCourses);
                    CatalogCoursesBackup = JsonConvert.DeserializeObject<List<Course>>(serializedData);
                }
                // The toast appears only when Status is false. A successful empty response shows
                // no toast and leaves the earlier catalog in place.
                if (!courses.Status)
                {
                    UserDialogs.Instance.Toast(AppResource.ErrorMessage_CatalogCourses, TimeSpan.FromSeconds(2));
                }

                // Based on the backup, not on CatalogCourses. So after a successful load the empty
                // view stays hidden even when a search has cleared the visible list.
                IsCatalogCoursesEmptyView = CatalogCoursesBackup == null || CatalogCoursesBackup.Count == 0;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        async Task GetRecommendedVideos()
        {
            try
            {
                // Unlike the course requests, the video request sends job type IDs, not names, and
                // passes the user type as a string.
                var videoDTO = new VideoDTO()
                {
                    OrganizationId = AppConfig.UserProfile?.CompanyId ?? default(int),
                    UserAADId = Guid.Parse(AppConfig.UserProfile?.ObjectId),
                    UserType = AppConfig.UserProfile?.UserType.ToJalsanorUserType().ToString(),
                    VideoType = "All",
                    IsFavourite = false,
                    IsWatched = false,
                    JobRoleIds = AppConfig.UserProfile?.JobTypes?.Select(x => x.Id).ToList(),
                    BusinessSegmentIds = AppConfig.UserProfile?.BusinessTypes?.Select(x => x.BusinessSegmentId).ToList()
                };
                var videos = await restService.GetRecommendedVideos(videoDTO);
                // RecommendedVideos is replaced only when videos came back. Otherwise it keeps the
                // empty collection it started with or the last loaded videos.
                if (videos.Result != null && videos.Result.Count > 0)
                {
                    RecommendedVideos = new ObservableCollection<VideoResponseModel>(videos.Result);
                }
                RecommendVideosEmptyView = RecommendedVideos.Count == 0 || RecommendedVideos == null;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Fetch MyCourses
        /// </summary>            
        async Task FetchMyCourses()
        {
            try
            {
                // Clears the my-courses search because the list is about to be rebuilt from fresh
                // data.
                SearchText = string.Empty;
                var myCoursesDTO = new MyCoursesDTO()
                {
                    IsMobileApp = true,
                    UserAADId = Guid.Parse(AppConfig.UserProfile.ObjectId),
                    UserType = AppConfig.UserProfile.UserType.ToJalsanorUserType().ToString(),
                    JobTypes = AppConfig.UserProfile.JobTypes?.Select(x => x.Name).ToList()
                };

                var response = await restService.GetMyCourses(myCoursesDTO);
                // A failed status shows a general error message and marks the list empty, but it
                // leaves the old MyCoursesList and counts untouched.
                if (!response.Status)
                {
                    await SomeErrorOccuredMessage(AppResource.Some_Error_Occured);
                    IsMyCoursesListEmptyView = true;
                }
                else if (response.Result != null)
                {
                    // AssignMyCourses must run first because the filter below reads
                    // RegisteredCourses.TotalCount and MyCoursesBackup.
                    AssignMyCourses(response.Result);
                    // Builds an active all-courses filter entry. Its SessionStatusEnumValue
                    // "AllCourses" matches no specific branch in FilterMyCourses, so every
                    // non-cancelled course is shown.
                    var selectedItem = new MyCourseFilterModel()
                    {
                        IsActive = true,
                        SessionStatusEnumValue = SessionStatus.AllCourses.ToString(),
                        SessionStatusCount = RegisteredCourses.TotalCount,
                        SessionStatus = AppResource.All_Enrolled_Courses
                    };

                    FilterMyCourses(selectedItem);
                }
                // Recomputed after filtering, so a successful response with no visible courses
                // still shows the empty view.
                IsMyCoursesListEmptyView = response.Result == null || MyCoursesList?.Count == 0;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        void AssignMyCourses(RegisteredCoursesModel registeredCoursesModel)
        {
            try
            {
                // Keeps the whole server model, because GetMyCoursesFilterData later reads its
                // per-status counts.
                RegisteredCourses = registeredCoursesModel;
                DueSoonCoursesCount = RegisteredCourses.DueSoonCount;
                InProgressCoursesCount = RegisteredCourses.OnGoingCount;
                UpComingCoursesCount = RegisteredCourses.UpComingCount;
                NewlyAssignedCoursesCount = RegisteredCourses.NewlyAssignedCount;
                // Saves the awards link here for ExceuteOpenAwardsCommand.
                awardsUrl = RegisteredCourses.AwardsLink;
                MyCoursesList = new ObservableCollection<MyCourseModel>(RegisteredCourses.MyCourses);
                // This count includes cancelled courses. FilterMyCourses, which FetchMyCourses
                // calls right after, overwrites it with the filtered count.
                RegisteredCoursesCount = MyCoursesList.Count;
                IsMyCoursesListEmptyView = MyCoursesList.Count == 0;
                // The JSON round trip gives the backup separate MyCourseModel objects, so later
                // changes to bound items, such as expander state, do not alter the backup.
                var myCoursesbackupString = (JsonConvert.SerializeObject(MyCoursesList));
                MyCoursesBackup = JsonConvert.DeserializeObject<ObservableCollection<MyCourseModel>>(myCoursesbackupString).ToList();
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        /// <summary>
        /// Executes the Filter command
        /// </summary>            
        void ExecuteFilterCommand()
        {
            // Hands the full catalog backup to the filter dialog. Navigation parameters are looked
            // up by string, so the dialog must read the key with this exact spelling.
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("CatalogCoures", CatalogCoursesBackup);
            // The navigation task is not awaited, so the method returns before the dialog opens.
            navigationService.NavigateAsync("CatalogFilterDialog", parameters);
        }

        void ExecuteGoBackCommand()
        {
            navigationService.GoBackAsync();
        }

        void ExecuteSearchCatalogCoursesCommand()
        {
            try
            {
                // The visible list is cleared first and then refilled from a backup, so the backup
                // itself is never changed.
                CatalogCourses.Clear();
                // The match is case-insensitive because both sides are lowercased. If
                // CourseCatalogSearchText is null, ToLower throws, the exception is logged, and
                // CatalogCourses stays cleared.
                string searchtextLower = CourseCatalogSearchText.ToLower();
                List<Course> courses = new List<Course>();
                // Searches inside the filter dialog's result while a catalog filter is active.
                // Otherwise it searches the whole catalog.
                courses = isCatlogFilterApplied ? FilteredCatalogCoursesBackup : CatalogCoursesBackup;
                if (!string.IsNullOrEmpty(searchtextLower))
                {
                    // Substring match on the course name. For example, the text "Safety" becomes
                    // "safety" and matches "Basic Safety Training".
                    var searchedCourses = courses.Where(x => x.Name.ToLower().Contains(searchtextLower)).ToList();
                    if (searchedCourses.Any())
                    {
                        foreach (var course in searchedCourses)
                        {
                            catalogCourses.Add(course);
                        }
                    }
                }
                else
                {
                    // Empty search text restores the whole source list, either filtered or full.
                    foreach (var course in courses)
                    {
                        CatalogCourses.Add(course);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Hands the whole MyCourseModel to the schedule dialog. The method is async void, so its
        /// errors are caught here instead of reaching the command.
        /// </summary>
        async void ExecuteViewScheduleCommand(MyCourseModel myCourseModel)
        {
            try
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("MyCourseDetails", myCourseModel);
                await navigationService.NavigateAsync("ViewScheduleDialog", parameters);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        void ExecuteMyCoursesExpanderTappedCommand(MyCourseModel myCourseModel)
        {
            // Digital sessions always have their expander forced closed, so tapping them never
            // expands details. Other sessions are left as they are.
            if (myCourseModel.IsDigitalSession)
            {
                myCourseModel.IsExpanderExpanded = false;
            }
        }
        async void ExecutemyCourseFilterCommand()
        {
            try
            {
                // The dialog gets no parameters. It reads the filter entries that
                // PopulateMycoursesPersistModel put into CatalogFilterHelper.
                await navigationService.NavigateAsync("MyCoursesFilterDialog");
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        /// <summary>
        /// Turns a chosen status into a visible list. It always starts from MyCoursesBackup, never
        /// from the list currently shown.
        /// </summary>
        void FilterMyCourses(MyCourseFilterModel userSelectedFilters)
        {
            try
            {
                // Clears the bound list first, so every branch only has to add items.
                MyCoursesList.Clear();
                List<MyCourseModel> myCourses = new List<MyCourseModel>();
                myCourses.Clear();
                // Compared against fixed strings. Filter entries from GetMyCoursesFilterData and
                // from FetchMyCourses use these same values.
                string selectedStatus = userSelectedFilters?.SessionStatusEnumValue;
                IsMyCoursesFilterApplied = true;
                // Cancelled sessions are removed for every status except "Cancelled".
                var myCoursesWithoutCancelled = MyCoursesBackup?.Where(x => !x.IsCancelledSession).ToList();
                // For example, "DueSoon" keeps only non-cancelled courses whose
                // EnrollmentSessionStatus, turned into text, equals "DueSoon".
                if (selectedStatus == "DueSoon" || selectedStatus == "Upcoming")
                {
                    myCourses = myCoursesWithoutCancelled?.Where(x => x.EnrollmentSessionStatus.ToString() == selectedStatus).ToList();
                }
                else if (selectedStatus == "Completed" || selectedStatus == "InProgress")
                {
                    // "Completed" and "InProgress" are matched against the SessionCompletionStatus
                    // text instead of the enrollment status.
                    myCourses = myCoursesWithoutCancelled?.Where(x => x.SessionCompletionStatus == selectedStatus).ToList();
                }
                else if (selectedStatus == "NewlyAssigned")
                {

                    // Approved courses always count as newly assigned. An unapproved course counts
                    // only if it came from a BulkUpload enrollment and is neither InProgress nor
                    // Completed. For example, unapproved, BulkUpload and not started means
                    // included, while unapproved with any other enrollment type means excluded.
                    myCourses = myCoursesWithoutCancelled?.Where(x => !x.IsApproved ? x.EnrollmentType == EnrollmentType.BulkUpload ? x.SessionCompletionStatus != SessionCompletionStatus.InProgress.ToString() && x.SessionCompletionStatus != SessionCompletionStatus.Completed.ToString() : false : true).ToList();
                }
                else if (selectedStatus == "Cancelled")
                {
                    // The cancelled view reads the full backup, because the only cancelled courses
                    // are the ones removed above.
                    myCourses = MyCoursesBackup?.Where(x => x.IsCancelledSession).ToList();
                }
                else
                {
                    // Any other value, including "AllCourses" and null, shows every non-cancelled
                    // course. It also clears the filter flag, so searches go back to
                    // MyCoursesBackup.
                    var myCoursesFiltered = MyCoursesBackup?.Where(x => !x.IsCancelledSession).ToList();
                    foreach (var myCourse in myCoursesFiltered)
                    {
                        MyCoursesList.Add(myCourse);
                    }
                    IsMyCoursesFilterApplied = false;
                }
                // In the default branch myCourses is still the empty list it started as.
                // FilteredMyCourses becomes empty and nothing more is added below.
                FilteredMyCourses = myCourses;
                if (myCourses.Any())
                {
                    foreach (var course in myCourses)
                    {
                        MyCoursesList.Add(course);
                    }
                }
                // The count and the empty view follow what is actually shown after filtering.
                RegisteredCoursesCount = MyCoursesList.Count;
                IsMyCoursesListEmptyView = MyCoursesList.Count == 0 || MyCoursesList == null;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        #endregion

        #region Private Methods


        /// <summary>
        /// Builds the paged request used for recommended courses: the first page of eight, marked
        /// recommended, scoped to the user's business segments.
        /// </summary>
        private CourseDTO GetCourseDTO(CourseType courseType)
        {
            var businessSegmentIds = new List<int>();
            var selectedUserGroups = new List<string>();
            businessSegmentIds.Clear();
            if (AppConfig.UserProfile?.BusinessTypes != null)
            {
                foreach (var business in AppConfig.UserProfile?.BusinessTypes)
                {
                    businessSegmentIds.Add(business.BusinessSegmentId);
                }
            }

            // Guid.Parse throws on a missing ObjectId. GetRecommendedCourses catches and logs
            // this.
            var userAADId = Guid.Parse(AppConfig.UserProfile?.ObjectId);

            // UserGroups is sent as the empty selectedUserGroups list, unlike the catalog request,
            // which sends job type names.
            var courseDTO = new CourseDTO()
            {
                UserAADId = userAADId,
                OrganizationId = AppConfig.UserProfile?.CompanyId ?? default(int),
                MainCompanyId = AppConfig.UserProfile?.MainCompanyId ?? default(int),
                CourseType = courseType,
                ApplicationType = ApplicationType.MobileApp,
                UserType = AppConfig.UserProfile.UserType.ToJalsanorUserType(),
                IsFilterNeeded = false,
                IsPaginationRequired = true,
                IsRecommended = true,
                PageSize = 8,
                UserGroups = selectedUserGroups,
                BusinessSegmentsIds = businessSegmentIds
            };
            return courseDTO;
        }

        /// <summary>
        /// Builds seven filter entries in a fixed display order with the server's counts. The
        /// returned list is the CourseTypeList field itself, not a copy.
        /// </summary>
        List<MyCourseFilterModel> GetMyCoursesFilterData()
        {
            try
            {
                // The third argument becomes SessionStatusEnumValue. FilterMyCourses matches on
                // it, so these strings must stay in step with its branches.
                AddCourseTypes(AppResource.Due_Soon_Courses, RegisteredCourses.DueSoonCount, SessionStatus.DueSoon.ToString());
                AddCourseTypes(AppResource.Newly_Assigned, RegisteredCourses.NewlyAssignedCount, SessionStatus.NewlyAssigned.ToString());
                // "InProgress", "Completed" and "Cancelled" are written as literals rather than
                // taken from SessionStatus, and they match the string branches in FilterMyCourses.
                AddCourseTypes(AppResource.Courses_InProgress, RegisteredCourses.OnGoingCount, "InProgress");
                AddCourseTypes(AppResource.Courses_Upcoming, RegisteredCourses.UpComingCount, SessionStatus.Upcoming.ToString());
                AddCourseTypes(AppResource.Completed_Courses, RegisteredCourses.CompletedCount, "Completed");
                AddCourseTypes(AppResource.Courses_Cancelled, RegisteredCourses.CancelledCount, "Cancelled");
                AddCourseTypes(AppResource.All_Enrolled_Courses, RegisteredCourses.TotalCount, SessionStatus.AllCourses.ToString());
                // With no status filter active, the entry whose display text is the all-enrolled
                // label is marked active. FirstOrDefault takes the first such entry if the list
                // holds entries from earlier calls.
                if (!IsMyCoursesFilterApplied)
                {
                    CourseTypeList.Where(x => x.SessionStatus == AppResource.All_Enrolled_Courses).FirstOrDefault().IsActive = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
            return CourseTypeList;
        }

        /// <summary>
        /// Adds one entry. IsActive is left at its default, so only the check in
        /// GetMyCoursesFilterData marks an entry active.
        /// </summary>
        void AddCourseTypes(string sessionStatus, int statusCount, string sessionStatusEnum)
        {
            try
            {
                var myCourseFilterModel = new MyCourseFilterModel()
                {
                    SessionStatus = sessionStatus,
                    SessionStatusCount = statusCount,
                    SessionStatusEnumValue = sessionStatusEnum
                };
                CourseTypeList.Add(myCourseFilterModel);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        void ExecuteSearchMyCoursesCommand()
        {
            try
            {
                // Searches the last status filter's result while one is active, and the full
                // backup otherwise. This keeps search and filter combined.
                List<MyCourseModel> myCourses = new List<MyCourseModel>();
                myCourses.Clear();

                myCourses = IsMyCoursesFilterApplied ? FilteredMyCourses : MyCoursesBackup;
                // The search box text and each course name are both lowercased, so the substring
                // match ignores case. Null text throws here and is logged.
                string searchTextLowerCase = SearchText.ToLower();
                MyCoursesList.Clear();

                // Reads the backing field, which holds the same value as SearchText. Empty text
                // restores the whole source list.
                if (!string.IsNullOrEmpty(searchText))
                {
                    var list = myCourses.Where(x => x.CourseName.ToLower().Contains(searchTextLowerCase)).ToList();
                    if (list.Any())
                    {
                        foreach (var item in list)
                        {
                            MyCoursesList.Add(item);
                        }
                    }
                }
                else
                {
                    foreach (var item in myCourses)
                    {
                        MyCoursesList.Add(item);
                    }
                }
                // Only the count is updated here. The empty view keeps whatever state the last
                // filter or fetch set.
                RegisteredCoursesCount = MyCoursesList.Count;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Method populates the catalog filter persist model
        /// </summary>
        void PopulateCatalogFilterPersistModel()
        {
            try
            {
                // Resets the shared catalog filter state after each catalog load, so previously
                // chosen filters no longer apply to the new data.
                CatalogFilterHelper selectedfilters = CatalogFilterHelper.Instance;

                CatalogFilterHelper.Instance.IsFilterApplied = false;
                // Every filter option comes from the first catalog course's CourseCatalogFilters.
                // With no catalog loaded this is null, the Where calls below throw, and the
                // exception is logged.
                var courseCatalogFiltersList = CatalogCoursesBackup.FirstOrDefault()?.CourseCatalogFilters;

                // Each option list skips blank values, removes duplicates with
                // DistinctListComparer and sorts by Title. Locations also need a non-zero
                // LocationId.
                selectedfilters.SelectedCoursetypes = courseCatalogFiltersList.Where(x => !string.IsNullOrEmpty(x.SessionType)).Select(x => new Filter { Title = x.SessionType }).ToList().Distinct(new DistinctListComparer()).OrderBy(x => x.Title).ToList();
                selectedfilters.SelectedStatus = courseCatalogFiltersList.Where(x => !string.IsNullOrEmpty(x.Status)).Select(x => new Filter { Title = x.Status }).ToList().Distinct(new DistinctListComparer()).OrderBy(x => x.Title).ToList();
                selectedfilters.SelectedLocations = courseCatalogFiltersList.Where(x => !string.IsNullOrEmpty(x.LocationName) && x.LocationId != default(int)).Select(x => new Filter { Title = x.LocationName, Id = x.LocationId }).ToList().Distinct(new DistinctListComparer()).OrderBy(x => x.Title).ToList();
                selectedfilters.SelectedCategories = courseCatalogFiltersList.Where(x => !string.IsNullOrEmpty(x.Category)).Select(x => new Filter { Title = x.Category, Id = x.CategoryId }).ToList().Distinct(new DistinctListComparer()).OrderBy(x => x.Title).ToList();
                selectedfilters.SelectedBussinessSegment = courseCatalogFiltersList.Where(x => !string.IsNullOrEmpty(x.BusinessSegment)).Select(x => new Filter { Id = x.BusinessSegmentId, Title = x.BusinessSegment }).ToList().Distinct(new DistinctListComparer()).OrderBy(x => x.Title).ToList();
                selectedfilters.SelectedProductTypes = courseCatalogFiltersList.Where(x => !string.IsNullOrEmpty(x.ProductType)).Select(x => new Filter { Title = x.ProductType, Id = x.ProductTypeId }).ToList().Distinct(new DistinctListComparer()).OrderBy(x => x.Title).ToList();
                selectedfilters.SelectedJobRoles = courseCatalogFiltersList.Where(x => !string.IsNullOrEmpty(x.RoleName)).Select(x => new Filter { Id = x.RoleId, Title = x.RoleName }).ToList().Distinct(new DistinctListComparer()).OrderBy(x => x.Title).ToList();
                // The free-text and date filters are reset to empty strings rather than null.
                selectedfilters.SelectedStartDate = string.Empty;
                selectedfilters.SelectedEndDate = string.Empty;
                selectedfilters.SelectedProductModel = string.Empty;
                selectedfilters.SelectedErrorCode = string.Empty;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Publishes the my-courses filter entries through CatalogFilterHelper for
        /// MyCoursesFilterDialog. It must run after RegisteredCourses is set, because
        /// GetMyCoursesFilterData reads its counts.
        /// </summary>
        void PopulateMycoursesPersistModel()
        {
            CatalogFilterHelper selectedfilters = CatalogFilterHelper.Instance;
            // GetMyCoursesFilterData appends to CourseTypeList and returns that same list. So when
            // the helper still holds that list, this Clear empties it before the seven entries are
            // added again, and they do not pile up.
            selectedfilters.MyCoursesSelectedCourseTypes.Clear();
            selectedfilters.MyCoursesSelectedCourseTypes = GetMyCoursesFilterData();
        }

        void ExecuteFilterMyCoursesPage(string selectedMyCourse)
        {
            try
            {
                CatalogFilterHelper selectedfilters = CatalogFilterHelper.Instance;
                // Marks only the chosen entry as active. The match is on the display text
                // (SessionStatus), not on the enum value.
                selectedfilters.MyCoursesSelectedCourseTypes.ForEach(x => x.IsActive = false);
                var selectedMyCourseFilter = selectedfilters.MyCoursesSelectedCourseTypes.Where(x => x.SessionStatus == selectedMyCourse).FirstOrDefault();
                // If no entry has that text, this throws, the exception is logged, and the list
                // and the tab stay unchanged.
                selectedMyCourseFilter.IsActive = true;
                FilterMyCourses(selectedMyCourseFilter);
                // Switches to tab index 2, the same tab OnNavigatedTo selects for GoToMycourses.
                UserSelectedTabIndex = 2;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        #endregion

        #region Overrides       
        /// <summary>
        /// Runs whenever this page is navigated to, including on return from a dialog. The
        /// parameters decide whether to load everything or only to apply a filter result. Nothing
        /// happens without a connection.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (IsConnectionAvailableMethod())
                {
                    UserDialogs.Instance.ShowLoading();
                    // GoToMycourses selects the my-courses tab before loading, so that tab is
                    // current when the data arrives.
                    if (parameters.ContainsKey("GoToMycourses"))
                    {
                        UserSelectedTabIndex = 2;
                        await FetchBottomTabsData();
                    }

                    // A full load also happens after login, but only when the AfterLogin value is
                    // true.
                    if (parameters.ContainsKey("AfterLogin") && parameters.GetValue<bool>("AfterLogin"))
                    {
                        await FetchBottomTabsData();
                    }

                    // A result from the catalog filter dialog replaces the visible catalog, and
                    // the filtered list becomes the source for later catalog searches.
                    if (parameters.ContainsKey("CatalogFilteredData"))
                    {
                        CatalogCourses.Clear();
                        FilteredCatalogCoursesBackup = parameters.GetValue<List<Course>>("CatalogFilteredData");
                        if (FilteredCatalogCoursesBackup != null && FilteredCatalogCoursesBackup.Count > 0)
                        {
                            foreach (var item in FilteredCatalogCoursesBackup)
                            {
                                CatalogCourses.Add(item);
                            }
                        }
                        IsCatlogFilterApplied = true;
                    }

                    // A result from the my-courses filter dialog is applied directly, and
                    // FilterMyCourses sets IsMyCoursesFilterApplied.
                    if (parameters.ContainsKey("MyCoursesFilteredData"))
                    {
                        var data = parameters.GetValue<MyCourseFilterModel>("MyCoursesFilteredData");
                        FilterMyCourses(data);
                    }

                    // This runs after the filter branch. Unless CatalogFilterHelper reports an
                    // applied filter, the full catalog backup is shown again, which replaces a
                    // filter result received in the same navigation.
                    if (!CatalogFilterHelper.Instance.IsFilterApplied)
                    {
                        CatalogCourses.Clear();
                        foreach (var item in CatalogCoursesBackup ?? new List<Course>())
                        {
                            CatalogCourses.Add(item);
                        }
                        IsCatlogFilterApplied = false;
                    }
                    // The cart badge is refreshed from AppConfig on every visit, whether or not
                    // data was fetched.
                    CartCount = AppConfig.CartCount;
                    // Both search boxes are cleared on every visit, while the lists keep whatever
                    // filter or backup was just applied.
                    CourseCatalogSearchText = string.Empty;
                    SearchText = string.Empty;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
            finally
            {
                // Hides the loading dialog even when there was no connection and it was never
                // shown.
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Reloads the catalog and then rebuilds the catalog filter options. The order matters
        /// because the options are read from the new CatalogCoursesBackup.
        /// </summary>
        async Task GetCatalogPageData()
        {
            try
            {
                // A refresh drops any active catalog filter, so searches read the full backup
                // again.
                IsCatlogFilterApplied = false;
                IsCatalogPageLoading = true;
                await GetCatalogCourses();
                PopulateCatalogFilterPersistModel();
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
            finally
            {
                // Clears the catalog loading indicator even if the load throws.
                IsCatalogPageLoading = false;
            }
        }

        /// <summary>
        /// Loads every tab. The home data loads first, in parallel, then the catalog, then the
        /// mobile version check.
        /// </summary>
        async Task FetchBottomTabsData()
        {
            try
            {
                IsHomePageLoading = true;
                // The four tasks start as soon as they are created in this list, so they run at
                // the same time rather than one after another.
                var responses = new List<Task>
                {
                    FetchMyCourses(),
                    GetRecommendedCourses(),
                    GetCartCount(),
                    GetRecommendedVideos()
                };
                // Waits for all four tasks. If one of them throws, the remaining steps are skipped
                // and the exception is logged below.
                await Task.WhenAll(responses);
                // This must follow FetchMyCourses, because the filter entries read
                // RegisteredCourses.
                PopulateMycoursesPersistModel();
                // The home indicator is cleared before the catalog load, because the catalog has
                // its own IsCatalogPageLoading flag.
                IsHomePageLoading = false;
                // The catalog is loaded after the home data rather than alongside it.
                await GetCatalogPageData();
                await GetLatestMobileVersion();
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        #endregion
    }
}

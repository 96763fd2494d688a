/*
 * Drives the course details page. On navigation with a course id, it fetches the course and keeps
 * a JSON deep copy of its sessions as the bindable Sessions collection. It then tags virtual
 * sessions by creator type and builds the filter option lists. Returning with a CourseDetails
 * parameter reruns the filter, which narrows Sessions out of CourseDetails.Sessions; filtering
 * leaves that source list untouched. Tapping a session's button starts a chain: prerequisite
 * check, BrightSpace user check, then a direct add to cart, an approval request plus cart, or the
 * approval dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ZendeRia.Logger;
using ZendeRia.Models.Base;
using ZendeRia.Models.Courses;
using ZendeRia.Models.Classes.MockData;
using ZendeRia.Models.CourseDetails;
using ZendeRia.Models.Interfaces;
using ZendeRia.Resources;
using ZendeRia.Services.Interfaces;
using ZendeRia.Utilities;
using ZendeRia.ViewModels.Base;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using ZendeRia.Models.CourseApprovals;
using ZendeRia.Utilities.Extensions;
using ZendeRia.Models.ShoppingCart;

namespace ZendeRia.ViewModels.Pages
{
    public class CourseDetailsPageViewModel : PageViewModelBase, ISessionFilter
    {
        #region Properties  

        /// <summary>
        /// Scratch match lists for ApplyFilterToSession: instructor, location, status and course
        /// type, in that order. Each is rebuilt when its category has checked options and is
        /// cleared before and after every pass, so matches from one run never leak into the next.
        /// </summary>
        private List<SessionsModel> filteredFirstList;
        private List<SessionsModel> filteredSecondList;
        private List<SessionsModel> filteredThirdList;
        private List<SessionsModel> filteredFourthList;
        /// <summary>
        /// Names of the user's job types sent with the course request; rebuilt from the profile on
        /// every CourseId load.
        /// </summary>
        private List<string> jobTypesList;

        private CourseDetailsModel courseDetails;
        public CourseDetailsModel CourseDetails
        {
            get => courseDetails;
            set => SetProperty(ref courseDetails, value);
        }

        private ObservableCollection<SessionsModel> sessions;
        /// <summary>
        /// The bound session list. After a load it holds separate object copies of
        /// CourseDetails.Sessions. After filtering or a reset it holds the CourseDetails.Sessions
        /// objects themselves.
        /// </summary>
        public ObservableCollection<SessionsModel> Sessions
        {
            get => sessions;
            set => SetProperty(ref sessions, value);
        }

        private bool isManagerApprovalNeeded;
        /// <summary>
        /// Set to true in OnNavigatedTo only when approvals are configured and the course requires
        /// manager approval; nothing in this class sets it back to false.
        /// </summary>
        public bool IsManagerApprovalNeeded
        {
            get => isManagerApprovalNeeded;
            set => SetProperty(ref isManagerApprovalNeeded, value);
        }

        private bool isAlternativeApproval;
        /// <summary>
        /// Copied from the course on load and cleared when a session can skip approval. Its value
        /// is sent as IsAlternateApprover with both the approval request and the cart item.
        /// </summary>
        public bool IsAlternativeApproval
        {
            get => isAlternativeApproval;
            set => SetProperty(ref isAlternativeApproval, value);
        }

        private DelegateCommand<object> viewScheduleCommand;
        /// <summary>
        /// The parameter is cast with as, so a value that is not a SessionsModel reaches the
        /// handler as null.
        /// </summary>
        public DelegateCommand<object> ViewScheduleCommand =>
            viewScheduleCommand ?? (viewScheduleCommand = new DelegateCommand<object>(obj => ExecuteViewScheduleCommand(obj as SessionsModel)));

        private DelegateCommand<SessionsModel> sessionButtonClickedCommand;
        public DelegateCommand<SessionsModel> SessionButtonClickedCommand =>
            sessionButtonClickedCommand ?? (sessionButtonClickedCommand = new DelegateCommand<SessionsModel>(async sessionsModel => await ExecuteSessionButtonClickedCommand(sessionsModel)));

        private DelegateCommand<object> attachmentCommand;
        public DelegateCommand<object> AttachmentCommand =>
            attachmentCommand ?? (attachmentCommand = new DelegateCommand<object>(async obj => await ExecuteAttachmentCommand(obj as AttachmentsModel)));

        private DelegateCommand<SessionsModel> courseDetailsExpanderTappedCommand;
        public DelegateCommand<SessionsModel> CourseDetailsExpanderTappedCommand =>
            courseDetailsExpanderTappedCommand ?? (courseDetailsExpanderTappedCommand = new DelegateCommand<SessionsModel>(sessionsModel => ExecuteCourseDetailsExpanderTappedCommand(sessionsModel)));

        /// <summary>
        /// A tap on a disabled session's expander is undone by forcing IsExpanderExpanded back to
        /// false; enabled sessions keep the state the tap gave them.
        /// </summary>
        private void ExecuteCourseDetailsExpanderTappedCommand(SessionsModel sessionsModel)
        {
            if (!sessionsModel.IsSessionEnabled)
                sessionsModel.IsExpanderExpanded = false;
        }

        private DelegateCommand<SessionsModel> launchCourseCommand;
        public DelegateCommand<SessionsModel> LaunchCourseCommand =>
            launchCourseCommand ?? (launchCourseCommand = new DelegateCommand<SessionsModel>(async sessionsModel =>
            {
                // Gathers the launch URLs, session type and creator type from the tapped session
                // for IsVirtualSession.
                var item = new LaunchCourseModel
                {
                    BrightSpaceUrl = sessionsModel.BrightSpaceLaunchCourseUrl,
                    MeetingUrl = sessionsModel.MeetingUrl,
                    SessionType = sessionsModel.SessionType,
                    CourseCreatedUserType = sessionsModel.CourseCreatedUserType
                };

                // Sessions not enrolled in D2L hand their retry count to CheckRetryCount instead
                // of launching; only enrolled sessions pass the launch model on.
                if (!sessionsModel.IsEnrolledInD2L)
                    CheckRetryCount(sessionsModel.RetryCount);
                else
                    await IsVirtualSession(item);
            }));

        private DelegateCommand courseDetailFilterCommand;
        public DelegateCommand CourseDetailFilterCommand =>
            courseDetailFilterCommand ?? (courseDetailFilterCommand = new DelegateCommand(() => ExecuteCourseDetailFilterCommand()));

        private DelegateCommand<SessionsModel> distributorLaunchCourseCommand;
        public DelegateCommand<SessionsModel> DistributorLaunchCourseCommand =>
            distributorLaunchCourseCommand ?? (distributorLaunchCourseCommand = new DelegateCommand<SessionsModel>(async sessionsModel => await ExecuteDistributorLaunchCourseCommand(sessionsModel)));

        #endregion

        public CourseDetailsPageViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService, null)
        {
        }

        #region Command Methods

        /// <summary>
        /// Distributor sessions launch straight from their meeting URL; a null session passes a
        /// null URL to ExecuteLaunchCourseCommand.
        /// </summary>
        private async Task ExecuteDistributorLaunchCourseCommand(SessionsModel sessionsModel)
        {
            await ExecuteLaunchCourseCommand(sessionsModel?.MeetingUrl);
        }

        private void ExecuteViewScheduleCommand(SessionsModel sessionsModel)
        {
            // The schedule dialog receives the course name, the meeting URL and the whole session
            // object.
            NavigationParameters parameters = new NavigationParameters
            {
                { "CourseName",CourseDetails.Name },
                { "MeetingUrl",sessionsModel.MeetingUrl },
                { "Sessions",sessionsModel},
            };
            // Navigation is started without awaiting, and the returned task is discarded.
            _ = navigationService.NavigateAsync("ViewScheduleDialog", parameters);
        }

        /// <summary>
        /// Entry point of the enrolment chain, shown as steps in order. First it rejects a null
        /// session with a generic alert. Next it shows the loading indicator and checks
        /// prerequisites. Then it confirms the user exists in BrightSpace. Last it hands off to the
        /// approval branching. The finally block hides the loading indicator on every exit path,
        /// including the early returns and logged exceptions.
        /// </summary>
        private async Task ExecuteSessionButtonClickedCommand(SessionsModel sessionsModel)
        {
            try
            {
                if (sessionsModel == null)
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                    return;
                }

                UserDialogs.Instance.ShowLoading(AppResource.Loading);

                // Guid.Parse throws on a missing or malformed ObjectId; that exception lands in
                // the catch below and is only logged.
                IOperationResult<PreRequisitesResponse> isAlreadyPreRequestsCompleted = await restService.CheckAllPrerequisitesCompleted(sessionsModel.CourseId, Guid.Parse(AppConfig.UserProfile?.ObjectId));

                if (isAlreadyPreRequestsCompleted.Status && isAlreadyPreRequestsCompleted.Result != null)
                {
                    // A completed call can still report unmet prerequisites; the server's error
                    // message is shown in PreRequisitesDialog and the chain stops.
                    if (!isAlreadyPreRequestsCompleted.Result.IsSuccessful)
                    {
                        NavigationParameters parameters = new NavigationParameters
                        {
                            { "PreRequistesMessage", isAlreadyPreRequestsCompleted.Result.ErrorMessage },
                        };
                        await navigationService.NavigateAsync("PreRequisitesDialog", parameters);
                        return;
                    }

                    // Users unknown to BrightSpace are told to contact an admin; enrolment stops
                    // here.
                    bool doesUserExists = await ValidateUserExistenceInBrightSpace();

                    if (!doesUserExists)
                    {
                        UserDialogs.Instance.HideLoading();
                        await UserDialogs.Instance.AlertAsync(AppResource.Contact_Admin_Message, AppResource.Warning, AppResource.Ok);
                        return;
                    }

                    // Only reached when prerequisites pass and the user exists in BrightSpace.
                    await CheckIsManagerApprovalNeeded(sessionsModel);
                }
                else
                {
                    // A failed status or a null result both count as an error, so nothing is added
                    // to the cart.
                    UserDialogs.Instance.HideLoading();
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                }
            }
            catch (Exception exception)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Branch order matters because the first match wins. CanSkipApproval beats everything,
        /// even when the course requires approval. Next comes an alternate approver on a course
        /// requiring approval: the request is saved and the item carted. Approval required alone
        /// only opens the approval dialog, without carting. Every other session goes straight to
        /// the cart.
        /// </summary>
        private async Task CheckIsManagerApprovalNeeded(SessionsModel sessionsModel)
        {
            try
            {
                if (sessionsModel.CanSkipApproval)
                {
                    // Skipping approval means the cart item must not be flagged as
                    // alternate-approved.
                    IsAlternativeApproval = false;
                    await AddSessionToCart(sessionsModel);
                }
                else if (courseDetails?.IsAlternateApprover == true && courseDetails?.CourseMetaData?.IsManagerApprovalRequired == true)
                    await AddCourseToCourseApprovalsListAndToCart(sessionsModel);
                else if (courseDetails?.CourseMetaData?.IsManagerApprovalRequired == true)
                    await DisplayApprovalConfirmationPopup(sessionsModel);
                else
                    await AddSessionToCart(sessionsModel);
            }
            catch (Exception exception)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
            }
        }

        /// <summary>
        /// Records the session in the approval list, then adds it to the cart. The cart step runs
        /// only when the save reports Status true.
        /// </summary>
        private async Task AddCourseToCourseApprovalsListAndToCart(SessionsModel sessionsModel)
        {
            try
            {
                // A null session sends 0 for its session and course ids. The user type is
                // converted with ToJalsanorUserType before being sent as a string.
                CourseDetailsApprovalRequest request = new CourseDetailsApprovalRequest
                {
                    AzureADId = AppConfig.UserProfile?.ObjectId,
                    SessionId = sessionsModel?.Id ?? 0,
                    CompanyId = AppConfig.UserProfile.CompanyId,
                    CourseId = sessionsModel?.CourseId ?? 0,
                    Email = AppConfig.UserProfile.Email,
                    FirstName = AppConfig.UserProfile?.FirstName,
                    LastName = AppConfig.UserProfile?.LastName,
                    Manager = AppConfig.UserProfile?.Manager,
                    UserType = AppConfig.UserProfile?.UserType.ToJalsanorUserType().ToString(),
                    IsAlternateApprover = IsAlternativeApproval,
                    CreatedBy = AppConfig.UserProfile?.Email,
                };

                var serviceResponse = await restService.SaveApprovalRequest(request);

                if (serviceResponse.Status)
                    await AddSessionToCart(sessionsModel);
                else
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
            }
            catch (Exception exception)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
            }
        }

        /// <summary>
        /// Opens the approval dialog only when the approval-list check passes. When it fails, that
        /// check has already shown its own alert.
        /// </summary>
        private async Task DisplayApprovalConfirmationPopup(SessionsModel sessionsModel)
        {
            var doesSessionExists = await CheckIsSessionAlreadyExistsInCourseApprovals(sessionsModel);

            if (!doesSessionExists)
            {
                NavigationParameters parameters = new NavigationParameters
                {
                    { "Sessions", sessionsModel }
                };
                await navigationService.NavigateAsync("CourseApprovalDialog", parameters);
            }
        }

        /// <summary>
        /// Adds one seat of the session, priced at its BaseFee, to the current user's cart for
        /// themselves. On confirmed success it updates the cart badge and opens the cart page.
        /// </summary>
        private async Task AddSessionToCart(SessionsModel sessionsModel)
        {
            try
            {
                // BaseFee is cast to decimal for UnitPrice. Guid.Parse of the profile ObjectId
                // throws into the catch when that id is not a valid Guid.
                ShoppingCartModel shoppingCartModel = new ShoppingCartModel()
                {
                    CourseId = sessionsModel.CourseId,
                    Quantity = 1,
                    UserAADId = Guid.Parse(AppConfig.UserProfile.ObjectId),
                    UnitPrice = (decimal)sessionsModel.BaseFee,
                    Email = AppConfig.UserProfile?.Email,
                    SessionId = sessionsModel.Id,
                    EnrollmentFor = EnrollmentFor.Self,
                    LearnerName = AppConfig.UserProfile?.DisplayName,
                    IsAlternateApprover = IsAlternativeApproval,
                    CreatedBy = AppConfig.UserProfile?.Email,
                    AddedBy = AppConfig.UserProfile?.Email,
                    AddedFor = AppConfig.UserProfile?.Email
                };

                var response = await restService.AddItemToCart(shoppingCartModel);

                // Success requires both IsSuccess and this exact return message. A successful
                // response with any other text neither bumps the count nor navigates.
                if (response.Result.IsSuccess && response.Result.ReturnMessage == "Course Successfully added to Cart")
                {
                    // The shared count is derived from this view model's CartCount, then copied
                    // back. For example, CartCount 2 makes AppConfig.CartCount 3, and the badge
                    // then shows 3.
                    AppConfig.CartCount = CartCount + 1;
                    CartCount = AppConfig.CartCount;
                    await navigationService.NavigateAsync("CartPage");
                }

                // An alert shows only for an unsuccessful response that has a non-empty message.
                // For example, IsSuccess false with the text "Seat full" alerts "Seat full".
                // IsSuccess false with an empty message shows nothing.
                if (!(string.IsNullOrEmpty(response.Result.ReturnMessage) || response.Result.IsSuccess))
                {
                    UserDialogs.Instance.HideLoading();
                    await UserDialogs.Instance.AlertAsync(response.Result.ReturnMessage ?? AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                }
            }
            catch (Exception exception)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Returns false only when the server says the session is not yet in the course approvals.
        /// Any failure or exception returns true, which keeps the approval dialog closed.
        /// </summary>
        private async Task<bool> CheckIsSessionAlreadyExistsInCourseApprovals(SessionsModel sessionsModel)
        {
            // Starts as true so that every failure path blocks the approval dialog by default.
            bool isSessionExists = true;

            try
            {
                // IsManagerRequired is always sent as true, since this check only runs for courses
                // needing manager approval.
                SessionExistsDto dto = new SessionExistsDto
                {
                    CourseId = sessionsModel.CourseId,
                    SessionId = sessionsModel.Id,
                    Email = AppConfig.UserProfile?.Email,
                    FirstName = AppConfig.UserProfile?.FirstName,
                    LastName = AppConfig.UserProfile?.LastName,
                    IsManagerRequired = true,
                    CompanyId = AppConfig.UserProfile.CompanyId,
                    AzureADId = AppConfig.UserProfile?.ObjectId,
                    Manager = AppConfig.UserProfile?.Manager,
                    UserType = AppConfig.UserProfile.UserType.ToJalsanorUserType().ToString(),
                };
                var checkSessionExistsResponse = await restService.CheckIsSessionExistsInCourseApprovals(dto);

                // IsSuccess means the session may be requested; otherwise the server's message
                // explains why and is shown to the user.
                if (checkSessionExistsResponse.Result.IsSuccess)
                    isSessionExists = false;
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await UserDialogs.Instance.AlertAsync(checkSessionExistsResponse.Result.ReturnMessage, AppResource.Warning, AppResource.Ok);
                }
            }
            catch (Exception exception)
            {
                // GetCurrentMethod can return null, hence the null-conditional here. The user
                // still gets a generic alert.
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, exception);
                UserDialogs.Instance.HideLoading();
                await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
            }

            return isSessionExists;
        }

        /// <summary>
        /// Returns true only when the service result exists and reports IsSuccessful. A null
        /// result, an unsuccessful result or an exception all give false.
        /// </summary>
        private async Task<bool> ValidateUserExistenceInBrightSpace()
        {
            bool isUserExists = false;

            try
            {
                try
                {
                    var serviceResponse = await restService.ValidateUserExistenceInBrightSpace();

                    if (serviceResponse.Result != null && serviceResponse.Result.IsSuccessful)
                    {
                        isUserExists = true;

                        return isUserExists;
                    }

                    isUserExists = false;

                    return isUserExists;
                }
                catch (Exception exception)
                {
                    // Exceptions from the service call are logged and read as "user not found".
                    AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
                    return isUserExists;
                }
            }
            catch (Exception exception)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, exception);
            }

            return isUserExists;
        }

        /// <summary>
        /// Opens the attachment's FileName as an absolute URI in the external browser. A null
        /// attachment or a FileName that is not an absolute URI throws inside the try and is only
        /// logged.
        /// </summary>
        private async Task ExecuteAttachmentCommand(AttachmentsModel attachmentsModel)
        {
            try
            {
                await Browser.OpenAsync(new Uri(attachmentsModel.FileName), BrowserLaunchMode.External);
            }
            catch (Exception exception)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
            }
        }

        /// <summary>
        /// Passes the current CourseDetails, with its filter lists, to the filter dialog.
        /// OnNavigatedTo reapplies the filter when navigation brings back a CourseDetails
        /// parameter.
        /// </summary>
        private async void ExecuteCourseDetailFilterCommand()
        {
            NavigationParameters parameters = new NavigationParameters
            {
                { "CourseDetails",CourseDetails },
            };
            await navigationService.NavigateAsync("CourseDetailsFilterDialog", parameters);
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Builds the four filter option lists from CourseDetails.Sessions. Every option starts
        /// unchecked and is sorted by title. DistinctListComparer decides which titles count as
        /// duplicates. Calling it again replaces the lists, so earlier check marks are lost.
        /// </summary>
        public void GetCourseDetailsFilteredList()
        {
            try
            {
                // Blank instructor names and the "-" placeholder are left out. Location below uses
                // the same rule, while status only drops blanks.
                var instructorsList = CourseDetails.Sessions
                                .Where(x => !string.IsNullOrEmpty(x.InstructorName) && x.InstructorName != "-")
                                .Select(x => new Filter { Title = x.InstructorName, IsChecked = false })
                                .Distinct(new DistinctListComparer())
                                .ToList();

                CourseDetails.InstructorFilterList = instructorsList.OrderBy(x => x.Title).ToList();

                var locationsList = CourseDetails.Sessions
                                .Where(x => !string.IsNullOrEmpty(x.LocationFullAddress) && x.LocationFullAddress != "-")
                                .Select(x => new Filter { Title = x.LocationFullAddress, IsChecked = false })
                                .Distinct(new DistinctListComparer())
                                .ToList();

                CourseDetails.LocationFilterList = locationsList.OrderBy(x => x.Title).ToList();

                var statusList = CourseDetails.Sessions
                                .Where(x => !string.IsNullOrEmpty(x.SessionStatus))
                                .Select(x => new Filter { Title = x.SessionStatus, IsChecked = false })
                                .Distinct(new DistinctListComparer())
                                .ToList();

                CourseDetails.StatusFilterList = statusList.OrderBy(x => x.Title).ToList();

                // When any session is Blended, the type options are fixed as Digital, In person
                // and Virtual, whatever the sessions' own type descriptions are. Without blended
                // sessions, the options come from the distinct TypeDescription values.
                CourseDetails.CourseTypeFilterList = CourseDetails.Sessions.Any(x => x.Type == SessionType.Blended) ?
                       new List<Filter>
                       {
                           new Filter
                           {
                               Title= AppResource.Digital
                           },
                           new Filter
                           {
                               Title= AppResource.InPerson
                           },
                           new Filter
                           {
                               Title= AppResource.Virtual
                           }
                       }
                       :
                       CourseDetails.Sessions
                                .Where(x => !string.IsNullOrEmpty(x.TypeDescription))
                                .Select(x => new Filter { Title = x.TypeDescription, IsChecked = false })
                                .Distinct(new DistinctListComparer())
                                .ToList().OrderBy(x => x.Title).ToList();
            }
            catch (Exception exception)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
            }
        }

        /// <summary>
        /// Within one category, checked options combine as OR: each checked title adds its matching
        /// sessions. Across categories, they combine as AND: the kept result is intersected with
        /// each non-empty category list. Nothing happens unless CourseDetails.IsFilterApplied is
        /// set.
        /// </summary>
        public void ApplyFilterToSession()
        {
            try
            {
                if (CourseDetails.IsFilterApplied)
                {
                    // Clears the visible list first, so an early return below leaves the page
                    // showing no sessions.
                    Sessions.Clear();
                    filteredFirstList?.Clear();
                    filteredSecondList?.Clear();
                    filteredThirdList?.Clear();
                    filteredFourthList?.Clear();

                    // These Where queries are deferred and read the check marks each time they are
                    // enumerated.
                    var firstSelectedItemsList = CourseDetails.InstructorFilterList.Where(x => x.IsChecked);
                    var secondSelectedItemsList = CourseDetails.LocationFilterList.Where(x => x.IsChecked);
                    var thirdSelectedItemsList = CourseDetails.StatusFilterList.Where(x => x.IsChecked);
                    var fourthSelectedItemsList = CourseDetails.CourseTypeFilterList.Where(x => x.IsChecked);

                    if (firstSelectedItemsList.Any())
                    {
                        filteredFirstList = new List<SessionsModel>();
                        foreach (var item in firstSelectedItemsList)
                        {
                            var filterList = CourseDetails.Sessions.Where(x => x.InstructorName == item.Title);
                            if (filterList != null)
                                filteredFirstList.AddRange(filterList);
                        }
                        // A category with checked options but no matching session ends the pass
                        // with an empty list. The scratch lists keep these matches until the next
                        // pass clears them.
                        if (!filteredFirstList.Any())
                            return;
                    }

                    if (secondSelectedItemsList.Any())
                    {
                        filteredSecondList = new List<SessionsModel>();
                        foreach (var item in secondSelectedItemsList)
                        {
                            var filterList = CourseDetails.Sessions.Where(x => x.LocationFullAddress == item.Title);
                            if (filterList != null)
                                filteredSecondList.AddRange(filterList);
                        }
                        if (!filteredSecondList.Any())
                            return;
                    }

                    if (thirdSelectedItemsList.Any())
                    {
                        filteredThirdList = new List<SessionsModel>();
                        foreach (var item in thirdSelectedItemsList)
                        {
                            var filterList = CourseDetails.Sessions.Where(x => x.SessionStatus == item.Title);
                            if (filterList != null)
                                filteredThirdList.AddRange(filterList);
                        }
                        if (!filteredThirdList.Any())
                            return;
                    }

                    if (fourthSelectedItemsList.Any())
                    {
                        filteredFourthList = new List<SessionsModel>();
                        foreach (var item in fourthSelectedItemsList)
                        {
                            // Matching is by substring, so a check on "Virtual" matches a
                            // description such as "Virtual Classroom". Blended sessions match
                            // every checked type option.
                            var filterList = CourseDetails.Sessions.Where(x => x.TypeDescription.Contains(item.Title) || x.Type == SessionType.Blended);
                            if (filterList != null)
                                filteredFourthList.AddRange(filterList);
                        }
                        if (!filteredFourthList.Any())
                            return;
                    }

                    // The unfiltered CourseDetails.Sessions is the base for every pass, so each
                    // filter run starts from all sessions.
                    var newSessions = CourseDetails.Sessions.ToList();

                    // Intersect keeps the base order and yields each session once. For example,
                    // sessions A(X, L1), B(X, L2) and C(Y, L1) with instructor X and location L1
                    // checked give [A,B] ∩ [A,C] = [A].
                    if (filteredFirstList != null && filteredFirstList.Count > 0)
                        newSessions = newSessions.Intersect(filteredFirstList).ToList();

                    if (filteredSecondList != null && filteredSecondList.Count > 0)
                        newSessions = newSessions.Intersect(filteredSecondList).ToList();

                    if (filteredThirdList != null && filteredThirdList.Count > 0)
                        newSessions = newSessions.Intersect(filteredThirdList).ToList();

                    if (filteredFourthList != null && filteredFourthList.Count > 0)
                        newSessions = newSessions.Intersect(filteredFourthList).ToList();

                    // The filtered result adds the CourseDetails.Sessions objects, not the JSON
                    // copies made on load.
                    foreach (var session in newSessions)
                        Sessions.Add(session);

                    // Cleared so the next run starts from empty category lists.
                    filteredFirstList?.Clear();
                    filteredSecondList?.Clear();
                    filteredThirdList?.Clear();
                    filteredFourthList?.Clear();
                }
            }
            catch (Exception exception)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
            }
        }
        #endregion

        /// <summary>
        /// Does nothing without a connection. With a CourseId parameter it loads the course from
        /// the server. With a CourseDetails parameter, such as one returned from the filter dialog,
        /// it reapplies the filter. With neither, it restores the full session list when no filter
        /// is applied. Exceptions are logged, not rethrown.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                if (IsConnectionAvailableMethod())
                {
                    // Syncs the cart badge with the shared count before any loading.
                    CartCount = AppConfig.CartCount;
                    if (parameters.ContainsKey("CourseId"))
                    {
                        IsBusy = true;
                        try
                        {
                            var courseId = parameters.GetValue<int>("CourseId");
                            jobTypesList = new List<string>();

                            // A profile without job types gives a list holding one empty string,
                            // so the request never sends an empty job type list.
                            foreach (var job in AppConfig.UserProfile.JobTypes ?? new List<UserJobType>())
                                jobTypesList.Add(job.Name);

                            if (!jobTypesList.Any())
                                jobTypesList.Add(string.Empty);

                            CourseDetailsDTO dto = new CourseDetailsDTO
                            {
                                CourseId = courseId,
                                UserAADID = Guid.Parse(AppConfig.UserProfile?.ObjectId),
                                UserType = AppConfig.UserProfile.UserType.ToJalsanorUserType(),
                                JobTypes = jobTypesList,
                                CompanyId = AppConfig.UserProfile?.CompanyId ?? 0,
                                MainCompanyId = AppConfig.UserProfile?.MainCompanyId ?? 0
                            };
                            var response = await restService.GetCourseDetails(dto);
                            // The course is used only when the result is non-null and the status
                            // is true; anything else gives a generic alert.
                            if (response.Result != null && response.Status)
                            {
                                CourseDetails = response.Result;

                                // A plain-text copy of the HTML description is stored alongside
                                // the original.
                                if (!string.IsNullOrEmpty(CourseDetails.Description))
                                    CourseDetails.DescriptionText = HtmlToText.HTMLToTextHelper(CourseDetails.Description);

                                IsAlternativeApproval = CourseDetails.IsAlternateApprover;

                                // Reads CourseMetaData without a null check; a missing value
                                // throws into the catch below.
                                bool isManagerApprovalRequired = CourseDetails.CourseMetaData.IsManagerApprovalRequired;

                                if (AppConfig.IsCourseApprovalsConfigured && isManagerApprovalRequired)
                                    IsManagerApprovalNeeded = true;

                                // A JSON round trip creates separate session objects for Sessions,
                                // so changes made to the bound copies don't touch
                                // CourseDetails.Sessions.
                                var sessionsData = JsonConvert.SerializeObject(CourseDetails.Sessions);

                                Sessions = JsonConvert.DeserializeObject<ObservableCollection<SessionsModel>>(sessionsData);

                                // Concat walks the copies and the originals, so both carry the
                                // same creator type and launch flags.
                                foreach (var session in Sessions.Concat(CourseDetails.Sessions))
                                {
                                    session.CourseCreatedUserType = CourseDetails.CourseCreatedUserType;

                                    // Only sessions whose SessionType is "Virtual" get launch
                                    // flags. Distributor-created ones launch directly without the
                                    // dropdown; others show the dropdown.
                                    if (session.SessionType == "Virtual")
                                    {
                                        if (session.CourseCreatedUserType == UserType.Distributor)
                                        {
                                            session.CanShowLaunchButtonDropDown = false;
                                            session.IsDistributorVirtualCourse = true;
                                        }
                                        else
                                        {
                                            session.CanShowLaunchButtonDropDown = true;
                                            session.IsDistributorVirtualCourse = false;
                                        }
                                    }
                                }

                                // Filter options are built from the freshly loaded sessions, which
                                // resets every check mark.
                                GetCourseDetailsFilteredList();
                                CartCount = AppConfig.CartCount;
                            }
                            else
                                await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                        }
                        catch (Exception exception)
                        {
                            AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                    else if (parameters.ContainsKey("CourseDetails"))
                    {
                        // Takes the course as returned with its filter check marks and rebuilds
                        // Sessions from them.
                        CourseDetails = parameters.GetValue<CourseDetailsModel>("CourseDetails");
                        ApplyFilterToSession();
                    }
                    else if (!CourseDetails.IsFilterApplied)
                    {
                        // Without parameters and without an active filter, the visible list is
                        // reset to every session in CourseDetails.Sessions.
                        Sessions.Clear();
                        foreach (var session in CourseDetails.Sessions)
                            Sessions.Add(session);
                    }
                }
            }
            catch (Exception exception)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
            }
        }
    }
}

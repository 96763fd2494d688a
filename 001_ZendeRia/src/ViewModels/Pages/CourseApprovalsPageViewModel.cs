/*
 * Runs a course-approval screen with two views: requests the current user made, and requests the
 * user must act on as an approver. When the page is opened with an "AfterLogin" parameter, it
 * loads the server counts, then both request lists into backup lists, then builds the tab filters.
 * Each status checkbox change or tab switch rebuilds the bound list from the matching backup,
 * filtered by approval status. Approving adds the course to the shopping cart and, when the price
 * is not above zero, checks the session, fills a shared PaymentDto and submits the approval.
 * Rejecting may first delete a matching cart item after a confirmation, then reloads everything.
 */
using Acr.UserDialogs;
using ZendeRia.Logger;
using ZendeRia.Models.Classes.MockData;
using ZendeRia.Models.CourseApprovals;
using ZendeRia.Models.Payment;
using ZendeRia.Models.ShoppingCart;
using ZendeRia.Resources;
using ZendeRia.Services.Interfaces;
using ZendeRia.Utilities;
using ZendeRia.Utilities.Extensions;
using ZendeRia.ViewModels.Base;
using ZendeRia.Views.Dialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace ZendeRia.ViewModels.Pages
{
    public class CourseApprovalsPageViewModel : PageViewModelBase
    {
        #region Private Property
        /// <summary>
        /// Tab filters for the two views, rebuilt by GetFilters: Id 1 is the user's own requests
        /// and Id 2 the approver requests.
        /// </summary>
        private ObservableCollection<Filter> courseApprovalFilterList;
        /// <summary>
        /// Bound list for the approver view; cleared and refilled from approverRequestListBackup on
        /// every status or tab change, so the instance stays the same.
        /// </summary>
        private ObservableCollection<CourseApprovalsApproverRequest> approverRequestList = new ObservableCollection<CourseApprovalsApproverRequest>();
        /// <summary>
        /// Bound list for the own-requests view; refilled the same way from
        /// myCourseApprovalsRequestListBackup by FilterApprovalCourses.
        /// </summary>
        private ObservableCollection<MyCourseApprovalsRequest> myCourseApprovalsRequestList = new ObservableCollection<MyCourseApprovalsRequest>();
        /// <summary>
        /// This count and the next are the number of rows currently shown after status filtering,
        /// not server totals.
        /// </summary>
        private int myRequestsCoursesCount;
        private int approverRequestsCoursesCount;
        /// <summary>
        /// This count and the next come from the count endpoint and feed the filter titles in
        /// GetFilters.
        /// </summary>
        private int myRequestCount;
        private int approverCount;
        /// <summary>
        /// Pending starts checked, so the first filtering pass shows pending rows.
        /// </summary>
        private bool isPendingRequestsChecked = true;
        private bool isApprovedRequestsChecked;
        private bool isMyCourseApprovalsRequestListEmptyView;
        private bool isApproverRequestListEmptyView;
        private bool isRejectedRequestsChecked;
        /// <summary>
        /// Chooses which list ExecuteStatusCheckBoxCheckedCommand refills; it becomes true when
        /// filter Id 2 is picked, or after a reject while the approver tab is visible.
        /// </summary>
        private bool isApproverTabSelected;
        /// <summary>
        /// Set true only when the approver list fetch returned rows; GetFilters adds the second
        /// filter only when this is true.
        /// </summary>
        private bool isApproverTabVisible;
        private DelegateCommand statusCheckBoxCheckedCommand;
        /// <summary>
        /// One PaymentDto reused for every approval; GetPaymentDto and GetLearnersInformation
        /// overwrite its fields before ApproveFreeOfChargeAccount sends it.
        /// </summary>
        private PaymentDto paymentDto = new PaymentDto();
        /// <summary>
        /// Starts at 2 and is set by GetFilters to the number of filters shown, either 1 or 2.
        /// </summary>
        private int columnSpan = 2;
        private DelegateCommand<MyCourseApprovalsRequest> viewScheduleCommand;
        private DelegateCommand<CourseApprovalsApproverRequest> approveCommand;
        private DelegateCommand<CourseApprovalsApproverRequest> approverViewScheduleCommand;
        private DelegateCommand<Filter> toggleFiltersCommand;
        private DelegateCommand<CourseApprovalsApproverRequest> rejectCommand;
        private DelegateCommand<MyCourseApprovalsRequest> showCourseApproversNamesCommand;
        /// <summary>
        /// Unfiltered server results, never bound to the view. Each fetch replaces them, which lets
        /// filtering rebuild the displayed lists without another request.
        /// </summary>
        private List<MyCourseApprovalsRequest> myCourseApprovalsRequestListBackup = new List<MyCourseApprovalsRequest>();
        private List<CourseApprovalsApproverRequest> approverRequestListBackup = new List<CourseApprovalsApproverRequest>();
        /// <summary>
        /// Scratch lists for one filtering pass; cleared at the start of each pass.
        /// </summary>
        private List<MyCourseApprovalsRequest> filteredApprovalsRequests = new List<MyCourseApprovalsRequest>();
        private List<CourseApprovalsApproverRequest> filteredApproverRequests = new List<CourseApprovalsApproverRequest>();
        #endregion
        #region -- Public properties --
        public ObservableCollection<Filter> CourseApprovalFilterList
        {
            get => courseApprovalFilterList;
            set => SetProperty(ref courseApprovalFilterList, value);
        }
        public ObservableCollection<CourseApprovalsApproverRequest> ApproverRequestList
        {
            get => approverRequestList;
            set => SetProperty(ref approverRequestList, value);
        }
        public ObservableCollection<MyCourseApprovalsRequest> MyCourseApprovalsRequestList
        {
            get => myCourseApprovalsRequestList;
            set => SetProperty(ref myCourseApprovalsRequestList, value);
        }
        public int MyRequestsCoursesCount
        {
            get => myRequestsCoursesCount;
            set => SetProperty(ref myRequestsCoursesCount, value);
        }
        public int ApproverRequestsCoursesCount
        {
            get => approverRequestsCoursesCount;
            set => SetProperty(ref approverRequestsCoursesCount, value);
        }
        public int MyRequestCount
        {
            get => myRequestCount;
            set => SetProperty(ref myRequestCount, value);
        }
        public int ApproverCount
        {
            get => approverCount;
            set => SetProperty(ref approverCount, value);
        }
        public bool IsPendingRequestsChecked
        {
            get => isPendingRequestsChecked;
            set => SetProperty(ref isPendingRequestsChecked, value);
        }

        public bool IsApprovedRequestsChecked
        {
            get => isApprovedRequestsChecked;
            set => SetProperty(ref isApprovedRequestsChecked, value);
        }
        public bool IsMyCourseApprovalsRequestListEmptyView
        {
            get => isMyCourseApprovalsRequestListEmptyView;
            set => SetProperty(ref isMyCourseApprovalsRequestListEmptyView, value);
        }
        public bool IsApproverRequestListEmptyView
        {
            get => isApproverRequestListEmptyView;
            set => SetProperty(ref isApproverRequestListEmptyView, value);
        }

        public bool IsRejectedRequestsChecked
        {
            get => isRejectedRequestsChecked;
            set => SetProperty(ref isRejectedRequestsChecked, value);
        }

        public bool IsApproverTabSelected
        {
            get => isApproverTabSelected;
            set => SetProperty(ref isApproverTabSelected, value);
        }
        public bool IsApproverTabVisible
        {
            get => isApproverTabVisible;
            set => SetProperty(ref isApproverTabVisible, value);
        }
        public int ColumnSpan
        {
            get => columnSpan;
            set => SetProperty(ref columnSpan, value);
        }
        /// <summary>
        /// Each command is created on first access and cached in its backing field.
        /// </summary>
        public DelegateCommand StatusCheckBoxCheckedCommand => statusCheckBoxCheckedCommand ?? (statusCheckBoxCheckedCommand = new DelegateCommand(() =>
        {
            ExecuteStatusCheckBoxCheckedCommand();
        }));
        public DelegateCommand<MyCourseApprovalsRequest> ViewScheduleCommand => viewScheduleCommand ?? (viewScheduleCommand = new DelegateCommand<MyCourseApprovalsRequest>(async (myCourseApprovalsRequest) => { await ExecuteViewScheduleCommand(myCourseApprovalsRequest); }));
        public DelegateCommand<CourseApprovalsApproverRequest> ApproveCommand => approveCommand ?? (approveCommand = new DelegateCommand<CourseApprovalsApproverRequest>(async (courseApprovalsApproverRequest) => { await ExecuteApproveCommand(courseApprovalsApproverRequest); }));
        public DelegateCommand<CourseApprovalsApproverRequest> ApproverViewScheduleCommand => approverViewScheduleCommand ?? (approverViewScheduleCommand = new DelegateCommand<CourseApprovalsApproverRequest>(async (courseApprovalsApproverRequest) => { await ExecuteApproverViewScheduleCommand(courseApprovalsApproverRequest); }));
        public DelegateCommand<Filter> ToggleFiltersCommand => toggleFiltersCommand ?? (toggleFiltersCommand = new DelegateCommand<Filter>((selectedFilter) => { ExecuteToggleFilterCommand(selectedFilter); }));
        /// <summary>
        /// Binds the async void handler directly, so its errors are handled only by that method's
        /// own try/catch.
        /// </summary>
        public DelegateCommand<CourseApprovalsApproverRequest> RejectCommand => rejectCommand ?? (rejectCommand = new DelegateCommand<CourseApprovalsApproverRequest>(ExecuteRejectCommand));
        public DelegateCommand<MyCourseApprovalsRequest> ShowCourseApproversNamesCommand => showCourseApproversNamesCommand ?? (showCourseApproversNamesCommand = new DelegateCommand<MyCourseApprovalsRequest>(async (myCourseApprovalsRequest) => { await ExecuteShowCourseApproversNamesCommand(myCourseApprovalsRequest); }));
        #endregion
        public CourseApprovalsPageViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        { }

        #region -- Private Methods --
        /// <summary>
        /// Passes the approver names to the dialog under the "ApproversNames" key. There is no
        /// try/catch here, so a navigation error reaches the command.
        /// </summary>
        private async Task ExecuteShowCourseApproversNamesCommand(MyCourseApprovalsRequest myCourseApprovalsRequest)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("ApproversNames", myCourseApprovalsRequest.ApproverNames);
            await navigationService.NavigateAsync(nameof(CourseApproversDialog), parameters);
        }
        /// <summary>
        /// Switches tabs only when a filter other than the checked one is tapped; tapping the
        /// checked one does nothing. It clears Approved and Rejected but leaves Pending alone.
        /// Example: on tab 1 with only Approved checked, tapping filter 2 clears Approved, which
        /// leaves all three off, so the refilter turns Pending back on and shows pending approver
        /// rows.
        /// </summary>
        private void ExecuteToggleFilterCommand(Filter selectedFilter)
        {

            try
            {
                var checkFilter = CourseApprovalFilterList.Where(x => x.IsChecked).FirstOrDefault();
                if (checkFilter.Id != selectedFilter.Id)
                {
                    IsApprovedRequestsChecked = false;
                    IsRejectedRequestsChecked = false;
                    // Unchecks every filter, then checks the one whose Id matches, so at most that
                    // filter stays checked.
                    CourseApprovalFilterList.ForEach(x => x.IsChecked = false);

                    foreach (var item in CourseApprovalFilterList)
                    {
                        if (item.Id == selectedFilter.Id)
                        {
                            item.IsChecked = true;
                        }
                    }
                    // Id 2 is the approver filter as built in GetFilters.
                    if (selectedFilter.Id == 2) { IsApproverTabSelected = true; } else { IsApproverTabSelected = false; }
                    ExecuteStatusCheckBoxCheckedCommand();
                }
            }

            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Treats the three checkboxes as a union and adds matches in the fixed order Pending,
        /// Approved, Rejected, keeping backup order within each group. Example: backup statuses
        /// [Approved, Pending, Rejected, Pending] with Pending and Rejected checked shows rows 2,
        /// 4, 3, and the count becomes 3.
        /// </summary>
        private void ExecuteStatusCheckBoxCheckedCommand()
        {
            try
            {
                // Makes sure at least one status is active; clearing the last checked box
                // re-checks Pending.
                if (!IsApprovedRequestsChecked && !IsPendingRequestsChecked && !isRejectedRequestsChecked)
                {
                    IsPendingRequestsChecked = true;
                }
                if (IsApproverTabSelected)
                {
                    // Clears and re-adds items instead of assigning a new collection, so the bound
                    // ObservableCollection instance is kept and raises a change for each item.
                    ApproverRequestList.Clear();
                    filteredApproverRequests.Clear();
                    if (IsPendingRequestsChecked)
                    {
                        // The match is an exact, case-sensitive string comparison, so any other
                        // status text is never shown under any checkbox.
                        filteredApproverRequests.AddRange(approverRequestListBackup.Where(x => x.ApprovalStatus == "Pending"));
                    }
                    if (IsApprovedRequestsChecked)
                    {
                        filteredApproverRequests.AddRange(approverRequestListBackup.Where(x => x.ApprovalStatus == "Approved"));
                    }
                    if (IsRejectedRequestsChecked)
                    {
                        filteredApproverRequests.AddRange(approverRequestListBackup.Where(x => x.ApprovalStatus == "Rejected"));
                    }
                    if (filteredApproverRequests.Any())
                    {
                        foreach (var item in filteredApproverRequests)
                        {
                            ApproverRequestList.Add(item);
                        }
                    }
                    // Reflects the filtered rows, not the server's ApproverCount.
                    ApproverRequestsCoursesCount = ApproverRequestList.Count;
                    IsApproverRequestListEmptyView = ApproverRequestList.Count == 0 || ApproverRequestList == null;
                }
                else
                {
                    // The own-requests tab applies the same status rules through
                    // FilterApprovalCourses.
                    FilterApprovalCourses();
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Does for the user's own requests what the approver branch above does: union of checked
        /// statuses in Pending, Approved, Rejected order, then count and empty-view flag.
        /// </summary>
        private void FilterApprovalCourses()
        {
            try
            {
                filteredApprovalsRequests.Clear();
                MyCourseApprovalsRequestList.Clear();
                if (IsPendingRequestsChecked)
                {
                    filteredApprovalsRequests.AddRange(myCourseApprovalsRequestListBackup.Where(x => x.ApprovalStatus == "Pending"));

                }
                if (IsApprovedRequestsChecked)
                {
                    filteredApprovalsRequests.AddRange(myCourseApprovalsRequestListBackup.Where(x => x.ApprovalStatus == "Approved"));
                }
                if (IsRejectedRequestsChecked)
                {
                    filteredApprovalsRequests.AddRange(myCourseApprovalsRequestListBackup.Where(x => x.ApprovalStatus == "Rejected"));
                }
                if (filteredApprovalsRequests.Any())
                {
                    foreach (var item in filteredApprovalsRequests)
                    {
                        MyCourseApprovalsRequestList.Add(item);
                    }
                }
                MyRequestsCoursesCount = MyCourseApprovalsRequestList.Count;
                // True when no row matches the checked statuses, including when the backup is
                // empty.
                IsMyCourseApprovalsRequestListEmptyView = MyCourseApprovalsRequestList.Count == 0 || MyCourseApprovalsRequestList == null;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Asks the server whether the requested session is in a cart. Because &amp;&amp; binds
        /// tighter than ||, it rejects at once when there is no result, or when the cart id is 0
        /// and IsSuccess is false. Otherwise it asks for confirmation; on Yes it deletes the cart
        /// item by id and then rejects, and on No nothing changes. The finally block hides the
        /// loading indicator on every path, including the early return.
        /// </summary>
        private async void ExecuteRejectCommand(CourseApprovalsApproverRequest courseApprovalsApproverRequest)
        {
            try
            {
                UserDialogs.Instance.ShowLoading(AppResource.Loading);
                ApprovalRequestDto approvalRequestDto = new ApprovalRequestDto()
                {
                    CurrentUserAADId = Guid.Parse(AppConfig.UserProfile?.ObjectId),
                    RequesterEmail = courseApprovalsApproverRequest.RequesterEmail,
                    SessionId = courseApprovalsApproverRequest.SessionId,
                    CourseId = courseApprovalsApproverRequest.CourseId,
                };
                var checkSessionExists = await restService.CheckSessionExitsInCart(approvalRequestDto);
                // Only the first entry of the result is considered.
                var response = checkSessionExists.Result.FirstOrDefault();

                if (response == null || response.ShoppingCartId == 0 && !response.IsSuccess)
                {
                    await RejectCourseApproval((int)courseApprovalsApproverRequest?.ApprovalRequestId);
                    return;
                }
                // The loading indicator is hidden before the confirmation so the prompt is shown
                // without it.
                UserDialogs.Instance.HideLoading();
                var result = await UserDialogs.Instance.ConfirmAsync(string.Format(AppResource.Reject_Course_Approvals_Confirmation_Message, courseApprovalsApproverRequest.SessionName), AppResource.Information, AppResource.Yes, AppResource.No);
                if (result)
                {
                    UserDialogs.Instance.ShowLoading();
                    await restService.DeleteUserCartItem((int)response?.ShoppingCartId);
                    await RejectCourseApproval((int)courseApprovalsApproverRequest?.ApprovalRequestId);
                    UserDialogs.Instance.HideLoading();
                }
                return;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Sends a "Rejected" status for the request, signed with the current user's ids. On
        /// success it reloads counts, both lists and the cart count, and only then builds the
        /// filters, because GetFilters reads MyRequestCount, ApproverCount and
        /// IsApproverTabVisible, which those fetches set.
        /// </summary>
        private async Task RejectCourseApproval(int approvalRequestId)
        {
            try
            {
                CourseApprovalsRejectDto courseApprovalsRejectDto = new CourseApprovalsRejectDto()
                {
                    ApprovalStatus = "Rejected",
                    AzureADId = AppConfig.UserProfile?.ObjectId,
                    Email = AppConfig.UserProfile?.Email,
                    RequestId = approvalRequestId,
                };
                var result = await restService.RejectCourseApprovalRequest(courseApprovalsRejectDto);
                if (result.Status)
                {
                    await FetchMyRequestApproverRequestCount();
                    await FetchMyRequestList();
                    await FetchApproverRequestList();
                    await GetCartCount();
                    GetFilters();
                    // GetFilters checks index 0 by default. When the approver tab is visible,
                    // index 1 exists and is checked instead, so the user stays on the approver
                    // view after rejecting.
                    if (IsApproverTabVisible)
                    {
                        CourseApprovalFilterList[0].IsChecked = false;
                        CourseApprovalFilterList[1].IsChecked = true;
                        IsApproverTabSelected = true;
                    }
                    else
                    {
                        IsApproverTabSelected = false;
                        CourseApprovalFilterList[0].IsChecked = true;
                    }
                    // The success toast stays on screen for two seconds.
                    UserDialogs.Instance.Toast(AppResource.Delete_Success_Message, TimeSpan.FromSeconds(2));
                }
                else
                {
                    // Shows the server's message, or a generic error text when the message is
                    // null.
                    await UserDialogs.Instance.AlertAsync(result.Message ?? AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        /// <summary>
        /// First adds the course to the requester's cart; on success that step navigates to
        /// CartPage. A price above zero ends the method there. Otherwise it checks whether the
        /// session has ended and whether seats remain, builds the payment data, loads the learner's
        /// details, and submits a free approval. Each failed check shows an alert and returns, and
        /// the finally block hides the loading indicator.
        /// </summary>
        private async Task ExecuteApproveCommand(CourseApprovalsApproverRequest courseApprovalsApproverRequest)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                await AddToShoppingCart(courseApprovalsApproverRequest);
                if (courseApprovalsApproverRequest.Price > 0)
                {
                    return;
                }
                var result = await restService.CheckIsSessionEnded(courseApprovalsApproverRequest.SessionId);
                var response = result.Result.FirstOrDefault();
                // An alert is shown when either flag is set; the text comes from the outer
                // result's Message, not from the entry.
                if (response.IsSuccess || response.IsSessionEnded)
                {
                    await UserDialogs.Instance.AlertAsync(result.Message, AppResource.Warning, AppResource.Ok);
                    return;
                }

                var checkSeat = await restService.CheckAvailableSeats(courseApprovalsApproverRequest.SessionId);
                var status = checkSeat.Result.FirstOrDefault();
                // A false Status means the session cannot take another enrollment; the server's
                // message explains why.
                if (!status.Status)
                {
                    await UserDialogs.Instance.AlertAsync(status.Message, AppResource.Warning, AppResource.Ok);
                    return;
                }
                // GetPaymentDto must run first: GetLearnersInformation then adds user type,
                // distributor and enrollment data to the same object.
                GetPaymentDto(courseApprovalsApproverRequest);
                if (!await GetLearnersInformation(courseApprovalsApproverRequest.Email))
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                    return;
                }
                // Reached only after every check has passed and paymentDto is fully filled.
                await ApproveFreeOfChargeAccount();
                return;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Sends the shared paymentDto. On success it opens the order confirmation with the
        /// returned order id; otherwise it shows the result's Status text as the warning.
        /// </summary>
        private async Task ApproveFreeOfChargeAccount()
        {
            try
            {
                var paymentResponse = await restService.ApproveCourseApprovalRequest(paymentDto);
                if (paymentResponse.Result.IsSuccessful)
                {
                    await NavigateToOrderConfiramtionPage(paymentResponse.Result.OrderId);
                }
                else if (!paymentResponse.Result.IsSuccessful)
                {
                    await UserDialogs.Instance.AlertAsync(paymentResponse.Result.Status, AppResource.Warning, AppResource.Ok);
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                }

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Fetches the requester's profile by email and copies its job types into a new list,
        /// turning each numeric Id into a string. It then stores the user type, enrollment data and
        /// distributor data on paymentDto. Returns the server's Status, or false when an exception
        /// is caught, so the caller can stop the approval.
        /// </summary>
        private async Task<bool> GetLearnersInformation(string email)
        {
            try
            {
                var response = await restService.GetRequesterUserTye(email);
                if (response.Status)
                {
                    var jobTypeList = new List<JobTypes>();
                    jobTypeList.Clear();
                    // A null JobTypes list leaves the job type list empty rather than failing.
                    if (response.Result.JobTypes != null)
                    {
                        foreach (var jobType in response.Result.JobTypes)
                        {
                            var jobTypeItem = new JobTypes
                            {
                                Id = jobType.Id.ToString(),
                                Name = jobType.Name
                            };
                            jobTypeList.Add(jobTypeItem);
                        }
                    }
                   
                        // Runs only when Status is true, so a failed lookup leaves the earlier
                        // values of these fields in place.
                        paymentDto.UserType = response.Result.UserType.ToJalsanorUserType();
                        var enrollmentData = new UserEnrollmentData()
                        {
                            OrganizationName = response.Result.OrganizationName,
                            CompanyId = response.Result.CompanyId.ToString(),
                            JobTypes = jobTypeList,
                            BusinessSegments = response.Result.BusinessSegments, 
                        };
                        var distributorData = new DistributorData()
                        {
                            Id = response.Result.DistributorId,
                            BranchCode = response.Result.DistributorBranchCode,
                            Code = response.Result.DistributorCode,
                            Name = response.Result.DistributorName
                        };
                        paymentDto.DistributorData = distributorData;
                        paymentDto.UserEnrollmentData = enrollmentData;
                }
                return response.Status;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
            return false;
        }
        /// <summary>
        /// Fills paymentDto for one free learner enrollment. UserEmail is the requester's email,
        /// while the name, AAD id and UserId come from the signed-in user's profile, and CreatedBy
        /// comes from UserInfo.
        /// </summary>
        private void GetPaymentDto(CourseApprovalsApproverRequest courseApprovalsApproverRequest)
        {
            paymentDto.EnrollmentType = Utilities.EnrollmentType.CourseApproval;
            paymentDto.UserAADID = Guid.Parse(AppConfig.UserProfile?.ObjectId);
            paymentDto.FirstName = AppConfig.UserProfile?.FirstName;
            paymentDto.LastName = AppConfig.UserProfile?.LastName;
            paymentDto.UserEmail = courseApprovalsApproverRequest.Email;
            // Unlike the lines above, this dereferences UserProfile without a null check.
            paymentDto.UserId = AppConfig.UserProfile.UserId.ToString();
            paymentDto.SessionId = courseApprovalsApproverRequest.SessionId;
            paymentDto.EnrollmentFor = Utilities.EnrollmentFor.Learner;
            paymentDto.Quantity = 1;
            paymentDto.IsExistingCard = true;
            paymentDto.Payment = Utilities.PaymentMode.NewOrder;
            paymentDto.PaymentType = Utilities.PaymentType.Free;
            paymentDto.CreatedBy = AppConfig.UserInfo?.Mail;
        }

        /// <summary>
        /// Builds a cart item for the requester: AddedFor is the requester's email and AddedBy the
        /// signed-in user's. Quantity is 1 and Price is cast to decimal for UnitPrice.
        /// </summary>
        private async Task AddToShoppingCart(CourseApprovalsApproverRequest courseApprovalsApproverRequest)
        {
            ShoppingCartModel shoppingCartModel = new ShoppingCartModel()
            {
                CourseId = courseApprovalsApproverRequest.CourseId,
                Quantity = 1,
                UserAADId = Guid.Parse(AppConfig.UserProfile?.ObjectId),
                UnitPrice = (decimal)courseApprovalsApproverRequest.Price,
                Email = courseApprovalsApproverRequest.Email,
                SessionId = courseApprovalsApproverRequest.SessionId,
                EnrollmentFor = EnrollmentFor.Learner,
                AddedFor = courseApprovalsApproverRequest.Email,
                AddedBy = AppConfig.UserProfile?.Email,

            };
            await AddItemToCart(shoppingCartModel);
        }

        /// <summary>
        /// Counts the add as a success only when IsSuccess is true and the return message matches
        /// the exact success text. It then raises the cart count by one in AppConfig, copies it
        /// back into CartCount and opens CartPage. The duplicate-item message shows an alert; any
        /// other message shows nothing.
        /// </summary>
        private async Task AddItemToCart(ShoppingCartModel shoppingCartModel)
        {
            try
            {
                UserDialogs.Instance.ShowLoading(AppResource.Loading);
                var response = await restService.AddItemToCart(shoppingCartModel);
                if (response.Result.IsSuccess && response.Result.ReturnMessage == "Course Successfully added to Cart")
                {

                    // AppConfig is written first so that CartCount and AppConfig hold the same
                    // value after the next line.
                    AppConfig.CartCount = CartCount + 1;
                    CartCount = AppConfig.CartCount;
                    await navigationService.NavigateAsync("CartPage");

                }
                if (response.Result.ReturnMessage == "This course is already exists in your shopping cart")
                {
                    await UserDialogs.Instance.AlertAsync("This course is already exists in your shopping cart", AppResource.Warning, AppResource.Ok);
                }
                // Reached only without an exception; the callers' finally blocks also hide the
                // loading indicator.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        /// <summary>
        /// Loads the server counts that GetFilters places in the two filter titles; a failed
        /// response leaves the previous counts unchanged.
        /// </summary>
        private async Task FetchMyRequestApproverRequestCount()
        {
            try
            {
                var response = await restService.GetCourseRequestApprovalCount();
                if (response.Status && response.Result != null)
                {
                    ApproverCount = response.Result.ApprovalRequestCount;
                    MyRequestCount = response.Result.YourRequestCount;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        /// <summary>
        /// The dialog receives the own-request object under the "MyCourseApprovalRequest" key.
        /// </summary>
        private async Task ExecuteViewScheduleCommand(MyCourseApprovalsRequest myCourseApprovalsRequest)
        {
            try
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("MyCourseApprovalRequest", myCourseApprovalsRequest);
                await navigationService.NavigateAsync(nameof(ViewScheduleDialog), parameters);

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        /// <summary>
        /// The same dialog receives approver rows under a different key,
        /// "CousreApprovalApproverRequest", spelled exactly as written, so the two request types
        /// arrive separately.
        /// </summary>
        private async Task ExecuteApproverViewScheduleCommand(CourseApprovalsApproverRequest courseApprovalsApproverRequest)
        {
            try
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("CousreApprovalApproverRequest", courseApprovalsApproverRequest);
                await navigationService.NavigateAsync(nameof(ViewScheduleDialog), parameters);
            }
            catch (Exception ex)
            {

                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        /// <summary>
        /// Replaces the backup with a new empty list before the request, so old rows are gone even
        /// if the fetch fails. When rows arrive, it refilters and shows the approver tab; otherwise
        /// it hides the tab and sets the shown count to 0.
        /// </summary>
        private async Task FetchApproverRequestList()
        {
            try
            {
                approverRequestListBackup = new List<CourseApprovalsApproverRequest>();

                CourseApprovalDto courseApprovalDto = GetCourseApprovalRequest();

                var approverRequestsResult = await restService.GetApproverCourseApprovalsList(courseApprovalDto);
                if (approverRequestsResult.Result?.Any() == true && approverRequestsResult.Status)
                {

                    foreach (var item in approverRequestsResult.Result)
                    {
                        approverRequestListBackup.Add(item);
                    }
                    // The refilter runs before IsApproverTabVisible is set and acts on whichever
                    // tab is currently selected.
                    ExecuteStatusCheckBoxCheckedCommand();
                    IsApproverTabVisible = true;
                }
                else
                {
                    IsApproverTabVisible = false;
                    ApproverRequestsCoursesCount = 0;
                }
                IsApproverRequestListEmptyView = approverRequestListBackup.Count == 0 || approverRequestListBackup == null;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Asks for all three statuses and no pagination, so status filtering happens locally on
        /// the full list. An exception, for example from a null UserProfile, is logged and a partly
        /// filled DTO is returned.
        /// </summary>
        private CourseApprovalDto GetCourseApprovalRequest()
        {
            CourseApprovalDto courseApprovalDto = new CourseApprovalDto();
            try
            {
                courseApprovalDto.IsApproved = true;
                courseApprovalDto.IsPending = true;
                courseApprovalDto.IsRejected = true;
                courseApprovalDto.UserAADId = AppConfig.UserProfile.ObjectId;
                courseApprovalDto.Pagination = null;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
            return courseApprovalDto;

        }

        /// <summary>
        /// Works like FetchApproverRequestList, but an empty non-null result still triggers a
        /// refilter, and the tab's visibility is not affected.
        /// </summary>
        private async Task FetchMyRequestList()
        {
            try
            {
                myCourseApprovalsRequestListBackup = new List<MyCourseApprovalsRequest>();
                CourseApprovalDto courseApprovalDto = GetCourseApprovalRequest();

                var courseApprovalRequestsResult = await restService.GetCourseApprovalRequestList(courseApprovalDto);
                if (courseApprovalRequestsResult.Result != null && courseApprovalRequestsResult.Status)
                {
                    foreach (var item in courseApprovalRequestsResult.Result)
                    {
                        myCourseApprovalsRequestListBackup.Add(item);
                    }
                    ExecuteStatusCheckBoxCheckedCommand();
                }
                else 
                {
                    MyRequestsCoursesCount = 0;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        /// <summary>
        /// Builds a new filter collection on each call. Filter 1 is always added and checked;
        /// filter 2 is added unchecked only when IsApproverTabVisible is true. ColumnSpan follows
        /// the count: 2 with the approver tab shown, otherwise 1.
        /// </summary>
        private void GetFilters()
        {
            try
            {
                CourseApprovalFilterList = new ObservableCollection<Filter>();
                var myRequestFilter = new Filter
                {
                    Id = 1,
                    IsChecked = true,
                    Title = string.Format(AppResource.Your_Requests_Count, MyRequestCount)
                };
                var approverRequestFilter = new Filter
                {
                    Id = 2,
                    IsChecked = false,
                    Title = string.Format(AppResource.Approver_Requests_Count, ApproverCount),
                    IsVisible = IsApproverTabVisible,
                };
                CourseApprovalFilterList.Add(myRequestFilter);
                if (approverRequestFilter.IsVisible == true)
                {
                    CourseApprovalFilterList.Add(approverRequestFilter);
                }
                ColumnSpan = CourseApprovalFilterList.Count();
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        /// <summary>
        /// Loads data only when a connection is available and the navigation carries "AfterLogin";
        /// any other navigation just refreshes CartCount.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (IsConnectionAvailableMethod())
            {
                if (parameters.ContainsKey("AfterLogin"))
                {
                    try
                    {
                        UserDialogs.Instance.ShowLoading(AppResource.Loading);
                        // Reset before fetching, so the refilters triggered by the fetches fill
                        // the own-requests list.
                        IsApproverTabSelected = false;

                        // The order matters: counts and the approver fetch set the values that
                        // GetFilters reads when it builds titles and visibility.
                        await FetchMyRequestApproverRequestCount();
                        await FetchMyRequestList();
                        await FetchApproverRequestList();
                        GetFilters();
                        UserDialogs.Instance.HideLoading();
                    }
                    catch (Exception ex)
                    {
                        AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
                    }
                }
                // Runs on every navigation with a connection, whether or not the lists were
                // reloaded.
                CartCount = AppConfig.CartCount;
            }

        }
        #endregion
    }
}

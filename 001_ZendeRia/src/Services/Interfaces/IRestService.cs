using ZendeRia.Models.Base;
using ZendeRia.Models.CourseApprovals;
using ZendeRia.Models.CourseDetails;
using ZendeRia.Models.Courses;
using ZendeRia.Models.MyCourses;
using ZendeRia.Models.Payment;
using ZendeRia.Models.Videos;
using ZendeRia.Models.AppUpdate;
using ZendeRia.Models.ShoppingCart;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZendeRia.Models.OrderConfirmation;
using ZendeRia.Models;

namespace ZendeRia.Services.Interfaces
{
    /// <summary>
    /// Service operations related to the mobile application
    /// </summary>
    public interface IRestService
    {
        /// <summary>
        ///  Get user details
        /// </summary>
        /// <returns>UserProfile model with mobile app users details.</returns>
        Task<IOperationResult<UserProfile>> GetUser();

        /// <summary>
        /// Get the course details.
        /// </summary>
        Task<IOperationResult<CourseDetailsModel>> GetCourseDetails(CourseDetailsDTO courseDetailsDto);

        /// <summary>
        /// Get the schedules for the given session.
        /// </summary>
        Task<IOperationResult<List<ViewScheduleModel>>> GetViewSchedules(int sessionId);

        /// <summary>
        /// Get the list of featured courses available in the catalog
        /// </summary>
        /// <returns>List of courses available in catalog.</returns>
        Task<IOperationResult<List<Course>>> GetFeaturedCatalogCourses(CourseDTO courseDto);

        /// <summary>
        /// Add user shopping cart items
        /// </summary>
        Task<IOperationResult<ResposeModel>> AddItemToCart(ShoppingCartModel shoppingCartModel);

        /// <summary>
        /// Get User cart items along with expired items
        /// </summary>
        /// <returns>List of courses available in cart.</returns>
        Task<IOperationResult<ShoppingCartResponse>> GetUserCartItems();

        /// <summary>
        /// Delete user shopping cart item
        /// </summary>
        Task<IOperationResult<ResposeModel>> DeleteUserCartItem(int cartId);

        /// <summary>
        /// Validate seats for valid sessions and delete expired sessions
        /// </summary>
        Task<IOperationResult<SessionsWithSeatsInfoResponseModel>> ValidateSessionSeats();

        /// <summary>
        /// Make a Payment for Free of Charge sessions like CALE
        /// </summary>

        Task<IOperationResult<PaymentResponse>> FreeOfChargePayment(PaymentDto paymentDto);

        /// <summary>
        /// Make a Payment for Sessions with Payment type like CreditCard
        /// </summary>

        Task<IOperationResult<PaymentResponse>> ChargeAccountPayment(PaymentDto paymentDto);

        /// <summary>
        /// Get Order Summary based on orderID.
        /// </summary>
        Task<IOperationResult<OrderSummaryModel>> OrderConfirmation(Guid orderId);

        /// <summary>
        ///  Get list of Enrolled Courses
        /// </summary>
        /// <returns>Enrolled course lits and counts</returns>
        Task<IOperationResult<RegisteredCoursesModel>> GetMyCourses(MyCoursesDTO myCoursesDto);


        /// <summary>
        /// Gets the recommended videos for the criteria in videoDto.
        /// </summary>
        Task<IOperationResult<List<VideoResponseModel>>> GetRecommendedVideos(VideoDTO videoDto);

        /// <summary>
        /// Gets the filter data for the videos list.
        /// </summary>
        Task<IOperationResult<VideosFilterResponse>> GetVideosFiltersData(VideoFilterRequestDTO videoFilterRequestDto);

        /// <summary>
        ///  Validate User Existence in BrightSpace
        /// </summary>
        Task<IOperationResult<UserExistanceResponse>> ValidateUserExistenceInBrightSpace();

        /// <summary>
        ///  Get approval status for learners
        /// </summary>
        Task<IOperationResult<CourseApprovalsRequestCount>> GetCourseRequestApprovalCount();

        /// <summary>
        ///  Get list of course approval request by id
        /// </summary>
        Task<IOperationResult<List<MyCourseApprovalsRequest>>> GetCourseApprovalRequestList(CourseApprovalDto courseApprovalDto);

        /// <summary>
        ///  Get list of course approval request for approver by id
        /// </summary>
        Task<IOperationResult<List<CourseApprovalsApproverRequest>>> GetApproverCourseApprovalsList(CourseApprovalDto courseApprovalDto);


        /// <summary>
        ///  Approve course approval request from approver
        /// </summary>
        Task<IOperationResult<PaymentResponse>> ApproveCourseApprovalRequest(PaymentDto paymentDto);

        /// <summary>
        ///  Reject course approval request from approver
        /// </summary>
        Task<IOperationResult<CourseApprovalRejectResponse>> RejectCourseApprovalRequest(CourseApprovalsRejectDto courseApprovalsRejectDto);

        /// <summary>
        ///  Check is session ended
        /// </summary>
        Task<IOperationResult<List<SessionEndedResponse>>> CheckIsSessionEnded(int sessionId);

        /// <summary>
        ///  Save course approval request to database
        /// </summary>
        Task<IOperationResult<SessionEndedResponse>> SaveApprovalRequest(CourseDetailsApprovalRequest courseDetailsApprovalRequest);

        /// <summary>
        ///  Check available course approval seats for session TimeSlot
        /// </summary>
        Task<IOperationResult<List<StatusResponse>>> CheckAvailableSeats(int sessionId);

        /// <summary>
        ///  Get requester user type based on user email
        /// </summary>
        Task<IOperationResult<UserProfile>> GetRequesterUserTye(string userMailId);

        /// <summary>
        ///  Check is Course Approval Feature is Enabled OR Disabled
        /// </summary>
        Task<IOperationResult<CourseApprovalsConfiguration>> CheckIsCourseApprovalEnabled();

        /// <summary>
        ///  Check is Session Exits In Course Approvals
        /// </summary>
        Task<IOperationResult<SessionEndedResponse>> CheckIsSessionExistsInCourseApprovals(SessionExistsDto sessionExistsDto);

        /// <summary>
        ///  Update Video History
        /// </summary>
        Task<IOperationResult<VideoHistoryResponse>> UpdateVideoHistory(VideoHistoryDto videoHistoryDto);

        /// <summary>
        ///  Get all videos
        /// </summary>
        Task<IOperationResult<List<VideoResponseModel>>> GetAllVideos(VideoDTO videoDTO);

        /// <summary>
        ///  Get versioned courses
        /// </summary>
        Task<IOperationResult<List<Course>>> GetVersionedCourses(CourseDTO courseDTO);

        /// <summary>
        ///  Get Versioned ids
        /// </summary>
        Task<IOperationResult<List<int?>>> GetVersionedIds(int courseId);

        /// <summary>
        ///  Update app version in user profile
        /// </summary>
        Task<IOperationResult<VersonUpdateReponseDto>> UpdateAppVersionInformation(AutoUpdateDto autoUpdateDto);

        /// <summary>
        ///  Check New version is available or not
        /// </summary>
        Task<IOperationResult<AutoUpdateDto>> GetMobileAppLatestVersion();

        /// <summary>
        ///  Check session exists in cart or not
        /// </summary>
        Task<IOperationResult<List<SessionEndedResponse>>> CheckSessionExitsInCart(ApprovalRequestDto approvalRequestDto);

        /// <summary>
        /// Check is all prerequisites are completed or not for a course
        /// </summary>
        Task<IOperationResult<PreRequisitesResponse>> CheckAllPrerequisitesCompleted(int courseId, Guid azureId);

        /// <summary>
        /// Get html text to display in terms of use popup for free and trial enrollment
        /// </summary>
        Task<IOperationResult<string>> GetTermsOfUse();
    }
}

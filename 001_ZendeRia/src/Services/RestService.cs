/*
 * Wraps the app's backend calls in one pattern. Each call resets the shared HttpClient's default
 * headers with the right subscription key, then sends a GET, POST or DELETE carrying a serialized
 * body or a query string. On a 2xx reply it deserializes the body into an IOperationResult. Two
 * hosts are used: the profile lookup keyed by the Kgp header, and the learning API keyed by the
 * Jalsanor header. GetUser writes the fetched profile and derived job types into AppConfig, and
 * the cart, seat and approval-count calls read the email and object id back from
 * AppConfig.UserProfile, so GetUser has to succeed before them. Every public method logs
 * exceptions through AppLogger and returns its result object instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ZendeRia.Utilities;
using ZendeRia.Utilities.Extensions;
using System.Reflection;
using ZendeRia.Logger;
using ZendeRia.Services.Interfaces;
using ZendeRia.Models.CourseApprovals;
using ZendeRia.Models.Base;
using ZendeRia.Models.MyCourses;
using ZendeRia.Models;
using ZendeRia.Models.ShoppingCart;
using ZendeRia.Models.CourseDetails;
using ZendeRia.Models.Payment;
using ZendeRia.Models.OrderConfirmation;
using ZendeRia.Models.Videos;
using Xamarin.Forms;
using ZendeRia.Models.Courses;
using ZendeRia.Models.AppUpdate;

namespace ZendeRia.Services
{
    /// <summary>
    /// Each public method builds its own OperationResult, so no result state carries from one call
    /// to the next. The only state shared between calls is the HttpClient's default headers and the
    /// values kept in AppConfig.
    /// </summary>
    public class RestService : IRestService
    {
        /// <summary>
        /// Expression-bodied, so Constants.ApiHost is called again on every access rather than
        /// once. GetUser and GetRequesterUserTye post here with the Kgp key.
        /// </summary>
        private static string UserProfileUri => Constants.ApiHost("https://profile-api.example/commonapi-prod/api/getUserProfile");

        /// <summary>
        /// Learning API routes are concatenated directly onto this base, and each route string
        /// starts with its own slash.
        /// </summary>
        private static string LearningApiUri => Constants.ApiHost("https://learning-api.example/v1/api/v1");

        /// <summary>
        /// Taken from RestServiceHttpClient.Instance, so header changes made through this field
        /// land on that client's DefaultRequestHeaders and are seen by anything else using the same
        /// client.
        /// </summary>
        private HttpClient httpClient;

        public RestService()
        {
            httpClient = RestServiceHttpClient.Instance.httpClient;
        }

        /// <summary>
        /// Headers wipes the default headers first, then the Kgp key is added. Without the wipe, a
        /// key left by the Jalsanor method would go out too, and repeated Add calls on the same
        /// header name would pile up extra values.
        /// </summary>
        private void KgpSubscriptionKeyHeader()
        {
            Headers();
            httpClient.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", "<KGP_SUBSCRIPTION_KEY>");
        }

        /// <summary>
        /// Same reset-then-add sequence as KgpSubscriptionKeyHeader, but with the Jalsanor key.
        /// Every learning API method calls it before building its request.
        /// </summary>
        private void JalsanorSubscriptionKeyHeader()
        {
            Headers();
            httpClient.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", "<JALSANOR_SUBSCRIPTION_KEY>");
        }

        /// <summary>
        /// Brings the default headers back to a baseline of Accept: application/json with nothing
        /// else. Clearing before adding is what stops each call from stacking another Accept value
        /// and another subscription key onto the shared client.
        /// </summary>
        private void Headers()
        {

            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Clear();

            // Added back after the clear, because DefaultRequestHeaders.Clear removes Accept along
            // with every other default header.
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Rebuilds AppConfig.JobTypesList from the profile that GetUser has just stored, turning
        /// each numeric Id into a string (an Id of 3 becomes "3") and copying Name. A fresh list is
        /// assigned on every call, so an earlier list is replaced, not extended. A profile without
        /// job types leaves the list empty.
        /// </summary>
        private void GetJobTypes()
        {
            try
            {
                AppConfig.JobTypesList = new List<Models.Payment.JobTypes>();
                AppConfig.JobTypesList.Clear();
                if (AppConfig.UserProfile.JobTypes != null)
                {
                    foreach (var jobtype in AppConfig.UserProfile?.JobTypes)
                    {
                        var job = new Models.Payment.JobTypes
                        {
                            Id = jobtype.Id.ToString(),
                            Name = jobtype.Name
                        };
                        AppConfig.JobTypesList.Add(job);
                    }
                }

            }
            catch (Exception ex)
            {
                // Only logged, so GetUser still reports success if this step fails, and any job
                // types added before the exception stay in the list.
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
    
        /// <summary>
        /// Fetches the signed-in user's profile by posting the mail from AppConfig.UserInfo to the
        /// profile host. On a 2xx reply it stores the profile in AppConfig.UserProfile, sets Status
        /// to true and rebuilds the job types. On any other status, or an exception,
        /// AppConfig.UserProfile keeps its previous value and the result is returned as
        /// constructed.
        /// </summary>
        public async Task<IOperationResult<UserProfile>> GetUser()
        {
            IOperationResult<UserProfile> operationResult = new OperationResult<UserProfile>();

            try
            {
                UserCriteria userCriteria = new UserCriteria();
                userCriteria.UserName = AppConfig.UserInfo.Mail;
                // Must run before PostAsync, which sends whatever the default headers hold at that
                // moment. The Kgp key is the one used for the profile host.
                KgpSubscriptionKeyHeader();

                // JsonConversion turns the criteria object into the StringContent request body,
                // with the mail carried as UserName.
                StringContent content = JsonConversion.Serialize(userCriteria);

                HttpResponseMessage result = await httpClient.PostAsync(UserProfileUri, content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<UserProfile>(result);
                    // Stored before GetJobTypes runs, because that method reads
                    // AppConfig.UserProfile instead of taking the profile as an argument.
                    AppConfig.UserProfile = operationResult.Result;
                    operationResult.Status = true;
                    GetJobTypes();
                }

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            // A non-2xx reply is not logged. It shows up only as Status left unset and Result
            // never assigned.
            return operationResult;
        }

        /// <summary>
        /// Posts the course-details DTO to /Course/CourseDetails and returns the parsed model.
        /// Status becomes true on any 2xx reply, whatever the body contains.
        /// </summary>
        public async Task<IOperationResult<CourseDetailsModel>> GetCourseDetails(CourseDetailsDTO courseDetailsDto)
        {
            IOperationResult<CourseDetailsModel> operationResult = new OperationResult<CourseDetailsModel>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(courseDetailsDto);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Course/CourseDetails", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<CourseDetailsModel>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        public async Task<IOperationResult<List<ViewScheduleModel>>> GetViewSchedules(int sessionId)
        {
            IOperationResult<List<ViewScheduleModel>> operationResult = new OperationResult<List<ViewScheduleModel>>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                // sessionId is an int, so it goes into the query unescaped; sessionId 42 gives
                // /Session/Schedules?sessionId=42 on the learning API base.
                string url = $"{LearningApiUri}/Session/Schedules?sessionId={sessionId}";

                HttpResponseMessage result = await httpClient.GetAsync(url);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<List<ViewScheduleModel>>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Posts CourseDTO to /Course/GetAll and returns the course list. GetVersionedCourses sends
        /// the same DTO type to a different route.
        /// </summary>
        public async Task<IOperationResult<List<Course>>> GetFeaturedCatalogCourses(CourseDTO courseDTO)
        {
            IOperationResult<List<Course>> operationResult = new OperationResult<List<Course>>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(courseDTO);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Course/GetAll", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<List<Course>>(result);
                    operationResult.Status = true;
                }
            }

            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Posts the ShoppingCartModel to /ShoppingCart/Add and returns the reply as ResposeModel.
        /// Status reflects only the HTTP code, so any outcome the server reports inside a 2xx body
        /// must be read from Result.
        /// </summary>
        public async Task<IOperationResult<ResposeModel>> AddItemToCart(ShoppingCartModel shoppingCartModel)
        {
            IOperationResult<ResposeModel> operationResult = new OperationResult<ResposeModel>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(shoppingCartModel);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/ShoppingCart/Add", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<ResposeModel>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Lists the current user's cart, identified by the email on AppConfig.UserProfile, so it
        /// relies on GetUser having stored a profile.
        /// </summary>
        public async Task<IOperationResult<ShoppingCartResponse>> GetUserCartItems()
        {
            IOperationResult<ShoppingCartResponse> operationResult = new OperationResult<ShoppingCartResponse>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                Guid UserObjectId = Guid.Parse(AppConfig.UserProfile?.ObjectId);
                
                var userEmailId = AppConfig.UserProfile?.Email;

                // With no email on the profile, no request is sent. The result comes back as
                // constructed, which looks the same as a non-2xx reply when only Status is
                // checked.
                if (!string.IsNullOrEmpty(userEmailId))
                {
                    string url = $"{LearningApiUri}/ShoppingCart/ShoppingCartList?userEmail={Uri.EscapeDataString(userEmailId)}";

                    HttpResponseMessage result = await httpClient.GetAsync(url);

                    if (result.IsSuccessStatusCode)
                    {
                        operationResult.Result = await JsonConversion.Deserialize<ShoppingCartResponse>(result);
                        operationResult.Status = true;
                    }
                }
                else
                {
                    return operationResult;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Removes one cart entry. The route takes a list of cart ids in the body and the acting
        /// user's email in the query, both filled here from the argument and AppConfig.UserProfile.
        /// </summary>
        public async Task<IOperationResult<ResposeModel>> DeleteUserCartItem(int cartId)
        {
            IOperationResult<ResposeModel> operationResult = new OperationResult<ResposeModel>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                // The route works on a list, so a cartId of 17 is serialized as a list holding
                // only 17.
                List<int> cartIds = new List<int>();
                cartIds.Add(cartId);

                var userEmailId = AppConfig.UserProfile?.Email;

                StringContent content = JsonConversion.Serialize(cartIds);

                string url = $"{LearningApiUri}/ShoppingCart/Delete?currentUserEmail={Uri.EscapeDataString(userEmailId)}";

                // HttpClient.DeleteAsync has no content parameter, so a hand-built
                // HttpRequestMessage is used to attach a body to the DELETE.
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Delete, url);

                request.Content = content;

                // SendAsync still merges in the client's default headers, so the Jalsanor key and
                // Accept header set above go out with this request.
                HttpResponseMessage response = await httpClient.SendAsync(request);


                if (response.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<ResposeModel>(response);
                    operationResult.Status = true;
                }

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Requests seat information for the sessions linked to the current user's email. The email
        /// is read from AppConfig.UserProfile and escaped the same way as in GetUserCartItems.
        /// </summary>
        public async Task<IOperationResult<SessionsWithSeatsInfoResponseModel>> ValidateSessionSeats()
        {
            IOperationResult<SessionsWithSeatsInfoResponseModel> operationResult = new OperationResult<SessionsWithSeatsInfoResponseModel>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                Guid UserObjectId = Guid.Parse(AppConfig.UserProfile?.ObjectId);

                var userEmailId = AppConfig.UserProfile?.Email;

                string url = $"{LearningApiUri}/ShoppingCart/SessionsWithSeatsInfo?userEmail={Uri.EscapeDataString(userEmailId)}";

                HttpResponseMessage result = await httpClient.GetAsync(url);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<SessionsWithSeatsInfoResponseModel>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Creates an order through the free-of-charge route, posting the PaymentDto as the body.
        /// </summary>
        public async Task<IOperationResult<PaymentResponse>> FreeOfChargePayment(PaymentDto paymentDto)
        {
            IOperationResult<PaymentResponse> operationResult = new OperationResult<PaymentResponse>();
            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(paymentDto);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Payment/CreateOrder/FreeOfCharge", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<PaymentResponse>(result);
                    // Status comes from the body's IsSuccessful flag, not the HTTP code. A 200
                    // reply whose body says IsSuccessful false gives Status false while Result
                    // still holds the server's details.
                    operationResult.Status = operationResult.Result.IsSuccessful;
                }

            }

            catch(Exception ex) 
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Same flow as FreeOfChargePayment with the same PaymentDto shape; only the route differs.
        /// </summary>
        public async Task<IOperationResult<PaymentResponse>> ChargeAccountPayment(PaymentDto paymentDto)
        {
            IOperationResult<PaymentResponse> operationResult = new OperationResult<PaymentResponse>();

            try
            {

                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(paymentDto);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Payment/CreateOrder/ChargeAccount", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<PaymentResponse>(result);
                    // As on the free route, a 2xx reply with IsSuccessful false leaves Status
                    // false and Result filled.
                    operationResult.Status = operationResult.Result.IsSuccessful;
                }
            }
            catch (Exception ex)
            {

                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;

        }

        /// <summary>
        /// Fetches the summary for one order, identified by its Guid.
        /// </summary>
        public async Task<IOperationResult<OrderSummaryModel>> OrderConfirmation(Guid orderId)
        {
            IOperationResult<OrderSummaryModel> operationResult = new OperationResult<OrderSummaryModel>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                // A Guid interpolates in its default form of hex digits and hyphens, which needs
                // no escaping in a query string.
                string url = $"{LearningApiUri}/Payment/OrderConfirmation?orderId={orderId}";

                HttpResponseMessage result = await httpClient.GetAsync(url);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<OrderSummaryModel>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;

        }

        /// <summary>
        /// Posts MyCoursesDTO to /Course/MyCourses and returns the registered-courses model. Status
        /// tracks only the HTTP code.
        /// </summary>
        public async Task<IOperationResult<RegisteredCoursesModel>> GetMyCourses(MyCoursesDTO myCoursesDTO)
        {
           
            IOperationResult<RegisteredCoursesModel> operationResult = new OperationResult<RegisteredCoursesModel>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(myCoursesDTO);
                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Course/MyCourses", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<RegisteredCoursesModel>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
            return operationResult;
        }

        /// <summary>
        /// Checks for a user record matching the signed-in mail. Unlike the cart calls, it reads
        /// AppConfig.UserInfo.Mail instead of the stored profile, so it does not depend on GetUser
        /// having run.
        /// </summary>
        public async Task<IOperationResult<UserExistanceResponse>> ValidateUserExistenceInBrightSpace()
        {
            IOperationResult<UserExistanceResponse> operationResult = new OperationResult<UserExistanceResponse>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                var userEmailId = AppConfig.UserInfo.Mail ;

                string url = $"{LearningApiUri}/Course/UserBasicInfo?email={Uri.EscapeDataString(userEmailId)}";

                HttpResponseMessage result = await httpClient.GetAsync(url);
                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<UserExistanceResponse>(result);
                    // Status mirrors the body's IsSuccessful flag. A 2xx reply with IsSuccessful
                    // false yields Status false, while Result still holds the body.
                    operationResult.Status = operationResult.Result.IsSuccessful;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Posts VideoDTO to /Video/RecommendedVideos. GetAllVideos sends the same DTO type to
        /// /Video/Videos and parses the same list type, so the two differ only by route.
        /// </summary>
        public async Task<IOperationResult<List<VideoResponseModel>>> GetRecommendedVideos(VideoDTO videoDTO)
        {
            IOperationResult<List<VideoResponseModel>> operationResult = new OperationResult<List<VideoResponseModel>>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(videoDTO);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Video/RecommendedVideos", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<List<VideoResponseModel>>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Status is true on any 2xx reply, including one that deserializes to an empty list, so an
        /// empty result is not a failure here.
        /// </summary>
        public async Task<IOperationResult<List<VideoResponseModel>>> GetAllVideos(VideoDTO videoDTO)
        {
            IOperationResult<List<VideoResponseModel>> operationResult = new OperationResult<List<VideoResponseModel>>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(videoDTO);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Video/Videos", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<List<VideoResponseModel>>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Posts the filter request to /Video/VideoFilters and returns the filter data as one
        /// VideosFilterResponse.
        /// </summary>
        public async Task<IOperationResult<VideosFilterResponse>> GetVideosFiltersData(VideoFilterRequestDTO videoFilterRequestDTO)
        {
            IOperationResult<VideosFilterResponse> operationResult = new OperationResult<VideosFilterResponse>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(videoFilterRequestDTO);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Video/VideoFilters", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<VideosFilterResponse>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Gets the number of course approval requests for the current user, keyed by the object id
        /// stored on AppConfig.UserProfile.
        /// </summary>
        public async Task<IOperationResult<CourseApprovalsRequestCount>> GetCourseRequestApprovalCount()
        {
            IOperationResult<CourseApprovalsRequestCount> operationResult = new OperationResult<CourseApprovalsRequestCount>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                var azureObjectId = AppConfig.UserProfile?.ObjectId ;

                // The object id is inserted without escaping. If the profile or its ObjectId is
                // null, interpolation writes nothing and the query ends in userAADId= with an
                // empty value.
                string url = $"{LearningApiUri}/CourseApproval/ApprovalRequestCount?userAADId={azureObjectId}";

                HttpResponseMessage result = await httpClient.GetAsync(url);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<CourseApprovalsRequestCount>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }


            return operationResult;
        }

        /// <summary>
        /// Posts CourseApprovalDto to /CourseApproval/MyRequests and returns the matching requests.
        /// </summary>
        public async Task<IOperationResult<List<MyCourseApprovalsRequest>>> GetCourseApprovalRequestList(CourseApprovalDto courseApprovalDto)
        {
            IOperationResult<List<MyCourseApprovalsRequest>> operationResult = new OperationResult<List<MyCourseApprovalsRequest>>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(courseApprovalDto);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/CourseApproval/MyRequests", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<List<MyCourseApprovalsRequest>>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;

        }

        /// <summary>
        /// Takes the same CourseApprovalDto as GetCourseApprovalRequestList, but posts to
        /// /CourseApproval/ApprovalRequests and parses approver-side entries.
        /// </summary>
        public async Task<IOperationResult<List<CourseApprovalsApproverRequest>>> GetApproverCourseApprovalsList(CourseApprovalDto courseApprovalDto)
        {
            IOperationResult<List<CourseApprovalsApproverRequest>> operationResult = new OperationResult<List<CourseApprovalsApproverRequest>>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(courseApprovalDto);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/CourseApproval/ApprovalRequests", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<List<CourseApprovalsApproverRequest>>(result);
                    operationResult.Status = true;

                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Submits a course approval request to /Course/SaveApprovalRequest. The reply is parsed as
        /// SessionEndedResponse, the type CheckIsSessionEnded also uses, and Status is true on any
        /// 2xx reply.
        /// </summary>
        public async Task<IOperationResult<SessionEndedResponse>> SaveApprovalRequest(CourseDetailsApprovalRequest courseDetailsApprovalRequest)
        {
            IOperationResult<SessionEndedResponse> operationResult = new OperationResult<SessionEndedResponse>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(courseDetailsApprovalRequest);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Course/SaveApprovalRequest", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<SessionEndedResponse>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {

                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
            return operationResult;
        }

        /// <summary>
        /// Rejects an approval request by posting the reject DTO to /CourseApproval/RejectRequest.
        /// </summary>
        public async Task<IOperationResult<CourseApprovalRejectResponse>> RejectCourseApprovalRequest(CourseApprovalsRejectDto courseApprovalsRejectDto)
        {
            IOperationResult<CourseApprovalRejectResponse> operationResult = new OperationResult<CourseApprovalRejectResponse>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(courseApprovalsRejectDto);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/CourseApproval/RejectRequest", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<CourseApprovalRejectResponse>(result);
                    // Status and Message are both copied from the body. A 2xx reply whose body
                    // reports Status false still passes the server's message through to the
                    // caller.
                    operationResult.Status = operationResult.Result.Status;
                    operationResult.Message = operationResult.Result.Message;
                }
            }
            catch (Exception ex)
            {

                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }


            return operationResult;
        }

        public async Task<IOperationResult<List<SessionEndedResponse>>> CheckIsSessionEnded(int sessionId)
        {
            IOperationResult<List<SessionEndedResponse>> operationResult = new OperationResult<List<SessionEndedResponse>>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                // The route takes a list of session ids, so sessionId 42 is posted as a list
                // holding only 42, and the reply is parsed as a list.
                var request = new List<int> { sessionId };

                var content = JsonConversion.Serialize(request);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Session/GetSessionHasEnded", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<List<SessionEndedResponse>>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;

        }

        public async Task<IOperationResult<List<StatusResponse>>> CheckAvailableSeats(int sessionId)
        {
            IOperationResult<List<StatusResponse>> operationResult = new OperationResult<List<StatusResponse>>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                // Wrapped in a one-element list, the same way as in CheckIsSessionEnded, because
                // /Session/GetSeatAvailable also takes a list of ids.
                var request = new List<int> { sessionId };

                var content = JsonConversion.Serialize(request);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Session/GetSeatAvailable", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<List<StatusResponse>>(result);
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Looks up another user's profile by mail, using the same UserCriteria body, Kgp key and
        /// profile host as GetUser. Unlike GetUser it never writes to AppConfig, so the signed-in
        /// user's stored profile and job types stay as they are.
        /// </summary>
        public async Task<IOperationResult<UserProfile>> GetRequesterUserTye(string userMailId)
        {
            IOperationResult<UserProfile> operationResult = new OperationResult<UserProfile>();

            try
            {
                UserCriteria userCriteria = new UserCriteria();
                userCriteria.UserName = userMailId;
                // Resets the headers to the Kgp key. A preceding learning API call leaves the
                // Jalsanor key on the shared client, and this replaces it.
                KgpSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(userCriteria);

                HttpResponseMessage result = await httpClient.PostAsync(UserProfileUri, content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<UserProfile>(result);
                    operationResult.Status = true;
                }

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Approves a request by posting a PaymentDto to /CourseApproval/ApproveRequest. The reply
        /// is a PaymentResponse, and Status follows its IsSuccessful flag, as in the payment
        /// methods.
        /// </summary>
        public async Task<IOperationResult<PaymentResponse>> ApproveCourseApprovalRequest(PaymentDto paymentDto)
        {
            IOperationResult<PaymentResponse> operationResult = new OperationResult<PaymentResponse>();
            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(paymentDto);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/CourseApproval/ApproveRequest", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<PaymentResponse>(result);
                    operationResult.Status = operationResult.Result.IsSuccessful;
                }
            }
            catch (Exception ex)
            {

                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
            return operationResult;
        }

        /// <summary>
        /// Reads the course approval setting with a plain GET that has no body or query values.
        /// </summary>
        public async Task<IOperationResult<CourseApprovalsConfiguration>> CheckIsCourseApprovalEnabled()
        {
            IOperationResult<CourseApprovalsConfiguration> operationResult = new OperationResult<CourseApprovalsConfiguration>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                HttpResponseMessage result = await httpClient.GetAsync(LearningApiUri + "/CourseApproval/IsCourseApprovalEnabled");

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<CourseApprovalsConfiguration>(result);
                    // Status carries the flag itself, so false can mean either that approval is
                    // disabled or that the call failed. Result is assigned only after a 2xx reply,
                    // which lets a caller tell the two apart.
                    operationResult.Status = operationResult.Result.IsCourseApprovalEnabled;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }


            return operationResult;
        }

        /// <summary>
        /// Posts SessionExistsDto to /CourseApproval/ValidateRequest. Status only says a 2xx reply
        /// arrived; the server's answer is in the SessionEndedResponse held in Result.
        /// </summary>
        public async Task<IOperationResult<SessionEndedResponse>> CheckIsSessionExistsInCourseApprovals(SessionExistsDto sessionExistsDto)
        {
            IOperationResult<SessionEndedResponse> operationResult = new OperationResult<SessionEndedResponse>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(sessionExistsDto);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/CourseApproval/ValidateRequest", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<SessionEndedResponse>(result);
                    operationResult.Status = true;
                }

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Posts the history DTO to /Video/UpdateVideoHistory. Status true means the server
        /// answered with a 2xx code.
        /// </summary>
        public async Task<IOperationResult<VideoHistoryResponse>> UpdateVideoHistory(VideoHistoryDto videoHistoryDto)
        {
            IOperationResult<VideoHistoryResponse> operationResult = new OperationResult<VideoHistoryResponse>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(videoHistoryDto);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Video/UpdateVideoHistory", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<VideoHistoryResponse>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }
        /// <summary>
        /// Gets version ids for a course. The id travels in the query string of a POST with no
        /// body, and the reply is parsed as a list of nullable ints, so individual entries can come
        /// back null.
        /// </summary>
        public async Task<IOperationResult<List<Int32?>>> GetVersionedIds(int courseId)
        {
            IOperationResult<List<Int32?>> operationResult = new OperationResult<List<Int32?>>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                var parameters = new Dictionary<string, string>
                {
                    {"courseId", courseId.ToString()}
                };

                // FormUrlEncodedContent is used only to produce an encoded key=value string.
                // courseId 42 becomes courseId=42, which is appended after the question mark
                // below.
                var content = new FormUrlEncodedContent(parameters).ReadAsStringAsync().Result;

                var endpoint = LearningApiUri + "/Course/GetVersionIds" + "?" + content;

                // Built without content, so the POST has an empty body. SendAsync still applies
                // the default headers set above.
                var request = new HttpRequestMessage(HttpMethod.Post, endpoint);

                HttpResponseMessage result = await httpClient.SendAsync(request);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<List<Int32?>>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Posts CourseDTO to /Course/GetBaseVersions and parses the same Course list type that
        /// GetFeaturedCatalogCourses returns.
        /// </summary>
        public async Task<IOperationResult<List<Course>>> GetVersionedCourses(CourseDTO courseDTO)
        {
            IOperationResult<List<Course>> operationResult = new OperationResult<List<Course>>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(courseDTO);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/Course/GetBaseVersions", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<List<Course>>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Fetches the latest app version record for the platform the app is running on.
        /// </summary>
        public async Task<IOperationResult<AutoUpdateDto>> GetMobileAppLatestVersion()
        {
            IOperationResult<AutoUpdateDto> operationResult = new OperationResult<AutoUpdateDto>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                // Device.RuntimePlatform is the Xamarin.Forms platform name, such as Android or
                // iOS. It is interpolated as is, so on Android the query reads deviceType=Android.
                var deviceType = Device.RuntimePlatform;

                var url = $"{LearningApiUri}/MobileAppSetting?deviceType={deviceType}" ;

                HttpResponseMessage result = await httpClient.GetAsync(url);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<AutoUpdateDto>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Sends version information for this platform: the platform goes in the query, the
        /// AutoUpdateDto in the body, both on one POST to /MobileAppSetting. That is the route
        /// GetMobileAppLatestVersion reads with GET.
        /// </summary>
        public async Task<IOperationResult<VersonUpdateReponseDto>> UpdateAppVersionInformation(AutoUpdateDto autoUpdateDto)
        {
            IOperationResult<VersonUpdateReponseDto> operationResult = new OperationResult<VersonUpdateReponseDto>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                var parameters = new Dictionary<string, string>()
                {
                    {"deviceType", Device.RuntimePlatform }
                };

                // Form encoding turns the platform name into deviceType=Android (or
                // deviceType=iOS), escaping it if needed, before it is joined onto the route.
                var content = new FormUrlEncodedContent(parameters).ReadAsStringAsync().Result;

                var endpoint = LearningApiUri + "/MobileAppSetting" + "?" + content;

                StringContent appVersionContent = JsonConversion.Serialize(autoUpdateDto);

                HttpResponseMessage result = await httpClient.PostAsync(endpoint, appVersionContent);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<VersonUpdateReponseDto>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Posts ApprovalRequestDto to /ShoppingCart/IsExist and returns a list of
        /// SessionEndedResponse entries. Status only marks a 2xx reply.
        /// </summary>
        public async Task<IOperationResult<List<SessionEndedResponse>>> CheckSessionExitsInCart(ApprovalRequestDto approvalRequestDto)
        {
            IOperationResult<List<SessionEndedResponse>> operationResult = new OperationResult<List<SessionEndedResponse>>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                StringContent content = JsonConversion.Serialize(approvalRequestDto);

                HttpResponseMessage result = await httpClient.PostAsync(LearningApiUri + "/ShoppingCart/IsExist", content);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<List<SessionEndedResponse>>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }

        /// <summary>
        /// Checks prerequisite completion for one course and one user, both passed in instead of
        /// read from AppConfig.
        /// </summary>
        public async Task<IOperationResult<PreRequisitesResponse>> CheckAllPrerequisitesCompleted(int courseId, Guid azureId)
        {
            IOperationResult<PreRequisitesResponse> operationResult = new OperationResult<PreRequisitesResponse>();

            try
            {
                JalsanorSubscriptionKeyHeader();

                // An int and a Guid need no escaping, so courseId 7 gives ?courseId=7&azureADId=
                // followed by the hyphenated Guid.
                string url = $"{LearningApiUri}/Course/HasAllPrerequisitesCompleted?courseId={courseId}&azureADId={azureId}";

                HttpResponseMessage result = await httpClient.GetAsync(url);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<PreRequisitesResponse>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }

            return operationResult;
        }
        /// <summary>
        /// Requests the value the server returns for the TouDocument storage type from
        /// /Common/CdnUrl. The whole body is deserialized as a single string.
        /// </summary>
        public async Task<IOperationResult<string>> GetTermsOfUse()
        {
            IOperationResult<string> operationResult = new OperationResult<string>();
            try
            {
                JalsanorSubscriptionKeyHeader();

                var url = $"{LearningApiUri}/Common/CdnUrl?storageType=TouDocument";

                HttpResponseMessage result = await httpClient.GetAsync(url);

                if (result.IsSuccessStatusCode)
                {
                    operationResult.Result = await JsonConversion.Deserialize<string>(result);
                    operationResult.Status = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
            return operationResult;
        }
    }
}

/*
 * Holds the app's settings: endpoint addresses built from two base URLs, Microsoft sign-in and
 * Graph settings, storage keys, page and parameter names, and display strings. The endpoint
 * constants are const, so their values are copied into every caller at build time and any change
 * needs those callers rebuilt. The Microsoft section is computed at runtime instead. This lets the
 * ZENDERIA_API_HOST environment variable swap the scheme and host of the Graph and login addresses
 * while keeping their paths.
 */
using System;
using Xamarin.Essentials;

namespace ZendeRia.Utilities
{
    public class Constants
    {
        /// <summary>
        /// Name of the header that Azure API Management reads a subscription key from.
        /// </summary>
        public const string OCP_APIM_SUBSCRIPTION_KEY = "Ocp-Apim-Subscription-Key";

        /// <summary>
        /// Has no trailing slash, so endpoints built from it start their path with a slash, as
        /// GET_USER_PROFILE_API does with /api/getUserProfile.
        /// </summary>
        private const string KGP_BASE_URL = "https://portal-api.example/commonapi-prod";


        #region KGP Configuration

        public const string KGP_OCP_APIM_SUBSCRIPTION_VALUE = "<KGP_SUBSCRIPTION_KEY>";

        #endregion


        #region JALSANOR Configuration

        /// <summary>
        /// Ends with a slash, so every endpoint below appends a path with no leading slash.
        /// GET_COURSE_CATEGORIES, for example, becomes this base followed by Course/Categories.
        /// </summary>
        private const string JALSANOR_BASE_URL = "https://academy-api.example/v1/api/v1/";

        public const string JALSANOR_OCP_APIM_PRIMARY_SUBSCRIPTION_VALUE = "<JALSANOR_SUBSCRIPTION_KEY>";
        #endregion

        #region Url's

        /// <summary>
        /// Plain site addresses, not prefixed with either API base.
        /// </summary>
        public const string KGP_URL = "https://portal.example/";

        public const string IXBERIA_URL = "https://myportal.example/";

        #endregion

        #region Service Calls

        #region KGP WS CALL

        public const string GET_USER_PROFILE_API = KGP_BASE_URL + "/api/getUserProfile";


        #endregion

        #region JALSANOR WS CALL

        public const string GET_COURSE_CATEGORIES = JALSANOR_BASE_URL + "Course/Categories";

        public const string GET_COURSE_DETAILS = JALSANOR_BASE_URL + "Course/CourseDetails";

        public const string GET_VIEWSCHEDULES_DETAILS = JALSANOR_BASE_URL + "Session/Schedules";

        public const string GET_FEATURED_CATALOG_COURSES = JALSANOR_BASE_URL + "Course/GetAll";

        public const string GET_USER_CART_ITEMS = JALSANOR_BASE_URL + "ShoppingCart/ShoppingCartList";

        public const string ADD_ITEM_TO_CART = JALSANOR_BASE_URL + "ShoppingCart/Add";

        public const string DELETE_ITEM_FROM_CART = JALSANOR_BASE_URL + "ShoppingCart/Delete";



        public const string PAYMENT_CHARGE_ACCOUNT = JALSANOR_BASE_URL + "Payment/CreateOrder/ChargeAccount";

        public const string PAYMENT_FREE_OF_CHARGE = JALSANOR_BASE_URL + "Payment/CreateOrder/FreeOfCharge";

        public const string PAYMENT_ORDER_CONFIRMARION = JALSANOR_BASE_URL + "Payment/OrderConfirmation";

        public const string VALIDATE_SESSION_SEATS = JALSANOR_BASE_URL + "ShoppingCart/SessionsWithSeatsInfo";

        public const string IS_COURSE_EXISTS_IN_CART = JALSANOR_BASE_URL + "ShoppingCart/IsExist";


        public const string GET_USER_REGISTERED_COURSES = JALSANOR_BASE_URL + "Course/MyCourses";

        public const string VALIDATE_USER_EXISTANCE_IN_BRIGHT_SPACE = JALSANOR_BASE_URL + "Course/UserBasicInfo";

        public const string GET_RECOMMENDED_VIDEOS = JALSANOR_BASE_URL + "Video/RecommendedVideos";

        public const string GET_ALL_VIDEOS = JALSANOR_BASE_URL + "Video/Videos";

        public const string GET_ALL_VIDOES_FILTER_DATA = JALSANOR_BASE_URL + "Video/VideoFilters";

        public const string GET_COUSRE_APPROVER_REQUEST_LIST = JALSANOR_BASE_URL + "CourseApproval/ApprovalRequests";

        public const string GET_MY_COURSE_APPROVAL_REQUEST_LIST = JALSANOR_BASE_URL + "CourseApproval/MyRequests";

        public const string GET_APPROVAL_REQUEST_COUNT = JALSANOR_BASE_URL + "CourseApproval/ApprovalRequestCount";

        public const string SAVE_APPROVAL_REQUEST = JALSANOR_BASE_URL + "Course/SaveApprovalRequest";

        public const string APRROVE_COURSE_APPROVAL_REQUEST = JALSANOR_BASE_URL + "CourseApproval/ApproveRequest";


        public const string REJECT_COURSE_APPROVAL_REQUEST = JALSANOR_BASE_URL + "CourseApproval/RejectRequest";

        public const string IS_SESSION_ENDED = JALSANOR_BASE_URL + "Session/GetSessionHasEnded";

        public const string CHECK_IS_SEATS_AVAILABLE = JALSANOR_BASE_URL + "Session/GetSeatAvailable";

        public const string CHECK_IS_COURSE_APPROVAL_ENABLED = JALSANOR_BASE_URL + "CourseApproval/IsCourseApprovalEnabled";

        public const string CHECK_IS_SESSION_IS_EXISTS_IN_COURSEAPPROVALS = JALSANOR_BASE_URL + "CourseApproval/ValidateRequest";

        public const string UPDATE_VIDEO_HISTORY = JALSANOR_BASE_URL + "Video/UpdateVideoHistory";
        
        public const string GET_BASE_VERSIONS = JALSANOR_BASE_URL + "Course/GetBaseVersions";
        
        public const string GET_VERSIONS = JALSANOR_BASE_URL + "Course/GetVersionIds";

        /// <summary>
        /// This constant and UPDATE_APP_VERSION_INFORMATION resolve to the same address; only the
        /// calling code tells the two uses apart.
        /// </summary>
        public const string GET_MOBILE_APP_LATEST_VERSION = JALSANOR_BASE_URL + "MobileAppSetting";

        public const string UPDATE_APP_VERSION_INFORMATION = JALSANOR_BASE_URL + "MobileAppSetting";

        public const string HAS_All_PREREQUISITIES_COMPLETED = JALSANOR_BASE_URL + "Course/HasAllPrerequisitesCompleted";

        /// <summary>
        /// All these endpoints are joined to JALSANOR_BASE_URL at compile time, so changing that
        /// base alone moves every one of them together.
        /// </summary>
        public const string CDN_URL = JALSANOR_BASE_URL + "Common/CdnUrl";



        #endregion

        #endregion

        #region Microsoft Constants
        /// <summary>
        /// Client ID that AuthService passes to PublicClientApplicationBuilder.Create.
        /// </summary>
        public static readonly string ClientID = "<CLIENT_ID>";
        /// <summary>
        /// Interpolated into MicrosoftBaseUrl to form the tenant-specific sign-in authority.
        /// </summary>
        public static readonly string TenantId = "<TENANT_ID>";
        /// <summary>
        /// AuthService also uses this value as the iOS keychain security group for MSAL's token
        /// cache.
        /// </summary>
        public static readonly string AppId = "com.example.academy";//Bundle Id

        /// <summary>
        /// Graph permission requested in both the silent and the interactive token calls. It covers
        /// the profile and photo reads GraphService makes on /me.
        /// </summary>
        public static readonly string[] Scopes = { "User.Read" };
        /// <summary>
        /// When ZENDERIA_API_HOST is set and non-empty, replaces everything before the path with
        /// its value; otherwise returns url unchanged. The path starts at the first slash after the
        /// scheme's "//". For the Graph URL, IndexOf("//") is 6, so the search starts at 8 and
        /// finds the slash before v1.0. A host value H/ is trimmed to H and yields H/v1.0/me.
        /// </summary>
        public static string ApiHost(string url) => Environment.GetEnvironmentVariable("ZENDERIA_API_HOST") is string h && h != "" ? h.TrimEnd('/') + url.Substring(url.IndexOf('/', url.IndexOf("//") + 2)) : url;
        /// <summary>
        /// Evaluated on each access, so a change to the environment variable applies on the next
        /// read.
        /// </summary>
        public static string GraphBaseUrl => ApiHost("https://graph.microsoft.com/v1.0/me");
        /// <summary>
        /// Built on the already redirected GraphBaseUrl, so the host swap happens only once. $value
        /// stays literal text because only braces interpolate, and this Graph segment returns the
        /// photo's binary content.
        /// </summary>
        public static string GraphProfilePicUrl => $"{GraphBaseUrl}/photo/$value";
        /// <summary>
        /// Tenant-specific authority. With the override set, the path keeps the tenant ID, because
        /// the first slash after the host is the one before TenantId.
        /// </summary>
        public static string MicrosoftBaseUrl => ApiHost($"https://login.microsoftonline.com/{TenantId}");
        #endregion

        #region Cache
        /// <summary>
        /// SecureStorage key under which AuthService writes the access token and GraphService reads
        /// it. Both sides have to use this same string.
        /// </summary>
        public static string AccessToken = "AccessToken";
        /// <summary>
        /// Authentication scheme that GraphService places before the token in the Authorization
        /// header.
        /// </summary>
        public static string Bearer = "Bearer";
        #endregion


        #region App Pages Titles 

        /// <summary>
        /// Navigation page names. Callers receive only the string value, so editing a value changes
        /// the name every caller uses.
        /// </summary>
        public const string VIDEOS_PAGE = "VideosPage";
        public const string BOTTOM_NAVIGATION_PAGE = "BottomNavigationPage";
        public const string COURSE_DETAIILS_PAGE = "CourseDetailsPage";
        public const string CART_PAGE = "CartPage";
        public const string ORDER_CONFIRMATION_PAGE = "OrderConfirmationPage";
        public const string COURSE_APPROVALS_PAGE = "CourseApprovalsPage";
        public const string COURSE_APPROVERS_DIALOG = "CourseApprovalsDialog";
        #endregion

        #region Page Parameters
        /// <summary>
        /// Keys for values passed between pages. Some values differ in spelling from their constant
        /// names, as SELECTED_DATE shows, and both sides match on the value.
        /// </summary>
        public const string START_DATE = "StartDate";
        public const string END_DATE = "EndDate";
        public const string CALENDAR_TYPE = "CalendarType";
        public const string SELECTED_DATE = "SelcetedDate";
        public const string COURSE_ID = "CourseId";
        public const string SESSIONS = "Sessions";
        public const string COURSE_NAME = "CourseName";
        public const string MEETING_URL = "MeetingUrl";
        public const string AFTER_LOGIN = "AfterLogin";
        public const string CATALOG_FILTERED_DATA = "CatalogFilteredData";
        public const string CATALOG_COURSES = "CatalogCoures";
        public const string ON_CATALOG_FILTER_RESET = "OnCatalogFilterReset";
        public const string COURSE_DETAILS = "CourseDetails";
        public const string TOTAL_AMOUNT = "TotalAmount";
        public const string TOTAL_PROMOTION_AMOUNT = "TotalPromotionAmount";
        public const string ORDER_CONFIRMATION_DATA = "OrderConfirmationData";
        public const string DIGITAL_SESSION = "DigitalSession";
        public const string MY_COURSES_FILTERED_DATA = "MyCoursesFilteredData";
        public const string MY_COURSE_DETAILS = "MyCourseDetails";
        public const string VIDEOS_FILTERED_DATA = "VideosFilteredData";
        public const string IS_FAVORITE_CHECKED = "IsFavouritChecked";
        public const string IS_WATCH_HISTOTY_CHECKED = "IsWatchHistoryChecked";
        public const string GO_TO_MYCOURSES = "GoToMycourses";
        public const string LAUNCH_COURSE_DATA = "LaunchCourseData";
        public const string VERSIONED_COURSES_LIST = "VersionedCoursesList";
        public const string APP_VERSION = "AppVersion";
        public const string APP_REDIRECT_URL = "AppRedirectUrl";
        public const string PRE_REQUISITES_MESSAGE = "PreRequistesMessage";
        #endregion

        #region Preference

        /// <summary>
        /// Preference key under which GraphService stores the Base64 profile photo.
        /// </summary>
        public const string PROFILE_NAME = "Profile Name";
        /// <summary>
        /// Preference key under which GraphService stores the raw Graph profile JSON.
        /// </summary>
        public const string USER_INFO = "userInfo";

        /// <summary>
        /// Picks the MSAL redirect URI for the running platform and returns an empty string on any
        /// platform other than Android or iOS.
        /// </summary>
        public static string RedirectUri
        {
            get
            {
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    return AndroidRedirectUri;
                }
                else if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    return IOSRedirectUri;
                }
                else
                {
                    return string.Empty;
                }
            }
        }



        public const string AndroidRedirectUri = "msauth://com.example.academy/<SIGNATURE_HASH>";

        public const string IOSRedirectUri = "msauth.com.example.academy://auth";


        #endregion

        #region Image Resource Keys
        public const string CALENDAR_ICON = "CalendarIcon";
        public const string Tile_ICON = "TileIcon";


        public const string LOADING = "Loading";

        public const string ALL = "All";


        #endregion

        #region Alert messages


        #region Cart Items
        public const string ShoppingCartItemDoesnotExist = "This Shopping Cart Item doesn't exist";
        public const string SHOPPING_CART_DELETE_SUCCESS = "Shopping Cart Item deleted successfully";

        public const string Shopping_CART_ITEM_ALREADY_EXIST = "This course is already exists in your shopping cart";
        public const string Shopping_CART_ADD_SUCCESS = "Course Successfully added to Cart";

        #endregion

        #region Videos
        /// <summary>
        /// Prefix for a watch link; the video ID is appended directly after v=.
        /// </summary>
        public const string YOUTUBE_BASE_URL = "https://www.youtube.com/watch?v=";

        /// <summary>
        /// Helper.GetYouTubeThumbnail builds thumbnail links from this prefix, then the video ID,
        /// then YOUTUBE_MQ_DEFAULT.
        /// </summary>
        public const string YOUTUBE_IMG_BASE_URL = "http://img.youtube.com/vi/";

        public const string YOUTUBE_MQ_DEFAULT = "/0.jpg";
        #endregion

        #endregion


        #region Date

        public const string KA_LEARNER = "KA Learner";
        /// <summary>
        /// Month first, then day, then a four-digit year, with month and day zero-padded to two
        /// digits.
        /// </summary>
        public const string DATE_FORMAT = "MM/dd/yyyy";

        #endregion

        #region Courses
        public const string ALL_ENROLLED_COURSES = "All Enrolled Courses";
        public const string COURSES_UPCOMING = "Courses Upcoming";
        public const string COURSES_ONGOING = "Courses Ongoing";
        public const string NEWLY_ASSIGNED = "NewlyAssigned";
        #endregion

        #region Course Approvals

        public const string MY_COURSE_APPROVAL_REQUEST = "MyCourseApprovalRequest";

        public const string DUE_SOON_COURSES = "Due Soon";

        public const string COURSE_APPROVALS_APPROVER_REQUEST = "CousreApprovalApproverRequest";

        public const string APPROVERS_NAMES = "ApproversNames";
        public const string REJECTED = "Rejected";
        public const string APPROVED = "Approved";
        #endregion


        #region Filter Constants
        public const string DIGITAL = "Digital";
        #endregion


        #region Constants
        public const string VIDEO_NOT_FOUND = "default_thumbnail.png";
        public const string APPLICATION_JSON = "application/json";
        public const string COURSE_APPROVAL_SUCCESS_MESSAGE = "Your course approval request has been submitted successfully";
        #endregion


        #region Course Enrollment Status
        public const string NEW_ORDER = "NewOrder";
        public const string ENROLLED = "Enrolled";
        public const string INPROGRESS = "InProgress";
        public const string COMPLETED = "Completed";
        public const string DUESOON = "DueSoon";
        public const string UPCOMING = "Upcoming";
        public const string CANCELLED = "Cancelled";
        public const string COURSES_IN_PROGRESS = "Courses In Progress";
        public const string NEWLY_ASSIGNED_COURSES = "Newly Assigned";
        public const string NOT_ENROLLED = "NotEnrolled";
        public const string FAVOURITES = "Favourites";
        public const string WATCH_HISTORY = "WatchHistory";

        public const string PENDING = "Pending";
        #endregion
        #region Permission Level

        public const string VIRTUAL = "Virtual";

        #endregion

        #region Environments

        public const string UAT = "UAT";
        public const string PRODUCTION = "PROD";
        public const string QA = "QA";

        public const string DEV = "DEV";
        #endregion

        /// <summary>
        /// Compile-time constant set to the PROD value; selecting another environment means
        /// changing this line and rebuilding.
        /// </summary>
        public const string ENVIRONMENT = Constants.PRODUCTION;
    }
}

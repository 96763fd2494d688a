/*
 * Submits an approval request for one course session, filled from the signed-in user's profile,
 * through the rest service. OnNavigatedTo must run first, because it stores the session that the
 * command reads for the session and course ids. A successful response closes the dialog and shows
 * the message the server returned; a failed status shows a generic warning. Any exception is
 * logged and not rethrown.
 */
namespace ZendeRia.ViewModels.Dialogs
{
    using System;
    using System.Reflection;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using ZendeRia.Logger;
    using ZendeRia.Models.CourseDetails;
    using ZendeRia.Resources;
    using ZendeRia.Services.Interfaces;
    using ZendeRia.Utilities;
    using ZendeRia.Utilities.Extensions;
    using ZendeRia.ViewModels.Base;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;

    /// <summary>
    /// CourseApprovalDialog ViewModel Class
    /// </summary>
    /// <seealso cref="ZendeRia.ViewModels.Base.PageViewModelBase" />
    public class CourseApprovalDialogViewModel : PageViewModelBase
    {
        #region Private Variables        
        /// <summary>
        /// Instance of class SessionsModel
        /// </summary>
        private SessionsModel session;

        /// <summary>
        /// The course approval command
        /// </summary>
        private DelegateCommand courseApprovalCommand;
        #endregion
        #region Public Properties               
        /// <summary>
        /// Gets the course approval command.
        /// </summary>
        /// <value>
        /// The course approval command.
        /// </value>
        public DelegateCommand CourseApprovalCommand => courseApprovalCommand ?? (courseApprovalCommand = new DelegateCommand(async () => await ExecuteCourseApprovalCommand()));
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CourseApprovalDialogViewModel"/> class.
        /// </summary>
        /// <param name="restService">The rest service.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="authService">Instance of authentication service</param>
        /// <param name="pageDialogService">Instance of pageDialogService</param>
        public CourseApprovalDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService)
            : base(restService, navigationService, authService, pageDialogService)
        {
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Method to execute CourseApproval Command
        /// </summary>
        private async Task ExecuteCourseApprovalCommand()
        {
            try
            {
                // If session or AppConfig.UserProfile is null, the read throws, the catch below
                // logs it, and no alert is shown.
                var courseDetailsApprovalRequest = new CourseDetailsApprovalRequest()
                {
                    AzureADId = AppConfig.UserProfile?.ObjectId,
                    SessionId = session.Id,
                    CompanyId = AppConfig.UserProfile.CompanyId,
                    CourseId = session.CourseId,
                    Email = AppConfig.UserProfile.Email,
                    FirstName = AppConfig.UserProfile?.FirstName,
                    LastName = AppConfig.UserProfile?.LastName,
                    Manager = AppConfig.UserProfile?.Manager,
                    UserType = AppConfig.UserProfile?.UserType.ToJalsanorUserType().ToString()
                };

                // The loading indicator covers the wait for the rest call and is hidden as soon as
                // the result comes back.
                UserDialogs.Instance.ShowLoading(AppResource.Loading);

                var result = await this.restService.SaveApprovalRequest(courseDetailsApprovalRequest);
                UserDialogs.Instance.HideLoading();

                // Status is the only success test; Result is read only on this branch.
                if (result.Status)
                {
                    // The dialog is closed before the alert, so the server's message appears after
                    // the dialog has been dismissed.
                    await navigationService.GoBackAsync();
                    await UserDialogs.Instance.AlertAsync(result.Result.ReturnMessage, AppResource.Information, AppResource.Ok);
                }
                else
                {
                    // A failed status shows the generic error text, not a message from the
                    // response.
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the class and method names and then ends here, so
                // the command never rethrows.
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Method to handle data on view navigated
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Without the "Sessions" key, session keeps its earlier value, which is null on a
            // fresh instance.
            if (parameters.ContainsKey("Sessions"))
            {
                session = parameters.GetValue<SessionsModel>("Sessions");
            }
        }
        #endregion
    }
}

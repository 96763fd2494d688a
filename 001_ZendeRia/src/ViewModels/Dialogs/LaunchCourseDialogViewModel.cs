namespace ZendeRia.ViewModels.Dialogs
{
    using System;
    using System.Threading.Tasks;
    using ZendeRia.Models.Courses;
    using ZendeRia.Resources;
    using ZendeRia.Services.Interfaces;
    using ZendeRia.ViewModels.Base;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using Xamarin.Essentials;

    /// <summary>
    /// LaunchCourseDialog ViewModel Class
    /// </summary>
    /// <seealso cref="ZendeRia.ViewModels.Base.PageViewModelBase" />
    public class LaunchCourseDialogViewModel : PageViewModelBase
    {
        #region Private Variables        
        /// <summary>
        /// Instance of LaunchCourceModel
        /// </summary>
        private LaunchCourseModel launchCourseData;

        /// <summary>
        /// The show virtual class command
        /// </summary>
        private DelegateCommand showVirtualClassCommand;

        /// <summary>
        /// The access course content command
        /// </summary>
        private DelegateCommand accessCourseContentCommand;
        #endregion
        #region Public Properties        
        /// <summary>
        /// Gets or sets the launch course data.
        /// </summary>
        /// <value>
        /// The launch course data.
        /// </value>
        public LaunchCourseModel LaunchCourseData
        {
            get => launchCourseData;
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set => this.SetProperty(ref launchCourseData, value);
        }
        /// <summary>
        /// Gets the show virtual class command.
        /// </summary>
        /// <value>
        /// The show virtual class command.
        /// </value>
        public DelegateCommand ShowVirtualClassCommand => showVirtualClassCommand ?? (showVirtualClassCommand = new DelegateCommand(async () => await ExecuteShowVirtualClassCommand()));

        /// <summary>
        /// Gets the access course content command.
        /// </summary>
        /// <value>
        /// The access course content command.
        /// </value>
        public DelegateCommand AccessCourseContentCommand => accessCourseContentCommand ?? (accessCourseContentCommand = new DelegateCommand(async () => await ExecuteAccessCourseContentCommand()));
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LaunchCourseDialogViewModel"/> class.
        /// </summary>
        /// <param name="restService">The rest service.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="authService">Instance of authentication service</param>
        /// <param name="pageDialogService">Instance of pageDialogService</param>
        /// <param name="title">The title.</param>
        public LaunchCourseDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService, string title = null)
            : base(restService, navigationService, authService, pageDialogService, title)
        {
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Method to execute LaunchCourse Command
        /// </summary>
        private async Task ExecuteAccessCourseContentCommand()
        {
            // The dialog is closed first, so the course launch starts from the page underneath.
            // The launch uses the BrightSpaceUrl from the data received on navigation.
            await this.navigationService.GoBackAsync();
            await ExecuteLaunchCourseCommand(LaunchCourseData.BrightSpaceUrl);
        }

        /// <summary>
        /// Executes the show virtual class command.
        /// </summary>
        private async Task ExecuteShowVirtualClassCommand()
        {
            // The dialog is dismissed before the URL check in both branches. The missing-URL
            // warning therefore shows over the previous page, not over this dialog.
            await this.navigationService.GoBackAsync();
            
            // Only a null or empty meeting URL gets the warning. Any other string is handed to the
            // Uri constructor as an absolute address.
            if (string.IsNullOrEmpty(LaunchCourseData.MeetingUrl))
            {
                await this.pageDialogService.DisplayAlertAsync(AppResource.Warning, AppResource.Meeting_Url_Not_Found_Messgae, AppResource.Ok);
                return;
            }
            // With SystemPreferred, Xamarin.Essentials uses the platform's in-app browser view
            // where it has one, instead of switching to an external browser app.
            await Browser.OpenAsync(new Uri(LaunchCourseData.MeetingUrl), BrowserLaunchMode.SystemPreferred);
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Method to handle data on view navigated
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The key is the property name "LaunchCourseData", so callers must pass the data under
            // exactly that string.
            if (parameters.ContainsKey(nameof(LaunchCourseData)))
            {
                LaunchCourseData = parameters.GetValue<LaunchCourseModel>(nameof(LaunchCourseData));
            }
        }
        #endregion
    }
}

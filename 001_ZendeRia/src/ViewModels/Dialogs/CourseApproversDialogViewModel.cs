namespace ZendeRia.ViewModels.Dialogs
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using ZendeRia.Models.CourseApprovals;
    using ZendeRia.Services.Interfaces;
    using ZendeRia.ViewModels.Base;
    using Prism.Navigation;
    using Prism.Services;

    /// <summary>
    /// CourseApproverDialog ViewModel Class
    /// </summary>
    /// <seealso cref="ZendeRia.ViewModels.Base.PageViewModelBase" />
    public class CourseApproversDialogViewModel : PageViewModelBase
    {
        #region Private Variables        
        /// <summary>
        /// The approvers names
        /// </summary>
        private ObservableCollection<ApproversVM> approversNames;
        #endregion
        #region Public Properties       
        /// <summary>
        /// Gets or sets the approvers names.
        /// </summary>
        /// <value>
        /// The approvers names.
        /// </value>
        public ObservableCollection<ApproversVM> ApproversNames
        {
            get => approversNames;
            set => SetProperty(ref approversNames, value);
        } 
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CourseApproversDialogViewModel"/> class.
        /// </summary>
        /// <param name="restService">The rest service.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="authService">The authentication service.</param>
        /// <param name="pageDialogService">The page dialog service.</param>
        public CourseApproversDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService)
            : base(restService, navigationService, authService, pageDialogService)
        {
            
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Method to handle data on view navigated
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The list is replaced only when the key is present. Otherwise ApproversNames keeps
            // its previous value, which is null on first arrival. This override does not call the
            // base OnNavigatedTo.
            if (parameters.ContainsKey(nameof(ApproversNames)))
            {
                var data = parameters.GetValue<List<ApproversVM>>(nameof(ApproversNames));
                // The parameter must hold a non-null List<ApproversVM>, because the
                // ObservableCollection constructor throws on null. Copying into a new collection
                // and setting it through SetProperty raises PropertyChanged, so the view rebinds
                // to the new instance.
                ApproversNames = new ObservableCollection<ApproversVM>(data);
            }
        } 
        #endregion
    }
}

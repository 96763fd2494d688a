namespace ZendeRia.ViewModels.Dialogs
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using ZendeRia.Logger;
    using ZendeRia.Models.Classes.MockData;
    using ZendeRia.Models.CourseDetails;
    using ZendeRia.Resources;
    using ZendeRia.Services.Interfaces;
    using ZendeRia.ViewModels.Base;
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;

    /// <summary>
    /// CourseDetailsFilter ViewModel Class.
    /// </summary>
    /// <seealso cref="ZendeRia.ViewModels.Base.PageViewModelBase" />
    public class CourseDetailsFilterDialogViewModel : PageViewModelBase
    {
        #region Private variables        
        /// <summary>
        /// Instance of CourseDetailsModel
        /// </summary>
        private CourseDetailsModel courseDetails;
        /// <summary>
        /// Indicates is all course selected
        /// </summary>
        private bool isAllCourseSelected;
        /// <summary>
        /// Indicates is all status selected
        /// </summary>
        private bool isAllStatusSelected;
        /// <summary>
        /// Indicates is all location filter selected
        /// </summary>
        private bool isAllLocationSelected;
        /// <summary>
        /// Indicates is all instructor selected
        /// </summary>
        private bool isAllInstructorSelected;
        /// <summary>
        /// Indicates is loading completed
        /// </summary>
        private bool isLoadingCompleted;

        /// <summary>
        /// Instance of CourseType list
        /// </summary>
        private ObservableCollection<Filter> courseTypeList;

        /// <summary>
        /// Instance of Status list
        /// </summary>
        private ObservableCollection<Filter> statusList;

        /// <summary>
        /// Instance of Location list
        /// </summary>
        private ObservableCollection<Filter> locationList;

        /// <summary>
        /// Instance of Instructor list
        /// </summary>
        private ObservableCollection<Filter> instructorList;       

        /// <summary>
        /// Search text for course filter
        /// </summary>
        private string courseSearchText;

        /// <summary>
        /// Search text for location filter
        /// </summary>
        private string locationSearchText;

        /// <summary>
        /// Search text for instructor filter
        /// </summary>
        private string instructorSearchText;

        /// <summary>
        /// Search text for status filter
        /// </summary>
        private string statusSearchText;

        /// <summary>
        /// The cancel command
        /// </summary>
        private DelegateCommand cancelCommand;

        /// <summary>
        /// The filter applied command
        /// </summary>
        private DelegateCommand<object> filterAppliedCommand;
        #endregion

        #region Public Properties        

        /// <summary>
        /// Gets or sets the course details.
        /// </summary>
        /// <value>
        /// The course details.
        /// </value>
        public CourseDetailsModel CourseDetails
        {
            get => this.courseDetails;
            set => this.SetProperty(ref this.courseDetails, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is all selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is all selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsAllCourseSelected
        {
            get => this.isAllCourseSelected;
            set => SetProperty(ref this.isAllCourseSelected, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is all status selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is all status selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsAllStatusSelected
        {
            get => this.isAllStatusSelected;
            set => SetProperty(ref this.isAllStatusSelected, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is all location selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is all location selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsAllLocationSelected
        {
            get => this.isAllLocationSelected;
            set => SetProperty(ref this.isAllLocationSelected, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is all instructor selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is all instructor selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsAllInstructorSelected
        {
            get => this.isAllInstructorSelected;
            set => SetProperty(ref this.isAllInstructorSelected, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether loading is completed.
        /// </summary>
        /// <value>
        /// <c>true</c> if loading is completed; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoadingCompleted
        {
            get => this.isLoadingCompleted;
            set => SetProperty(ref this.isLoadingCompleted, value);
        }

        /// <summary>
        /// Gets or sets the course type list.
        /// </summary>
        /// <value>
        /// The course type list.
        /// </value>
        public ObservableCollection<Filter> CourseTypeList
        {
            get => courseTypeList;
            set => SetProperty(ref courseTypeList, value);
        }

        /// <summary>
        /// Gets or sets the status list.
        /// </summary>
        /// <value>
        /// The status list.
        /// </value>
        public ObservableCollection<Filter> StatusList
        {
            get => statusList;
            set => SetProperty(ref statusList, value);
        }

        /// <summary>
        /// Gets or sets the location list.
        /// </summary>
        /// <value>
        /// The location list.
        /// </value>
        public ObservableCollection<Filter> LocationList
        {
            get => locationList;
            set => SetProperty(ref locationList, value);
        }

        /// <summary>
        /// Gets or sets the instructor list.
        /// </summary>
        /// <value>
        /// The instructor list.
        /// </value>
        public ObservableCollection<Filter> InstructorList
        {
            get => instructorList;
            set => SetProperty(ref instructorList, value);
        }        

        /// <summary>
        /// Gets or sets the course search text.
        /// </summary>
        /// <value>
        /// The course search text.
        /// </value>
        public string CourseSearchText
        {
            get => courseSearchText;
            set => SetProperty(ref courseSearchText, value);
        }

        /// <summary>
        /// Gets or sets the location search text.
        /// </summary>
        /// <value>
        /// The location search text.
        /// </value>
        public string LocationSearchText
        {
            get => locationSearchText;
            set => SetProperty(ref locationSearchText, value);
        }

        /// <summary>
        /// Gets or sets the instructor search text.
        /// </summary>
        /// <value>
        /// The instructor search text.
        /// </value>
        public string InstructorSearchText
        {
            get => instructorSearchText;
            set => SetProperty(ref instructorSearchText, value);
        }
        /// <summary>
        /// Gets or sets the status search text.
        /// </summary>
        /// <value>
        /// The status search text.
        /// </value>
        public string StatusSearchText
        {
            get => statusSearchText;
            set => SetProperty(ref statusSearchText, value);
        }
        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(async () => await ExecuteCancelCommand()));

        /// <summary>
        /// Gets the filter applied command.
        /// </summary>
        /// <value>
        /// The filter applied command.
        /// </value>
        public DelegateCommand<object> FilterAppliedCommand => filterAppliedCommand ?? (filterAppliedCommand = new DelegateCommand<object>(async (obj) => await ExecuteFilterAppliedCommand(Convert.ToBoolean(obj))));
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CourseDetailsFilterDialogViewModel"/> class.
        /// </summary>
        /// <param name="restService">The rest service.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="authService">Instance of authentication service</param>
        /// <param name="pageDialogService">Instance of pageDialogService</param>
        public CourseDetailsFilterDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) 
            : base(restService, navigationService, authService, pageDialogService)
        {
            
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Method to execute close command
        /// </summary>
        private async Task ExecuteCancelCommand()
        {
            // Going back without parameters returns no model, so unapplied selections are dropped.
            // Changes made by a reset remain, because they were written in place.
            await this.navigationService.GoBackAsync();
        }

        /// <summary>
        /// Executes the filter applied command.
        /// </summary>
        /// <param name="isfilterapplied">if set to <c>true</c> [isfilterapplied].</param>
        private async Task ExecuteFilterAppliedCommand(bool isfilterapplied)
        {
            try
            {
                // The command parameter goes through Convert.ToBoolean, so false, "False" or a
                // null parameter means reset and true means apply.
                if (!isfilterapplied)
                {
                    // A reset also needs at least one checked item. With nothing checked, only a
                    // message is shown and no state changes.
                    if (!ValidateIsAnyFiltersSelected())
                    {
                        await UserDialogs.Instance.AlertAsync(AppResource.No_Filters_Selected_Message, AppResource.Information, AppResource.Ok);
                        return;
                    }
                    // A reset writes straight into the CourseDetails instance received on arrival
                    // and stays on the dialog. A later Cancel does not undo these changes.
                    this.CourseDetails.IsFilterApplied = isfilterapplied;//Set false if try to reset the filters

                    //Reset the filter values
                    this.CourseDetails.CourseTypeFilterList.ForEach(x => x.IsChecked = false);
                    this.CourseDetails.StatusFilterList.ForEach(x => x.IsChecked = false);
                    this.CourseDetails.LocationFilterList.ForEach(x => x.IsChecked = false);
                    this.CourseDetails.InstructorFilterList.ForEach(x => x.IsChecked = false);

                    //Clear the local list to reset the selection in view
                    foreach (var item in CourseTypeList)
                    {
                        item.IsChecked = false;
                    }
                    foreach (var item in StatusList)
                    {
                        item.IsChecked = false;
                    }
                    foreach (var item in LocationList)
                    {
                        item.IsChecked = false;
                    }
                    foreach (var item in InstructorList)
                    {
                        item.IsChecked = false;
                    }
                    // The select-all flags and search texts are cleared as well, so the view shows
                    // no leftover selection or search text.
                    this.IsAllCourseSelected = false;
                    this.IsAllStatusSelected = false;
                    this.IsAllLocationSelected = false;
                    this.IsAllInstructorSelected = false;
                    this.CourseSearchText = string.Empty;
                    this.InstructorSearchText = string.Empty;
                    this.LocationSearchText = string.Empty;
                    this.StatusSearchText = string.Empty;
                    await UserDialogs.Instance.AlertAsync(AppResource.Filters_Reset_Success_Message, AppResource.Information, AppResource.Ok);
                }
                else
                {

                    // Apply requires at least one checked item in the dialog's lists. The checked
                    // state in CourseDetails is not consulted here.
                    if (!ValidateIsAnyFiltersSelected())
                    {
                        await UserDialogs.Instance.AlertAsync(AppResource.Filters_Validation_Message, AppResource.Information, AppResource.Ok);
                        return;
                    }
                    this.CourseDetails.IsFilterApplied = isfilterapplied;
                    // ToList copies each list, but the Filter items are shared with the dialog's
                    // collections. The copies are taken before navigating back.
                    this.CourseDetails.CourseTypeFilterList = this.courseTypeList.ToList();
                    this.CourseDetails.StatusFilterList = this.statusList.ToList();
                    this.CourseDetails.LocationFilterList = this.locationList.ToList();
                    this.CourseDetails.InstructorFilterList = this.instructorList.ToList();                    

                    var navigationParameters = new NavigationParameters();
                    // The model goes back under nameof(CourseDetails), the same key this dialog
                    // reads on arrival.
                    navigationParameters.Add(nameof(CourseDetails), this.CourseDetails);

                    await navigationService.GoBackAsync(navigationParameters);
                }               
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the dialog stays open after an error.
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Method to validate is any filter selected or not
        /// </summary>
        /// <returns></returns>
        private bool ValidateIsAnyFiltersSelected()
        {
            // The checks stop at the first list that has a checked item. Every list must be
            // non-null, which holds only after OnNavigatedTo has filled them.
            if (courseTypeList.Any(x => x.IsChecked))
                return true;
            if (statusList.Any(x => x.IsChecked))
                return true;
            if (locationList.Any(x => x.IsChecked))
                return true;
            if (instructorList.Any(x => x.IsChecked))
                return true;

            return false;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Method to handle data on view navigated
        /// </summary>
        /// <param name="parameters"></param>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey(nameof(CourseDetails)))
            {
                try
                {

                    // OnNavigatedTo is async void, so navigation does not wait for this delay.
                    // Until it ends, the lists are null and IsLoadingCompleted is false. A command
                    // run in that window throws on the null lists, and ExecuteFilterAppliedCommand
                    // catches and logs the exception.
                    await System.Threading.Tasks.Task.Delay(1000);
                    this.CourseDetails = parameters.GetValue<CourseDetailsModel>(nameof(CourseDetails));

                    // The JSON round trip deep-copies the model, so the dialog's four lists hold
                    // separate Filter objects. Checking items here leaves the caller's
                    // CourseDetails untouched until Apply copies the lists back. Cancel therefore
                    // discards the edits.
                    var localCourseDetails = JsonConvert.DeserializeObject<CourseDetailsModel>(JsonConvert.SerializeObject(this.CourseDetails));
                    InstructorList = new ObservableCollection<Filter>(localCourseDetails.InstructorFilterList);
                    LocationList = new ObservableCollection<Filter>(localCourseDetails.LocationFilterList);
                    StatusList = new ObservableCollection<Filter>(localCourseDetails.StatusFilterList);
                    CourseTypeList = new ObservableCollection<Filter>(localCourseDetails.CourseTypeFilterList);

                    // All returns true for an empty list, so a filter with no items shows as "all
                    // selected". For example, 0 items gives true, while 3 items with 2 checked
                    // gives false.
                    this.IsAllCourseSelected = CourseTypeList?.All(x => x.IsChecked) ?? false;
                    this.IsAllStatusSelected = StatusList?.All(x => x.IsChecked) ?? false;
                    // The fields and the properties refer to the same collections that were just
                    // assigned.
                    this.IsAllLocationSelected = locationList?.All(x => x.IsChecked) ?? false;
                    this.IsAllInstructorSelected = instructorList?.All(x => x.IsChecked) ?? false;
                }
                catch (Exception ex)
                {
                    AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
                }
                finally
                {
                    // This runs in finally so the loading flag turns on even when reading or
                    // copying the parameter fails. The flag is set only when the CourseDetails key
                    // was passed.
                    this.IsLoadingCompleted = true;
                }
            }
        }
        #endregion
    }
}

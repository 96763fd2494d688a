/*
 * Backs the course catalog filter dialog, using the shared CatalogFilterHelper.Instance as its
 * store of filter lists, dates and search texts. On a normal arrival, OnNavigatedTo calls
 * AddUserSelectedDataToFilters, which copies that shared state into bound collections and expander
 * flags. When the calendar dialog returns, OnNavigatedTo only writes the chosen date text into
 * StartDate or EndDate. ExecuteApplyFilterCommand fills the caller's CourseDTO with the parsed
 * dates, checks the dates and search texts, and queries GetFeaturedCatalogCourses. Only after a
 * successful response does it write the dates and search texts back to the shared helper and mark
 * a filter as applied; every rejection shows an alert and returns null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ZendeRia.Logger;
using ZendeRia.Models;
using ZendeRia.Models.Classes.MockData;
using ZendeRia.Models.Courses;
using ZendeRia.Resources;
using ZendeRia.Services;
using ZendeRia.Services.Interfaces;
using ZendeRia.ViewModels.Base;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace ZendeRia.ViewModels.Dialogs
{
    public class CatalogFilterDialogViewModel : PageViewModelBase
    {
        public CatalogFilterDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {

        }

        /// <summary>
        /// Both flags are cleared at the start of every apply call and set only when the matching
        /// date text parses. The start/end pairing checks rely on them.
        /// </summary>
        private bool isStartDateSelected, isEndDateSelected;

        #region Commands

        private DelegateCommand cancelCommand;

        /// <summary>
        /// Goes back without parameters and without writing anything to the shared filter helper,
        /// so the previous filter state stays as it was.
        /// </summary>
        public DelegateCommand CancelCommand =>
            cancelCommand ?? (cancelCommand = new DelegateCommand(async () => await ExecuteCancelCommand()));

        #endregion Commands

        #region Properties

        private DateTime SelectedStartDate { get; set; }
        private DateTime SelectedEndDate { get; set; }
        private bool IsResetClicked { get; set; }

        private ObservableCollection<Course> catalogCourses;

        public ObservableCollection<Course> CatalogCourses
        {
            get { return catalogCourses; }
            set { SetProperty(ref catalogCourses, value); }
        }

        private string startDate;
        /// <summary>
        /// Holds date text, either from the calendar dialog or restored from the shared helper. It
        /// is parsed only when a filter is applied, so any text is accepted here.
        /// </summary>
        public string StartDate
        {
            get { return startDate; }
            set { SetProperty(ref startDate, value); }
        }

        private string endDate;
        public string EndDate
        {
            get { return endDate; }
            set { SetProperty(ref endDate, value); }
        }

        private bool isCourseExpanderVisible = true;
        /// <summary>
        /// Each Is...ExpanderVisible flag starts true. AddUserSelectedDataToFilters sets one to
        /// false when its list is empty, and nothing in this class sets it back to true.
        /// </summary>
        public bool IsCourseExpanderVisible
        {
            get { return isCourseExpanderVisible; }
            set { SetProperty(ref isCourseExpanderVisible, value); }
        }

        private bool isStatusExpanderVisible = true;
        public bool IsStatusExpanderVisible
        {
            get { return isStatusExpanderVisible; }
            set { SetProperty(ref isStatusExpanderVisible, value); }
        }

        private bool isLocationExpanderVisible = true;
        public bool IsLocationExpanderVisible
        {
            get { return isLocationExpanderVisible; }
            set { SetProperty(ref isLocationExpanderVisible, value); }
        }

        private bool isProductExpanderVisible = true;
        public bool IsproductExpanderVisible
        {
            get { return isProductExpanderVisible; }
            set { SetProperty(ref isProductExpanderVisible, value); }
        }

        private bool isInstructorExpanderVisible = true;
        public bool IsInstructorExpanderVisible
        {
            get { return isInstructorExpanderVisible; }
            set { SetProperty(ref isInstructorExpanderVisible, value); }
        }

        private bool isroomsExpanderVisible = true;
        public bool IsroomsExpanderVisible
        {
            get { return isroomsExpanderVisible; }
            set { SetProperty(ref isroomsExpanderVisible, value); }
        }

        private bool isBussinessSegmentExpanderVisible = true;
        public bool IsBussinessSegmentExpanderVisible
        {
            get { return isBussinessSegmentExpanderVisible; }
            set { SetProperty(ref isBussinessSegmentExpanderVisible, value); }
        }
        private bool isCategoryExpanderVisible = true;
        public bool IsCategoryExpanderVisible
        {
            get { return isCategoryExpanderVisible; }
            set { SetProperty(ref isCategoryExpanderVisible, value); }
        }

        private bool isJobRoleExpanderVisible = true;
        public bool IsJobRoleExpanderVisible
        {
            get { return isJobRoleExpanderVisible; }
            set { SetProperty(ref isJobRoleExpanderVisible, value); }
        }



        /// <summary>
        /// CourseType, Status, Location, Catageories, BussinessSegmentList, ProductType and JobRole
        /// are replaced by AddUserSelectedDataToFilters with copies of the shared helper's lists.
        /// Checkbox changes made to them are not written back to the helper by this class.
        /// </summary>
        private ObservableCollection<Filter> courseType;

        public ObservableCollection<Filter> CourseType
        {
            get { return courseType; }
            set { SetProperty(ref courseType, value); }
        }

        private ObservableCollection<Filter> catageories;

        public ObservableCollection<Filter> Catageories
        {
            get { return catageories; }
            set { SetProperty(ref catageories, value); }
        }

        private ObservableCollection<Filter> status;

        public ObservableCollection<Filter> Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        private ObservableCollection<Filter> location;

        public ObservableCollection<Filter> Location
        {
            get { return location; }
            set { SetProperty(ref location, value); }
        }

        private ObservableCollection<Filter> productType;

        public ObservableCollection<Filter> ProductType
        {
            get { return productType; }
            set { SetProperty(ref productType, value); }
        }

        private ObservableCollection<Filter> model;

        public ObservableCollection<Filter> Model
        {
            get { return model; }
            set { SetProperty(ref model, value); }
        }

        private ObservableCollection<Filter> instructor;

        public ObservableCollection<Filter> Instructor
        {
            get { return instructor; }
            set { SetProperty(ref instructor, value); }
        }

        private ObservableCollection<Filter> errorCode;

        public ObservableCollection<Filter> ErrorCode
        {
            get { return errorCode; }
            set { SetProperty(ref errorCode, value); }
        }

        private ObservableCollection<Filter> rooms;

        public ObservableCollection<Filter> Rooms
        {
            get { return rooms; }
            set { SetProperty(ref rooms, value); }
        }

        private ObservableCollection<Filter> jobRole;

        public ObservableCollection<Filter> JobRole
        {
            get { return jobRole; }
            set { SetProperty(ref jobRole, value); }
        }

        private ObservableCollection<Filter> bussinessSegmentList;

        public ObservableCollection<Filter> BussinessSegmentList
        {
            get { return bussinessSegmentList; }
            set { SetProperty(ref bussinessSegmentList, value); }
        }


        /// <summary>
        /// Each ...ExpanderSelectAll flag is set true by AddUserSelectedDataToFilters when every
        /// item in its list is checked. Nothing in this class sets one back to false.
        /// </summary>
        private bool courseExpanderSelectAll;

        public bool CourseExpanderSelectAll
        {
            get { return courseExpanderSelectAll; }
            set { SetProperty(ref courseExpanderSelectAll, value); }
        }

        private bool statusExpanderSelectAll;

        public bool StatusExpanderSelectAll
        {
            get { return statusExpanderSelectAll; }
            set { SetProperty(ref statusExpanderSelectAll, value); }
        }

        private bool locationExpanderSelectAll;

        public bool LocationExpanderSelectAll
        {
            get { return locationExpanderSelectAll; }
            set { SetProperty(ref locationExpanderSelectAll, value); }
        }

        private bool productExpanderSelectAll;

        public bool ProductExpanderSelectAll
        {
            get { return productExpanderSelectAll; }
            set { SetProperty(ref productExpanderSelectAll, value); }
        }

        private bool instructorExpanderSelectAll;

        public bool InstructorExpanderSelectAll
        {
            get { return instructorExpanderSelectAll; }
            set { SetProperty(ref instructorExpanderSelectAll, value); }
        }

        private bool roomsExpanderSelectAll;

        public bool RoomsExpanderSelectAll
        {
            get { return roomsExpanderSelectAll; }
            set { SetProperty(ref roomsExpanderSelectAll, value); }
        }

        private bool bussinessSegmentExpanderSelectAll;

        public bool BussinessSegmentExpanderSelectAll
        {
            get { return bussinessSegmentExpanderSelectAll; }
            set { SetProperty(ref bussinessSegmentExpanderSelectAll, value); }
        }
        private bool categoryExpanderSelectAll;

        public bool CategoryExpanderSelectAll
        {
            get { return categoryExpanderSelectAll; }
            set { SetProperty(ref categoryExpanderSelectAll, value); }
        }

        private bool jobRoleExpanderSelectAll;

        public bool JobRoleExpanderSelectAll
        {
            get { return jobRoleExpanderSelectAll; }
            set { SetProperty(ref jobRoleExpanderSelectAll, value); }
        }

        /// <summary>
        /// When applying, this text must be either empty or at least three characters long; the
        /// same rule holds for ErrorCodeSearchText.
        /// </summary>
        private string productModelSearchText;

        public string ProductModelSearchText
        {
            get { return productModelSearchText; }
            set { SetProperty(ref productModelSearchText, value); }
        }

        private string errorCodeSearchText;

        public string ErrorCodeSearchText
        {
            get { return errorCodeSearchText; }
            set { SetProperty(ref errorCodeSearchText, value); }
        }

        private string courseSearchText;

        public string CourseSearchText
        {
            get { return courseSearchText; }
            set { SetProperty(ref courseSearchText, value); }
        }

        private string statusSearchText;

        public string StatusSearchText
        {
            get { return statusSearchText; }
            set { SetProperty(ref statusSearchText, value); }
        }

        private string locationSearchText;

        public string LocationSearchText
        {
            get { return locationSearchText; }
            set { SetProperty(ref locationSearchText, value); }
        }

        private string instructorSearchText;

        public string InstructorSearchText
        {
            get { return instructorSearchText; }
            set { SetProperty(ref instructorSearchText, value); }
        }

        private string productSearchText;

        public string ProductSearchText
        {
            get { return productSearchText; }
            set { SetProperty(ref productSearchText, value); }
        }

        private string jobRoleSearchText;

        public string JobRoleSearchText
        {
            get { return jobRoleSearchText; }
            set { SetProperty(ref jobRoleSearchText, value); }
        }

        private string businessSearchText;

        public string BusinessSearchText
        {
            get { return businessSearchText; }
            set { SetProperty(ref businessSearchText, value); }
        }

        private string categoriesSearchText;

        public string CategoriesSearchText
        {
            get { return categoriesSearchText; }
            set { SetProperty(ref categoriesSearchText, value); }
        }
        #endregion Properties

        #region Methods


        /// <summary>
        /// Executes the navigation while clickes on cancel
        /// </summary>
        private async Task ExecuteCancelCommand()
        {
            await navigationService.GoBackAsync();
        }

        /// <summary>
        /// Executes the logc for filters applied
        /// </summary>
        public async Task<IOperationResult<List<Course>>> ExecuteApplyFilterCommand(CourseDTO courseDto)
        {
            // Unexpected exceptions are logged and the method falls through to the final return of
            // null.
            try
            {
                // Only the shared singleton is touched here. It is updated at the end, after the
                // server has answered successfully.
                var sharedFilterService = CatalogFilterHelper.Instance;
                // Clears the flags left from the previous call so that only this call's text
                // decides the pairing checks.
                isStartDateSelected = isEndDateSelected = false;

                // Empty or null text skips parsing, which leaves courseDto.StartDate at whatever
                // value the caller passed in.
                if (!string.IsNullOrEmpty(StartDate))
                { 
                    try
                    {
                        // The invariant format reads the text month first, so "03/05/2024" means
                        // March 5. Text that cannot be parsed throws, and the catch below turns
                        // that into an alert.
                        var parsedStartDate = DateTime.Parse(StartDate, CultureInfo.InvariantCulture.DateTimeFormat);
                        isStartDateSelected = true;
                        courseDto.StartDate = parsedStartDate;
                    }
                    catch (Exception ex)
                    {
                        // Returns null without calling the server or changing the shared helper.
                        // The caller receives null rather than an empty result.
                        await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResource.Start_Date_Vaidation_Message, AppResource.Warning, AppResource.Ok);
                        return null;
                    }
                }

                if (!string.IsNullOrEmpty(EndDate))
                { 
                    try
                    {
                        // Parsed the same way as the start date: month first under the invariant
                        // culture, with the same alert-and-null outcome on bad text.
                        var parsedEndDate = DateTime.Parse(EndDate, CultureInfo.InvariantCulture.DateTimeFormat);
                        isEndDateSelected = true;
                        courseDto.EndDate = parsedEndDate;
                    }
                    catch (Exception ex)
                    {
                        await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResource.End_Date_Vaidation_Message, AppResource.Warning, AppResource.Ok);
                        return null;
                    }
                }

                // The checks run in order (date pairing, date order, then search-text lengths),
                // and the first one that fails shows its single alert and stops the apply.
                if (isStartDateSelected && !isEndDateSelected)
                {
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResource.Select_End_Date, AppResource.Warning, AppResource.Ok);
                    return null;
                }
                else if (!isStartDateSelected && isEndDateSelected)
                {
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResource.Select_Start_Date, AppResource.Warning, AppResource.Ok);
                    return null;
                }
                else if (courseDto.StartDate >= courseDto.EndDate)
                {
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResource.Date_Validation_Message, AppResource.Warning, AppResource.Ok);
                    return null;
                }
                else if (!string.IsNullOrEmpty(ProductModelSearchText) && ProductModelSearchText.Count() < 3)
                {
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResource.Model_Validation_Message, AppResource.Warning, AppResource.Ok);
                    return null;
                }
                else if (!string.IsNullOrEmpty(ErrorCodeSearchText) && ErrorCodeSearchText.Count() < 3)
                {
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResource.Errorcode_Validation_Message, AppResource.Warning, AppResource.Ok);
                    return null;
                }

                // The loading indicator covers only the REST call and is hidden before any result
                // alert appears.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading(AppResource.Loading);

                var courseData = await restService.GetFeaturedCatalogCourses(courseDto);

                Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                // A response with Status false shows a generic alert and returns null, leaving the
                // shared helper unchanged.
                if (!courseData.Status)
                {
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                    return null;
                }

                //fill filter values in shared context
                sharedFilterService.SelectedStartDate = StartDate;

                // The raw text is stored rather than the parsed DateTime, so
                // AddUserSelectedDataToFilters can later restore exactly what the user saw.
                sharedFilterService.SelectedEndDate = EndDate;

                sharedFilterService.SelectedProductModel = ProductModelSearchText;

                // Reads the backing field, which always holds the same value as
                // ErrorCodeSearchText.
                sharedFilterService.SelectedErrorCode = errorCodeSearchText;

                // Set only on this success path. Failed or rejected applies never change it.
                sharedFilterService.IsFilterApplied = true;

                // Returns the whole operation result, so the caller gets both the status and the
                // course list.
                return courseData;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }

            // Reached only after an exception has been logged, so the caller sees null just as it
            // does for a validation failure.
            return null;
        }

        /// <summary>
        /// Adds the user selected data to filters.
        /// </summary>
        public void AddUserSelectedDataToFilters()
        {
            try
            {
                //uses the deep copy and serialize/deserialize the data to avoid the reference issue
                var filterHelper = JsonConvert.DeserializeObject<CatalogFilterHelper>(JsonConvert.SerializeObject(CatalogFilterHelper.Instance));

                // This block is repeated for seven lists: wrap the copied list, hide its expander
                // if the list is empty, and turn select-all on when the checked count equals the
                // total. For example, 3 items with 3 checked sets select-all; 3 items with 2
                // checked leaves it unchanged; 0 items hides the expander and also sets
                // select-all, because 0 equals 0.
                CourseType = new ObservableCollection<Filter>(filterHelper.SelectedCoursetypes);
                if (CourseType.Count == 0)
                    IsCourseExpanderVisible = false;
                if (filterHelper.SelectedCoursetypes.Where(x => x.IsChecked).Count() == CourseType.Count)
                    CourseExpanderSelectAll = true;


                Status = new ObservableCollection<Filter>(filterHelper.SelectedStatus);
                if (Status.Count == 0)
                    IsStatusExpanderVisible = false;

                if (filterHelper.SelectedStatus.Where(x => x.IsChecked).Count() == Status.Count)
                    StatusExpanderSelectAll = true;

                Location = new ObservableCollection<Filter>(filterHelper.SelectedLocations);
                if (Location.Count == 0)
                    IsLocationExpanderVisible = false;

                if (filterHelper.SelectedLocations.Where(x => x.IsChecked).Count() == Location.Count)
                    LocationExpanderSelectAll = true;

                Catageories = new ObservableCollection<Filter>(filterHelper.SelectedCategories);
                if (Catageories.Count == 0)
                    IsCategoryExpanderVisible = false;
                if (filterHelper.SelectedCategories.Where(x => x.IsChecked).Count() == Catageories.Count)
                    CategoryExpanderSelectAll = true;

                BussinessSegmentList = new ObservableCollection<Filter>(filterHelper.SelectedBussinessSegment);
                if (BussinessSegmentList.Count == 0)
                    IsBussinessSegmentExpanderVisible = false;
                if (filterHelper.SelectedBussinessSegment.Where(x => x.IsChecked).Count() == BussinessSegmentList.Count)
                    BussinessSegmentExpanderSelectAll = true;

                ProductType = new ObservableCollection<Filter>(filterHelper.SelectedProductTypes);
                if (ProductType.Count == 0)
                    IsproductExpanderVisible = false;
                if (filterHelper.SelectedProductTypes.Where(x => x.IsChecked).Count() == ProductType.Count)
                    ProductExpanderSelectAll = true;

                JobRole = new ObservableCollection<Filter>(filterHelper.SelectedJobRoles);
                if (JobRole.Count == 0)
                    IsJobRoleExpanderVisible = false;
                if (filterHelper.SelectedJobRoles.Where(x => x.IsChecked).Count() == JobRole.Count)
                    JobRoleExpanderSelectAll = true;

                // Restores the date and search texts saved by the last successful apply, so
                // reopening the dialog shows the filter that is currently in effect.
                StartDate = filterHelper.SelectedStartDate;
                EndDate = filterHelper.SelectedEndDate;

                ProductModelSearchText = filterHelper.SelectedProductModel;
                ErrorCodeSearchText = filterHelper.SelectedErrorCode;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }
       
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // The "SelcetedDate" key is present only when the calendar dialog returns. In that
                // case one date field is set and the lists are not rebuilt, so checkbox changes
                // made before opening the calendar are kept.
                if (parameters.ContainsKey("SelcetedDate"))
                {
                    // Any CalendarType other than "StartDate", including a missing or null value,
                    // writes the date into EndDate.
                    if (parameters.GetValue<string>("CalendarType") == "StartDate")
                        StartDate = parameters.GetValue<string>("SelcetedDate");
                    else
                        EndDate = parameters.GetValue<string>("SelcetedDate");
                    // Returning here skips AddUserSelectedDataToFilters, which would otherwise
                    // overwrite both dates and every list with the shared helper's values.
                    return;
                }
                else
                    AddUserSelectedDataToFilters();
               
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        #endregion Methods

    }
}

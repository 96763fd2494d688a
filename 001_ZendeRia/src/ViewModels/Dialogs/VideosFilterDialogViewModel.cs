/*
 * Backs a video filter dialog: on navigation it copies the saved video filter choices into its own
 * bindable collections and search fields, and sets each section's visibility and select-all state.
 * AddUserSelectedDataToFilters reads a JSON round-tripped copy of CatalogFilterHelper.Instance, so
 * the dialog works on its own Filter objects. ExecuteApplyFilterCommand checks the two free-text
 * searches, then sends the caller-built VideoDTO to restService.GetAllVideos while a loading
 * indicator shows. It returns the service result only on success and null on every failure path.
 * Failures are logged through AppLogger.
 */
using Acr.UserDialogs;
using ZendeRia.Logger;
using ZendeRia.Models.Classes.MockData;
using ZendeRia.Models.Videos;
using ZendeRia.Resources;
using ZendeRia.Services;
using ZendeRia.Services.Interfaces;
using ZendeRia.ViewModels.Base;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace ZendeRia.ViewModels.Dialogs
{
    public class VideosFilterDialogViewModel : PageViewModelBase
    {
        #region ObservableProperty

        /// <summary>
        /// Holds the dialog's copy of the saved category filters. It is replaced wholesale on each
        /// navigation rather than merged.
        /// </summary>
        private ObservableCollection<Filter> categories;
        /// <summary>
        /// Gets or sets the Categories
        /// </summary>
        public ObservableCollection<Filter> Categories
        {
            get => categories;
            set => SetProperty(ref categories, value);
        }

        private ObservableCollection<Filter> businessSegments;
        /// <summary>
        /// Gets or sets the BusinessSegments
        /// </summary>
        public ObservableCollection<Filter> BusinessSegments
        {
            get => businessSegments;
            set => SetProperty(ref businessSegments, value);
        }

        private ObservableCollection<Filter> jobRoles;
        /// <summary>
        /// Gets or sets the JobRoles
        /// </summary>
        public ObservableCollection<Filter> JobRoles
        {
            get => jobRoles;
            set => SetProperty(ref jobRoles, value);
        }

        private ObservableCollection<Filter> productTypes;
        /// <summary>
        /// Gets or sets the ProductTypes
        /// </summary>
        public ObservableCollection<Filter> ProductTypes
        {
            get => productTypes;
            set => SetProperty(ref productTypes, value);
        }

        /// <summary>
        /// Checked by ExecuteApplyFilterCommand: it must be empty or at least three characters long
        /// before the request is sent.
        /// </summary>
        private string productModelSearchText;
        /// <summary>
        /// Gets or sets the ProductModelSearchText
        /// </summary>
        public string ProductModelSearchText
        {
            get => productModelSearchText;
            set => SetProperty(ref productModelSearchText, value);
        }

        private string errorCodeSearchText;
        /// <summary>
        /// Gets or sets the ErrorCodeSearchText
        /// </summary>
        public string ErrorCodeSearchText
        {
            get => errorCodeSearchText;
            set => SetProperty(ref errorCodeSearchText, value);
        }

        /// <summary>
        /// The four visibility flags start true and are set to false in
        /// AddUserSelectedDataToFilters only when their section has no items. Nothing in this class
        /// sets them back to true.
        /// </summary>
        private bool isBusinessSegmentExpanderVisible = true;
        /// <summary>
        /// Gets or sets the BusinessSegment's expander visible status
        /// </summary>
        public bool IsBusinessSegmentExpanderVisible
        {
            get => isBusinessSegmentExpanderVisible;
            set => SetProperty(ref isBusinessSegmentExpanderVisible, value);
        }

        private bool isCategoryExpanderVisible = true;
        /// <summary>
        /// Gets or sets the categories expander visible status
        /// </summary>
        public bool IsCategoryExpanderVisible
        {
            get => isCategoryExpanderVisible;
            set => SetProperty(ref isCategoryExpanderVisible, value);
        }

        private bool isJobRoleExpanderVisible = true;
        /// <summary>
        /// Gets or sets the JobRole's expander visibility status
        /// </summary>
        public bool IsJobRoleExpanderVisible
        {
            get => isJobRoleExpanderVisible;
            set => SetProperty(ref isJobRoleExpanderVisible, value);
        }

        private bool isProductTypeExpanderVisible = true;
        /// <summary>
        /// Gets or sets the ProductType's expander visible status
        /// </summary>
        public bool IsProductTypeExpanderVisible
        {
            get => isProductTypeExpanderVisible;
            set => SetProperty(ref isProductTypeExpanderVisible, value);
        }

        /// <summary>
        /// The four select-all flags start false and are set to true in
        /// AddUserSelectedDataToFilters when every item in their section is checked.
        /// </summary>
        private bool businessSegmentExpanderSelectAll;
        /// <summary>
        /// Gets or sets the BusinessSegmentExpanderSelectAll
        /// </summary>
        public bool BusinessSegmentExpanderSelectAll
        {
            get => businessSegmentExpanderSelectAll;
            set => SetProperty(ref businessSegmentExpanderSelectAll, value);
        }

        private bool categoryExpanderSelectAll;
        /// <summary>
        /// Gets or sets the CategoryExpanderSelectAll
        /// </summary>
        public bool CategoryExpanderSelectAll
        {
            get => categoryExpanderSelectAll;
            set => SetProperty(ref categoryExpanderSelectAll, value);
        }


        private bool jobRoleExpanderSelectAll;
        /// <summary>
        /// Gets or sets the JobRoleExpanderSelectAll
        /// </summary>
        public bool JobRoleExpanderSelectAll
        {
            get => jobRoleExpanderSelectAll;
            set => SetProperty(ref jobRoleExpanderSelectAll, value);
        }



        private bool productTypeExpanderSelectAll;
        /// <summary>
        /// Gets or sets the ProductTypeExpanderSelectAll
        /// </summary>
        public bool ProductTypeExpanderSelectAll
        {
            get => productTypeExpanderSelectAll;
            set => SetProperty(ref productTypeExpanderSelectAll, value);
        }

        private string categoriesSearchText;
        /// <summary>
        /// Gets or sets the Search Text for Category search
        /// </summary>
        public string CategoriesSearchText
        {
            get => categoriesSearchText;
            set => SetProperty(ref categoriesSearchText, value);
        }

        private string businessSearchText;
        /// <summary>
        /// Gets or sets the Search Text for Business search
        /// </summary>
        public string BusinessSearchText
        {
            get => businessSearchText;
            set => SetProperty(ref businessSearchText, value);
        }

        private string jobRoleSearchText;
        /// <summary>
        /// Gets or sets the Search Text for Job Role search
        /// </summary>
        public string JobRoleSearchText
        {
            get => jobRoleSearchText;
            set => SetProperty(ref jobRoleSearchText, value);
        }

        private string productTypeSearchText;
        /// <summary>
        /// Gets or sets the Search Text for Product Type search
        /// </summary>
        public string ProductTypeSearchText
        {
            get => productTypeSearchText;
            set => SetProperty(ref productTypeSearchText, value);
        }

        /// <summary>
        /// Taken from the "IsFavouritChecked" navigation parameter when any parameters are passed.
        /// The key spelling must match what the caller sends.
        /// </summary>
        private bool isFavourite;
        /// <summary>
        /// Gets or sets the Is Favourite Checked
        /// </summary>
        public bool IsFavourite
        {
            get => isFavourite;
            set => SetProperty(ref isFavourite, value);
        }

        /// <summary>
        /// Taken from the "IsWatchHistoryChecked" navigation parameter under the same rule as
        /// IsFavourite.
        /// </summary>
        private bool isWatchHistory;
        /// <summary>
        /// Gets or sets the Is Watch History Checked
        /// </summary>
        public bool IsWatchHistory
        {
            get => isWatchHistory;
            set => SetProperty(ref isWatchHistory, value);
        }

        #endregion

        #region Constructor
        public VideosFilterDialogViewModel(IRestService restService,
                                           INavigationService navigationService,
                                           IAuthService authService,
                                           IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {

        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Fills the four filter sections and the two search texts from the saved catalog state.
        /// Each section follows the same steps: copy the list, hide the section if it is empty, and
        /// tick select-all if every item is checked.
        /// </summary>
        public void AddUserSelectedDataToFilters()
        {
            try
            {
                // Serializing and then deserializing yields new objects, so checkbox changes made
                // in the dialog do not alter the Filter items held by the shared
                // CatalogFilterHelper instance.
                var catalogInstance = JsonConvert.DeserializeObject<CatalogFilterHelper>(JsonConvert.SerializeObject(CatalogFilterHelper.Instance));

                Categories = new ObservableCollection<Filter>(catalogInstance.VideosSelectedCategories);
                if (Categories.Count == 0)
                {
                    IsCategoryExpanderVisible = false;
                }
                // For example, 3 items with 3 checked sets the flag; 3 items with 2 checked leaves
                // it as it was rather than clearing it. An empty list gives 0 == 0, so select-all
                // is also set for a hidden section.
                if (catalogInstance.VideosSelectedCategories.Count(x => x.IsChecked == true) == Categories.Count)
                {
                    CategoryExpanderSelectAll = true;
                }

                BusinessSegments = new ObservableCollection<Filter>(catalogInstance.VideosSelectedBusinessSegments);
                if (BusinessSegments.Count == 0)
                {
                    IsBusinessSegmentExpanderVisible = false;
                }
                if (catalogInstance.VideosSelectedBusinessSegments.Count(x => x.IsChecked == true) == BusinessSegments.Count)
                {
                    BusinessSegmentExpanderSelectAll = true;
                }
                
                JobRoles = new ObservableCollection<Filter>(catalogInstance.VideosSelectedJobRoles);
                if (JobRoles.Count == 0)
                {
                    IsJobRoleExpanderVisible = false;
                }
                if(catalogInstance.VideosSelectedJobRoles.Count(x=>x.IsChecked == true) == JobRoles.Count)
                {
                    JobRoleExpanderSelectAll = true;
                }
                
                ProductTypes = new ObservableCollection<Filter>(catalogInstance.VideosSelectedProductTypes);
                if (ProductTypes.Count == 0)
                {
                    IsProductTypeExpanderVisible = false;
                }
                if (catalogInstance.VideosSelectedProductTypes.Count(x => x.IsChecked == true) == ProductTypes.Count)
                {
                    ProductTypeExpanderSelectAll = true;
                }

                // The free-text search values come from the same copied instance, so the dialog
                // opens showing the last saved text.
                ProductModelSearchText = catalogInstance.VideosProductModelSearchText;
                ErrorCodeSearchText = catalogInstance.VideosErrorCodeSearchText;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. Sections assigned before the failure keep
                // their new values; the rest keep their old ones.
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Validates the search texts, then fetches videos with the given DTO. The filter
        /// collections are not read here; the caller supplies the DTO. The return value is null
        /// when validation fails, when the result's Status is false, or when an exception occurs,
        /// so callers must check for null before using it.
        /// </summary>
        public async Task<IOperationResult<List<VideoResponseModel>>> ExecuteApplyFilterCommand(VideoDTO videoDTO)
        {
            try
            {
                // Null or empty text is allowed; one or two characters are rejected. For example,
                // "ab" shows the warning and returns null, while "abc" passes. The model check
                // runs first, so only one alert shows even when both texts are too short.
                if (!string.IsNullOrEmpty(ProductModelSearchText) && ProductModelSearchText.Length < 3)
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Model_Validation_Message, AppResource.Warning, AppResource.Ok);
                    return null;
                }
                if (!string.IsNullOrEmpty(ErrorCodeSearchText) && ErrorCodeSearchText.Length < 3)
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Errorcode_Validation_Message, AppResource.Warning, AppResource.Ok);
                    return null;
                }

                // The loading indicator wraps only the network call. Both dialogs validation
                // alerts appear before it is shown.
                UserDialogs.Instance.ShowLoading(AppResource.Loading);
                var result = await restService.GetAllVideos(videoDTO);
                UserDialogs.Instance.HideLoading();
                // A completed call with Status false gets a generic error alert. The caller
                // receives null, the same as on a validation failure.
                if (!result.Status)
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                    return null;
                }
                return result;
            }
            catch (Exception ex)
            {
                // Hides the loading indicator here too, so it is dismissed if GetAllVideos throws
                // after ShowLoading.
                UserDialogs.Instance.HideLoading();
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
                return null;
            }
        }

        #endregion

        #region OverriddenMethods
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // The favourite and watch-history flags are read only when at least one parameter
                // is passed; otherwise they keep their current values.
                if(parameters.Any())
                {
                    IsFavourite = parameters.GetValue<bool>("IsFavouritChecked");
                    IsWatchHistory = parameters.GetValue<bool>("IsWatchHistoryChecked");
                }

                // Runs whether or not parameters were passed, so the filter sections are refreshed
                // on every navigation to the dialog.
                AddUserSelectedDataToFilters();
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }

        }
        #endregion
    }
}

/*
 * Code-behind for a popup that collects catalog filter choices and applies them. The Apply tap
 * reads the checked items from each expander and the search and date text from the bound
 * CatalogFilterDialogViewModel, then builds a CourseDTO request and sends it through the view
 * model. It then saves the selections into the shared CatalogFilterHelper instance and navigates
 * back, passing the filtered data along. Reset clears the same state in the view model and the
 * helper, and a single button toggles every expander open or closed.
 */
using System;
using System.Linq;
using System.Reflection;
using Acr.UserDialogs;
using ZendeRia.Logger;
using ZendeRia.Models;
using ZendeRia.Resources;
using ZendeRia.Services;
using ZendeRia.Utilities.Extensions;
using ZendeRia.ViewModels.Dialogs;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CatalogFilterDialog : PopupPage
    {
        public CatalogFilterDialog()
        {
            // Must run first, because the named XAML elements such as Expand_CollapseButton are
            // only created when the markup is loaded.
            InitializeComponent();
            // Setting Expand All initially.
            Expand_CollapseButton.Text = AppResource.Expand_All;
        }

        #region Page Events

        private void Expand_CollapseButton_Clicked(object sender, EventArgs e)
        {
            // The button's text doubles as the expander state: text equal to Collapse_All means
            // the sections are open. From the initial Expand_All, status is false, so the text
            // becomes Collapse_All and every expander opens.
            var expand_CollapseStatus = Expand_CollapseButton.Text == AppResource.Collapse_All;
            Expand_CollapseButton.Text = expand_CollapseStatus ? AppResource.Expand_All : AppResource.Collapse_All;
            ExpanderStatusMethod(!expand_CollapseStatus);
        }

        /// <summary>
        /// Applies one open or closed state to all ten expanders, including the date, model and
        /// error code sections, which supply no checked items to the filter.
        /// </summary>
        private void ExpanderStatusMethod(bool value)
        {
            CourseExpander.IsExpanded = value;
            DateExpander.IsExpanded = value;
            StatusExpander.IsExpanded = value;
            LocationExpander.IsExpanded = value;
            CategoryExpander.IsExpanded = value;
            BusinnessSegmentExpander.IsExpanded = value;
            JobRoleExpander.IsExpanded = value;
            ProductTypeExpander.IsExpanded = value;
            ModelExpander.IsExpanded = value;
            ErrorCodeExpander.IsExpanded = value;
        }

        /// <summary>
        /// Runs when the Apply control is tapped and does its work only when at least one filter is
        /// set. Any exception is logged and the dialog stays open.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The cast yields null if the BindingContext is another type, and the later
                // viewModel member accesses would then throw into the catch.
                var viewModel = BindingContext as CatalogFilterDialogViewModel;

                // Only checked entries count. Course types are sent by Title and statuses by Title
                // with spaces removed, so "In Progress" becomes "InProgress"; the other lists are
                // sent by Id.
                var courseType = CourseExpander.OriginalItemsource.Where(x => x.IsChecked)
                    .Select(x => x.Title).ToList();
                var status = StatusExpander.OriginalItemsource.Where(x => x.IsChecked)
                    .Select(x => x.Title.Replace(" ", "")).ToList();

                var locations = LocationExpander.OriginalItemsource.Where(x => x.IsChecked)
                        .Select(x => x.Id).ToList();

                var categoryIds = CategoryExpander.OriginalItemsource.Where(x => x.IsChecked)
                    .Select(x => x.Id).ToList();
                var businessSegmentsIds = BusinnessSegmentExpander.OriginalItemsource.Where(x => x.IsChecked)
                    .Select(x => x.Id).ToList();
                var ProductTypeIds = ProductTypeExpander.OriginalItemsource.Where(x => x.IsChecked)
                    .Select(x => x.Id).ToList();
                var JobRolesIds = JobRoleExpander.OriginalItemsource.Where(x => x.IsChecked)
                    .Select(x => x.Id).ToList();

                // A null profile, a null CompanyId or an ObjectId that is not a valid GUID throws
                // while this object is built. That happens even before the empty-selection check
                // below.
                var courseDTO = new CourseDTO()
                {
                    UserAADId = Guid.Parse(Utilities.AppConfig.UserProfile?.ObjectId),
                    CourseType = Utilities.CourseType.All,
                    ApplicationType = Utilities.ApplicationType.MobileApp,
                    UserType = Utilities.AppConfig.UserProfile.UserType.ToJalsanorUserType(),
                    OrganizationId = (Utilities.AppConfig.UserProfile?.CompanyId).Value,
                    IsFilterNeeded = true, //always true as applingfiltering
                    IsPaginationRequired = false,
                    SelectedCourseTypes = courseType,
                    SelectedStatus = status,
                    LocationsIds = locations,
                    CategoryIds = categoryIds,
                    BusinessSegmentsIds = businessSegmentsIds,
                    ProductTypeIds = ProductTypeIds,
                    JobRolesIds = JobRolesIds,
                    ProductModel = viewModel.ProductModelSearchText,
                    ErrorCode = viewModel.ErrorCodeSearchText,
                };

                // With no checked item, no search text and no date, only a warning is shown. The
                // method returns before any request, helper update or navigation.
                if (!courseType.Any() && !status.Any() && !locations.Any() && !categoryIds.Any() && !businessSegmentsIds.Any() &&
                    !ProductTypeIds.Any() && !JobRolesIds.Any() && string.IsNullOrEmpty(viewModel.ProductModelSearchText) &&
                    string.IsNullOrEmpty(viewModel.ErrorCodeSearchText)
                    && string.IsNullOrEmpty(viewModel.StartDate) && string.IsNullOrEmpty(viewModel.EndDate))
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Filters_Validation_Message, AppResource.Warning, AppResource.Ok);
                    return;
                }

                // The awaited call returns a wrapper object, and the filtered data is read from
                // its Result property.
                var filtercatalogResult = await viewModel.ExecuteApplyFilterCommand(courseDTO);

                var catalogFilteredData = filtercatalogResult.Result;

                // The whole lists are stored, checked and unchecked items alike, along with the
                // two dates, so the previous selection can be restored later. The model and error
                // code search texts are not copied to the helper here.
                var catalogFilterHelperInstance = CatalogFilterHelper.Instance;

                //Adding Selected filters list to filter helper for filters of previous selection
                catalogFilterHelperInstance.SelectedCoursetypes = CourseExpander.OriginalItemsource.ToList();
                catalogFilterHelperInstance.SelectedStatus = StatusExpander.OriginalItemsource.ToList();
                catalogFilterHelperInstance.SelectedLocations = LocationExpander.OriginalItemsource.ToList();
                catalogFilterHelperInstance.SelectedCategories = CategoryExpander.OriginalItemsource.ToList();
                catalogFilterHelperInstance.SelectedBussinessSegment = BusinnessSegmentExpander.OriginalItemsource.ToList();
                catalogFilterHelperInstance.SelectedProductTypes = ProductTypeExpander.OriginalItemsource.ToList();
                catalogFilterHelperInstance.SelectedJobRoles = JobRoleExpander.OriginalItemsource.ToList();
                catalogFilterHelperInstance.SelectedStartDate = viewModel.StartDate;
                catalogFilterHelperInstance.SelectedEndDate = viewModel.EndDate;

                // The page being returned to gets the results under this key, so any reader must
                // use the same string.
                NavigationParameters param = new NavigationParameters();
                param.Add("CatalogFilteredData", catalogFilteredData);
                await viewModel.navigationService.GoBackAsync(param);
            }
            catch (Exception ex)
            {
                // Failures are logged with the class and method name only, and the user sees no
                // message.
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }


        }

        /// <summary>
        /// Navigation is started but not awaited, so the override returns while it is still
        /// running. A BindingContext of another type makes viewModel null and throws here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var viewModel = BindingContext as CatalogFilterDialogViewModel;
            viewModel.navigationService.GoBackAsync();
            return base.OnBackButtonPressed();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// True as soon as any date, model or error code text is non-empty or any expander has a
        /// checked item. The view model values use null-conditional access, but the expanders are
        /// read directly.
        /// </summary>
        private bool validateIsFiltersSelected()
        {
            var viewModel = BindingContext as CatalogFilterDialogViewModel;
            return !string.IsNullOrEmpty(viewModel?.StartDate) || !string.IsNullOrEmpty(viewModel?.EndDate) ||
            !string.IsNullOrEmpty(viewModel?.ProductModelSearchText) || !string.IsNullOrEmpty(viewModel?.ErrorCodeSearchText) ||
            CourseExpander.OriginalItemsource.Any(x => x.IsChecked) ||
            StatusExpander.OriginalItemsource.Any(x => x.IsChecked) ||
            LocationExpander.OriginalItemsource.Any(x => x.IsChecked) ||
            CategoryExpander.OriginalItemsource.Any(x => x.IsChecked) ||
            BusinnessSegmentExpander.OriginalItemsource.Any(x => x.IsChecked) ||
            ProductTypeExpander.OriginalItemsource.Any(x => x.IsChecked) ||
            JobRoleExpander.OriginalItemsource.Any(x => x.IsChecked);

        }
        #endregion

        #region reset button click Events

        /// <summary>
        /// reset button click event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ResetButton_Tapped_Commnad(object sender, EventArgs e)
        {
            // Clears every filter field in both the view model and the helper, then confirms the
            // reset to the user.
            try
            {
                var viewModel = BindingContext as CatalogFilterDialogViewModel;
                var catalogFilterHelperInstance = CatalogFilterHelper.Instance;
                // When nothing is selected, the helper is marked as unfiltered and the user is
                // warned. The return happens before any list or text is cleared.
                if (!validateIsFiltersSelected())
                {
                    catalogFilterHelperInstance.IsFilterApplied = false;
                    await UserDialogs.Instance.AlertAsync(AppResource.No_Filters_Selected_Message, AppResource.Warning, AppResource.Ok);
                    return;
                }
                // Reset Course Type.
                viewModel.CourseType.ForEach(x => { x.IsChecked = false; });

                // Reset Status.
                viewModel.Status.ForEach(x => { x.IsChecked = false; });

                // Reset location.
                viewModel.Location.ForEach(x => { x.IsChecked = false; });

                // Reset product type.
                viewModel.ProductType.ForEach(x => { x.IsChecked = false; });

                // Reset Category.
                viewModel.Catageories.ForEach(x => { x.IsChecked = false; });

                // Reset Business segment.
                viewModel.BussinessSegmentList.ForEach(x => { x.IsChecked = false; });

                // Reset job role.
                viewModel.JobRole.ForEach(x => { x.IsChecked = false; });

                //reset filter instance.
                catalogFilterHelperInstance.SelectedCoursetypes.ForEach(x => { x.IsChecked = false; });
                // The helper lists are unchecked as well, so that reopening the dialog does not
                // bring back the cleared choices.
                catalogFilterHelperInstance.SelectedLocations.ForEach(x => { x.IsChecked = false; });
                catalogFilterHelperInstance.SelectedProductTypes.ForEach(x => { x.IsChecked = false; });
                catalogFilterHelperInstance.SelectedBussinessSegment.ForEach(x => { x.IsChecked = false; });
                catalogFilterHelperInstance.SelectedCategories.ForEach(x => { x.IsChecked = false; });
                catalogFilterHelperInstance.SelectedJobRoles.ForEach(x => { x.IsChecked = false; });
                catalogFilterHelperInstance.SelectedStatus.ForEach(x => { x.IsChecked = false; });
                // Both dates and both search texts saved in the helper are emptied, matching the
                // view model fields cleared below.
                catalogFilterHelperInstance.SelectedStartDate = string.Empty;
                catalogFilterHelperInstance.SelectedEndDate = string.Empty;
                catalogFilterHelperInstance.SelectedErrorCode = string.Empty;
                catalogFilterHelperInstance.SelectedProductModel = string.Empty;

                // Reset Start and End Date
                viewModel.StartDate = string.Empty;
                // Together with the start date, this makes validateIsFiltersSelected see no date
                // on its next call.
                viewModel.EndDate = string.Empty;

                // Reset Search Text for Product and Error Code
                viewModel.ProductModelSearchText = string.Empty;
                // Clearing both texts removes the last text inputs that the apply validation
                // counts.
                viewModel.ErrorCodeSearchText = string.Empty;

                //resetting Select All flags
                viewModel.CourseExpanderSelectAll = false;
                // These flags belong to the per-section "select all" toggles and are turned off
                // along with the items themselves.
                viewModel.StatusExpanderSelectAll = false;
                viewModel.ProductExpanderSelectAll = false;
                viewModel.LocationExpanderSelectAll = false;
                viewModel.BussinessSegmentExpanderSelectAll = false;
                viewModel.CategoryExpanderSelectAll = false;
                viewModel.JobRoleExpanderSelectAll = false;

                //Reseting Search Texts
                viewModel.CourseSearchText = string.Empty;
                // These are the per-section search boxes, which are separate from the model and
                // error code search texts cleared above.
                viewModel.StatusSearchText = string.Empty;
                viewModel.ProductSearchText = string.Empty;
                viewModel.LocationSearchText = string.Empty;
                viewModel.JobRoleSearchText = string.Empty;
                viewModel.BusinessSearchText = string.Empty;
                viewModel.CategoriesSearchText = string.Empty;

                // This is set only after every field has been cleared, and the success message
                // follows it. An exception earlier leaves the flag unchanged.
                catalogFilterHelperInstance.IsFilterApplied = false;

                await UserDialogs.Instance.AlertAsync(AppResource.Filters_Reset_Success_Message, AppResource.Information, AppResource.Ok);

            }
            catch (Exception ex)
            {
                // As in Apply, a failure is only logged, and the dialog stays as it is, possibly
                // partly reset.
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        #endregion
    }
}

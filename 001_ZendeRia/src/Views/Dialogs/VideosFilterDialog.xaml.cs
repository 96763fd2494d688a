/*
 * Code-behind for a popup that collects video filter choices from six expandable sections, sends
 * them to the view model and returns the filtered result to the previous page. Applying reads the
 * checked items from the category, business segment, product type and job type expanders, plus the
 * model and error-code search texts held by the view model. It builds a request from these and the
 * signed-in user's profile. After a successful call it copies the choices into the shared
 * CatalogFilterHelper and navigates back. Resetting clears the same choices in both the view model
 * and the helper. The expand/collapse button's own label is the only record of whether the
 * sections are open.
 */
using ZendeRia.Logger;
using ZendeRia.Models.Videos;
using ZendeRia.Resources;
using ZendeRia.Services;
using ZendeRia.Utilities;
using ZendeRia.Utilities.Extensions;
using ZendeRia.ViewModels.Dialogs;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideosFilterDialog : PopupPage
    {
        #region Constructor
        /// <summary>
        /// Starts with every section collapsed, so the toggle button first offers to expand all.
        /// </summary>
        public VideosFilterDialog()
        {
            InitializeComponent();
            Expand_CollapseButton.Text = AppResource.Expand_All;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Reads the current state from the button label instead of a field. For example, if the
        /// label is Collapse All, then isCollapseButtonText is true, the label becomes Expand All
        /// and every expander is closed.
        /// </summary>
        private void ExpandOrCollapseButton_Tapped(object sender, EventArgs e)
        {
            var isCollapseButtonText = Expand_CollapseButton.Text == AppResource.Collapse_All;
            Expand_CollapseButton.Text = isCollapseButtonText ? AppResource.Expand_All : AppResource.Collapse_All;
            ExpanderStatusMethod(!isCollapseButtonText);
        }

        /// <summary>
        /// Covers all six sections, including the model and error-code sections, which have no
        /// checkbox list read elsewhere.
        /// </summary>
        private void ExpanderStatusMethod(bool isExpanded)
        {
            CategoryExpander.IsExpanded = isExpanded;
            BusinnessSegmentExpander.IsExpanded = isExpanded;
            ProductTypeExpander.IsExpanded = isExpanded;
            ModelExpander.IsExpanded = isExpanded;
            ErrorCodeExpander.IsExpanded = isExpanded;
            JobTypeExpander.IsExpanded = isExpanded;
        }

        /// <summary>
        /// Any exception, including a failed request or a bad profile value, is logged and the
        /// popup stays open.
        /// </summary>
        private async void ApplyFilterTappedCommand(object sender, System.EventArgs e)
        {
            try
            {
                var viewModel = BindingContext as VideosFilterDialogViewModel;
                // Only the ids of items whose IsChecked is exactly true are sent; null or false
                // are skipped.
                var selectedCategoryIds = CategoryExpander.OriginalItemsource.Where(x => x.IsChecked == true).Select(x => x.Id).ToList();
                var selectedBusinnessSegment = BusinnessSegmentExpander.OriginalItemsource.Where(x => x.IsChecked == true).Select(x => x.Id).ToList();
                var selectedproductType = ProductTypeExpander.OriginalItemsource.Where(x => x.IsChecked == true).Select(x => x.Id).ToList();
                var selectedJobType = JobTypeExpander.OriginalItemsource.Where(x => x.IsChecked == true).Select(x => x.Id).ToList();

                // The casts and parsing here need a loaded profile: a null CompanyId makes the int
                // cast throw, and a null or malformed ObjectId makes Guid.Parse throw. Either
                // lands in the catch block.
                var videoDTO = new VideoDTO
                {
                    VideoType = "All",
                    UserType = AppConfig.UserProfile.UserType.ToJalsanorUserType().ToString(),
                    OrganizationId = (int)AppConfig.UserProfile?.CompanyId,
                    UserAADId = Guid.Parse(AppConfig.UserProfile?.ObjectId),
                    ProductTypeIds = selectedproductType,
                    BusinessSegmentIds = selectedBusinnessSegment,
                    CategoryIds = selectedCategoryIds,
                    JobRoleIds = selectedJobType,
                    ProductModel = viewModel.ProductModelSearchText,
                    ErrorCode = viewModel.ErrorCodeSearchText,
                    IsFavourite = viewModel.IsFavourite,
                    IsWatched = viewModel.IsWatchHistory
                };

                // The favourite and watch-history flags are not part of this check, so setting
                // only those still triggers the warning and sends nothing.
                if (!selectedCategoryIds.Any() && !selectedBusinnessSegment.Any() && !selectedproductType.Any() && !selectedJobType.Any() && string.IsNullOrEmpty(viewModel.ProductModelSearchText) && string.IsNullOrEmpty(viewModel.ErrorCodeSearchText))
                {
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResource.Filters_Validation_Message, AppResource.Warning, AppResource.Ok);
                    return;
                }

                // The helper is updated only after the call returns, so a failed request leaves
                // the earlier stored filter untouched.
                var apiResponseModel = await viewModel.ExecuteApplyFilterCommand(videoDTO);
                var result = apiResponseModel.Result;
                var catalogFilterHelper = CatalogFilterHelper.Instance;
                // Whole item lists with their IsChecked flags are kept, not just the chosen ids,
                // so every item's state is available later.
                catalogFilterHelper.VideosSelectedCategories = CategoryExpander.OriginalItemsource.ToList();
                catalogFilterHelper.VideosSelectedBusinessSegments = BusinnessSegmentExpander.OriginalItemsource.ToList();
                catalogFilterHelper.VideosSelectedProductTypes = ProductTypeExpander.OriginalItemsource.ToList();
                catalogFilterHelper.VideosProductModelSearchText = viewModel.ProductModelSearchText;
                catalogFilterHelper.VideosErrorCodeSearchText = viewModel.ErrorCodeSearchText;
                catalogFilterHelper.VideosSelectedJobRoles = JobTypeExpander.OriginalItemsource.ToList();
                // Any choice at all sets this flag to true, even if it came from one search box
                // alone.
                catalogFilterHelper.IsVideosFilterApplied = true;
                var navigationParams = new Prism.Navigation.NavigationParameters
                {
                    {"VideosFilteredData", result }
                };
                // The filtered result goes back under the key VideosFilteredData, which the
                // receiving page must read by that exact name.
                await viewModel.navigationService.GoBackAsync(navigationParams);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Starts a navigation back without awaiting it, then also returns the base handling's
        /// result.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var viewModel = BindingContext as VideosFilterDialogViewModel;
            viewModel?.navigationService.GoBackAsync();
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Clears the selection in three places: the view model's lists and texts, the helper's
        /// stored copy, and the per-section select-all and search boxes.
        /// </summary>
        private async void Reset_Filters_TappedCommand(object sender, System.EventArgs e)
        {
            try
            {
                var viewModel = BindingContext as VideosFilterDialogViewModel;

                var catalogFilterHelper = CatalogFilterHelper.Instance;

                // When nothing is selected, the helper is still marked as not filtered before the
                // warning, so a stale applied flag is cleared even without a reset.
                if (!validateIsAnyFiltersSelected())
                {
                    catalogFilterHelper.IsVideosFilterApplied = false;
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(
                        AppResource.No_Filters_Selected_Message, AppResource.Warning, AppResource.Ok);
                    return;
                }

                Xamarin.Forms.Internals.EnumerableExtensions.ForEach(viewModel.ProductTypes, x => x.IsChecked = false);
                Xamarin.Forms.Internals.EnumerableExtensions.ForEach(viewModel.Categories, x => x.IsChecked = false);
                Xamarin.Forms.Internals.EnumerableExtensions.ForEach(viewModel.BusinessSegments, x => x.IsChecked = false);
                Xamarin.Forms.Internals.EnumerableExtensions.ForEach(viewModel.JobRoles, x => x.IsChecked = false);
                viewModel.ProductModelSearchText = string.Empty;
                viewModel.ErrorCodeSearchText = string.Empty;
                // These stored lists are the ones saved by a previous apply; they are set to
                // unchecked here, not replaced.
                catalogFilterHelper.VideosSelectedProductTypes.ForEach(x => x.IsChecked = false);
                catalogFilterHelper.VideosSelectedCategories.ForEach(x => x.IsChecked = false);
                catalogFilterHelper.VideosSelectedBusinessSegments.ForEach(x => x.IsChecked = false);
                catalogFilterHelper.VideosSelectedJobRoles.ForEach(x => x.IsChecked = false);
                catalogFilterHelper.VideosProductModelSearchText = string.Empty;
                catalogFilterHelper.VideosErrorCodeSearchText = string.Empty;
                // Without clearing the select-all switches, a section could show as all selected
                // while none of its items are checked.
                viewModel.ProductTypeExpanderSelectAll = false;
                viewModel.BusinessSegmentExpanderSelectAll = false;
                viewModel.CategoryExpanderSelectAll = false;
                viewModel.JobRoleExpanderSelectAll = false;
                viewModel.CategoriesSearchText = string.Empty;
                viewModel.ProductTypeSearchText = string.Empty;
                viewModel.JobRoleSearchText = string.Empty;
                viewModel.BusinessSearchText = string.Empty;
                catalogFilterHelper.IsVideosFilterApplied = false;
                await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResource.Filters_Reset_Success_Message, AppResource.Information, AppResource.Ok);

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Uses the same checkbox and search-text criteria as the apply validation. A missing view
        /// model counts as empty search text rather than throwing.
        /// </summary>
        private bool validateIsAnyFiltersSelected()
        {
            var anyCategoryChecked = CategoryExpander.OriginalItemsource.Any(x => x.IsChecked == true);
            var anyBusinessSegmentChecked = BusinnessSegmentExpander.OriginalItemsource.Any(x => x.IsChecked == true);
            var anyProductTypeChecked = ProductTypeExpander.OriginalItemsource.Any(x => x.IsChecked == true);
            var anyJobRoleChecked = JobTypeExpander.OriginalItemsource.Any(x => x.IsChecked == true);
            var viewModel = BindingContext as VideosFilterDialogViewModel;
            var anySearchText = !string.IsNullOrEmpty(viewModel?.ProductModelSearchText) || !string.IsNullOrEmpty(viewModel?.ErrorCodeSearchText);

            if (anyCategoryChecked || anyBusinessSegmentChecked || anyProductTypeChecked || anyJobRoleChecked || anySearchText)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}

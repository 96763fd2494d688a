/*
 * Backs the videos list: it builds a query from the signed-in profile, the favourite and
 * watch-history toggles and the selections held in the shared CatalogFilterHelper singleton, then
 * refills the bound AllVideos collection with the server's answer. After login it clears those
 * selections, loads videos, and rebuilds the selectable filter options from the ids of the loaded
 * videos. The filter dialog is reached by navigation and can hand back an already filtered list,
 * which is shown as it is without a new request. Marking a video watched or toggling its favourite
 * posts a history update and, when that succeeds, reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ZendeRia.Logger;
using ZendeRia.Resources;
using ZendeRia.Services;
using ZendeRia.Services.Interfaces;
using ZendeRia.Utilities;
using ZendeRia.Utilities.Extensions;
using ZendeRia.ViewModels.Base;
using Xamarin.Essentials;
using ZendeRia.Models.Classes.MockData;
using ZendeRia.Models.Videos;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using PageDialog = Acr.UserDialogs.UserDialogs;

namespace ZendeRia.ViewModels.Pages
{
    public class VideosPageViewModel : PageViewModelBase
    {
        /// <summary>
        /// Filter options from the last successful GetVideosFiltersData call; PersistVideosFilters
        /// reads it right after it is set.
        /// </summary>
        VideosFilterResponse videosFilterData;
        /// <summary>
        /// Holds the list handed back by the filter dialog; it is reassigned, not merged, each time
        /// that parameter arrives.
        /// </summary>
        List<VideoResponseModel> filteredVideos = new List<VideoResponseModel>();
        ObservableCollection<VideoResponseModel> allVideos = new ObservableCollection<VideoResponseModel>();
        public ObservableCollection<VideoResponseModel> AllVideos
        {
            get => allVideos;
            set => SetProperty(ref allVideos, value);
        }

        bool isVideosFilterApplied = false;
        public bool IsVideosFilterApplied
        {
            get => isVideosFilterApplied;
            set => SetProperty(ref isVideosFilterApplied, value);
        }
        /// <summary>
        /// Sent to the server as the favourite filter and passed to the filter dialog; this class
        /// only reads it.
        /// </summary>
        private bool isFavourite = false;
        public bool IsFavourite
        {
            get => isFavourite;
            set => SetProperty(ref isFavourite, value);
        }

        /// <summary>
        /// Sent as the watched filter alongside IsFavourite.
        /// </summary>
        private bool isWatchHistory = false;
        public bool IsWatchHistory
        {
            get => isWatchHistory;
            set => SetProperty(ref isWatchHistory, value);
        }

        private DelegateCommand videosPageFilterCommand;
        public DelegateCommand VideosPageFilterCommand =>
            videosPageFilterCommand ?? (videosPageFilterCommand = new DelegateCommand(async () => await ExecuteVideosPageFilterCommand()));

        private DelegateCommand<VideoResponseModel> videoTappedCommand;
        public DelegateCommand<VideoResponseModel> VideoTappedCommand =>
            videoTappedCommand ?? (videoTappedCommand = new DelegateCommand<VideoResponseModel>(async (videoResponseModel) =>
            {
                // Opens the URL in the platform's preferred browser; the watched flag is set and
                // posted only on the first tap of an unwatched video, so repeat taps send no
                // request.
                var url = videoResponseModel.Url;
                await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
                if (!videoResponseModel.IsWatched)
                {
                    // Set before the request so the history DTO reports the video as watched.
                    videoResponseModel.IsWatched = true;

                    await ExecuteUpdateVideoHistoryCommand(videoResponseModel);
                }


            }));

        private DelegateCommand<VideoResponseModel> updateVideoHistoryCommand;
        public DelegateCommand<VideoResponseModel> UpdateVideoHistoryCommand =>
            updateVideoHistoryCommand ?? (updateVideoHistoryCommand = new DelegateCommand<VideoResponseModel>(async (videoResponseModel) =>
            {
                // The flag is flipped before posting so the DTO carries the new value; on success
                // the whole list is replaced by a fresh fetch.
                videoResponseModel.IsFavourite = !videoResponseModel.IsFavourite;
                await ExecuteUpdateVideoHistoryCommand(videoResponseModel);
            }));
        private DelegateCommand filterVideosCommand;
        public DelegateCommand FilterVideosCommand =>
            filterVideosCommand ?? (filterVideosCommand = new DelegateCommand(async () =>
            {
                // GetAllVideos shows no indicator itself, so callers wrap it; its exceptions are
                // logged inside, so HideLoading is reached here.
                PageDialog.Instance.ShowLoading(AppResource.Loading);
                await GetAllVideos();
                PageDialog.Instance.HideLoading();
            }));
        public VideosPageViewModel(IRestService restService,
                                   INavigationService navigationService,
                                   IAuthService authService,
                                   IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {

        }

        private async Task GetAllVideos()
        {
            try
            {
                var catalogFilterHelper = CatalogFilterHelper.Instance;
                // Only filter entries with IsChecked set contribute ids, e.g. categories {Id 4,
                // checked} and {Id 9, unchecked} send CategoryIds [4]; the two search texts are
                // sent as they are, and ObjectId must parse as a Guid or the exception is logged
                // and nothing loads.
                VideoDTO videoDTO = new VideoDTO()
                {
                    OrganizationId =
                        (int)AppConfig.UserProfile?.CompanyId,
                    UserAADId = Guid.Parse(AppConfig.UserProfile?.ObjectId),
                    UserType =
                        AppConfig.UserProfile.UserType.ToJalsanorUserType().ToString(),
                    VideoType = "All",
                    IsFavourite = IsFavourite,
                    IsWatched = IsWatchHistory,
                    BusinessSegmentIds = catalogFilterHelper.VideosSelectedBusinessSegments
                        .Where(x => x.IsChecked).Select(x => x.Id).ToList(),
                    CategoryIds = catalogFilterHelper.VideosSelectedCategories
                        .Where(x => x.IsChecked).Select(x => x.Id).ToList(),
                    ProductTypeIds = catalogFilterHelper.VideosSelectedProductTypes
                        .Where(x => x.IsChecked).Select(x => x.Id).ToList(),
                    JobRoleIds = catalogFilterHelper.VideosSelectedJobRoles
                        .Where(x => x.IsChecked).Select(x => x.Id).ToList(),
                    ProductModel = catalogFilterHelper.VideosProductModelSearchText,
                    ErrorCode = catalogFilterHelper.VideosErrorCodeSearchText,
                    Email = AppConfig.UserProfile?.Email,
                    FirstName = AppConfig.UserProfile?.FirstName,
                    LastName = AppConfig.UserProfile?.LastName
                };
                IOperationResult<List<VideoResponseModel>> videoResponse =
                    await restService.GetAllVideos(videoDTO);
                // Status is not checked here; a null result leaves the current list untouched,
                // while a non-null one, even empty, clears and refills the same collection
                // instance so its change events reach the bound view.
                if (videoResponse.Result != null)
                {
                    AllVideos.Clear();
                    foreach (VideoResponseModel item in videoResponse.Result)
                    {
                        AllVideos.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        async Task ExecuteUpdateVideoHistoryCommand(VideoResponseModel videoResponseModel)
        {
            try
            {
                // Carries both flags from the model, so each call reports the video's current
                // favourite and watched state together.
                VideoHistoryDto videoHistoryDto = new VideoHistoryDto()
                {
                    Email = AppConfig.UserProfile.Email,
                    FirstName = AppConfig.UserProfile?.FirstName,
                    VideoId = videoResponseModel.Id,
                    LastName = AppConfig.UserProfile?.LastName,
                    UserAADId = Guid.Parse(AppConfig.UserProfile?.ObjectId),
                    IsFavourite = videoResponseModel.IsFavourite,
                    IsWatched = videoResponseModel.IsWatched,
                    UserType = AppConfig.UserProfile.UserType.ToJalsanorUserType().ToString(),

                };
                // Shown before the request and hidden in finally, covering the reload that follows
                // a successful update.
                PageDialog.Instance.ShowLoading();


                var result = await restService.UpdateVideoHistory(videoHistoryDto);
                // A false status skips the reload, so the locally changed flag stays on screen
                // without being confirmed.
                if (result.Status)
                    await GetAllVideos();

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
            finally
            {
                PageDialog.Instance.HideLoading();
            }
        }


        async Task ExecuteVideosPageFilterCommand()
        {
            try
            {
                NavigationParameters navigationParameters = new NavigationParameters();

                // The dialog receives the current toggles under these keys so it can show them
                // pre-set.
                navigationParameters.Add("IsFavouritChecked", IsFavourite);
                navigationParameters.Add("IsWatchHistoryChecked", IsWatchHistory);

                await navigationService.NavigateAsync("VideosFilterDialog", navigationParameters);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        async Task GetVideosFiltersData()
        {
            try
            {
                List<int> videoIds = new List<int>();
                videoIds.Clear();
                // With no videos loaded no request is made and the filter lists in
                // CatalogFilterHelper stay as they were.
                if (AllVideos.Count > 0)
                {
                    foreach (VideoResponseModel video in AllVideos)
                    {
                        videoIds.Add(video.Id);
                    }
                    // Ids are sent as one comma-joined string, e.g. videos with ids 3, 7 and 12
                    // give "3,7,12".
                    string videoIdsCommaSeparated = string.Join(",", videoIds);

                    VideoFilterRequestDTO videoFilterRequestDTO = new VideoFilterRequestDTO()
                    {
                        VideoIds =
                        videoIdsCommaSeparated,
                        UserType = AppConfig.UserProfile.UserType.ToJalsanorUserType().ToString()
                    };


                    IOperationResult<VideosFilterResponse> catalogConfigurationData =
                        await restService.GetVideosFiltersData(videoFilterRequestDTO);

                    // Filters are replaced only when the call reports success with a result.
                    if (catalogConfigurationData.Status && catalogConfigurationData.Result != null)
                    {
                        videosFilterData = catalogConfigurationData.Result;
                        PersistVideosFilters();
                    }

                }

            }

            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        private void PersistVideosFilters()
        {
            try
            {
                CatalogFilterHelper catalogFilterHelper = CatalogFilterHelper.Instance;

                // Each option list is rebuilt from the server's data and assigned whole, so the
                // previous Filter objects and their IsChecked states are discarded; a missing
                // group becomes an empty list rather than null, which keeps the Where calls in
                // GetAllVideos from meeting null.
                var categories = videosFilterData.Categorys?.Select(x => new Filter()
                {
                    Title = x.Name,
                    Id = x.Id
                });
                catalogFilterHelper.VideosSelectedCategories = categories?.ToList() ?? new List<Filter>();
                // Business segments, job roles and product types are deduplicated with
                // DistinctListComparer after projection; categories are taken as delivered.
                var businesesSegments = videosFilterData.BusinessSegments?.Select(x =>
                    new Filter()
                    {
                        Title = x.Name,
                        Id = x.Id
                    }).ToList().Distinct(new DistinctListComparer());

                catalogFilterHelper.VideosSelectedBusinessSegments = businesesSegments?.ToList() ?? new List<Filter>();

                // Role ids are nullable; a missing id becomes 0.
                var jobRoles = videosFilterData.Roles?.Select(x =>
                    new Filter()
                    {
                        Title = x.Name,
                        Id = x.Id.GetValueOrDefault()
                    }).ToList().Distinct(new DistinctListComparer());
                catalogFilterHelper.VideosSelectedJobRoles = jobRoles?.ToList() ?? new List<Filter>();

                var productTypes = videosFilterData.ProductTypes?.Select(x =>
                    new Filter()
                    {
                        Title = x.Name,
                        Id = x.Id
                    }).ToList().Distinct(new DistinctListComparer());
                catalogFilterHelper.VideosSelectedProductTypes = productTypes?.ToList() ?? new List<Filter>();
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {

                if (IsConnectionAvailableMethod())
                {
                    // AfterLogin resets every video filter selection and search text in the shared
                    // helper before loading, so the first query is unfiltered apart from the
                    // favourite and watched toggles.
                    if (parameters.ContainsKey("AfterLogin"))
                    {
                        CatalogFilterHelper.Instance.IsVideosFilterApplied = false;

                        var catalogFilterHelper = CatalogFilterHelper.Instance;
                        catalogFilterHelper.VideosSelectedBusinessSegments.Clear();
                        catalogFilterHelper.VideosSelectedCategories.Clear();
                        catalogFilterHelper.VideosSelectedProductTypes.Clear();
                        catalogFilterHelper.VideosSelectedJobRoles.Clear();
                        catalogFilterHelper.VideosProductModelSearchText = string.Empty;
                        catalogFilterHelper.VideosErrorCodeSearchText = string.Empty;


                        PageDialog.Instance.ShowLoading(AppResource.Loading);
                        // Order matters: GetVideosFiltersData builds its request from AllVideos,
                        // so it must run after the list is loaded.
                        await GetAllVideos();
                        await GetVideosFiltersData();

                        PageDialog.Instance.HideLoading();
                    }
                    else if (parameters.ContainsKey("VideosFilteredData"))
                    {
                        // The filter dialog's result replaces the list directly; a null or empty
                        // list leaves the page empty, and no server call is made.
                        AllVideos.Clear();
                        filteredVideos = parameters.GetValue<List<VideoResponseModel>>("VideosFilteredData");
                        if (filteredVideos != null && filteredVideos.Count > 0)
                        {
                            foreach (VideoResponseModel video in filteredVideos)
                            {
                                AllVideos.Add(video);
                            }
                        }
                    }
                    else
                    {
                        // Any other arrival re-queries with whatever selections the helper
                        // currently holds.
                        PageDialog.Instance.ShowLoading(AppResource.Loading);
                        await GetAllVideos();

                        PageDialog.Instance.HideLoading();

                    }

                    // Runs after every branch so the filter indicator and cart count reflect
                    // shared state even when only the returned list changed.
                    IsVideosFilterApplied = CatalogFilterHelper.Instance.IsVideosFilterApplied;

                    CartCount = AppConfig.CartCount;

                }

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
    }
}

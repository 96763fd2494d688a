/*
 * Backs a filter popup for the user's courses, where the user picks one course type. The options
 * and their selection state live in the shared CatalogFilterHelper.Instance. OnNavigatedTo copies
 * MyCoursesSelectedCourseTypes into CourseType for display. A tap marks the matching entry as the
 * only active one in the helper, then returns the tapped model to the previous page. Each time the
 * popup opens it reads that same helper list.
 */
using Acr.UserDialogs;
using ZendeRia.Logger;
using ZendeRia.Models.MyCourses;
using ZendeRia.Resources;
using ZendeRia.Services;
using ZendeRia.Services.Interfaces;
using ZendeRia.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace ZendeRia.ViewModels.Dialogs
{
    public class MyCoursesFilterDialogViewModel : PageViewModelBase
    {
        DelegateCommand cancelCommand;
        DelegateCommand<MyCourseFilterModel> myCoursesFilterTappedCommand;

        ObservableCollection<MyCourseFilterModel> courseType;
        bool isFilterVisible;

        public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(async () => await ExecuteCancelCommand()));
        public DelegateCommand<MyCourseFilterModel> MyCoursesFilterTappedCommand => myCoursesFilterTappedCommand ?? (myCoursesFilterTappedCommand = new DelegateCommand<MyCourseFilterModel>(async (myCourseFilterModel) => await ExecuteMyCoursesFilterTappedCommand(myCourseFilterModel)));

        public ObservableCollection<MyCourseFilterModel> CourseType
        {
            get { return courseType; }
            set { SetProperty(ref courseType, value); }
        }

        public bool IsFilterVisible
        {
            get { return isFilterVisible; }
            set { SetProperty(ref isFilterVisible, value); }
        }

        public MyCoursesFilterDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {

        }

        async Task ExecuteCancelCommand()
        {
            await navigationService.GoBackAsync();
        }

        /// <summary>
        /// Selection is single-choice: every entry is cleared first, then the entry whose
        /// SessionStatus equals the tapped model's is set active. Example: with three types where
        /// the tapped one has a given SessionStatus, only the first entry with that status ends
        /// active and the others end inactive.
        /// </summary>
        async Task ExecuteMyCoursesFilterTappedCommand(MyCourseFilterModel myCourseFilterModel)
        {
            try
            {
                var filterdData = CatalogFilterHelper.Instance;
                filterdData.MyCoursesSelectedCourseTypes.ForEach(x => x.IsActive = false);
                filterdData.MyCoursesSelectedCourseTypes.Where(x => x.SessionStatus == myCourseFilterModel.SessionStatus).FirstOrDefault().IsActive = true;

                var navParams = new NavigationParameters
                {
                    { "MyCoursesFilteredData", myCourseFilterModel }
                };

                // The tapped model goes back under "MyCoursesFilteredData", so the previous page
                // receives it in the parameters of its own OnNavigatedTo.
                await navigationService.GoBackAsync(navParams);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodInfo.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// A new collection is assigned rather than the old one cleared, so the view gets a fresh
        /// CourseType holding the helper's entries in their stored order.
        /// </summary>
        void AddUserSelectedDataToFilters()
        {
            try
            {
                CourseType = new ObservableCollection<MyCourseFilterModel>();
                CatalogFilterHelper.Instance.MyCoursesSelectedCourseTypes.ForEach(x => CourseType.Add(x));                
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodInfo.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// The loading indicator stays up across a one-second delay before the list is filled, then
        /// is hidden.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                UserDialogs.Instance.ShowLoading(AppResource.Loading);
                await Task.Delay(1000);
                AddUserSelectedDataToFilters();
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodInfo.GetCurrentMethod()?.Name, ex);
            }
        }
    }
}

/*
 * Backs a dialog listing the versions of a course passed in on navigation, where tapping one opens
 * that course's details. OnNavigatedTo turns the incoming List<Course> into VersionedCourses for
 * binding. GoToDetailsScreen forwards only the chosen course's Id to CourseDetailsPage.
 */
using Acr.UserDialogs;
using ZendeRia.Logger;
using ZendeRia.Models.Courses;
using ZendeRia.Resources;
using ZendeRia.Services.Interfaces;
using ZendeRia.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading.Tasks;

namespace ZendeRia.ViewModels.Dialogs
{
    public class VersionedSessionsDialogViewModel : PageViewModelBase
    {
        ObservableCollection<Course> versionedCourses;
        DelegateCommand<Course> goToDetailsScreen;

        public ObservableCollection<Course> VersionedCourses { get => versionedCourses; set => SetProperty(ref versionedCourses, value); }

        public DelegateCommand<Course> GoToDetailsScreen => goToDetailsScreen ?? (goToDetailsScreen = new DelegateCommand<Course>(async (course) => await ExecuteGoToDetailsScreen(course)));

        public VersionedSessionsDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {
        }

        /// <summary>
        /// Only the Id is passed to CourseDetailsPage, not the Course object. The navigation is
        /// relative to this dialog, so the dialog is not closed first.
        /// </summary>
        async Task ExecuteGoToDetailsScreen(Course course)
        {
            var navParams = new NavigationParameters
                {
                    { "CourseId", course.Id }
                };

            await navigationService.NavigateAsync("CourseDetailsPage", navParams);
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            try
            {
                UserDialogs.Instance.ShowLoading(AppResource.Loading);
                // The list is copied into a new ObservableCollection, so later changes to the
                // caller's List<Course> do not show in the dialog. Without the key,
                // VersionedCourses stays null and the loading indicator is still hidden.
                if (parameters.ContainsKey("VersionedCoursesList"))
                {
                    var courses = parameters.GetValue<List<Course>>("VersionedCoursesList");
                    VersionedCourses = new ObservableCollection<Course>(courses);
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodInfo.GetCurrentMethod()?.Name, ex);
            }
        }
    }
}

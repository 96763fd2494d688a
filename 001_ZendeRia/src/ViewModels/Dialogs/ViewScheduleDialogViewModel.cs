/*
 * Shows the schedule of one course session as a calendar or as tiles. OnNavigatedTo reads
 * whichever of four parameter kinds it receives, fills the header text, and fetches the schedule
 * entries for the session id through restService.GetViewSchedules. InitializeCalendarEvents then
 * groups those entries by start date into Events and moves SelectedDate to the first entry. The
 * icon command rebuilds the events and switches between tile and calendar views. The join command
 * opens MeetingUrl with the platform launcher.
 */
using Acr.UserDialogs;
using ZendeRia.Logger;
using ZendeRia.Models.CourseApprovals;
using ZendeRia.Models.CourseDetails;
using ZendeRia.Models.MyCourses;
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
using Xamarin.Essentials;
using Xamarin.Plugin.Calendar.Models;

namespace ZendeRia.ViewModels.Dialogs
{
    public class ViewScheduleDialogViewModel : PageViewModelBase
    {
        #region ObservableProperty
        /// <summary>
        /// Set only by the "Sessions" and "MyCourseDetails" parameters. The two approval parameters
        /// leave any earlier value unchanged.
        /// </summary>
        string meetingUrl;
        public string MeetingUrl { get => meetingUrl; set => SetProperty(ref meetingUrl, value); }
		private string courseName;
        /// <summary>
        /// Gets or sets the Course Name
        /// </summary>
        public string CourseName
        {
            get => courseName;
            set => SetProperty(ref courseName, value);
        }

        private string startDate;
        /// <summary>
        /// Gets or sets the StartDate
        /// </summary>
        public string StartDate
        {
            get => startDate;
            set => SetProperty(ref startDate, value);
        }

        private string endDate;
        /// <summary>
        /// Gets or sets the EndDate
        /// </summary>
        public string EndDate
        {
            get => endDate;
            set => SetProperty(ref endDate, value);
        }

        private SessionsModel sessionDetails;
        /// <summary>
        /// Gets or sets the SessionModel
        /// </summary>
        public SessionsModel SessionDetails
        {
            get => sessionDetails;
            set => SetProperty(ref sessionDetails, value);
        }

        /// <summary>
        /// Filled from the GetViewSchedules result in OnNavigatedTo. It is the only source for the
        /// calendar Events.
        /// </summary>
        private ObservableCollection<ViewScheduleModel> sessionScheduleList;
        /// <summary>
        /// Gets or sets the currently selected Session ViewSchedule Details
        /// </summary>
        public ObservableCollection<ViewScheduleModel> SessionScheduleList
        {
            get => sessionScheduleList;
            set => SetProperty(ref sessionScheduleList, value);
        }

        private bool isTileSelected;
        /// <summary>
        /// Gets or sets the flag indicating whether Tile is selected or not
        /// </summary>
        public bool IsTileSelected
        {
            get => isTileSelected;
            set => SetProperty(ref isTileSelected, value);
        }

        private string name;
        /// <summary>
        /// Gets or sets the Session Name
        /// </summary>
        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        private string instructor;
        /// <summary>
        /// Gets or sets the Instructor Name
        /// </summary>
        public string Instructor
        {
            get => instructor;
            set => SetProperty(ref instructor, value);
        }

        /// <summary>
        /// Maps a start date to the list of schedule entries that begin at it. Every value is a
        /// List&lt;ViewScheduleModel&gt; built in InitializeCalendarEvents.
        /// </summary>
        private EventCollection events;
        /// <summary>
        /// Gets or sets the calendar events
        /// </summary>
        public EventCollection Events
        {
            get => events;
            set => SetProperty(ref events, value);
        }

        /// <summary>
        /// Starts as the current time. InitializeCalendarEvents moves it to the first schedule
        /// entry's start date when the list is not empty.
        /// </summary>
        private DateTime selectedDate = DateTime.Now;
        /// <summary>
        /// Gets or sets the selected date
        /// </summary>
        public DateTime SelectedDate
        {
            get => selectedDate;
            set => SetProperty(ref selectedDate, value);
        }

        /// <summary>
        /// Created on first access and then reused through the null-coalescing assignment; the same
        /// applies to JoinMeetingCommand.
        /// </summary>
        private DelegateCommand<object> iconClickCommand;
        /// <summary>
        /// Gets or sets the IconClickCommand
        /// </summary>
        public DelegateCommand<object> IconClickCommand => iconClickCommand ?? (iconClickCommand = new DelegateCommand<object>((parameter) =>
        {
            ExecuteIconClickCommand(parameter);
        }));

        private DelegateCommand joinMeetingCommand;
        /// <summary>
        /// Gets or sets the JoinMeetingCommand
        /// </summary>
        public DelegateCommand JoinMeetingCommand => joinMeetingCommand ?? (joinMeetingCommand = new DelegateCommand(() =>
        {
            ExecuteJoinMeetingCommand();
        }));

        #endregion

        #region Constructor
        public ViewScheduleDialogViewModel(IRestService restService,
                                           INavigationService navigationService,
                                           IAuthService authService,
                                           IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {
            // Created here so InitializeCalendarEvents can clear and refill it without a null
            // check.
            Events = new EventCollection();
        }
        #endregion

        #region Execute Methods
        /// <summary>
        /// Rebuilds the calendar events before switching views, so the calendar reflects the
        /// current list. A parameter of "CalendarIcon" shows the calendar (IsTileSelected false);
        /// any other value shows tiles. A null parameter makes ToString throw; the exception is
        /// caught and logged, and the view stays unchanged.
        /// </summary>
        private void ExecuteIconClickCommand(object parameter)
        {
            InitializeCalendarEvents();

            try
            {
                IsTileSelected = parameter.ToString() == "CalendarIcon" ? false : true;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Is async void, so callers cannot await it. Launch errors are caught inside, logged, and
        /// reported with an alert.
        /// </summary>
        private async void ExecuteJoinMeetingCommand()
        {
            if (!string.IsNullOrEmpty(MeetingUrl))
            {
                try
                {
                    await Launcher.OpenAsync(MeetingUrl);
                }
                catch (Exception ex)
                {
                    AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Unable_to_open_the_link, AppResource.Ok);
                }
            }
            else
            {
                // An empty or null URL shows a warning instead of launching.
                pageDialogService.DisplayAlertAsync(AppResource.Warning, AppResource.Meeting_Url_Not_Found_Messgae, AppResource.Ok);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Groups schedule entries by their exact StartDate value. For example, entries starting at
        /// 09:00 Mon, 09:00 Mon and 10:00 Tue give two keys: the first holds a list of two entries,
        /// the second a list of one.
        /// </summary>
        private void InitializeCalendarEvents()
        {
            try
            {
                // When no parameter supplied a schedule, the list is null and Events keeps
                // whatever it held before.
                if (SessionScheduleList != null)
                {
                    // Clearing first stops repeated icon clicks or navigations from adding the
                    // same entries again.
                    Events.Clear();
                    foreach (var item in SessionScheduleList)
                    {
                        // The cast holds because this method is the only place that adds values,
                        // and each one is a List<ViewScheduleModel>.
                        if (Events.TryGetValue(item.StartDate, out var sameStart))
                            ((List<ViewScheduleModel>)sameStart).Add(item);
                        else
                            Events.Add(item.StartDate, new List<ViewScheduleModel> { item });
                    }

                    // Points the calendar at the first entry as listed, not the earliest date. An
                    // empty list leaves SelectedDate unchanged.
                    if (SessionScheduleList.Count > 0)
                    {
                        SelectedDate = SessionScheduleList[0].StartDate;
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Is async void: IsBusy stays true while the schedule is fetched. The four parameter
        /// checks are independent ifs, so if several keys are present each one runs in turn. Later
        /// branches overwrite the text fields and the list, and the last fetched list is the one
        /// used.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            try
            {
              
                IsBusy = true;
                if (parameters.ContainsKey("Sessions"))
                {
                    CourseName = parameters.GetValue<string>("CourseName");
                    SessionDetails = parameters.GetValue<SessionsModel>("Sessions");
                    MeetingUrl = parameters.GetValue<string>("MeetingUrl");

                    // Reads the backing field just assigned through SessionDetails, so both refer
                    // to the same object.
                    StartDate = sessionDetails.Session_StartDate;
                    EndDate = sessionDetails.Session_EndDate;
                    Instructor = SessionDetails.InstructorName;
                    Name = sessionDetails.Name;
                    
                    var result = await restService.GetViewSchedules(SessionDetails.Id);
                    // If result.Result is null, the ObservableCollection constructor throws. The
                    // catch block then logs the error and clears IsBusy, and the calendar is not
                    // rebuilt.
                    SessionScheduleList = new ObservableCollection<ViewScheduleModel>(result.Result);
                }
                if (parameters.ContainsKey("MyCourseDetails"))
                {
                    MyCourseModel myCourseModel = parameters.GetValue<MyCourseModel>("MyCourseDetails");
                    // Dates from this branch and the two approval branches replace the current
                    // values only when non-empty, so earlier values otherwise remain.
                    if (!string.IsNullOrEmpty(myCourseModel.StartDate))
                    {
                        StartDate = myCourseModel.StartDate;
                    }
                    if (!string.IsNullOrEmpty(myCourseModel.EndDate))
                    {
                        EndDate = myCourseModel.EndDate;
                    }
                    CourseName = myCourseModel.CourseName;
                    MeetingUrl = myCourseModel.MeetingUrl;
                    Instructor = myCourseModel.Instructor;
                    Name = myCourseModel.SessionName;
                    
                    var result = await restService.GetViewSchedules(myCourseModel.SessionId);
                    SessionScheduleList = new ObservableCollection<ViewScheduleModel>(result.Result);
                }
                if (parameters.ContainsKey("MyCourseApprovalRequest"))
                {
                    MyCourseApprovalsRequest myCourseApproval = parameters.GetValue<MyCourseApprovalsRequest>("MyCourseApprovalRequest");
                    
                    
                    if (!string.IsNullOrEmpty(myCourseApproval.SessionStartDate))
                    {
                        StartDate = myCourseApproval.SessionStartDate;
                    }
                    if (!string.IsNullOrEmpty(myCourseApproval.SessionEndDate))
                    {
                        EndDate = myCourseApproval.SessionEndDate;
                    }
                    CourseName = myCourseApproval.CourseName;
                    Instructor = myCourseApproval.InstructorName;
                    Name = myCourseApproval.SessionName;
                    
                    var result = await restService.GetViewSchedules(myCourseApproval.SessionId);
                    SessionScheduleList = new ObservableCollection<ViewScheduleModel>(result.Result);

                }
                // The key must match the caller's spelling exactly, including "Cousre".
                if (parameters.ContainsKey("CousreApprovalApproverRequest"))
                {
                    CourseApprovalsApproverRequest courseApprovalsApprover = parameters.GetValue<CourseApprovalsApproverRequest>("CousreApprovalApproverRequest");

                    if (!string.IsNullOrEmpty(courseApprovalsApprover.SessionStartDate))
                    {
                        StartDate = courseApprovalsApprover.SessionStartDate;
                    }
                    if (!string.IsNullOrEmpty(courseApprovalsApprover.SessionEndDate))
                    {
                        EndDate = courseApprovalsApprover.SessionEndDate;
                    }
                    CourseName = courseApprovalsApprover.CourseName;
                    Instructor = courseApprovalsApprover.InstructorName;
                    Name = courseApprovalsApprover.SessionName;

                    var result = await restService.GetViewSchedules(courseApprovalsApprover.SessionId);
                    SessionScheduleList = new ObservableCollection<ViewScheduleModel>(result.Result);

                }
                // Runs after every branch, so the calendar is built from whichever list was loaded
                // last, or left as it was if none was loaded.
                InitializeCalendarEvents();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // Clears the busy flag here as well, so a failed fetch does not leave the page
                // marked busy.
                IsBusy = false;
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds a name and a description as plain auto-properties, with no logic.
    /// </summary>
    public class EventModel
    {
        public string Name { get; set; }

        public string Description { get; set; }

    }
}

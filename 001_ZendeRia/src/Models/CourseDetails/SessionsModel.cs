/*
 * Models one course session read from the course-details JSON and turns its raw fields into
 * display values. Dates and times arrive as strings and are parsed with TryParse on every read. A
 * malformed or missing value therefore gives "-" or an empty string instead of an exception. Only
 * IsExpanderExpanded and IsDistributorVirtualCourse notify bindings through Prism's SetProperty.
 * Equality and hashing use Id alone, so collections treat two instances with the same Id as one
 * session, and ViewScheduleModel maps schedule entries that already carry DateTime values.
 */
using ZendeRia.Resources;
using ZendeRia.Utilities;
using ZendeRia.Utilities.Extensions;

using Newtonsoft.Json;

using Prism.Mvvm;

using System;

namespace ZendeRia.Models.CourseDetails
{
    #region SessionsModel Class
    public class SessionsModel : BindableBase, IEquatable<SessionsModel>
    {
        [JsonProperty("courseId")]
        public int CourseId { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public SessionType Type { get; set; }

        /// <summary>
        /// This property has no JSON attribute and is not ignored, so it is serialized under its
        /// property name. It raises PropertyChanged when its value changes.
        /// </summary>
        public bool IsDistributorVirtualCourse 
        {
            get => isDistributorVirtualCourse;
            set => SetProperty(ref isDistributorVirtualCourse, value);
        }

        [JsonIgnore]
        public string SessionType => Type.GetEnumDescription();

        [JsonProperty("typeDescription")]
        public string TypeDescription { get; set; }

        /// <summary>
        /// Raw start and end strings. Every date and time property below re-parses them on each
        /// read, and setting them raises no change notification.
        /// </summary>
        [JsonProperty("startDate")]
        public string Start_Date { get; set; }

        [JsonProperty("endDate")]
        public string End_Date { get; set; }

        [JsonProperty("baseFee")]
        public double BaseFee { get; set; }

        [JsonProperty("sessionCode")]
        public string SessionCode { get; set; }

        [JsonProperty("location")]
        public Location Location { get; set; }

        [JsonProperty("completedPercentage")]
        public int CompletedPercentage { get; set; }

        [JsonProperty("canSkipApproval")]
        public bool CanSkipApproval { get; set; }

        [JsonProperty("room")]
        public Room Room { get; set; }

        [JsonProperty("courseCreatedUserType")]
        public UserType CourseCreatedUserType { get; set; }

        [JsonProperty("locationFullAddress")]
        public string LocationFullAddress { get; set; }

        [JsonProperty("retryCount")]
        public int RetryCount { get; set; }

        [JsonProperty("isMigratedCourse")]
        public bool IsMigratedCourse { get; set; }

        [JsonProperty("instructorId")]
        public int? InstructorId { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("registrationCount")]
        public int RegistrationCount { get; set; }

        /// <summary>
        /// Null when the server sends no seat limit; AvailableSeats then treats the session as
        /// having zero seats.
        /// </summary>
        [JsonProperty("maxSeats")]
        public int? MaxSeats { get; set; }

        [JsonIgnore]
        public int MaxSeatsWaitlisted { get; set; }

        [JsonProperty("meetingUrl")]
        public string MeetingUrl { get; set; }

        /// <summary>
        /// This property is private, but Newtonsoft still reads and writes it because JsonProperty
        /// opts non-public members in.
        /// </summary>
        [JsonProperty("schedule")]
        private string Schedule { get; set; }

        [JsonProperty("locationId")]
        public int? LocationId { get; set; }

        [JsonProperty("roomId")]
        public int? RoomId { get; set; }

        [JsonProperty("scheduleType")]
        public string ScheduleType { get; set; }

        [JsonProperty("isActive")]
        public bool IsActive { get; set; }

        [JsonProperty("brightSpaceLaunchCourseUrl")]
        public string BrightSpaceLaunchCourseUrl { get; set; }

        [JsonProperty("instructorName")]
        public string InstructorName { get; set; }

        [JsonProperty("isFromRegistration")]
        public bool IsFromRegistration { get; set; }

        [JsonProperty("isEnrolled")]
        public bool IsEnrolled { get; set; }

        [JsonProperty("isEnrolledInD2L")]
        public bool IsEnrolledInD2L { get; set; }

        [JsonProperty("sessionCompletionStatus")]
        public SessionCompletionStatus SessionCompletionStatus { get; set; }

        [JsonProperty("status")]
        public SessionStatus Status { get; set; }

        /// <summary>
        /// This key is capitalized, unlike the others. When reading, Newtonsoft falls back to
        /// case-insensitive matching, so "offeredBy" also binds; when writing, it uses "OfferedBy".
        /// </summary>
        [JsonProperty("OfferedBy")]
        public string OfferedBy { get; set; }

        [JsonProperty("offeredByDescription")]
        public string OfferedByDescription { get; set; }

        [JsonProperty("hasPendingApprovals")]
        public bool HasPendingApprovals { set; get; }

        [JsonProperty("canShowLaunchCourse")]
        public bool CanShowLaunchCourse{ set; get; }

        [JsonProperty("approvalInformation")]
        public string ApprovalInformation { set; get; }

        /// <summary>
        /// The flag shows only when the server sent approval text and the session can be enrolled
        /// in; if either is missing, it is hidden.
        /// </summary>
        [JsonIgnore]
        public bool CanShowCourseApprovalFlag
        {
            get
            {
                if (!string.IsNullOrEmpty(ApprovalInformation) && CanEnroll)
                    return true;

                return false;
            }
        }
        [JsonIgnore]
        public bool CanShowLaunchButtonDropDown { set; get; }
        /// <summary>
        /// Returns an empty string when the user is not enrolled. Otherwise it returns the server's
        /// completion text, or the localized Enrolled label when that text is empty.
        /// </summary>
        [JsonIgnore]
        public string CourseStatus
        {
            get
            {
                if (!IsEnrolled)
                    return string.Empty;

                return !string.IsNullOrEmpty(CompletionStatus) ? CompletionStatus.ToString() : AppResource.Enrolled;
            }
        }

        /// <summary>
        /// Parses with DateTimeOffset, so the clock time shown is the one written in the string,
        /// not converted to device time. The output uses 12-hour "hh:mm tt" with a fixed " EST"
        /// suffix, e.g. a start at 09:00 and an end at 17:30 give "09:00 AM EST to 05:30 PM EST". A
        /// missing or unparseable end leaves the start time alone. A missing or unparseable start
        /// gives "-".
        /// </summary>
        [JsonIgnore]
        public string Timings
        {
            get
            {
                if (!string.IsNullOrEmpty(Start_Date))
                {
                    var isDateTime = DateTimeOffset.TryParse(Start_Date, out var startDateTime);
                 
                    if (isDateTime)
                    {
                        var startTime = startDateTime.ToString("hh:mm tt");
                        var endTime = string.Empty;

                        if (!string.IsNullOrEmpty(End_Date))
                        {
                            var isEndDate = DateTimeOffset.TryParse(End_Date, out var endDateTime);

                            if (isEndDate)
                            {
                                endTime = endDateTime.ToString("hh:mm tt");
                                return startTime + " EST" + " to " + endTime + " EST";
                            }
                        }

                        return startTime + " EST";
                    }
                }

                return "-";
            }
        }
        /// <summary>
        /// NotEnrolled maps to the literal "NotEnrolled"; every other value uses its enum
        /// description. canShowSessionStatus compares against these exact strings, so changing
        /// either text changes that flag.
        /// </summary>
        public string EnrollmentStatus
        {
            get
            {
                if (SessionCompletionStatus is SessionCompletionStatus.NotEnrolled)
                {
                    return "NotEnrolled";
                }
                else
                {
                    return SessionCompletionStatus.GetEnumDescription();
                }
            }
        }
        /// <summary>
        /// False for "NotEnrolled" and for any status whose description is "Enrolled"; true for
        /// every other status.
        /// </summary>
        public bool canShowSessionStatus
        {
            get
            {
                if (EnrollmentStatus == "NotEnrolled" || EnrollmentStatus == "Enrolled")
                {
                    return false;
                }

                return true;
            }
        }

        [JsonProperty("completionStatus")]
        public string CompletionStatus { get; set; }

        [JsonIgnore]
        public string SessionStatus
        {
            get => Status.GetEnumDescription();
        }

        [JsonProperty("canEnroll")]
        public bool CanEnroll { get; set; }

        [JsonIgnore]
        public bool IsSessionEnabled => !IsDisableSession;

        [JsonProperty("courseType")]
        public SessionCourseType CourseType { get; set; }

        [JsonProperty("isDisableSession")]
        public bool IsDisableSession { get; set; }

        [JsonProperty("sessionScheduleDays")]
        public string ScheduledDays { get; set; }

        [JsonProperty("sessionStartTimeString")]
        public string SessionStartTimeString { get; set; }

        [JsonProperty("sessionEndTimeString")]
        public string SessionEndTimeString { get; set; }

        /// <summary>
        /// Renders day, abbreviated month and four-digit year on three lines. It returns "-" when
        /// Start_Date is null or unparseable. DateTime.TryParse converts a string carrying an
        /// offset to device local time, so the day can differ from the clock time Timings shows for
        /// the same string.
        /// </summary>
        public string StartDate
        {
            get
            {
                if (!DateTime.TryParse(Start_Date, out var startDate))
                {
                    return "-";
                }
                return startDate.ToString("dd") + "\n" + startDate.ToString("MMM") + "\n" + startDate.ToString("yyyy");
            }
        }

        public string EndDate
        {
            get
            {
                if (!DateTime.TryParse(End_Date, out var endDate))
                {
                    return "-";
                }
                return endDate.ToString("dd") + "\n" + endDate.ToString("MMM") + "\n" + endDate.ToString("yyyy");
            }
        }

        /// <summary>
        /// Uses the same parse as StartDate but formats as "MM/dd/yyyy". It returns an empty string
        /// rather than "-" when the value is missing or unparseable.
        /// </summary>
        public string Session_StartDate
        {
            get
            {
                if (!DateTime.TryParse(Start_Date, out var startDate))
                {
                    return string.Empty;
                }
                return startDate.ToString("MM/dd/yyyy");
            }
        }

        public string Session_EndDate
        {
            get
            {
                if (!DateTime.TryParse(End_Date, out var endDate))
                {
                    return string.Empty;
                }
                return endDate.ToString("MM/dd/yyyy");
            }
        }

        /// <summary>
        /// Only null hides the end date; an empty or unparseable End_Date still counts as present.
        /// </summary>
        public bool CanShowEndDate
        {
            get
            {
                if (End_Date == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Uses the server's preformatted time strings. It returns an empty string when there is no
        /// start and "start to -" when only the end is missing.
        /// </summary>
        public string SessionTimings
        {
            get
            {
                if (SessionStartTimeString != null)
                {
                    if (SessionEndTimeString == null)
                    {
                        return SessionStartTimeString + " to " + "-";
                    }
                    else
                    {
                        return SessionStartTimeString + " to " + SessionEndTimeString;
                    }
                }

                return string.Empty;
            }
        }
        [JsonIgnore]
        private bool isExpanderExpanded = false;
        [JsonIgnore]
        private bool isDistributorVirtualCourse;

        public bool IsExpanderExpanded
        {
            get => isExpanderExpanded;
            set => SetProperty(ref isExpanderExpanded, value);
        }

        /// <summary>
        /// Reading this recomputes SeatsAvailableCount as MaxSeats minus RegistrationCount, or 0
        /// when MaxSeats is null. For example, MaxSeats 20 with 18 registrations gives "2" plus the
        /// seats-available text. With 20 registrations, or more, the count is 0 or negative and the
        /// no-seats text is returned.
        /// </summary>
        public string AvailableSeats
        {
            get
            {
                SeatsAvailableCount = MaxSeats.HasValue ? MaxSeats.Value - RegistrationCount : 0;
                if (SeatsAvailableCount > 0)
                    return $"{SeatsAvailableCount} {AppResource.Seats_Available}";
                else
                    return $"{AppResource.No_Seats_Available}";
            }
        }

        /// <summary>
        /// Written by the AvailableSeats getter, so it is current only after that getter has run,
        /// and any value assigned elsewhere is overwritten on the next read.
        /// </summary>
        public int SeatsAvailableCount { get; set; }

        /// <summary>
        /// Hidden when the address is null, empty or exactly "-".
        /// </summary>
        public bool IsLocationVisible => !string.IsNullOrEmpty(LocationFullAddress) && !LocationFullAddress.Equals("-");

        /// <summary>
        /// These three checks use ordinal, case-sensitive substring tests and need TypeDescription
        /// to be non-null. For "Digital, Virtual", IsDigital and IsVirtual are true and
        /// IsOnlyDigital is false.
        /// </summary>
        public bool IsDigital
        {
            get
            {
                return TypeDescription.Contains("Digital");
            }
        }
        public bool IsVirtual
        {
            get
            {
                return TypeDescription.Contains("Virtual");
            }
        }
        public bool IsOnlyDigital
        {
            get
            {
                return TypeDescription.Contains("Digital") && !TypeDescription.Contains("Virtual") && !TypeDescription.Contains("InPerson");
            }
        }

        #region Equals & GetHashCode
        /// <summary>
        /// Two sessions are equal when their Ids match, whatever their other fields hold, so
        /// Distinct, Contains and HashSet collapse same-Id sessions. A null other gives false, and
        /// GetHashCode also uses Id alone, in step with this.
        /// </summary>
        public bool Equals(SessionsModel other)
        {
            if (other == null)
                return false;

            return Id == other.Id;
        }
        public override bool Equals(Object obj)
        {
            return Equals(obj as SessionsModel);
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #endregion

    }
    #endregion

    /// <summary>
    /// A schedule entry read from JSON. Its start, end and times are typed DateTime values rather
    /// than strings, and location, room and instructor come as ids alongside names.
    /// </summary>
    public class ViewScheduleModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("sessionId")]
        public int SessionId { get; set; }
        [JsonProperty("courseName")]
        public string CourseName { get; set; }
        [JsonProperty("session")]
        public string Session { get; set; }
        [JsonProperty("startDate")]
        public DateTime StartDate { get; set; }
        [JsonProperty("endDate")]
        public DateTime EndDate { get; set; }
        [JsonProperty("locationId")]
        public int LocationId { get; set; }
        [JsonProperty("location")]
        public string Location { get; set; }
        [JsonProperty("roomId")]
        public int RoomId { get; set; }
        [JsonProperty("room")]
        public object Room { get; set; }
        [JsonProperty("meetingUrl")]
        public string MeetingUrl { get; set; }
        [JsonProperty("instructorId")]
        public int InstructorId { get; set; }
        [JsonProperty("sessionType")]
        public string SessionType { get; set; }
        [JsonProperty("strSessionType")]
        public string StrSessionType { get; set; }
        [JsonProperty("startTime")]
        public DateTime StartTime { get; set; }
        [JsonProperty("endTime")]
        public DateTime EndTime { get; set; }
        [JsonProperty("instructor")]
        public string Instructor { get; set; }
    }
}

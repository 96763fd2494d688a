/*
 * Holds one enrolled course session read from JSON by Newtonsoft, plus computed properties marked
 * JsonIgnore that turn its raw strings and flags into display text and show or hide decisions. The
 * computed properties re-read the stored values on each access and keep no state of their own.
 * Only IsExpanderExpanded raises change notifications; the other setters do not notify bindings.
 */
using ZendeRia.Resources;
using ZendeRia.Utilities;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace ZendeRia.Models.MyCourses
{
    public class MyCourseModel : BindableBase
    {
        [JsonIgnore]
        private bool isExpanderExpanded;

		[JsonProperty("courseName")]
		public string CourseName { get; set; }

		[JsonProperty("retryCount")]
		public int RetryCount { get; set; }

		[JsonProperty("isEnrolledInD2L")]
		public bool IsEnrolledInD2L { get; set; }

		[JsonProperty("imageUrl")]
		public string ImageUrl { get; set; }

		[JsonProperty("isApproved")]
		public bool IsApproved { get; set; }

		[JsonProperty("sessionName")]
		public string SessionName { get; set; }

		[JsonProperty("completedPercentage")]
		public int CompletedPercentage { get; set; }

		[JsonProperty("sessionType")]
		public string SessionType { get; set; }

		[JsonProperty("sessionTypeDescription")]
		public string SessionTypeDescription { get; set; }

		[JsonProperty("sessionStatus")]
		public string SessionStatus { get; set; }

		[JsonProperty("startDate")]
		public string StartDate { get; set; }

		[JsonProperty("enrollmentType")]
		public EnrollmentType EnrollmentType { get; set; }

		[JsonProperty("canShowLaunchCourse")]
		public bool CanShowLaunchCourse { get; set; }

		[JsonProperty("endDate")]
		public string EndDate { get; set; }

		[JsonProperty("location")]
		public string Location { get; set; }

		[JsonProperty("locationId")]
		public int LocationId { get; set; }

		[JsonProperty("instructor")]
		public string Instructor { get; set; }

		[JsonProperty("instructorId")]
		public int InstructorId { get; set; }

		[JsonProperty("price")]
		public double Price { get; set; }

		[JsonProperty("sessionId")]
		public int SessionId { get; set; }

		[JsonProperty("meetingUrl")]
		public string MeetingUrl { get; set; }

		[JsonProperty("room")]
		public string Room { get; set; }

		[JsonProperty("roomId")]
		public int RoomId { get; set; }

		[JsonProperty("locationFullAddress")]
		public string LocationFullAddress { get; set; }

		[JsonProperty("sessionScheduleDays")]
		public string SessionScheduleDays { get; set; }

		[JsonProperty("enrollmentSessionStatus")]
		public SessionStatus EnrollmentSessionStatus { get; set; }

		[JsonProperty("brightSpaceLaunchCourseUrl")]
		public string BrightSpaceLaunchCourseUrl { get; set; }

		[JsonProperty("sessionCompletionStatus")]
		public string SessionCompletionStatus { get; set; }

		[JsonProperty("isRestrictedForBlended")]
		public bool IsRestrictedForBlended { get; set; }

		[JsonProperty("courseId")]
		public int CourseId { get; set; }

		[JsonProperty("isMigratedCourse")]
		public bool IsMigratedCourse { get; set; }

		[JsonProperty("canViewSchedule")]
		public bool CanViewSchedule { get; set; }

		[JsonProperty("versionName")]
		public string VersionName { get; set; }

		[JsonProperty("displayName")]
		public string DisplayName { get; set; }

		[JsonProperty("isEnrolledILT")]
		public bool IsEnrolledILT { get; set; }

		[JsonProperty("courseCreatedUserType")]
		public UserType CourseCreatedUserType { get; set; }

        #region NotMappedProperties


        [JsonIgnore]
		public bool IsCancelledSession
		{
			get
			{
				// True only when SessionCompletionStatus exactly matches the Cancelled member's
				// text, compared case-sensitively; null or any other value gives false.
				if (SessionCompletionStatus != null)
				{
					if (SessionCompletionStatus == ZendeRia.Utilities.SessionCompletionStatus.Cancelled.ToString())
						return true;
				}

				return false;
			}
		}

		[JsonIgnore]
		public bool CanShowInstructorLeadButton
		{
			get
			{
				// All four conditions must hold, so a completed, restricted Digital session whose
				// IsEnrolledILT is true returns false.
				if (SessionType == ZendeRia.Utilities.SessionType.Digital.ToString() && IsRestrictedForBlended)
					if (SessionCompletionStatus == ZendeRia.Utilities.SessionCompletionStatus.Completed.ToString() && !IsEnrolledILT)
						return true;
				return false;
			}
		}

		[JsonIgnore]
		public bool CanShowMeetingUrl
		{
			get
			{
				// Only the Inperson type hides the URL; null or any unknown SessionType shows it.
				if (SessionType == ZendeRia.Utilities.SessionType.Inperson.ToString())
					return false;

				return true;
			}
		}

		[JsonIgnore]
		public bool CanShowSessionLocation
		{
			get
			{
				// Only Virtual hides the location, so a null SessionType still shows it.
				if (SessionType == ZendeRia.Utilities.SessionType.Virtual.ToString())
					return false;

				return true;
			}
		}

		[JsonIgnore]
		public bool IsJustEnrolled
		{
			get
			{
				// Compares with a literal, not with a SessionCompletionStatus member as the
				// neighbouring checks do.
				if (SessionCompletionStatus == "Enrolled")
					return true;

				return false;
			}
		}

		public string SessionStatusText
		{
			get
			{
				// DueSoon takes precedence: an approved course that is due soon gets Due_Soon,
				// otherwise approval gives Newly_Assigned, else null.
				if (EnrollmentSessionStatus.ToString() == "DueSoon")
					return AppResource.Due_Soon;
				else if (IsApproved)
					return AppResource.Newly_Assigned;

				return null;
			}
		}

		[JsonIgnore]
		public string StartAndEndDate
		{
			get
			{
				// Only StartDate is null-checked: "a" and "b" give "a - b", "a" with an empty or
				// null EndDate gives "a", and a null StartDate gives an empty string.
				if (StartDate != null)
				{
					if (!string.IsNullOrEmpty(EndDate))
					{
						return string.Format("{0} - {1}", StartDate, EndDate);
					}
					return string.Format("{0}", StartDate);
				}
				return string.Empty;
			}
		}

		[JsonIgnore]
		public string SessionLocation
		{
			get
			{
				// A null or empty value becomes a dash placeholder, as in SessionMeetingURl.
				if (string.IsNullOrEmpty(Location))
					return "-";

				return $"{Location}";
			}
		}

		[JsonIgnore]
		public string SessionMeetingURl
		{
			get
			{
				if (string.IsNullOrEmpty(MeetingUrl))
					return "-";

				return $"{MeetingUrl}";
			}
		}

		[JsonIgnore]
		public bool IsDigitalSession
		{
			get
			{
				// Uses the localized AppResource.Digital string rather than the SessionType member
				// text, so this check and CanShowInstructorLeadButton agree only when those
				// strings match.
				if (SessionType == AppResource.Digital)
					return true;
				else
					return false;
			}

		}
		/// <summary>
		/// SetProperty stores the value and raises PropertyChanged only when it differs from the
		/// current one.
		/// </summary>
		public bool IsExpanderExpanded { get => isExpanderExpanded; set => SetProperty(ref isExpanderExpanded, value); }

        #endregion
    }

}

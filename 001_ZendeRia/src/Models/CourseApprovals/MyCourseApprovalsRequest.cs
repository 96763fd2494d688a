/*
 * Course approval request read from JSON, with course and session details, price, dates, status
 * and the list of approvers. Computed members marked JsonIgnore derive display values from these:
 * a digital flag, a combined date range and an approver count. Approver, which returns the first
 * approver, is also computed. Dates arrive as strings and are joined exactly as given, never
 * parsed.
 */
using ZendeRia.Resources;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZendeRia.Models.CourseApprovals
{
    public class MyCourseApprovalsRequest
    {
        [JsonProperty("approverNames")]
        public List<ApproversVM> ApproverNames { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("courseId")]
        public int CourseId { get; set; }

        [JsonProperty("courseName")]
        public string CourseName { get; set; }

        [JsonProperty("sessionId")]
        public int SessionId { get; set; }

        [JsonProperty("sessionName")]
        public string SessionName { get; set; }

        [JsonIgnore]
        public bool IsDigitalSession
        {
            get
            {
                // True only for the exact, case-sensitive value "Digital"; a null SessionType or
                // "digital" gives false.
                if (SessionType == "Digital")
                    return true;
                else return false;
            }
        }

        [JsonProperty("price")]
        public double Price { get; set; }

        [JsonProperty("instructorName")]
        public string InstructorName { get; set; }

        [JsonProperty("sessionStartDate")]
        public string SessionStartDate { get; set; }

        [JsonProperty("sessionEndDate")]
        public string SessionEndDate { get; set; }

        [JsonProperty("sessionType")]
        public string SessionType { get; set; }

        [JsonProperty("availableSeatCount")]
        public int AvailableSeatCount { get; set; }

        [JsonProperty("requestDate")]
        public string RequestDate { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("approvalType")]
        public string ApprovalType { get; set; }

        [JsonProperty("approvalStatus")]
        public string ApprovalStatus { get; set; }

        [JsonProperty("approvalStatusDescription")]
        public string ApprovalStatusDescription { get; set; }

        [JsonProperty("sessionTypeDescription")]
        public string SessionTypeDescription { get; set; }

        [JsonProperty("canApprove")]
        public bool CanApprove { get; set; }

        [JsonIgnore]
        public string SessionStartAndEndDate
        {
            get
            {
                // Start and end together give "S - E" for "S" and "E". A start alone gives just
                // the start. With no start the result is AppResource.Hyphen, even if an end
                // exists.
                if (!string.IsNullOrEmpty(SessionStartDate) && !string.IsNullOrEmpty(SessionEndDate))
                {
                    return SessionStartDate + " - " + SessionEndDate;
                }
                else if (!string.IsNullOrEmpty(SessionStartDate) && string.IsNullOrEmpty(SessionEndDate))
                {
                    return SessionStartDate;
                }
                return AppResource.Hyphen;
            }
        }

        [JsonIgnore]
        public bool IsSingleApprover
        {
            get
            {
                // Zero approvers also counts as single. This getter, Approver and ApproversCount
                // read ApproverNames directly, so a null list makes them throw
                // NullReferenceException.
                if (ApproverNames.Count <= 1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Lacks JsonIgnore, so Newtonsoft.Json writes it when serialising; being read-only, it is
        /// skipped on reading. It returns null when the list is empty.
        /// </summary>
        public ApproversVM Approver
        {
            get 
            { 
                return ApproverNames.Count > 0 ? ApproverNames[0] : null; 
            }
        }

        [JsonIgnore]
        public int ApproversCount
        {
            get
            {
                return ApproverNames.Count;
            }
        }
    }

    /// <summary>
    /// One approver's name and whether that approver is a manager.
    /// </summary>
    public class ApproversVM
    {
        [JsonProperty("approverName")]
        public string ApproverName { get; set; }

        [JsonProperty("isManager")]
        public bool IsManager { get; set; }
    }
}

/*
 * Describes one course approval request as an approver sees it, read from JSON with the requester,
 * course, session, price, seat and status details. Two computed properties marked JsonIgnore are
 * worked out for display and are never written back to JSON. One of them flags digital sessions.
 * The other joins the raw session date strings into a single label and falls back to the shared
 * hyphen resource.
 */
using ZendeRia.Resources;

using Newtonsoft.Json;

namespace ZendeRia.Models.CourseApprovals
{
    public class CourseApprovalsApproverRequest
    {
        [JsonProperty("approvalRequestId")]
        public int ApprovalRequestId { get; set; }

        [JsonProperty("requesterName")]
        public string RequesterName { get; set; }

        [JsonProperty("approverName")]
        public string ApproverName { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// True only when SessionType is exactly "Digital". The string comparison is ordinal and
        /// case-sensitive, so a null or differently cased value gives false.
        /// </summary>
        [JsonIgnore]
        public bool IsDigitalSession =>  SessionType == "Digital" ? true : false;

        [JsonProperty("courseId")]
        public int CourseId { get; set; }

        [JsonProperty("courseName")]
        public string CourseName { get; set; }

        [JsonProperty("sessionId")]
        public int SessionId { get; set; }

        [JsonProperty("sessionName")]
        public string SessionName { get; set; }

        [JsonProperty("price")]
        public double Price { get; set; }

        [JsonProperty("instructorName")]
        public string InstructorName { get; set; }

        /// <summary>
        /// The session dates stay strings as received; SessionStartAndEndDate shows them without
        /// parsing.
        /// </summary>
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

        [JsonProperty("requesterEmail")]
        public string RequesterEmail { get; set; }

        /// <summary>
        /// Picks a label based on which of the two date strings are present, with null and empty
        /// both counting as absent.
        /// </summary>
        [JsonIgnore]
        public string SessionStartAndEndDate
        {
            get
            {
                // There are four cases. With neither date it returns the hyphen. With both it
                // returns "start - end". With only a start it returns the start alone. With only
                // an end it falls through to the final hyphen, so an end without a start is never
                // shown.
                if (string.IsNullOrEmpty(SessionStartDate) && string.IsNullOrEmpty(SessionEndDate))
                    return AppResource.Hyphen;
                else if (!string.IsNullOrEmpty(SessionStartDate) && !string.IsNullOrEmpty(SessionEndDate))
                    return $"{SessionStartDate} - {SessionEndDate}";
                if (!string.IsNullOrEmpty(SessionStartDate) && string.IsNullOrEmpty(SessionEndDate))
                    return $"{SessionStartDate}";
                return AppResource.Hyphen;
            }
        }
    }
}

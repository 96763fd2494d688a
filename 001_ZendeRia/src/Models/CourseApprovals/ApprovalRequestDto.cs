/*
 * Carries the identifiers for a course approval request as JSON: the requesting user, the current
 * user, the requester's email, and the course and session ids.
 */
using Newtonsoft.Json;

using System;

namespace ZendeRia.Models.CourseApprovals
{
    public class ApprovalRequestDto
    {
        [JsonProperty("requesterUserAADId")]
        public Guid RequesterUserAADId { get; set; }
        [JsonProperty("currentUserAADId")]
        public Guid CurrentUserAADId { get; set; }
        [JsonProperty("requesterEmail")]
        public string RequesterEmail { get; set; }
        [JsonProperty("sessionId")]
        public int SessionId { get; set; }
        [JsonProperty("courseId")]
        public int CourseId { get; set; }
    }
}

/*
 * Two counts read from JSON: the user's own requests and the approval requests.
 */
using Newtonsoft.Json;

namespace ZendeRia.Models.CourseApprovals
{
    public class CourseApprovalsRequestCount
    {
        [JsonProperty("yourRequestCount")]
        public int YourRequestCount { get; set; }

        [JsonProperty("approvalRequestCount")]
        public int ApprovalRequestCount { get; set; }
    }
}

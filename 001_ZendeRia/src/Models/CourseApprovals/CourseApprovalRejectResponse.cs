/*
 * Reads the JSON result of rejecting a course approval as a success flag and a message.
 */
using Newtonsoft.Json;


namespace ZendeRia.Models.CourseApprovals
{
    public class CourseApprovalRejectResponse
    {
        [JsonProperty("status")]
        public bool Status { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }

    }
}

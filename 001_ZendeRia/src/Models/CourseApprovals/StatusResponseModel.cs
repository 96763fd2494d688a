/*
 * Wrapper holding a data list of status-and-message pairs; the list is null when the JSON has no
 * data key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZendeRia.Models.CourseApprovals
{
    public class StatusResponseModel
    {
        public List<StatusResponse> data { get; set; }
    }

    public class StatusResponse
    {
        [JsonProperty("status")]
        public bool Status { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}

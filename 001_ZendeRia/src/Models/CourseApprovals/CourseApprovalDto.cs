/*
 * Holds the filter and paging values for a course approval listing. The three status flags are
 * independent booleans, so any mix of them can be sent together.
 */
using Newtonsoft.Json;


namespace ZendeRia.Models.CourseApprovals
{
    public class CourseApprovalDto
    {
        [JsonProperty("isApproved")]
        public bool IsApproved { get; set; }
        [JsonProperty("isPending")]
        public bool IsPending { get; set; }
        [JsonProperty("isRejected")]
        public bool IsRejected { get; set; }
        [JsonProperty("userAADId")]
        public string UserAADId { get; set; }
        [JsonProperty("pagination")]
        public string Pagination { get; set; }
    }
}

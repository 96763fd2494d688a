/*
 * Reads the JSON setting that says whether course approvals are enabled.
 */
using Newtonsoft.Json;


namespace ZendeRia.Models.CourseApprovals
{
    public class CourseApprovalsConfiguration
    {
        [JsonProperty("isCourseApprovalEnabled")]
        public bool IsCourseApprovalEnabled { get; set; }
    }
}

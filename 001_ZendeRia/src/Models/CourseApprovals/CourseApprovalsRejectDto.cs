/*
 * Request body naming a course approval request by id, with the new status string, an email and an
 * Azure AD id.
 */
using Newtonsoft.Json;

namespace ZendeRia.Models.CourseApprovals
{
    public class CourseApprovalsRejectDto
    {
        [JsonProperty("requestId")]
        public int RequestId { get; set; }

        [JsonProperty("approvalStatus")]
        public string ApprovalStatus { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("azureADId")]
        public string AzureADId { get; set; }
    }
}

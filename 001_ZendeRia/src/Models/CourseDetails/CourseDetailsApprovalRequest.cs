/*
 * Request body for seeking approval to enroll in a course session. It names the course and
 * session, the requesting user with their name, email and user type, the company, the manager and
 * who created the request.
 */
using Newtonsoft.Json;


namespace ZendeRia.Models.CourseDetails
{
    public class CourseDetailsApprovalRequest
    {
        [JsonProperty("courseId")]
        public int CourseId { get; set; }

        [JsonProperty("sessionId")]
        public int SessionId { get; set; }

        /// <summary>
        /// The user's Azure AD id is sent here as a string, whereas the approval DTOs use a Guid.
        /// </summary>
        [JsonProperty("azureADId")]
        public string AzureADId { get; set; }

        [JsonProperty("companyId")]
        public int CompanyId { get; set; }

        [JsonProperty("manager")]
        public string Manager { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("userType")]
        public string UserType { get; set; }

        [JsonProperty("isAlternateApprover")]
        public bool IsAlternateApprover { get; set; }

        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }

    }

}

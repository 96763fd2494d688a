/*
 * Describes the organization, the company, and the lists of job types and business segments sent
 * with an enrollment payment.
 */
using ZendeRia.Models.Base;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZendeRia.Models.Payment
{
   public class UserEnrollmentData
    {
        [JsonProperty("organizationName")]
        public string OrganizationName { get; set; }

        [JsonProperty("companyId")]
        public string CompanyId { get; set; }

        [JsonProperty("jobTypes")]
        public List<JobTypes> JobTypes { get; set; }

        [JsonProperty("businessSegments")]
        public List<BusinessSegment> BusinessSegments { get; set; }
    }

    /// <summary>
    /// Job type entry whose id is a string rather than a number, so it round-trips as a JSON
    /// string.
    /// </summary>
    public class JobTypes
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

}

/*
 * Request payload for fetching course details for one user. It carries the course id, the user's
 * Azure AD id as a Guid, the user type as the shared UserType enum, a list of job types and two
 * company ids.
 */
using ZendeRia.Utilities;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;

namespace ZendeRia.Models.CourseDetails
{
    public class CourseDetailsDTO
    {
        [JsonProperty("courseId")]
        public int CourseId { get; set; }

        [JsonProperty("userAADID")]
        public Guid UserAADID { get; set; }

        [JsonProperty("userType")]
        public UserType UserType { get; set; }

        [JsonProperty("jobTypes")]
        public List<string> JobTypes { get; set; }

        [JsonProperty("mainCompanyId")]
        public int MainCompanyId { get; set; }

        [JsonProperty("companyId")]
        public int CompanyId { get; set; }
    }
}

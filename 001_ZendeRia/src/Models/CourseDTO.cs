/*
 * Carries the criteria of a course query as JSON bound by Newtonsoft.Json: the caller's identity
 * and user type, paging, lists of ids to filter by, free-text fields and two pairs of date bounds.
 * The class holds no logic. Each attribute fixes the wire name, so a property can be renamed in C#
 * without changing the JSON it reads or writes. Keys missing from the JSON leave lists null,
 * numbers zero and booleans false, except IsFilterNeeded.
 */
using ZendeRia.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZendeRia.Models
{
    public class CourseDTO
    {
    /// <summary>
    /// A single CourseType value sits beside the CourseTypes list below, and that list holds
    /// SessionType values rather than CourseType.
    /// </summary>
    [JsonProperty("courseType")]
    public CourseType CourseType { get; set; }

        [JsonProperty("userAADId")]
        public Guid UserAADId { get; set; }

        [JsonProperty("pageNumber")]

        public int PageNumber { get; set; }
        [JsonProperty("pageSize")]

        public int PageSize { get; set; }
        [JsonProperty("courseTypes")]
        public List<SessionType> CourseTypes { get; set; }
        [JsonProperty("sessionStatus")]
        public List<SessionStatus> SessionStatus { get; set; }
        /// <summary>
        /// The key is locationIds but the property is LocationsIds, and BusinessSegmentsIds and
        /// JobRolesIds differ from their keys the same way. The attribute, not the property name,
        /// decides the binding.
        /// </summary>
        [JsonProperty("locationIds")]
        public List<int> LocationsIds { get; set; }
        [JsonProperty("categoryIds")]
        public List<int> CategoryIds { get; set; }
        [JsonProperty("businessSegmentIds")]
        public List<int> BusinessSegmentsIds { get; set; }
        [JsonProperty("productTypeIds")]
        public List<int> ProductTypeIds { get; set; }
        [JsonProperty("jobRoleIds")]
        public List<int> JobRolesIds { get; set; }
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }
        [JsonProperty("productModel")]
        public string ProductModel { get; set; }
        [JsonProperty("courseName")]
        public string CourseName { get; set; }
        /// <summary>
        /// StartDate and EndDate may be null. FromDate and ToDate below are not nullable, so they
        /// fall back to DateTime.MinValue when their keys are absent.
        /// </summary>
        [JsonProperty("startDate")]
        public DateTime? StartDate { get; set; }
        [JsonProperty("endDate")]
        public DateTime? EndDate { get; set; }
        [JsonProperty("applicationType")]
        public ApplicationType ApplicationType { get; set; }
        [JsonProperty("instructor")]
        public List<int> Instructor { get; set; }
        [JsonProperty("room")]
        public List<int> Room { get; set; }
        [JsonProperty("fromDate")]
        public DateTime FromDate { get; set; }
        [JsonProperty("toDate")]
        public DateTime ToDate { get; set; }
        [JsonProperty("userType")]
        public UserType UserType { get; set; }
        [JsonProperty("organizationId")]
        public int OrganizationId { get; set; }
        [JsonProperty("selectedCourseTypes")]
        public List<string> SelectedCourseTypes { get; set; }
        [JsonProperty("selectedStatus")]
        public List<string> SelectedStatus { get; set; }
        [JsonProperty("isPaginationRequired")]
        public bool IsPaginationRequired { get; set; }
        [JsonProperty("userGroups")]
        public List<string> UserGroups { get; set; }
        [JsonProperty("isRecommended")]
        public bool IsRecommended { get; set; }
		// filter by courseId
		[JsonProperty("courseIds")]
		public List<int?> CourseIds { get; set; }
        [JsonProperty("mainCompanyId")]
        public int MainCompanyId { get; set; }
        /// <summary>
        /// The initializer runs when Newtonsoft constructs the object, so a request that omits
        /// isFilterNeeded gets true; only an explicit false turns it off.
        /// </summary>
        [JsonProperty("isFilterNeeded")]
        public bool IsFilterNeeded { get; set; } = true;
    }

}

/*
 * Describes a catalog course read from JSON, together with the filter entries attached to it. Two
 * values are computed and kept out of JSON: Status turns the session status enum into text through
 * GetEnumDescription, and CourseStatus picks the enrollment label shown to the user from
 * IsEnrolled and CompletionStatus.
 */
using ZendeRia.Resources;
using ZendeRia.Utilities;
using ZendeRia.Utilities.Extensions;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZendeRia.Models.Courses
{
    public class Course
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("isEnrolled")]
        public bool IsEnrolled { get; set; }

        [JsonProperty("imageName")]
        public string ImageName { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// This key is capitalised, unlike its neighbours; when reading, Newtonsoft also accepts a
        /// key that differs only in case, but writing emits "OfferedBy".
        /// </summary>
        [JsonProperty("OfferedBy")]
        public string OfferedBy { get; set; }

        [JsonProperty("offeredByDescription")]
        public string OfferedByDescription { get; set; }

        [JsonProperty("status")]
        public SessionStatus Session_Status { get; set; }

        /// <summary>
        /// Read-only text form of Session_Status; JsonIgnore keeps it out of both reading and
        /// writing, so it is always derived from the enum.
        /// </summary>
        [JsonIgnore]
        public string Status { get => Session_Status.GetEnumDescription(); }

        [JsonProperty("completionStatus")]
        public string CompletionStatus { get; set; }

        [JsonProperty("courseTypes")]
        public string CourseTypes { get; set; }

        [JsonProperty("price")]
        public string Price { get; set; }

        [JsonProperty("courseCatalogFilters")]
        public List<CourseCatalogFilter> CourseCatalogFilters { get; set; }

        /// <summary>
        /// Enrollment label: not enrolled gives an empty string, enrolled with a completion status
        /// gives that status, otherwise the localized Enrolled text. For example, IsEnrolled true
        /// with CompletionStatus null yields AppResource.Enrolled.
        /// </summary>
        [JsonIgnore]
        public string CourseStatus
        {
            get
            {
                if (!IsEnrolled)
                    return string.Empty;

                // IsNullOrEmpty makes an empty completion status fall through to the Enrolled
                // text, the same as null.
                if (!string.IsNullOrEmpty(CompletionStatus))
                    return CompletionStatus.ToString();

                return AppResource.Enrolled.ToString();
            }
        }
    }

    /// <summary>
    /// One catalog filter entry that pairs each id with its display text, such as BusinessSegmentId
    /// with BusinessSegment.
    /// </summary>
    public class CourseCatalogFilter
    {
        [JsonProperty("businessSegmentId")]
        public int BusinessSegmentId { get; set; }

        [JsonProperty("productTypeId")]
        public int ProductTypeId { get; set; }

        [JsonProperty("roleId")]
        public int RoleId { get; set; }

        [JsonProperty("businessSegment")]
        public string BusinessSegment { get; set; }

        [JsonProperty("productType")]
        public string ProductType { get; set; }

        [JsonProperty("roleName")]
        public string RoleName { get; set; }

        [JsonProperty("categoryId")]
        public int CategoryId { get; set; }

        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("productModel")]
        public string ProductModel { get; set; }

        [JsonProperty("sessionType")]
        public string SessionType { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("locationId")]
        public int LocationId { get; set; }

        [JsonProperty("locationName")]
        public string LocationName { get; set; }
    }
}

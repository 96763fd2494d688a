/*
 * Course-level flags sent with the course details: whether the course is featured, shown to
 * guests, needs manager approval, has a user group or is restricted for blended use, plus its
 * active state and audit fields.
 */
using Newtonsoft.Json;

using System;

namespace ZendeRia.Models.CourseDetails
{
    public class CourseMetaData
    {
        [JsonProperty("courseId")]
        public int CourseId { get; set; }

        /// <summary>
        /// Course and ErrorCode are typed as object, so Newtonsoft fills them with whatever JSON
        /// token arrives, such as a JObject or a primitive.
        /// </summary>
        [JsonProperty("course")]
        public object Course { get; set; }

        [JsonProperty("isFeatured")]
        public bool IsFeatured { get; set; }

        [JsonProperty("errorCode")]
        public object ErrorCode { get; set; }

        [JsonProperty("canShowToGuestUser")]
        public bool CanShowToGuestUser { get; set; }

        [JsonProperty("isManagerApprovalRequired")]
        public bool IsManagerApprovalRequired { get; set; }

        [JsonProperty("hasUserGroup")]
        public bool HasUserGroup { get; set; }

        [JsonProperty("isRestrictedForBlended")]
        public bool IsRestrictedForBlended { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("isActive")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Created and Modified are non-nullable, so a missing key leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("created")]
        public DateTime Created { get; set; }

        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }

        [JsonProperty("modified")]
        public DateTime Modified { get; set; }

        [JsonProperty("modifiedBy")]
        public string ModifiedBy { get; set; }

    }

}

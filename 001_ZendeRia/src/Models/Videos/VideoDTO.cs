/*
 * Carries the criteria of a video query as JSON: the caller's identity and name, paging, id lists
 * to filter by, free-text fields, and flags for watched and favourite videos. Unlike the course
 * request, VideoType and UserType are plain strings, so any text binds without enum conversion.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZendeRia.Models.Videos
{
    public class VideoDTO
    {
        [JsonProperty("videoType")]
        public string VideoType { get; set; }
        [JsonProperty("userAADId")]
        public Guid UserAADId { get; set; }
        /// <summary>
        /// Omitted paging keys read as zero, and nothing here supplies a default page or page size.
        /// </summary>
        [JsonProperty("pageNumber")]
        public int PageNumber { get; set; }
        [JsonProperty("pageSize")]
        public int PageSize { get; set; }
        [JsonProperty("locationIds")]
        public List<int> LocationIds { get; set; }
        [JsonProperty("categoryIds")]
        public List<int> CategoryIds { get; set; }
        [JsonProperty("businessSegmentIds")]
        public List<int> BusinessSegmentIds { get; set; }
        [JsonProperty("productTypeIds")]
        public List<int> ProductTypeIds { get; set; }
        [JsonProperty("jobRoleIds")]
        public List<int> JobRoleIds { get; set; }
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }
        [JsonProperty("productModel")]
        public string ProductModel { get; set; }
        [JsonProperty("videoName")]
        public string VideoName { get; set; }
        [JsonProperty("userType")]
        public string UserType { get; set; }
        [JsonProperty("organizationId")]
        public int OrganizationId { get; set; }
        [JsonProperty("selectedVideoTypes")]
        public List<string> SelectedVideoTypes { get; set; }
        /// <summary>
        /// SelectedCourseTypes is carried on the video request as well, as plain strings.
        /// </summary>
        [JsonProperty("selectedCourseTypes")]
        public List<string> SelectedCourseTypes { get; set; }
        [JsonProperty("selectedStatus")]
        public List<string> SelectedStatus { get; set; }
        [JsonProperty("firstName")]
        public string FirstName { get; set; }
        [JsonProperty("lastName")]
        public string LastName { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("userId")]
        public int UserId { get; set; }
        /// <summary>
        /// Both flags are plain bool, so an omitted key reads as false and cannot be told apart
        /// from an explicit false.
        /// </summary>
        [JsonProperty("isWatched")]
        public bool IsWatched { get; set; }
        [JsonProperty("isFavourite")]
        public bool IsFavourite { get; set; }
    }
}

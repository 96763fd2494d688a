/*
 * Records one user's watched and favourite state for one video as JSON, with the user's identity,
 * name, email and type. VideoId and UserId are non-nullable ints, so missing keys read as zero.
 */
using System;
using Newtonsoft.Json;
namespace ZendeRia.Models.Videos
{
    public class VideoHistoryDto
    {
        [JsonProperty("videoId")]
        public int VideoId { get; set; }
        [JsonProperty("userId")]
        public int UserId { get; set; }
        [JsonProperty("isWatched")]
        public bool IsWatched { get; set; }
        [JsonProperty("isFavourite")]
        public bool IsFavourite { get; set; }
        /// <summary>
        /// UserAADId is a Guid, so text that is not a valid Guid fails deserialization.
        /// </summary>
        [JsonProperty("userAADId")]
        public Guid UserAADId { get; set; }
        [JsonProperty("firstName")]
        public string FirstName { get; set; }
        [JsonProperty("lastName")]
        public string LastName { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("userType")]
        public string UserType { get; set; }
        [JsonProperty("isInstructor")]
        public bool IsInstructor { get; set; }
    }
}

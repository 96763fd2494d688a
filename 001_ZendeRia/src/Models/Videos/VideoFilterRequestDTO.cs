/*
 * Carries the video ids as one string, not a list, along with the caller's user type.
 */
using Newtonsoft.Json;

namespace ZendeRia.Models.Videos
{
    public class VideoFilterRequestDTO
    {
        [JsonProperty("videoIds")]
        public string VideoIds { get; set; }

        [JsonProperty("userType")]
        public string UserType { get; set; }
    }
}

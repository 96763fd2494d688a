/*
 * Update information read from JSON: a download URL, a version string, a message and a status
 * flag, under lowercase keys.
 */
using Newtonsoft.Json;

namespace ZendeRia.Models.AppUpdate
{
    public class AutoUpdateDto
    {
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("status")]
        public bool Status { get; set; }
    }
}

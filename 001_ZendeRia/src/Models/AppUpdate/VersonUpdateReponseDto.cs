/*
 * JSON reply holding a boolean status and a message under lowercase keys.
 */
using Newtonsoft.Json;

namespace ZendeRia.Models.AppUpdate
{
    public class VersonUpdateReponseDto
    {
        [JsonProperty("status")]
        public bool Status { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}

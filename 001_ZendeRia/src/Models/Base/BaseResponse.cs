/*
 * Common JSON reply shape with a boolean status and a message string.
 */
using Newtonsoft.Json;

namespace ZendeRia.Models.Base
{
    public class BaseResponse
    {
        [JsonProperty("status")]
        public bool Status { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}

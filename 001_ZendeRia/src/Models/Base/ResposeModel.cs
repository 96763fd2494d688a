/*
 * JSON result of an operation: a success flag, a message, an id and a URL as strings, and a
 * nullable integer user identifier that stays null when its key is absent.
 */
using Newtonsoft.Json;

namespace ZendeRia.Models.Base
{
    public class ResposeModel
    {
        [JsonProperty("returnId")]
        public string ReturnId { get; set; }

        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [JsonProperty("returnMessage")]
        public string ReturnMessage { get; set; }

        [JsonProperty("returnUrl")]
        public string ReturnUrl { get; set; }

        [JsonProperty("d2LUserIdentifier")]
        public int? D2LUserIdentifier { get; set; }

    }
}

/*
 * Holds the shopping cart returned in JSON, with its item list and flags for approvals and
 * promotions, plus a separate terms-of-use link and message.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZendeRia.Models.ShoppingCart
{
    public class ShoppingCartResponse
    {
        [JsonProperty("items")]
        public List<ShoppingCartModel> ShoppingCartModel { get; set; }

        [JsonProperty("termsOfUseUrl")]
        public string TermsOfUseUrl { get; set; }

        /// <summary>
        /// Typed as object, so Newtonsoft keeps a JSON string as a string and an object or array as
        /// a token.
        /// </summary>
        [JsonProperty("backUrl")]
        public object BackUrl { get; set; }

        [JsonProperty("hasApprovals")]
        public bool HasApprovals { get; set; }

        [JsonProperty("canShowPromotion")]
        public bool CanShowPromotion { get; set; }
    }
    public class TermsOfUseResponseDto
    {
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}

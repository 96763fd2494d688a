/*
 * Wrapper whose data list holds one result per session. Each result carries success and message,
 * whether the session ended, whether it can be deleted, a digital-course flag and a shopping cart
 * id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZendeRia.Models.CourseApprovals
{
    public class SessionEndedResponseModel
    {
        /// <summary>
        /// The lowercase name matches the JSON key data directly, and the list is null when that
        /// key is missing.
        /// </summary>
        public List<SessionEndedResponse> data { get; set; }
    }

    public class SessionEndedResponse
    {
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [JsonProperty("returnMessage")]
        public string ReturnMessage { get; set; }

        [JsonProperty("isDigitalCourseWithDigitalSession")]
        public bool IsDigitalCourseWithDigitalSession { get; set; }

        [JsonProperty("isSessionEnded")]
        public bool IsSessionEnded { get; set; }

        [JsonProperty("canDelete")]
        public bool CanDelete { get; set; }

        [JsonProperty("shoppingCartId")]
        public int ShoppingCartId { get; set; }

    }
}

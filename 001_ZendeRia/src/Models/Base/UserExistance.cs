/*
 * JSON reply to a user lookup, holding the name parts, email, org-defined id and numeric user id.
 * IsSuccessful and ErrorMessage report the outcome. JsonResponse is typed object, so it keeps
 * whatever JSON value the reply holds under that key, without a fixed shape.
 */
using Newtonsoft.Json;

namespace ZendeRia.Models.Base
{
    public class UserExistanceResponse
    {
        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("middleName")]
        public string MiddleName { get; set; }

        [JsonProperty("orgDefinedId")]
        public string OrgDefinedId { get; set; }

        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("isSuccessful")]
        public bool IsSuccessful { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty("jsonResponse")]
        public object JsonResponse { get; set; }


    }


}

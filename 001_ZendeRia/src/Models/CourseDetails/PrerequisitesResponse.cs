/*
 * Defines an id-and-name pair, used for a course's prerequisite list, and the response to a
 * prerequisite check whose Data is a single boolean.
 */
using Newtonsoft.Json;


namespace ZendeRia.Models.CourseDetails
{
    public class SelectItem
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
    public class PreRequisitesResponse
    {
        /// <summary>
        /// Data
        /// </summary>
        [JsonProperty("data")]
        public bool Data;

        /// <summary>
        /// IsSuccessful
        /// </summary>
        [JsonProperty("isSuccessful")]
        public bool IsSuccessful;

        /// <summary>
        /// ErrorMessage
        /// </summary>
        [JsonProperty("errorMessage")]
        public string ErrorMessage;
    }
}

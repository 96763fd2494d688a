/*
 * Carries one course attachment as exchanged in JSON, each property bound by JsonProperty to a
 * camel-case key; it only holds values and has no behaviour.
 */
using Newtonsoft.Json;

namespace ZendeRia.Models.CourseDetails
{
    public class AttachmentsModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("courseId")]
        public int CourseId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("fileName")]
        public string FileName { get; set; }

        [JsonProperty("mimeType")]
        public string MimeType { get; set; }

        [JsonProperty("isActive")]
        public bool IsActive { get; set; }

    }
}

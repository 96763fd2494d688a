/*
 * Represents one course category read from JSON through Newtonsoft property mappings. IsActive is
 * the only property that notifies bindings through Prism's SetProperty when it changes. The other
 * properties are plain auto-properties.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace ZendeRia.Models
{
    public class CourseCategory : BindableBase
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("descripton")]
        public string Description { get; set; }

        [JsonIgnore]
        bool isActive;
        public bool IsActive {
            get {
                return isActive;
            }
            set {
                // SetProperty stores the value and raises PropertyChanged only when it differs
                // from the current one.
                SetProperty(ref isActive, value);
            }
        }

        [JsonProperty("displayOrder")]
        public int DisplayOrder { get; set; }

        [JsonProperty("icon")]
        public object Icon { get; set; }
    }
}

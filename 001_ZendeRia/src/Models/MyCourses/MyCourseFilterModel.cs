/*
 * Holds a session status filter entry with its count and active flag, plus the JSON request body
 * that identifies a mobile user and their job types.
 */
using Prism.Mvvm;

namespace ZendeRia.Models.MyCourses
{
    public class MyCourseFilterModel : BindableBase
    {
        private bool isActive;
        public int SessionStatusCount { get; set; }
        public string SessionStatus { get; set; }
        /// <summary>
        /// Only IsActive raises change notifications; the count and labels are plain properties, so
        /// a bound view won't refresh if they change after binding.
        /// </summary>
        public bool IsActive { get => isActive; set => SetProperty(ref isActive, value); }

        public string SessionStatusEnumValue { get; set; }
    }
    public class MyCoursesDTO
    {
        [Newtonsoft.Json.JsonProperty("isMobileApp")]
        public bool IsMobileApp { get; set; }

        [Newtonsoft.Json.JsonProperty("userAADId")]
        public System.Guid UserAADId { get; set; }

        [Newtonsoft.Json.JsonProperty("userType")]
        public string UserType { get; set; }

        [Newtonsoft.Json.JsonProperty("jobTypes")]
        public System.Collections.Generic.List<string> JobTypes { get; set; }
    }
}

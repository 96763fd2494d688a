/*
 * Holds one course as returned by the service, with its sessions, attachments, metadata,
 * completion status and prerequisites, plus UI state layered on top. It derives from Prism's
 * BindableBase, so only IsFilterApplied and DescriptionText raise PropertyChanged when set; the
 * other properties never notify. The filter lists and DescriptionText have no JSON attribute and
 * are filled by app code. IsFilterButtonVisible decides from the session count alone whether
 * filtering is offered.
 */
using ZendeRia.Models.Classes.MockData;
using ZendeRia.Utilities;

using Newtonsoft.Json;

using Prism.Mvvm;

using System.Collections.Generic;

namespace ZendeRia.Models.CourseDetails
{
    public class CourseDetailsModel : BindableBase
    {
        /// <summary>
        /// Backing field for IsFilterApplied. Write it only through the property so that bindings
        /// get notified.
        /// </summary>
        private bool isFilterApplied;

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("sessions")]
        public List<SessionsModel> Sessions { get; set; }

        [JsonProperty("categoryId")]
        public int CategoryId { get; set; }

        [JsonProperty("attachments")]
        public List<AttachmentsModel> Attachments { get; set; }

        [JsonProperty("mobileUrl")]
        public string MobileCourseImageUrl { get; set; }

        [JsonProperty("category")]
        public object Category { get; set; }
        [JsonProperty("isAlternateApprover")]
        public bool IsAlternateApprover { get; set; }
        [JsonProperty("courseMetaData")]
        public CourseMetaData CourseMetaData { get; set; }

        [JsonProperty("completionStatus")]
        public CourseCompletionStatus CompletionStatus { get; set; }

        [JsonProperty("courseCreatedUserType")]
        public UserType CourseCreatedUserType { get; set; }

        [JsonProperty("prerequisiteCourses")]
        public List<SelectItem> PrerequisiteCourses { get; set; }
        /// <summary>
        /// SetProperty stores the value and raises PropertyChanged only when the value differs from
        /// the current one, so assigning the same flag again does nothing.
        /// </summary>
        public bool IsFilterApplied
        {
            get => isFilterApplied;
            set => SetProperty(ref isFilterApplied, value);
        }
        /// <summary>
        /// These four lists have neither JsonProperty nor JsonIgnore, so Newtonsoft still
        /// serializes them under their C# property names.
        /// </summary>
        public List<Filter> CourseTypeFilterList { get; set; }
        public List<Filter> StatusFilterList { get; set; }
        public List<Filter> LocationFilterList { get; set; }
        public List<Filter> InstructorFilterList { get; set; }
        /// <summary>
        /// The JsonIgnore here sits on a private field that the serializer skips anyway.
        /// DescriptionText itself is not ignored and is serialized under its own name.
        /// </summary>
        [JsonIgnore]
        private string descriptionText;
        public string DescriptionText
        {
            get => descriptionText;
            set => SetProperty(ref descriptionText, value);
        }

        /// <summary>
        /// Returns true only when there are two or more sessions, so a course with zero or one
        /// session shows no filter button. Sessions must be non-null when this is read.
        /// </summary>
        [JsonIgnore]
        public bool IsFilterButtonVisible 
        { 
            get 
            {
                if (Sessions.Count > 1)
                    return true;

                return false;
            }
        }
    }
}

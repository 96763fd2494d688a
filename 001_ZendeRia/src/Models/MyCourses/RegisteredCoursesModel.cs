/*
 * Wraps a list of enrolled courses together with per-status counts and an awards link, all filled
 * from JSON by Newtonsoft. The counts are independent fields: nothing in the class derives them
 * from MyCourses, so they are not guaranteed to match the list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZendeRia.Models.MyCourses
{
    public class RegisteredCoursesModel 
    {
        [JsonProperty("myCourses")]
        public List<MyCourseModel> MyCourses { get; set; }

        [JsonProperty("totalCount")]
        public int TotalCount { get; set; }

        [JsonProperty("dueSoonCount")]
        public int DueSoonCount { get; set; }

        [JsonProperty("upComingCount")]
        public int UpComingCount { get; set; }

        [JsonProperty("onGoingCount")]
        public int OnGoingCount { get; set; }

        [JsonProperty("newlyAssignedCount")]
        public int NewlyAssignedCount { get; set; }

        [JsonProperty("completedCount")]
        public int CompletedCount { get; set; }

        [JsonProperty("cancelledCount")]
        public int CancelledCount { get; set; }

        [JsonProperty("awardsLink")]
        public string AwardsLink { get; set; }

    }
}

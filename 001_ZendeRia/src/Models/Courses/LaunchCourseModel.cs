/*
 * Holds the links, session type and creator user type needed to launch a course.
 */
using ZendeRia.Utilities;

namespace ZendeRia.Models.Courses
{
    public class LaunchCourseModel
    {
        public string BrightSpaceUrl { get;set; }

        public string SessionType { get; set; }

        public string MeetingUrl { get; set; }

        public UserType CourseCreatedUserType { get; set; }
    }
}

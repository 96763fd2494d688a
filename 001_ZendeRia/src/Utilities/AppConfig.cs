/*
 * Holds app-wide static state: signed-in user info and profile, cart item count, job types and a
 * course-approvals flag, with no synchronization.
 */
using System.Collections.Generic;
using ZendeRia.Models.Base;
using ZendeRia.Models.Payment;

namespace ZendeRia.Utilities
{
    public static class AppConfig
    {

        public static UserInfo UserInfo { get; set; }
        public static UserProfile UserProfile { get; set; }
        public static int CartCount { get; set; }
        public static List<JobTypes> JobTypesList { get; set; }
        public static bool IsCourseApprovalsConfigured { get; set; }
    }
}

/*
 * Holds daily recurrence options for a schedule; none of them carries a JSON mapping.
 */
namespace ZendeRia.Models.CourseDetails
{
    public class ScheduleModel
    {
        public bool IsDaily { get; set; }
        public bool isweekend { get; set; }
        public int NoOfDays { get; set; }
        public string SelectedDailyRecurrence { get; set; }
    }
}

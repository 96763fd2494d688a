/*
 * Both operations take no arguments and return nothing.
 */
namespace ZendeRia.Models.Interfaces
{
    public interface ISessionFilter
    {
        void GetCourseDetailsFilteredList();
        void ApplyFilterToSession();
    }
}

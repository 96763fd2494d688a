using System.Collections.Generic;
using ZendeRia.Models.Classes.MockData;
using ZendeRia.Models.MyCourses;

namespace ZendeRia.Services
{
    /// <summary>
    /// One process-wide holder for filter choices, so every caller of Instance reads and writes the
    /// same selections. The lock guards only the creation of the instance. The public lists and
    /// fields below have no locking of their own.
    /// </summary>
    public sealed class CatalogFilterHelper
    {
        private static readonly object instanceLock = new object();
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        private static CatalogFilterHelper instance = null;

        public static CatalogFilterHelper Instance
        {
            get
            {
                // The check and the assignment both run under the lock, so two threads that read
                // Instance for the first time at once still get the same object.
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new CatalogFilterHelper();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// This Will be used for Keep track of the selected Course Types
        /// </summary>
        public List<Filter> SelectedCoursetypes = new List<Filter>();

        /// <summary>
        /// This Will be used for Keep track of the selected Status
        /// </summary>
        public List<Filter> SelectedStatus = new List<Filter>();

        /// <summary>
        /// This Will be used for Keep track of the selected Locations
        /// </summary>
        public List<Filter> SelectedLocations = new List<Filter>();

        /// <summary>
        /// This Will be used for Keep track of the selected Categories
        /// </summary>
        public List<Filter> SelectedCategories = new List<Filter>();

        /// <summary>
        /// This Will be used for Keep track of the selected Business Segment.
        /// </summary>
        public List<Filter> SelectedBussinessSegment = new List<Filter>();

        /// <summary>
        /// This Will be used for Keep track of the selected product Types.
        /// </summary>
        public List<Filter> SelectedProductTypes = new List<Filter>();

        /// <summary>
        /// This Will be used for Keep track of the selected Job Roles.
        /// </summary>
        public List<Filter> SelectedJobRoles = new List<Filter>();



        /// <summary>
        /// This Will be used for Keep track of the selected Start Date.
        /// </summary>
        public string SelectedStartDate;

        /// <summary>
        /// This Will be used for Keep track of the selected End Date.
        /// </summary>
        public string SelectedEndDate;

        /// <summary>
        /// This Will be used for Keep track of the selected Product Model.
        /// </summary>
        public string SelectedProductModel;

        /// <summary>
        /// This Will be used for Keep track of the selected Error Code.
        /// </summary>
        public string SelectedErrorCode;

        /// <summary>
        /// This is for Determaning If Filter Is applied Or Not
        /// </summary>
        public bool IsFilterApplied = false;



        /// <summary>
        /// This Will be used for Keep track of the selected Course Types
        /// </summary>
        public List<MyCourseFilterModel> MyCoursesSelectedCourseTypes = new List<MyCourseFilterModel>();


        /// <summary>
        /// The Videos state below is kept apart from the catalog state above. IsFilterApplied and
        /// IsVideosFilterApplied change independently, and resetting one group of lists leaves the
        /// other group as it was.
        /// </summary>
        public bool IsVideosFilterApplied = false;

        /// <summary>
        /// Free-text inputs. They are held as strings, apart from the VideosSelectedProductModels
        /// list of picked filters.
        /// </summary>
        public string VideosProductModelSearchText;

        public string VideosErrorCodeSearchText;

        /// <summary>
        /// This Will be used for Keep track of the selected Categories
        /// </summary>
        public List<Filter> VideosSelectedCategories = new List<Filter>();

        /// <summary>
        /// This Will be used for Keep track of the selected Business Segment.
        /// </summary>
        public List<Filter> VideosSelectedBusinessSegments = new List<Filter>();

        /// <summary>
        /// This Will be used for Keep track of the selected Job Roles.
        /// </summary>
        public List<Filter> VideosSelectedJobRoles = new List<Filter>();

        /// <summary>
        /// This Will be used for Keep track of the selected product Types.
        /// </summary>
        public List<Filter> VideosSelectedProductTypes = new List<Filter>();

        /// <summary>
        /// This Will be used for Keep track of the selected Product Models.
        /// </summary>
        public List<Filter> VideosSelectedProductModels = new List<Filter>();
    }
}

/*
 * Defines the app's enumerations, most of whose members carry a System.ComponentModel Description
 * attribute. That text often differs from the member name. It also holds a static class of two
 * string constants. Most enums give each member an explicit number, so reordering those members
 * leaves their values unchanged. The enums without explicit numbers are numbered from 0 in
 * declaration order.
 */
using System.ComponentModel;

namespace ZendeRia.Utilities
{
    /// <summary>
    /// This enum starts at 1, so default(D2LOrgUnitsType) is 0, which names no member. The same
    /// holds for every enum here whose first value is 1.
    /// </summary>
    public enum D2LOrgUnitsType
    {
        [Description("Template")]
        Template = 1,
        [Description("Department")]
        Department = 2,
        [Description("Semester")]
        Semester = 3
    }

    /// <summary>
    /// Members run from 1 to 8 with no gaps. Most Description texts differ from the member names:
    /// WhatsNew reads "What's New Courses", for example. Lookups by description must therefore use
    /// the attribute text.
    /// </summary>
    public enum CourseType
    {
        [Description("All")]
        All = 1,
        [Description("Browse by Categories")]
        BrowseByCategories = 2,
        [Description("What's New Courses")]
        WhatsNew = 3 ,
        [Description("My Courses")]
        MyCourses = 4,
        [Description("Featured Courses")]
        Featured = 5,

        [Description("Popular Courses")]
        Popular = 6,

        [Description("FilterByDate")]
        FilterByDate = 7,

        [Description("Filter by Categories")]
        FilterByCategories = 8,
    }

    public enum VideoType
    {
        [Description("Youtube")]
        Youtube = 1,
        [Description("Brightcove")]
        Brightcove = 2,
    }

    /// <summary>
    /// Every Description string here matches its member name exactly.
    /// </summary>
    public enum CourseFilterType
    {
        [Description("Category")]
        Category = 1,
        [Description("Organization")]
        Organization = 2,
        [Description("BusinessSegment")]
        BusinessSegment = 3,
        [Description("ProductType")]
        ProductType = 4,
        [Description("ProductModel")]
        ProductModel = 5,
    }
    /// <summary>
    /// Uses the same numbers 1 to 4 as SessionCompletionStatus, which adds NotEnrolled at 0, so the
    /// shared members line up by value.
    /// </summary>
    public enum CourseCompletionStatus
    {
        [Description("Enrolled")]
        Enrolled = 1,
        [Description("In progress")]
        InProgress = 2,
        [Description("Completed")]
        Completed = 3,
        [Description("Cancelled")]
        Cancelled = 4,
    }
    /// <summary>
    /// There are nine members, numbered 1 to 9. The texts "Due soon" and "Coming Soon" differ in
    /// capitalization, so exact text comparisons must keep that casing.
    /// </summary>
    public enum SessionStatus
    {
        [Description("Available")]
        Available = 1,
        [Description("Coming Soon")]
        ComingSoon = 2,
        [Description("Registration Closed")]
        RegistrationClosed = 3,
        [Description("Sold Out")]
        SoldOut = 4,
        [Description("Due soon")]
        DueSoon = 5,
        [Description("Upcoming")]
        Upcoming = 6,
        [Description("Ongoing")]
        Ongoing = 7,
        [Description("Newly Assigned")]
        NewlyAssigned = 8,
        [Description("All Courses")]
        AllCourses = 9,
    }
    /// <summary>
    /// UnKnown is 0, so an unset UserType field reads as UnKnown rather than as an unnamed value.
    /// </summary>
    public enum UserType
    {
        [Description("UnKnown")]
        UnKnown = 0,
        [Description("Ixberia Employee")]
        Employee = 1,
        [Description("Distributor")]
        Distributor = 2,
        [Description("Customer")]
        Customer = 3
    }

    /// <summary>
    /// NotEnrolled is 0, so a default-initialized value reads as not enrolled.
    /// </summary>
    public enum SessionCompletionStatus
    {
        [Description("Not Enrolled")]
        NotEnrolled = 0,
        [Description("Enrolled")]
        Enrolled = 1,
        [Description("In progress")]
        InProgress = 2,
        [Description("Completed")]
        Completed = 3,
        [Description("Cancelled")]
        Cancelled = 4
    }

    public enum CourseCatalog
    {
        [Description("General Information")]
        GeneralInformation = 1,
        [Description("Additional Information")]
        AdditionalInformation = 2,
        [Description("Sessions")]
        Sessions = 3,
        [Description("Attachments")]
        Attachments = 4
    }
    /// <summary>
    /// Blended is 3 here but 4 in SessionType, and value 2 is Instructor here but Inperson there.
    /// Casting a number from one enum to the other therefore picks the wrong member.
    /// </summary>
    public enum SessionCourseType
    {
        [Description("Digital")]
        Digital = 1,
        [Description("Instructor")]
        Instructor = 2,
        [Description("Blended")]
        Blended = 3
    }
    public enum SessionType
    {
        [Description("Digital")]
        Digital = 1,
        [Description("In-Person")]
        Inperson = 2,
        [Description("Virtual")]
        Virtual = 3,
        [Description("Blended")]
        Blended = 4
    }
    public enum ApplicationSite
    {
        [Description("Admin Application")]
        Admin = 1,
        [Description("Learner or Web Application")]
        Learner = 2
    }
    public enum ApplicationType
    {
        [Description("Web Application")]
        WebApp = 1,
        [Description("Mobile Application")]
        MobileApp = 2
    }
    public enum PublishedStatus
    {
        [Description("Success")]
        Success = 1,
        [Description("Failure")]
        Failure = 2,
    }

    /// <summary>
    /// Self reads "Self Enrollment" and BulkUpload reads "Bulk Enrollment", so these descriptions
    /// differ from the names.
    /// </summary>
    public enum EnrollmentType
    {
        [Description("Self Enrollment")]
        Self = 1,
        [Description("Course Approval")]
        CourseApproval = 2,
        [Description("Bulk Enrollment")]
        BulkUpload = 3,
        [Description("Migration")]
        Migration = 4,
    }

    /// <summary>
    /// Has a single member, NewOrder = 1.
    /// </summary>
    public enum PaymentMode
    {
        [Description("Create New Order")]
        NewOrder = 1,
    }

    /// <summary>
    /// Free covers both free and trial enrollment under the one value 3.
    /// </summary>
    public enum PaymentType
    {
        [Description("Credit Card")]
        CreditCard = 1,
        [Description("Account")]
        Account = 2,
        [Description("Free or Trial Edition")]
        Free = 3,
    }

    public enum EnrollmentFor
    {
        [Description("Self")]
        Self = 1,
        [Description("Learner or Others from course approval")]
        Learner = 2,
    }

    /// <summary>
    /// Unlike most enums here, its members carry no Description attributes, so a description lookup
    /// finds nothing for them.
    /// </summary>
    public enum ScheduleType
    {
        Daily = 1,
        Weekly = 2,
        Monthly = 3,
    }

    /// <summary>
    /// This enum starts at 0 with Right, so default(Position) is Right.
    /// </summary>
    public enum Position
    {
        [Description("Right")]
        Right = 0,
        [Description("Left")]
        Left = 1,
        [Description("Top")]
        Top = 2,
        [Description("Bottom")]
        Bottom = 3,
    }

    /// <summary>
    /// No values are explicit, so TotalAmount is 0, DigitalSession 1 and AfterLogin 2. Inserting a
    /// member before the end renumbers every member after it.
    /// </summary>
    public enum QueryStringKeys
    {
        TotalAmount,
        DigitalSession,
        AfterLogin
    }

    /// <summary>
    /// Its single implicit member, BottomNavigationPage, is 0 and is also default(NavigationKeys).
    /// </summary>
    public enum NavigationKeys
    {
        BottomNavigationPage
    }

    /// <summary>
    /// A static class rather than an enum, so its members are string constants that can be used
    /// directly as text, such as "StartDate".
    /// </summary>
    public static class CalendarActionType
    {
        public const string StartDate = "StartDate";
        public const string EndDate = "EndDate";
    }
}

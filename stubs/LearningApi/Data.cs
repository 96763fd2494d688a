// Stand-in for the portal's database: the seed data and the state the server stand-in changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LearningApi
{
    public class Item { public int Id; public string Name; }

    public class User
    {
        public string Email, Id, FirstName, LastName, JobTitle, UserType, Organization, Manager;
        public int UserId, CompanyId, MainCompanyId;
        public bool HasProfile, IsManager;
        public List<string> Claims = new(), Alternates = new();
        public List<Item> JobTypes = new(), Segments = new();
        public string Name => FirstName + " " + LastName;
    }

    public class Facets
    {
        public int CategoryId, BusinessSegmentId, ProductTypeId, RoleId;
        public string Category, BusinessSegment, ProductType, RoleName, ProductModel, ErrorCode;
    }

    public class Course : Facets
    {
        public int Id, Family, CreatedUserType = 1;
        public string Code, Name, DisplayName, Description, Image, OfferedBy;
        public bool Recommended, Approval, RestrictedForBlended;
        public List<int> Prerequisites = new();
        public List<Attachment> Attachments = new();
    }

    public class Attachment { public string Name, Url; }

    public class Location { public int Id; public string Name, Address, City, State, Zip, Country; }

    public class Session
    {
        public int Id, CourseId, Type, Start, End, Seats, Taken, LocationId, InstructorId;
        public decimal Fee;
        public string Name, Room, Instructor, Meeting, Launch;
        public bool SkipApproval;
        public DateTime StartAt => new DateTime(DateTime.Today.Ticks).AddDays(Start).AddHours(9);
        public DateTime EndAt => new DateTime(DateTime.Today.Ticks).AddDays(End).AddHours(17);
        public int Left => Math.Max(Seats - Taken, 0);
        public bool Ended => EndAt < DateTime.Now;
        public bool Open => DateTime.Now < (Type == 1 ? EndAt : StartAt);
    }

    public class Enrollment { public string Email, Status = "Enrolled"; public int SessionId, Percent, Type = 1, Retry; public bool Approved, D2L = true; }

    public class Request { public int Id, SessionId; public string Email, Status = "Pending"; public DateTime Date = DateTime.Today; }

    public class Video : Facets { public int Id, Type = 1; public string Name, Url; public bool Featured; }

    public class History { public string Email; public int VideoId; public bool Watched, Favourite; }

    public class AppSetting { public string Version, Url, Message; }

    public class Settings
    {
        public bool ApprovalsEnabled;
        public string TermsUrl, AwardsLink;
        public Dictionary<string, AppSetting> App = new();
    }

    public class CartLine { public int Id, SessionId; public string Owner, For; public decimal Price; public bool ForLearner; }

    public class Order { public Guid Id; public string Number, Email, Payment; public DateTime Date; public List<CartLine> Lines; }

    public class Data
    {
        public List<User> Users = new();
        public List<Course> Courses = new();
        public List<Location> Locations = new();
        public List<Session> Sessions = new();
        public List<Enrollment> Enrollments = new();
        public List<Request> Requests = new();
        public List<Video> Videos = new();
        public List<History> History = new();
        public Settings Settings = new();
        public List<CartLine> Cart = new();
        public List<Order> Orders = new();
        public Dictionary<string, string> Tokens = new();
        public int NextId = 1000;

        public static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web) { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static Data Load(string path) => JsonSerializer.Deserialize<Data>(File.ReadAllText(path), Options);

        public User ByEmail(string email) => Users.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        public User ById(string id) => Users.FirstOrDefault(u => string.Equals(u.Id, id, StringComparison.OrdinalIgnoreCase));
        public Course CourseOf(Session s) => Courses.First(c => c.Id == s.CourseId);
        public Session SessionById(int id) => Sessions.FirstOrDefault(s => s.Id == id);
        public IEnumerable<Session> SessionsOf(int courseId) => Sessions.Where(s => s.CourseId == courseId);
        public Location LocationOf(Session s) => Locations.FirstOrDefault(l => l.Id == s.LocationId);
        public Enrollment EnrollmentOf(string email, int sessionId) =>
            Enrollments.FirstOrDefault(e => e.SessionId == sessionId && e.Status != "Cancelled" && string.Equals(e.Email, email, StringComparison.OrdinalIgnoreCase));
        public Enrollment CourseEnrollment(string email, int courseId) =>
            SessionsOf(courseId).Select(s => EnrollmentOf(email, s.Id)).FirstOrDefault(e => e != null);
        public bool Pending(string email, int sessionId) =>
            Requests.Any(r => r.SessionId == sessionId && r.Status == "Pending" && Same(r.Email, email));
        public List<string> ApproversOf(Request r)
        {
            var u = ByEmail(r.Email);
            return new[] { u?.Manager }.Concat(u?.Alternates ?? new()).Where(a => a != null).ToList();
        }
        public static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        public static readonly string[] TypeNames = { "", "Digital", "Inperson", "Virtual", "Blended" };
        public static readonly string[] TypeTexts = { "", "Digital", "In-Person", "Virtual", "Blended" };

        public void Enrol(string email, Session s, bool approved)
        {
            Enrollments.RemoveAll(e => e.SessionId == s.Id && Same(e.Email, email));
            Enrollments.Add(new Enrollment { Email = email, SessionId = s.Id, Type = approved ? 2 : 1, Approved = approved });
            s.Taken++;
            foreach (var r in Requests.Where(r => approved && r.SessionId == s.Id && r.Status == "Pending" && Same(r.Email, email)))
                r.Status = "Approved";
        }

        public Order PlaceOrder(string email, List<CartLine> lines, string payment)
        {
            var order = new Order { Id = Guid.NewGuid(), Number = "ORD-" + (Orders.Count + 1001), Email = email, Payment = payment, Date = DateTime.Now, Lines = lines };
            foreach (var l in lines)
                Enrol(l.For, SessionById(l.SessionId), l.ForLearner);
            Cart.RemoveAll(lines.Contains);
            Orders.Add(order);
            return order;
        }
    }
}

// Stand-in for the portal's learning API, its profile API, Microsoft Graph /me and the sign-in service's token endpoint.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace LearningApi
{
    public class Req
    {
        public IQueryCollection Query;
        public JsonNode Body;
        public string Token;

        JsonNode Get(string k) => Body is JsonObject o ? o[k] ?? o.FirstOrDefault(p => string.Equals(p.Key, k, StringComparison.OrdinalIgnoreCase)).Value : null;

        public string S(string k)
        {
            var v = Get(k)?.ToString();
            return string.IsNullOrEmpty(v) ? (Query[k].Count > 0 ? Query[k].ToString() : null) : v;
        }
        public int I(string k) => int.TryParse(S(k), out var i) ? i : 0;
        public bool B(string k) => S(k) is string v && bool.TryParse(v, out var b) && b;
        public DateTime? D(string k) => DateTime.TryParse(S(k), out var d) && d.Year > 1 ? d : null;
        JsonArray A(string k) => (k == null ? Body : Get(k)) as JsonArray;
        public List<int> Ints(string k = null) => A(k)?.Select(x => int.Parse(x.ToString())).ToList() ?? new List<int>();
        public List<string> Strs(string k) => A(k)?.Select(x => x.ToString()).ToList() ?? new List<string>();
        public bool In(string k, int v) => Ints(k).Count == 0 || Ints(k).Contains(v);
        public bool Has(string k, string v) => string.IsNullOrEmpty(S(k)) || (v ?? "").Contains(S(k), StringComparison.OrdinalIgnoreCase);
    }

    public static class Server
    {
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateSlimBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var app = builder.Build();
            var d = Data.Load(app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
            Routes(app, d);
            return app;
        }

        public static async Task<WebApplication> StartAsync(int port, string dataPath = null)
        {
            var args = new List<string> { "--urls", "http://127.0.0.1:" + port };
            if (dataPath != null)
                args.AddRange(new[] { "--data", dataPath });
            var app = Create(args.ToArray());
            await app.StartAsync();
            return app;
        }

        static void Map(IEndpointRouteBuilder g, Data d, string method, string path, Func<Req, object> f) =>
            g.MapMethods(path, new[] { method }, async (HttpContext c) =>
            {
                var text = await new StreamReader(c.Request.Body).ReadToEndAsync();
                var r = new Req
                {
                    Query = c.Request.Query,
                    Body = text.Trim() == "" ? null : JsonNode.Parse(text),
                    Token = c.Request.Headers.Authorization.ToString().Replace("Bearer ", "")
                };
                object res;
                lock (d)
                    res = f(r);
                return res as IResult ?? Results.Json(res, Data.Options);
            });

        static readonly string[] StatusTexts = { "", "Available", "Coming Soon", "Registration Closed", "Sold Out" };
        static string Text(string status) => status == "InProgress" ? "In Progress" : status;
        static string Day(DateTime t) => t.ToString("MM/dd/yyyy");
        static string Address(Location l) => l == null ? "-" : $"{l.Address}, {l.City}, {l.State} {l.Zip}, {l.Country}";
        static int Completion(string status) => Array.IndexOf(new[] { "", "Enrolled", "InProgress", "Completed", "Cancelled" }, status);
        static int Phase(Session s) => DateTime.Now < s.StartAt ? (s.StartAt - DateTime.Now).TotalDays <= 7 ? 5 : 6 : DateTime.Now <= s.EndAt ? 7 : 3;
        static object Resp(bool ok, string message, int id = 0) => new { returnId = id.ToString(), isSuccess = ok, returnMessage = message };
        static object PayFail(string message) => new { status = message, isSuccessful = false, orderId = Guid.Empty };

        static void Routes(WebApplication app, Data d)
        {
            User Caller(Req r, params string[] keys)
            {
                foreach (var k in keys)
                {
                    var v = r.S(k);
                    var u = v == null ? null : Guid.TryParse(v, out _) ? d.ById(v) : d.ByEmail(v);
                    if (u != null)
                        return u;
                }
                return null;
            }

            int CourseStatus(Course c)
            {
                var ss = d.SessionsOf(c.Id).ToList();
                return ss.Count == 0 ? 2 : !ss.Any(s => s.Open) ? 3 : !ss.Any(s => s.Open && s.Left > 0) ? 4 : 1;
            }

            string Price(Course c)
            {
                var fees = d.SessionsOf(c.Id).Select(s => s.Fee).DefaultIfEmpty(0).ToList();
                return fees.Max() == 0 ? "Free" : fees.Min() == fees.Max() ? $"${fees.Max():0.00}" : $"${fees.Min():0.00} - ${fees.Max():0.00}";
            }

            IEnumerable<object> FacetRows(Course c) =>
                d.SessionsOf(c.Id).DefaultIfEmpty().Select(s => new
                {
                    c.BusinessSegmentId, c.ProductTypeId, c.RoleId, c.BusinessSegment, c.ProductType, c.RoleName, c.CategoryId, c.ErrorCode,
                    c.Category, c.ProductModel, sessionType = s == null ? null : Data.TypeTexts[s.Type], status = StatusTexts[CourseStatus(c)],
                    locationId = s?.LocationId ?? 0, locationName = s == null ? null : d.LocationOf(s)?.Name
                });

            List<object> Cards(IEnumerable<Course> courses, User u)
            {
                var list = courses.ToList();
                return list.Select((c, i) =>
                {
                    var e = u == null ? null : d.CourseEnrollment(u.Email, c.Id);
                    return (object)new
                    {
                        c.Id, c.Code, c.Name, c.DisplayName, isEnrolled = e != null, imageName = c.Image, c.OfferedBy,
                        offeredByDescription = c.OfferedBy, status = CourseStatus(c), completionStatus = Text(e?.Status),
                        courseTypes = string.Join(", ", d.SessionsOf(c.Id).Select(s => Data.TypeTexts[s.Type]).Distinct()), price = Price(c),
                        courseCatalogFilters = (i == 0 ? list : new List<Course> { c }).SelectMany(FacetRows).ToList()
                    };
                }).ToList();
            }

            bool Match(Course c, Req r)
            {
                var types = r.Strs("selectedCourseTypes");
                var statuses = r.Strs("selectedStatus");
                var locations = r.Ints("locationIds");
                DateTime? from = r.D("startDate"), to = r.D("endDate");
                return r.In("categoryIds", c.CategoryId) && r.In("businessSegmentIds", c.BusinessSegmentId) && r.In("productTypeIds", c.ProductTypeId)
                    && r.In("jobRoleIds", c.RoleId) && r.Has("productModel", c.ProductModel) && r.Has("errorCode", c.ErrorCode)
                    && (statuses.Count == 0 || statuses.Contains(StatusTexts[CourseStatus(c)].Replace(" ", "")))
                    && (types.Count + locations.Count == 0 && from == null && to == null || d.SessionsOf(c.Id).Any(s =>
                        (types.Count == 0 || types.Contains(Data.TypeTexts[s.Type])) && (locations.Count == 0 || locations.Contains(s.LocationId))
                        && (from == null || s.EndAt >= from) && (to == null || s.StartAt < to.Value.AddDays(1))));
            }

            object SessionJson(Session s, User u)
            {
                var c = d.CourseOf(s);
                var l = d.LocationOf(s);
                var e = u == null ? null : d.EnrollmentOf(u.Email, s.Id);
                var pending = u != null && d.Pending(u.Email, s.Id);
                var can = e == null && s.Open && s.Left > 0;
                return new
                {
                    s.Id, s.CourseId, s.Name, type = s.Type, typeDescription = s.Type == 2 ? "In Person" : Data.TypeTexts[s.Type],
                    startDate = s.StartAt.ToString("s"), endDate = s.EndAt.ToString("s"), baseFee = s.Fee,
                    location = l == null ? null : new { l.Id, l.Name, address1 = l.Address, l.City, l.State, l.Country, zipCode = l.Zip },
                    locationFullAddress = Address(l), room = s.Room == null ? null : new { s.Id, name = s.Room, s.LocationId, isActive = true },
                    s.InstructorId, instructorName = s.Instructor, maxSeats = s.Seats, registrationCount = s.Taken, meetingUrl = s.Meeting,
                    brightSpaceLaunchCourseUrl = e == null ? null : s.Launch, isEnrolled = e != null, isEnrolledInD2L = e?.D2L ?? false,
                    retryCount = e?.Retry ?? 0, sessionCompletionStatus = Math.Max(Completion(e?.Status), 0), completionStatus = Text(e?.Status),
                    status = !s.Open ? 3 : s.Left == 0 ? 4 : 1, canEnroll = can, canSkipApproval = s.SkipApproval, isDisableSession = !can,
                    courseType = s.Type == 1 ? 1 : 2, sessionScheduleDays = Days(s), sessionStartTimeString = s.StartAt.ToString("hh:mm tt"),
                    sessionEndTimeString = s.EndAt.ToString("hh:mm tt"), hasPendingApprovals = pending,
                    approvalInformation = c.Approval && !s.SkipApproval ? (pending ? "Approval request pending" : "Manager approval required") : null,
                    canShowLaunchCourse = e != null && e.D2L && s.Launch != null, c.OfferedBy, s.LocationId, roomId = s.Id, isActive = true,
                    completedPercentage = e?.Percent ?? 0, courseCreatedUserType = c.CreatedUserType, userId = u?.UserId.ToString()
                };
            }

            string Days(Session s) => s.Type == 1 ? null : string.Join(", ", Enumerable.Range(0, s.End - s.Start + 1)
                .Select(i => s.StartAt.AddDays(i).DayOfWeek.ToString()[..3]).Distinct());

            object MyCourse(Enrollment e)
            {
                var s = d.SessionById(e.SessionId);
                var c = d.CourseOf(s);
                var l = d.LocationOf(s);
                return new
                {
                    courseName = c.Name, retryCount = e.Retry, isEnrolledInD2L = e.D2L, imageUrl = c.Image, isApproved = e.Approved,
                    sessionName = s.Name, completedPercentage = e.Percent, sessionType = Data.TypeNames[s.Type],
                    sessionTypeDescription = Data.TypeTexts[s.Type], sessionStatus = StatusTexts[!s.Open ? 3 : s.Left == 0 ? 4 : 1],
                    startDate = Day(s.StartAt), endDate = Day(s.EndAt), enrollmentType = e.Type, canShowLaunchCourse = e.D2L && s.Launch != null,
                    location = l?.Name, locationId = s.LocationId, instructor = s.Instructor, s.InstructorId, price = s.Fee, sessionId = s.Id,
                    meetingUrl = s.Meeting, room = s.Room, roomId = s.Id, locationFullAddress = Address(l), sessionScheduleDays = Days(s),
                    enrollmentSessionStatus = Phase(s),
                    brightSpaceLaunchCourseUrl = s.Launch, sessionCompletionStatus = e.Status, isRestrictedForBlended = c.RestrictedForBlended,
                    courseId = c.Id, isMigratedCourse = false, canViewSchedule = s.Type != 1, versionName = c.Family == 0 ? null : c.DisplayName,
                    c.DisplayName, isEnrolledILT = false, courseCreatedUserType = c.CreatedUserType
                };
            }

            object ApprovalRow(Request q, User viewer)
            {
                var s = d.SessionById(q.SessionId);
                var approvers = d.ApproversOf(q);
                return new
                {
                    q.Id, approvalRequestId = q.Id, requesterName = d.ByEmail(q.Email)?.Name, approverName = viewer.Name, s.CourseId,
                    courseName = d.CourseOf(s).Name, sessionId = s.Id, sessionName = s.Name, price = s.Fee, instructorName = s.Instructor,
                    sessionStartDate = Day(s.StartAt), sessionEndDate = Day(s.EndAt), sessionType = Data.TypeNames[s.Type],
                    availableSeatCount = s.Left, requestDate = Day(q.Date), email = q.Email, requesterEmail = q.Email, approvalType = "Manager",
                    approvalStatus = q.Status, approvalStatusDescription = q.Status, sessionTypeDescription = Data.TypeTexts[s.Type],
                    canApprove = q.Status == "Pending" && approvers.Any(a => Data.Same(a, viewer.Email)),
                    approverNames = approvers.Select((a, i) => new { approverName = d.ByEmail(a)?.Name ?? a, isManager = i == 0 }).ToList()
                };
            }

            bool Shown(Request q, Req r) => q.Status == "Pending" ? r.B("isPending") : q.Status == "Approved" ? r.B("isApproved") : r.B("isRejected");
            IEnumerable<Request> Mine(User u) => d.Requests.Where(q => u != null && Data.Same(q.Email, u.Email));
            IEnumerable<Request> ToApprove(User u) => d.Requests.Where(q => u != null && d.ApproversOf(q).Any(a => Data.Same(a, u.Email)));

            object Line(CartLine l, decimal total)
            {
                var s = d.SessionById(l.SessionId);
                return new
                {
                    l.Id, s.CourseId, d2LCourseIdentifier = 0, courseName = d.CourseOf(s).Name, sessionStartDate = s.StartAt, sessionEndDate = s.EndAt,
                    userAADId = d.ByEmail(l.Owner)?.Id, quantity = 1, unitPrice = l.Price, tax = 0m, qst = 0m, gst = 0m, pst = 0m, hst = 0m,
                    session = new
                    {
                        s.Id, s.CourseId, s.Name, type = s.Type, startDate = s.StartAt, endDate = s.EndAt, baseFee = s.Fee, s.LocationId,
                        s.InstructorId, maxSeats = s.Seats, meetingUrl = s.Meeting, isActive = true
                    },
                    sessionId = s.Id, availableSeatCount = s.Left, email = l.For, isApproved = l.ForLearner, enrollmentFor = l.ForLearner ? 2 : 1,
                    learnerName = d.ByEmail(l.For)?.Name, canRegister = s.Open, isAlternateApprover = false, createdBy = l.Owner,
                    addedBy = l.Owner, addedFor = l.For, promotionTotal = 0m, subTotal = l.Price, totalTax = 0m, totalPrice = l.Price,
                    enrollmentMode = "Single", priceDetailsVM = new { subTotal = total, totalTax = 0m, promotionTotal = 0m, grandTotal = total }
                };
            }

            List<CartLine> CartOf(string email) => d.Cart.Where(l => Data.Same(l.Owner, email)).ToList();

            object Pay(Req r, bool free)
            {
                var u = Caller(r, "userAADID", "userEmail");
                var lines = CartOf(u?.Email);
                if (lines.Count == 0)
                    return PayFail("Your shopping cart is empty");
                if (free && lines.Any(l => l.Price > 0))
                    return PayFail("The shopping cart holds items that must be paid for");
                var full = lines.Select(l => d.SessionById(l.SessionId)).FirstOrDefault(s => !s.Open || s.Left == 0);
                if (full != null)
                    return PayFail($"{d.CourseOf(full).Name}: registration is closed or no seats are available");
                var order = d.PlaceOrder(u.Email, lines, free ? "Free Of Charge" : "On Account");
                return new { status = "Order placed successfully", isSuccessful = true, orderId = order.Id };
            }

            object Profile(User u) => new
            {
                u.UserId, UserName = u.Email, u.FirstName, u.LastName, DisplayName = u.Name, u.Email, u.UserType, u.CompanyId,
                CompanyName = u.Organization, OrganizationName = u.Organization, Title = u.JobTitle, IsActive = true, IsApproved = true,
                ObjectId = u.Id, u.Manager, u.IsManager, u.MainCompanyId,
                Claims = u.Claims.Select((c, i) => new { Id = (i + 1).ToString(), Name = c }).ToList(),
                JobTypes = u.JobTypes.Select(j => new { jobTypeId = j.Id, jobTypeName = j.Name }).ToList(),
                BusinessTypes = u.Segments.Select(s => new { BusinessSegmentId = s.Id, BusinessSegmentName = s.Name }).ToList(),
                BusinessSegments = u.Segments.Select(s => new { s.Id, s.Name, isActive = true }).ToList()
            };

            object VideoJson(Video v, User u)
            {
                var h = d.History.FirstOrDefault(x => x.VideoId == v.Id && Data.Same(x.Email, u?.Email));
                return new { v.Id, v.Name, v.Url, type = v.Type, isFeatured = v.Featured, isWatched = h?.Watched ?? false, isFavourite = h?.Favourite ?? false };
            }

            // The Microsoft identity platform token endpoint checks the submitted credentials.
            // This stub reads only username and scope from the form and ignores the password, so
            // any user listed in the data gets a token.
            app.MapPost("/{tenant}/token", async (HttpRequest q) =>
            {
                var form = await q.ReadFormAsync();
                lock (d)
                {
                    var u = d.ByEmail(form["username"]);
                    if (u == null)
                        return Results.Json(new { error = "invalid_grant", error_description = $"AADSTS50034: The user account {form["username"]} does not exist in this directory." }, statusCode: 400);
                    // The reply claims a 3600-second lifetime, but these tokens stay in Tokens for
                    // the life of the process and never expire. Real access tokens stop working
                    // once their lifetime ends.
                    var token = Guid.NewGuid().ToString("N");
                    d.Tokens[token] = u.Email;
                    return Results.Json(new { token_type = "Bearer", access_token = token, expires_in = 3600, scope = form["scope"].ToString(), username = u.Email, oid = u.Id });
                }
            });

            User Bearer(Req r) => d.Tokens.TryGetValue(r.Token, out var email) ? d.ByEmail(email) : null;
            // Graph /me returns the user's stored properties. In this stub businessPhones is
            // always empty, preferredLanguage is always en-US, and officeLocation is filled from
            // Organization.
            Map(app, d, "GET", "/v1.0/me", r => Bearer(r) is User u
                ? new { businessPhones = new string[0], displayName = u.Name, givenName = u.FirstName, jobTitle = u.JobTitle, mail = u.Email,
                    officeLocation = u.Organization, preferredLanguage = "en-US", surname = u.LastName, userPrincipalName = u.Email, id = u.Id }
                : Results.Unauthorized());
            // A valid token always gets 404 here, so no user ever has a photo. Graph returns the
            // image bytes for users that have one.
            Map(app, d, "GET", "/v1.0/me/photo/$value", r => Bearer(r) == null ? Results.Unauthorized() : Results.NotFound());

            Map(app, d, "POST", "/commonapi-prod/api/getUserProfile", r =>
                Caller(r, "UserName") is User u && u.HasProfile ? Profile(u) : Results.NotFound(new { message = "User not found" }));

            var g = app.MapGroup("/v1/api/v1");

            Map(g, d, "POST", "/Course/GetAll", r =>
            {
                var u = Caller(r, "userAADId");
                var courses = d.Courses.GroupBy(c => c.Family == 0 ? c.Id : c.Family).Select(f => f.Last())
                    .Where(c => (!r.B("isRecommended") || c.Recommended) && (!r.B("isFilterNeeded") || Match(c, r)));
                if (r.B("isPaginationRequired") && r.I("pageSize") > 0)
                    courses = courses.Skip(r.I("pageNumber") * r.I("pageSize")).Take(r.I("pageSize"));
                return Cards(courses, u);
            });

            Map(g, d, "POST", "/Course/GetVersionIds", r =>
            {
                var c = d.Courses.FirstOrDefault(x => x.Id == r.I("courseId"));
                return c == null ? new List<int>() : d.Courses.Where(x => x.Id == c.Id || c.Family != 0 && x.Family == c.Family).Select(x => x.Id).ToList();
            });

            Map(g, d, "POST", "/Course/GetBaseVersions", r =>
                Cards(d.Courses.Where(c => r.Ints("courseIds").Contains(c.Id)), Caller(r, "userAADId")));

            Map(g, d, "POST", "/Course/CourseDetails", r =>
            {
                var c = d.Courses.FirstOrDefault(x => x.Id == r.I("courseId"));
                if (c == null)
                    return Results.NotFound();
                var u = Caller(r, "userAADID");
                var e = u == null ? null : d.CourseEnrollment(u.Email, c.Id);
                return new
                {
                    c.Id, c.Code, c.Name, c.DisplayName, c.Description, sessions = d.SessionsOf(c.Id).Select(s => SessionJson(s, u)).ToList(),
                    c.CategoryId, category = c.Category, mobileUrl = c.Image, isAlternateApprover = false,
                    attachments = c.Attachments.Select((a, i) => new { id = i + 1, courseId = c.Id, a.Name, fileName = a.Url, mimeType = "application/pdf", isActive = true }).ToList(),
                    courseMetaData = new { courseId = c.Id, isFeatured = c.Recommended, isManagerApprovalRequired = c.Approval, isRestrictedForBlended = c.RestrictedForBlended, c.Id, isActive = true },
                    completionStatus = Math.Max(Completion(e?.Status), 0), courseCreatedUserType = c.CreatedUserType,
                    prerequisiteCourses = c.Prerequisites.Select(id => new { id, d.Courses.First(x => x.Id == id).Name }).ToList()
                };
            });

            Map(g, d, "GET", "/Session/Schedules", r =>
            {
                var s = d.SessionById(r.I("sessionId"));
                if (s == null)
                    return new List<object>();
                var l = d.LocationOf(s);
                return Enumerable.Range(0, s.Type == 1 ? 1 : s.End - s.Start + 1).Select(i => new
                {
                    id = s.Id * 100 + i, sessionId = s.Id, courseName = d.CourseOf(s).Name, session = s.Name,
                    startDate = s.StartAt.AddDays(i), endDate = s.Type == 1 ? s.EndAt : s.StartAt.AddDays(i).AddHours(8), locationId = s.LocationId,
                    location = l?.Name, roomId = s.Id, room = s.Room, meetingUrl = s.Meeting, s.InstructorId, sessionType = Data.TypeTexts[s.Type],
                    strSessionType = Data.TypeTexts[s.Type], startTime = s.StartAt.AddDays(i), endTime = s.StartAt.AddDays(i).AddHours(8), instructor = s.Instructor
                }).ToList<object>();
            });

            Map(g, d, "GET", "/Course/HasAllPrerequisitesCompleted", r =>
            {
                var u = Caller(r, "azureADId");
                var missing = d.Courses.FirstOrDefault(x => x.Id == r.I("courseId"))?.Prerequisites
                    .Where(id => d.CourseEnrollment(u?.Email, id)?.Status != "Completed").Select(id => d.Courses.First(x => x.Id == id).Name).ToList() ?? new List<string>();
                return new { data = missing.Count == 0, isSuccessful = missing.Count == 0,
                    errorMessage = missing.Count == 0 ? null : $"Please complete the prerequisite course(s) {string.Join(", ", missing.Select(m => $"'{m}'"))} before registering for this course." };
            });

            Map(g, d, "GET", "/Course/UserBasicInfo", r => Caller(r, "email") is User u && u.HasProfile
                ? new { firstName = u.FirstName, lastName = u.LastName, email = u.Email, orgDefinedId = u.Id, userId = u.UserId, isSuccessful = true }
                : new { firstName = (string)null, lastName = (string)null, email = r.S("email"), orgDefinedId = (string)null, userId = 0, isSuccessful = false });

            Map(g, d, "POST", "/CourseApproval/ValidateRequest", r =>
            {
                var u = Caller(r, "azureADId", "email");
                var message = u == null ? "Unknown user" : d.Pending(u.Email, r.I("sessionId")) ? "An approval request for this session is already pending"
                    : d.EnrollmentOf(u.Email, r.I("sessionId")) != null ? "You are already enrolled in this session" : null;
                return new { isSuccess = message == null, returnMessage = message, isSessionEnded = d.SessionById(r.I("sessionId"))?.Ended ?? true };
            });

            Map(g, d, "POST", "/Course/SaveApprovalRequest", r =>
            {
                var u = Caller(r, "azureADId", "email");
                var s = d.SessionById(r.I("sessionId"));
                if (u == null || s == null || d.Pending(u.Email, s.Id))
                    return new { isSuccess = false, returnMessage = "An approval request for this session is already pending" };
                d.Requests.Add(new Request { Id = ++d.NextId, Email = u.Email, SessionId = s.Id });
                return new { isSuccess = true, returnMessage = "Your course approval request has been submitted successfully" };
            });

            Map(g, d, "POST", "/ShoppingCart/Add", r =>
            {
                var owner = Caller(r, "userAADId", "addedBy");
                var learner = d.ByEmail(r.S("addedFor") ?? r.S("email")) ?? owner;
                var s = d.SessionById(r.I("sessionId"));
                if (owner == null || s == null)
                    return Resp(false, "Invalid shopping cart item");
                if (d.Cart.Any(l => l.SessionId == s.Id && Data.Same(l.Owner, owner.Email) && Data.Same(l.For, learner.Email)))
                    return Resp(false, "This course is already exists in your shopping cart");
                if (d.EnrollmentOf(learner.Email, s.Id) != null)
                    return Resp(false, "The learner is already enrolled in this session");
                var line = new CartLine { Id = ++d.NextId, SessionId = s.Id, Owner = owner.Email, For = learner.Email, Price = s.Fee, ForLearner = r.I("enrollmentFor") == 2 };
                d.Cart.Add(line);
                return Resp(true, "Course Successfully added to Cart", line.Id);
            });

            Map(g, d, "GET", "/ShoppingCart/ShoppingCartList", r =>
            {
                var lines = CartOf(r.S("userEmail"));
                var total = lines.Sum(l => l.Price);
                return new { items = lines.Select(l => Line(l, total)).ToList(), termsOfUseUrl = d.Settings.TermsUrl, hasApprovals = lines.Any(l => l.ForLearner), canShowPromotion = false };
            });

            Map(g, d, "DELETE", "/ShoppingCart/Delete", r =>
            {
                var ids = r.Ints();
                return d.Cart.RemoveAll(l => ids.Contains(l.Id) && Data.Same(l.Owner, r.S("currentUserEmail"))) > 0
                    ? Resp(true, "Shopping Cart Item deleted successfully") : Resp(false, "This Shopping Cart Item doesn't exist");
            });

            Map(g, d, "GET", "/ShoppingCart/SessionsWithSeatsInfo", r =>
            {
                var lines = CartOf(r.S("userEmail"));
                var total = lines.Sum(l => l.Price);
                return new { data = lines.Select(l => Line(l, total)).ToList(), isSuccessful = true, errorMessage = (string)null };
            });

            Map(g, d, "POST", "/ShoppingCart/IsExist", r =>
            {
                var line = CartOf(Caller(r, "currentUserAADId")?.Email).FirstOrDefault(l => l.SessionId == r.I("sessionId") && Data.Same(l.For, r.S("requesterEmail")));
                return new[] { new { isSuccess = line != null, shoppingCartId = line?.Id ?? 0, canDelete = line != null } };
            });

            Map(g, d, "POST", "/Payment/CreateOrder/FreeOfCharge", r => Pay(r, true));
            Map(g, d, "POST", "/Payment/CreateOrder/ChargeAccount", r => Pay(r, false));

            Map(g, d, "GET", "/Payment/OrderConfirmation", r =>
            {
                var o = d.Orders.FirstOrDefault(x => x.Id.ToString() == r.S("orderId"));
                if (o == null)
                    return Results.NotFound();
                var total = o.Lines.Sum(l => l.Price);
                return new
                {
                    orderId = o.Id.ToString(), userId = d.ByEmail(o.Email)?.UserId ?? 0, email = o.Email, orderNumber = o.Number, orderedDate = o.Date,
                    transactionId = o.Payment, tax = 0m, subTotal = total, totalTax = 0m, subTotalPrice = total, promotionTotal = 0m, total,
                    orderDetails = o.Lines.Select(l =>
                    {
                        var s = d.SessionById(l.SessionId);
                        var u = d.ByEmail(l.For);
                        return new
                        {
                            id = new Guid(l.Id, 0, 0, new byte[8]), orderId = o.Id, status = "Confirmed", email = l.For, firstName = u?.FirstName,
                            lastName = u?.LastName, sessionName = s.Name, sessionType = s.Type, sessionStartDate = s.StartAt, sessionEndDate = s.EndAt,
                            orderedQty = 1, tax = 0m, price = l.Price, courseName = d.CourseOf(s).Name, isAutoApproved = !l.ForLearner, sessionId = s.Id,
                            enrollmentType = l.ForLearner ? "CourseApproval" : "Self", subTotal = l.Price, totalTax = 0m, total = l.Price, promotionTotal = 0m
                        };
                    }).ToList()
                };
            });

            Map(g, d, "POST", "/Course/MyCourses", r =>
            {
                var u = Caller(r, "userAADId");
                var all = d.Enrollments.Where(e => Data.Same(e.Email, u?.Email)).ToList();
                var active = all.Where(e => e.Status != "Cancelled").ToList();
                var rows = all.Select(MyCourse).ToList();
                int Count(int phase) => active.Count(e => Phase(d.SessionById(e.SessionId)) == phase);
                return new
                {
                    myCourses = rows, totalCount = active.Count, dueSoonCount = Count(5), upComingCount = Count(6),
                    onGoingCount = active.Count(e => e.Status == "InProgress"), newlyAssignedCount = active.Count(e => e.Approved || e.Type == 3 && e.Status == "Enrolled"),
                    completedCount = active.Count(e => e.Status == "Completed"), cancelledCount = all.Count - active.Count, awardsLink = d.Settings.AwardsLink
                };
            });

            Map(g, d, "GET", "/CourseApproval/IsCourseApprovalEnabled", r => new { isCourseApprovalEnabled = d.Settings.ApprovalsEnabled });

            Map(g, d, "GET", "/CourseApproval/ApprovalRequestCount", r =>
            {
                var u = Caller(r, "userAADId");
                return new { yourRequestCount = Mine(u).Count(), approvalRequestCount = ToApprove(u).Count() };
            });

            Map(g, d, "POST", "/CourseApproval/MyRequests", r =>
            {
                var u = Caller(r, "userAADId");
                return Mine(u).Where(q => Shown(q, r)).Select(q => ApprovalRow(q, u)).ToList();
            });

            Map(g, d, "POST", "/CourseApproval/ApprovalRequests", r =>
            {
                var u = Caller(r, "userAADId");
                return ToApprove(u).Where(q => Shown(q, r)).Select(q => ApprovalRow(q, u)).ToList();
            });

            Map(g, d, "POST", "/CourseApproval/RejectRequest", r =>
            {
                var u = Caller(r, "azureADId", "email");
                var q = ToApprove(u).FirstOrDefault(x => x.Id == r.I("requestId"));
                if (q == null || q.Status != "Pending")
                    return new { status = false, message = q == null ? "You are not an approver of this request" : $"This request is already {q.Status.ToLower()}" };
                q.Status = "Rejected";
                return new { status = true, message = "The course approval request has been rejected" };
            });

            Map(g, d, "POST", "/Session/GetSessionHasEnded", r => r.Ints().Select(id => d.SessionById(id)).Select(s => new
            {
                isSuccess = false, isSessionEnded = s?.Ended ?? true, returnMessage = s == null || s.Ended ? "The session has already ended" : null
            }).ToList());

            Map(g, d, "POST", "/Session/GetSeatAvailable", r => r.Ints().Select(id => d.SessionById(id)).Select(s => new
            {
                status = s?.Left > 0, message = s?.Left > 0 ? null : "No seats are available for this session"
            }).ToList());

            Map(g, d, "POST", "/CourseApproval/ApproveRequest", r =>
            {
                var approver = Caller(r, "userAADID", "createdBy");
                var learner = r.S("userEmail");
                var s = d.SessionById(r.I("sessionId"));
                var q = ToApprove(approver).FirstOrDefault(x => x.SessionId == s?.Id && x.Status == "Pending" && Data.Same(x.Email, learner));
                if (q == null)
                    return PayFail("No pending approval request was found for this learner and session");
                if (s.Ended || s.Left == 0)
                    return PayFail("The session has ended or has no seats available");
                var lines = CartOf(approver.Email).Where(l => l.SessionId == s.Id && Data.Same(l.For, learner)).ToList();
                if (lines.Count == 0)
                    lines.Add(new CartLine { Id = ++d.NextId, SessionId = s.Id, Owner = approver.Email, For = q.Email, Price = s.Fee, ForLearner = true });
                lines.ForEach(l => l.ForLearner = true);
                return new { status = "The course approval request has been approved", isSuccessful = true, orderId = d.PlaceOrder(approver.Email, lines, "Course Approval").Id };
            });

            Map(g, d, "POST", "/Video/RecommendedVideos", r =>
            {
                var u = Caller(r, "userAADId", "email");
                return d.Videos.Where(v => v.Featured && (r.In("jobRoleIds", v.RoleId) || r.In("businessSegmentIds", v.BusinessSegmentId))).Select(v => VideoJson(v, u)).ToList();
            });

            Map(g, d, "POST", "/Video/Videos", r =>
            {
                var u = Caller(r, "userAADId", "email");
                return d.Videos.Where(v => r.In("categoryIds", v.CategoryId) && r.In("businessSegmentIds", v.BusinessSegmentId)
                    && r.In("productTypeIds", v.ProductTypeId) && r.In("jobRoleIds", v.RoleId) && r.Has("productModel", v.ProductModel)
                    && r.Has("errorCode", v.ErrorCode) && d.History.FirstOrDefault(x => x.VideoId == v.Id && Data.Same(x.Email, u?.Email)) is var h
                    && (!r.B("isWatched") || h?.Watched == true) && (!r.B("isFavourite") || h?.Favourite == true)).Select(v => VideoJson(v, u)).ToList();
            });

            Map(g, d, "POST", "/Video/VideoFilters", r =>
            {
                var ids = (r.S("videoIds") ?? "").Split(',').Select(x => int.TryParse(x, out var i) ? i : 0).ToList();
                var vs = d.Videos.Where(v => ids.Contains(v.Id)).ToList();
                List<object> Of(Func<Video, object> f) => vs.Select(f).Distinct().ToList();
                return new
                {
                    businessSegments = Of(v => new { id = v.BusinessSegmentId, name = v.BusinessSegment }), productTypes = Of(v => new { id = v.ProductTypeId, name = v.ProductType }),
                    roles = Of(v => new { id = v.RoleId, name = v.RoleName }), categorys = Of(v => new { id = v.CategoryId, name = v.Category }),
                    errorCodes = Of(v => new { name = v.ErrorCode }), productModels = Of(v => new { name = v.ProductModel })
                };
            });

            Map(g, d, "POST", "/Video/UpdateVideoHistory", r =>
            {
                var u = Caller(r, "userAADId", "email");
                if (u == null || d.Videos.All(v => v.Id != r.I("videoId")))
                    return new { status = false, message = "Unknown user or video" };
                var h = d.History.FirstOrDefault(x => x.VideoId == r.I("videoId") && Data.Same(x.Email, u.Email));
                if (h == null)
                    d.History.Add(h = new History { Email = u.Email, VideoId = r.I("videoId") });
                h.Watched = r.B("isWatched");
                h.Favourite = r.B("isFavourite");
                return new { status = true, message = "Video history updated" };
            });

            Map(g, d, "GET", "/MobileAppSetting", r => d.Settings.App.TryGetValue(r.S("deviceType") ?? "", out var a)
                ? new { url = a.Url, version = a.Version, message = a.Message, status = true }
                : new { url = (string)null, version = (string)null, message = (string)null, status = false });

            Map(g, d, "POST", "/MobileAppSetting", r =>
            {
                d.Settings.App[r.S("deviceType") ?? "Android"] = new AppSetting { Version = r.S("version"), Url = r.S("url"), Message = r.S("message") };
                return new { status = true, message = "App version information updated" };
            });

            Map(g, d, "GET", "/Common/CdnUrl", r => r.S("storageType") == "TouDocument" ? d.Settings.TermsUrl : Results.NotFound());
        }
    }
}

/*
 * Shapes the JSON exchanged for shopping-cart seats and sessions. SeatResponseModel and
 * SessionsWithSeatsInfoResponseModel are envelopes with a data list, a success flag and an error
 * value; the first lists Datum rows and the second lists ShoppingCartModel rows. Both row types
 * can embed a Session and a PriceDetailsVM. ShoppingCartModel also adds a billing address,
 * promotion codes and its own totals. The same JSON keys bind to different C# types across the two
 * row classes, so one payload can read into one class and fail in the other.
 */
using System;
using System.Collections.Generic;
using ZendeRia.Utilities;
using Newtonsoft.Json;

namespace ZendeRia.Models.ShoppingCart
{
    public class SeatResponseModel
    {
        [JsonProperty("data")]
        public List<Datum> Data { get; set; }

        [JsonProperty("isSuccessful")]
        public bool IsSuccessful { get; set; }

        /// <summary>
        /// ErrorMessage is typed object, so any JSON value, from null to a nested object, is
        /// accepted as it comes.
        /// </summary>
        [JsonProperty("errorMessage")]
        public object ErrorMessage { get; set; }
    }

    /// <summary>
    /// Datum is the row inside SeatResponseModel and has no behaviour attached. Any non-nullable
    /// number or date left out of the JSON is read as zero or DateTime.MinValue.
    /// </summary>
    public class Datum
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("courseId")]
        public int CourseId { get; set; }

        [JsonProperty("d2LCourseIdentifier")]
        public int D2LCourseIdentifier { get; set; }

        [JsonProperty("courseName")]
        public string CourseName { get; set; }

        /// <summary>
        /// These dates are not nullable, unlike in ShoppingCartModel, so a JSON null here makes
        /// Newtonsoft throw rather than yield an empty value.
        /// </summary>
        [JsonProperty("sessionStartDate")]
        public DateTime SessionStartDate { get; set; }

        [JsonProperty("sessionEndDate")]
        public DateTime SessionEndDate { get; set; }

        /// <summary>
        /// Held as a string here but as a Guid in ShoppingCartModel, where text that is not a valid
        /// Guid fails deserialization.
        /// </summary>
        [JsonProperty("userAADId")]
        public string UserAADId { get; set; }

        [JsonProperty("quantity")]
        public int Quantity { get; set; }

        /// <summary>
        /// Money fields in Datum are double, while ShoppingCartModel reads the same keys as
        /// decimal. A value such as 0.1 is exact only in decimal, so compare amounts across the two
        /// types with a tolerance, not with equality.
        /// </summary>
        [JsonProperty("unitPrice")]
        public double UnitPrice { get; set; }

        [JsonProperty("tax")]
        public double Tax { get; set; }

        [JsonProperty("qst")]
        public double Qst { get; set; }

        [JsonProperty("gst")]
        public double Gst { get; set; }

        [JsonProperty("pst")]
        public double Pst { get; set; }

        [JsonProperty("hst")]
        public double Hst { get; set; }

        [JsonProperty("session")]
        public Session Session { get; set; }

        [JsonProperty("sessionId")]
        public int SessionId { get; set; }

        [JsonProperty("availableSeatCount")]
        public int AvailableSeatCount { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("priceDetailsVM")]
        public PriceDetailsVM PriceDetailsVM { get; set; }

        [JsonProperty("isApproved")]
        public bool IsApproved { get; set; }

        /// <summary>
        /// A plain string here, whereas ShoppingCartModel binds enrollmentFor to the EnrollmentFor
        /// enum.
        /// </summary>
        [JsonProperty("enrollmentFor")]
        public string EnrollmentFor { get; set; }

        [JsonProperty("learnerName")]
        public string LearnerName { get; set; }

        [JsonProperty("canRegister")]
        public bool CanRegister { get; set; }

        /// <summary>
        /// Typed object, so any JSON value is kept; ShoppingCartModel expects a string for the same
        /// key.
        /// </summary>
        [JsonProperty("message")]
        public object Message { get; set; }

        [JsonProperty("d2lGroupCategoryId")]
        public int D2lGroupCategoryId { get; set; }

        [JsonProperty("d2lGroupId")]
        public int D2lGroupId { get; set; }

        [JsonProperty("sectionId")]
        public int SectionId { get; set; }

        [JsonProperty("isAlternateApprover")]
        public bool IsAlternateApprover { get; set; }

        [JsonProperty("creationMethod")]
        public int CreationMethod { get; set; }
    }

    /// <summary>
    /// These lower-case property names carry no JsonProperty attributes. Newtonsoft matches keys
    /// case-insensitively when reading and writes the names exactly as declared.
    /// </summary>
    public class SessionsWithSeatsInfoResponseModel
    {
        public List<ShoppingCartModel> data { get; set; }
        public bool isSuccessful { get; set; }
        public object errorMessage { get; set; }
    }

    /// <summary>
    /// One cart line: the session bought, who added it and for whom, the billing address, the tax
    /// parts, the applied promotions and the resulting totals. No member computes anything.
    /// SubTotal, TotalTax, PromotionTotal and TotalPrice hold whatever the JSON or the caller put
    /// there and are not checked against UnitPrice, Quantity or PromotionCodes.
    /// </summary>
    public class ShoppingCartModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("courseId")]
        public int CourseId { get; set; }
        [JsonProperty("d2LCourseIdentifier")]
        public int D2LCourseIdentifier { get; set; }
        [JsonProperty("courseName")]
        public string CourseName { get; set; }
        /// <summary>
        /// Nullable, so a JSON null is accepted and reads as no date.
        /// </summary>
        [JsonProperty("sessionStartDate")]
        public DateTime? SessionStartDate { get; set; }
        [JsonProperty("sessionEndDate")]
        public DateTime? SessionEndDate { get; set; }
        [JsonProperty("userAADId")]
        public Guid UserAADId { get; set; }
        [JsonProperty("quantity")]
        public int Quantity { get; set; }
        [JsonProperty("unitPrice")]
        public decimal UnitPrice { get; set; }
        [JsonProperty("tax")]
        public decimal Tax { get; set; }
        [JsonProperty("qst")]
        public decimal Qst { get; set; }
        [JsonProperty("gst")]
        public decimal Gst { get; set; }
        [JsonProperty("pst")]
        public decimal Pst { get; set; }
        [JsonProperty("hst")]
        public decimal Hst { get; set; }
        [JsonProperty("taxTransactionCode")]
        public object TaxTransactionCode { get; set; }
        [JsonProperty("addressLine1")]
        public string AddressLine1 { get; set; }
        [JsonProperty("addressLine2")]
        public string AddressLine2 { get; set; }
        [JsonProperty("country")]
        public string Country { get; set; }
        [JsonProperty("stateCode")]
        public string StateCode { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }
        [JsonProperty("city")]
        public string City { get; set; }
        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }
        [JsonProperty("session")]
        public Session Session { get; set; }
        [JsonProperty("sessionId")]
        public int SessionId { get; set; }
        [JsonProperty("availableSeatCount")]
        public int AvailableSeatCount { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }


        [JsonProperty("isApproved")]
        public bool IsApproved { get; set; }

        /// <summary>
        /// Bound to an enum, so the JSON value must be a member name or a number that Newtonsoft
        /// can convert; the string form in Datum takes any text.
        /// </summary>
        [JsonProperty("enrollmentFor")]
        public EnrollmentFor EnrollmentFor { get; set; }

        [JsonProperty("learnerName")]
        public string LearnerName { get; set; }

        [JsonProperty("canRegister")]
        public bool CanRegister { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("isAlternateApprover")]
        public bool IsAlternateApprover { get; set; }

        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }

        [JsonProperty("addedBy")]
        public string AddedBy { get; set; }

        [JsonProperty("addedFor")]
        public string AddedFor { get; set; }

        [JsonProperty("priceDetailsVM")]
        public PriceDetailsVM PriceDetailsVM {get;set;}

        [JsonProperty("d2lGroupCategoryId")]
        public int D2lGroupCategoryId { get; set; }

        [JsonProperty("d2lGroupId")]
        public int D2lGroupId { get; set; }

        [JsonProperty("sectionId")]
        public int SectionId { get; set; }

        [JsonProperty("creationMethod")]
        public int CreationMethod { get; set; }
        /// <summary>
        /// Promotions can be carried both as text in PromotionCodeJson and as the PromotionCodes
        /// list below, and nothing in this class keeps the two in step.
        /// </summary>
        [JsonProperty("promotionCodeJson")]
        public string PromotionCodeJson { get; set; }

        [JsonProperty("promotionCodes")]
        public List<PromotionCode> PromotionCodes { get; set; }

        [JsonProperty("promotionTotal")]
        public decimal PromotionTotal { get; set; }

        [JsonProperty("subTotal")]
        public decimal SubTotal { get; set; }

        [JsonProperty("totalTax")]
        public decimal TotalTax { get; set; }

        [JsonProperty("totalPrice")]
        public decimal TotalPrice { get; set; }

        /// <summary>
        /// Defaults to Single when the key is absent, because the initializer runs before
        /// Newtonsoft fills in the keys that are present.
        /// </summary>
        [JsonProperty("enrollmentMode")]
        public string EnrollmentMode { get; set; } = "Single";
    }

    /// <summary>
    /// Price breakdown shared by Datum and ShoppingCartModel. The four decimals are stored as
    /// given, so GrandTotal is not derived here from SubTotal, TotalTax and PromotionTotal.
    /// </summary>
    public class PriceDetailsVM
    {
        [JsonProperty("subTotal")]
        public decimal SubTotal { get; set; }

        [JsonProperty("totalTax")]
        public decimal TotalTax { get; set; }

        [JsonProperty("promotionTotal")]
        public decimal PromotionTotal { get; set; }

        [JsonProperty("grandTotal")]
        public decimal GrandTotal { get; set; }
    }

    public class PromotionCode
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// Amount is a double, unlike the decimal totals in PriceDetailsVM and ShoppingCartModel.
        /// </summary>
        [JsonProperty("amount")]
        public double Amount { get; set; }
    }

    /// <summary>
    /// A session as embedded in cart and seat rows. Nullable members accept JSON null. Members
    /// typed object keep whatever JSON shape they receive, which Newtonsoft holds as its token
    /// types or as primitives.
    /// </summary>
    public class Session
    {
        [JsonProperty("courseId")]
        public int CourseId { get; set; }

        [JsonProperty("course")]
        public object Course { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public SessionType Type { get; set; }

        [JsonProperty("startDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty("endDate")]
        public DateTime? EndDate { get; set; }

        [JsonProperty("registrationStartDate")]
        public DateTime? RegistrationStartDate { get; set; }

        [JsonProperty("registrationEndDate")]
        public DateTime? RegistrationEndDate { get; set; }

        [JsonProperty("baseFee")]
        public double BaseFee { get; set; }

        [JsonProperty("sessionCode")]
        public string SessionCode { get; set; }

        [JsonProperty("locationId")]
        public int? LocationId { get; set; }

        [JsonProperty("roomId")]
        public int? RoomId { get; set; }

        [JsonProperty("instructorId")]
        public int? InstructorId { get; set; }

        /// <summary>
        /// MaxSeats and MaxSeatsWaitlisted are nullable, so a missing limit reads as null rather
        /// than zero.
        /// </summary>
        [JsonProperty("maxSeats")]
        public int? MaxSeats { get; set; }

        [JsonProperty("meetingUrl")]
        public string MeetingUrl { get; set; }

        [JsonProperty("scheduleType")]
        public string ScheduleType { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("offeredBy")]
        public string OfferedBy { get; set; }

        [JsonProperty("organization")]
        public string Organization { get; set; }

        [JsonProperty("creator")]
        public string Creator { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("isActive")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Created must be a real date, since a JSON null here throws, while Modified below is
        /// typed object and takes any value.
        /// </summary>
        [JsonProperty("created")]
        public DateTime Created { get; set; }

        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }

        [JsonProperty("instructor")]
        public object Instructor { get; set; }

        [JsonProperty("location")]
        public object Location { get; set; }

        [JsonProperty("room")]
        public object Room { get; set; }

        [JsonProperty("maxSeatsWaitlisted")]
        public int? MaxSeatsWaitlisted { get; set; }

        [JsonProperty("schedule")]
        public string Schedule { get; set; }

        [JsonProperty("d2LSectionId")]
        public int? D2LSectionId { get; set; }

        [JsonProperty("organizationId")]
        public int? OrganizationId { get; set; }

        [JsonProperty("organizationName")]
        public string OrganizationName { get; set; }

        [JsonProperty("mainCompany")]
        public string MainCompany { get; set; }

        [JsonProperty("isSectionCreated")]
        public bool IsSectionCreated { get; set; }

        /// <summary>
        /// Both retry counters are nullable, so a reader sees null and zero as distinct values.
        /// </summary>
        [JsonProperty("createSectionRetryCount")]
        public int? CreateSectionRetryCount { get; set; }

        [JsonProperty("isInstructorEnrolled")]
        public bool IsInstructorEnrolled { get; set; }

        [JsonProperty("enrollInstructorRetryCount")]
        public int? EnrollInstructorRetryCount { get; set; }

        [JsonProperty("sessionSchedules")]
        public object SessionSchedules { get; set; }

        [JsonProperty("generalRequests")]
        public object GeneralRequests { get; set; }

        [JsonProperty("modified")]
        public object Modified { get; set; }

        [JsonProperty("modifiedBy")]
        public object ModifiedBy { get; set; }
    }
}

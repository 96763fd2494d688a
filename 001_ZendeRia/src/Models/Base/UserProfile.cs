/*
 * Profile model with identity, role, company, distributor, customer, time zone and access fields.
 * It also holds nested details, preferences, permissions, claims, job types, business segments and
 * business types. Most members carry no JsonProperty, so Newtonsoft.Json matches them to JSON keys
 * by property name, ignoring case when reading. The few members that do carry the attribute map
 * keys chosen explicitly.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZendeRia.Models.Base
{
    public class UserProfile
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string UserRole { get; set; }
        /// <summary>
        /// Integer ids default to 0 when the JSON omits them, which looks the same as a real 0.
        /// </summary>
        public int RoleID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string UserType { get; set; }
        public int RegionId { get; set; }
        public int DistributorId { get; set; }
        public int CustomerId { get; set; }
        public int LocationID { get; set; }
        public int CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string Title { get; set; }
        public string Telephone { get; set; }
        public int TimeZoneID { get; set; }
        public double OffsetValue { get; set; }
        public string TimeZoneDisplayName { get; set; }
        /// <summary>
        /// Members typed object keep any JSON value under their key, including null or a nested
        /// object, without a fixed type.
        /// </summary>
        public object Abbreviation { get; set; }
        public string DistributorName { get; set; }
        public string DistributorBranchName { get; set; }
        public int DistributorBranchID { get; set; }
        public string CustomerName { get; set; }
        public string DistributorBranchCode { get; set; }
        public bool IsActive { get; set; }
        public bool IsApproved { get; set; }
        public object LastLogedIn { get; set; }
        public bool IsAdmin { get; set; }
        /// <summary>
        /// Lists stay null when the JSON omits the key; no empty list is created.
        /// </summary>
        public List<Permission> Permissions { get; set; }
        public List<Claim> Claims { get; set; }
        public string TimeZoneDisplay { get; set; }
        public double TimeZoneValue { get; set; }
        public int UserTypeCode { get; set; }
        public object UnitMeasurement { get; set; }
        public object ETLUserID { get; set; }
        public string ConsentVersionNumber { get; set; }
        public string CompanyType { get; set; }
        public string ParentCompanyType { get; set; }
        public string AccessToken { get; set; }
        public int SubsidiaryParentId { get; set; }
        /// <summary>
        /// Nested objects are built from their own JSON objects, and are null when the key is
        /// absent.
        /// </summary>
        public UserProfileDetails UserProfileDetails { get; set; }
        public Userpreferences Userpreferences { get; set; }
        public string EmployeeName { get; set; }
        public string DistributorCode { get; set; }
        public string OrganizationName { get; set; }
        public string BranchCode { get; set; }
        public string ObjectId { get; set; }
        public List<UserJobType> JobTypes { get; set; }
        public List<BusinessSegment> BusinessSegments { get; set; }
        public string Manager { get; set; }
        public bool IsManager { get; set; }
        public List<BusinessType> BusinessTypes { get; set; }
        public int MainCompanyId { get; set; }
    }

    /// <summary>
    /// The attributes name the same keys as the properties, so matching works as it would without
    /// them.
    /// </summary>
    public class BusinessType
    {
        [JsonProperty("BusinessSegmentId")]
        public int BusinessSegmentId { get; set; }

        [JsonProperty("BusinessSegmentName")]
        public string BusinessSegmentName { get; set; }
    }

    public class Claim
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// One application entry holding its name, contact text and URL, all as strings.
    /// </summary>
    public class Permission
    {
        public string Application { get; set; }
        public string ContactUs { get; set; }
        public string ApplicationUrl { get; set; }
    }

    /// <summary>
    /// Maps the JSON keys jobTypeId and jobTypeName onto the shorter Id and Name, so code reads Id
    /// while the JSON says jobTypeId.
    /// </summary>
    public class UserJobType
    {
        [JsonProperty("jobTypeId")]
        public int Id { get; set; }

        [JsonProperty("jobTypeName")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Segment entry read from the lowercase keys id, name and isActive.
    /// </summary>
    public class BusinessSegment
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("isActive")]
        public bool IsActive { get; set; }

    }
}

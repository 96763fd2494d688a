/*
 * Defines the JSON body for a payment: buyer identity, card details, amounts split into tax
 * components, and enumerations describing the enrollment, application and payment kind. Two nested
 * objects travel inside it, the distributor record and the user's enrollment data, each written as
 * its own JSON object under its key. The types only hold values and do no validation or
 * calculation.
 */
using ZendeRia.Utilities;
using Newtonsoft.Json;
using System;

namespace ZendeRia.Models.Payment
{
    /// <summary>
    /// Distributor identity, nested under the payment's "distributorData" key.
    /// </summary>
    public class DistributorData
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("branchCode")]
        public string BranchCode { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }
    /// <summary>
    /// Request body for a payment; every property is bound to an explicit key, so renaming a C#
    /// property does not change the JSON.
    /// </summary>
    public class PaymentDto
    {
        [JsonProperty("enrollmentType")]
        public EnrollmentType EnrollmentType { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("nickName")]
        public string NickName { get; set; }

        [JsonProperty("tokenId")]
        public string TokenId { get; set; }

        /// <summary>
        /// Amounts are decimal, so cent values keep exact base-ten precision when set and
        /// serialized.
        /// </summary>
        [JsonProperty("totalAmount")]
        public decimal TotalAmount { get; set; }

        [JsonProperty("tax")]
        public decimal Tax { get; set; }

        [JsonProperty("isExistingCard")]
        public bool IsExistingCard { get; set; }

        /// <summary>
        /// Expiration year and month are plain ints, and no range checks are made on them here.
        /// </summary>
        [JsonProperty("expirationYear")]
        public int ExpirationYear { get; set; }

        [JsonProperty("expirationMonth")]
        public int ExpirationMonth { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("quantity")]
        public int Quantity { get; set; }

        [JsonProperty("unitPrice")]
        public decimal UnitPrice { get; set; }

        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }

        [JsonProperty("paymentType")]
        public PaymentType PaymentType { get; set; }

        [JsonProperty("payment")]
        public PaymentMode Payment { get; set; }

        [JsonProperty("userAADID")]
        public Guid UserAADID { get; set; }

        [JsonProperty("gst")]
        public decimal Gst { get; set; }

        [JsonProperty("pst")]
        public decimal Pst { get; set; }

        [JsonProperty("qst")]
        public decimal Qst { get; set; }

        [JsonProperty("hst")]
        public decimal Hst { get; set; }

        [JsonProperty("taxTransactionCode")]
        public string TaxTransactionCode { get; set; }

        /// <summary>
        /// Nullable so that a payment without a stored profile can leave it unset; with default
        /// settings a null is written as JSON null.
        /// </summary>
        [JsonProperty("paymentProfileId")]
        public Guid? PaymentProfileId { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("userEmail")]
        public string UserEmail { get; set; }

        [JsonProperty("userType")]
        public UserType UserType { get; set; }

        [JsonProperty("sessionId")]
        public int SessionId { get; set; }

        [JsonProperty("applicationType")]
        public ApplicationType ApplicationType { get; set; }

        [JsonProperty("applicationSite")]
        public ApplicationSite ApplicationSite { get; set; }

        [JsonProperty("enrollmentFor")]
        public EnrollmentFor EnrollmentFor { get; set; }

        /// <summary>
        /// Nested enrollment details; under default serializer settings, a null value is written as
        /// a null under this key.
        /// </summary>
        [JsonProperty("userEnrollmentData")]
        public UserEnrollmentData UserEnrollmentData { get; set; }

        [JsonProperty("distributorData")]
        public DistributorData DistributorData { get; set; }
    }
}

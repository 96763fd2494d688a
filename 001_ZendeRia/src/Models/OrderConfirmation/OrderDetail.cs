/*
 * Holds one order line read from JSON, with the buyer, session, quantity, price and tax amounts.
 * Display properties kept out of JSON derive text from those fields: the full name, the start and
 * end dates as MM/dd/yyyy or a dash when no date was set, and a description of the session type
 * enum.
 */
using ZendeRia.Utilities;
using ZendeRia.Utilities.Extensions;
using Newtonsoft.Json;
using System;

namespace ZendeRia.Models.OrderConfirmation
{
    public class OrderDetail
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        /// <summary>
        /// The property is spelled OrderdId, but it still binds to the "orderId" key.
        /// </summary>
        [JsonProperty("orderId")]
        public Guid OrderdId { get; set; }

		[JsonProperty("status")]
		public string Status { get; set; }

		[JsonProperty("email")]
		public string Email { get; set; }

		[JsonProperty("firstName")]
		public string FirstName { get; set; }

		[JsonProperty("lastName")]
		public string LastName { get; set; }

		[JsonProperty("sessionName")]
		public string SessionName { get; set; }

		[JsonProperty("sessionType")]
		public SessionType SessionType { get; set; }

		[JsonProperty("sessionStartDate")]
		public DateTime SessionStartDate { get; set; }

		[JsonProperty("sessionEndDate")]
		public DateTime SessionEndDate { get; set; }

		[JsonProperty("orderedQty")]
		public int OrderedQty { get; set; }

		[JsonProperty("tax")]
		public decimal Tax { get; set; }

		[JsonProperty("price")]
		public decimal Price { get; set; }
        [JsonProperty("courseName")]
        public string CourseName { get; set; }

        [JsonProperty("gst")]
        public decimal Gst { get; set; }

        [JsonProperty("hst")]
        public decimal Hst { get; set; }

        [JsonProperty("pst")]
        public decimal Pst { get; set; }

        [JsonProperty("qst")]
        public decimal Qst { get; set; }

        [JsonProperty("isAutoApproved")]
        public bool IsAutoApproved { get; set; }

        [JsonProperty("sessionId")]
        public int SessionId { get; set; }

        [JsonProperty("enrollmentType")]
        public string EnrollmentType { get; set; }

        [JsonProperty("approvalRequestId")]
        public int ApprovalRequestId { get; set; }

        [JsonProperty("requestedUserId")]
        public int RequestedUserId { get; set; }

        /// <summary>
        /// These totals are double while the per-line amounts above are decimal, so combining them
        /// needs an explicit conversion.
        /// </summary>
        [JsonProperty("subTotal")]
        public double SubTotal { get; set; }

        [JsonProperty("totalTax")]
        public double TotalTax { get; set; }

        [JsonProperty("total")]
        public double Total { get; set; }

        [JsonProperty("promotionTotal")]
        public double PromotionTotal { get; set; }

        /// <summary>
        /// A null first or last name concatenates as empty, so a missing last name leaves a
        /// trailing space.
        /// </summary>
        [JsonIgnore]
        public string FullName => FirstName + " " + LastName;

        [JsonIgnore]
        public string StartDate
        {
            get
            {
                // Comparing the date part with DateTime.MinValue catches a field absent from JSON,
                // which stays at its default value, and shows a dash instead.
                if (SessionStartDate.Date == DateTime.MinValue)
                   return  "-";

                // The slashes are literal text between separately formatted parts, so the
                // culture's date separator is never used; month and day are zero-padded to two
                // digits and the year to four.
                return $"{SessionStartDate.ToString("MM")}/{SessionStartDate.ToString("dd")}/{SessionStartDate.ToString("yyyy")}";
            }
        }

        [JsonIgnore]
        public string EndDate
        {
            get
            {
                if (SessionEndDate.Date == DateTime.MinValue)
                    return "-";

                return $"{SessionEndDate.ToString("MM")}/{SessionEndDate.ToString("dd")}/{SessionEndDate.ToString("yyyy")}";
            }
        }
        /// <summary>
        /// Text for the SessionType enum, produced by the GetEnumDescription extension.
        /// </summary>
        [JsonIgnore]
        public string SessionTypeDescription => SessionType.GetEnumDescription();
    }
}

/*
 * Carries an order confirmation read from JSON, with identifiers, line items in OrderDetails and
 * decimal money totals, plus one computed display date.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZendeRia.Models.OrderConfirmation
{
    public class OrderSummaryModel
    {
		[JsonProperty("orderId")]
		public string OrderId { get; set; }

		[JsonProperty("userId")]
		public int UserId { get; set; }

		[JsonProperty("email")]
		public string Email { get; set; }

		[JsonProperty("orderNumber")]
		public string OrderNumber { get; set; }

		[JsonProperty("orderedDate")]
		public DateTime OrderedDate { get; set; }

		[JsonProperty("transactionId")]
		public string TransactionId { get; set; }

		[JsonProperty("orderDetails")]
		public List<OrderDetail> OrderDetails { get; set; }

		[JsonProperty("tax")]
		public decimal Tax { get; set; }

		[JsonProperty("subTotal")]
		public decimal SubTotal { get; set; }

		[JsonProperty("totalTax")]
		public decimal TotalTax { get; set; }

		[JsonProperty("subTotalPrice")]
		public decimal SubTotalPrice { get; set; }

		[JsonProperty("promotionTotal")]
		public decimal PromotionTotal { get; set; }

		[JsonProperty("total")]
		public decimal Total { get; set; }

        /// <summary>
        /// Builds the date from three separate format calls joined by literal slashes. Month 3 and
        /// day 5 therefore render as 03/05 followed by the four-digit year, whatever the culture's
        /// date separator.
        /// </summary>
        [JsonIgnore]
        public string OrderDate => $"{OrderedDate.ToString("MM")}/{OrderedDate.ToString("dd")}/{OrderedDate.ToString("yyyy")}";
    }
}

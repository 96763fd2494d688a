/*
 * Maps a payment result from JSON: status text, success flag and the order's Guid identifier.
 */
using Newtonsoft.Json;
using System;

namespace ZendeRia.Models.Payment
{
    public class PaymentResponse
    {
		[JsonProperty("status")]
		public string Status { get; set; }

		[JsonProperty("isSuccessful")]
		public bool IsSuccessful { get; set; }

		[JsonProperty("orderId")]
		public Guid OrderId { get; set; }
    }
}

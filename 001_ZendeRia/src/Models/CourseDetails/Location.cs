/*
 * Describes a training location with its address fields and rooms. The separate Room type is what
 * SessionsModel uses for the room a session is held in. Both are plain JSON mappings with no
 * logic.
 */
using Newtonsoft.Json;

using System.Collections.Generic;

namespace ZendeRia.Models.CourseDetails
{
    public class Location
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("roomsCount")]
        public int RoomsCount { get; set; }

        /// <summary>
        /// Items in Rooms deserialize as untyped objects (a JObject for each JSON object), not as
        /// Room instances. RoomsCount is a separate value sent by the server and is not counted
        /// from this list.
        /// </summary>
        [JsonProperty("rooms")]
        public List<object> Rooms { get; set; }

        [JsonProperty("locationFormRequest")]
        public int LocationFormRequest { get; set; }

        [JsonProperty("address1")]
        public string Address1 { get; set; }

        [JsonProperty("address2")]
        public string Address2 { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }

    }

    public class Room
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("locationId")]
        public int LocationId { get; set; }

        [JsonProperty("isActive")]
        public bool IsActive { get; set; }
    }
}

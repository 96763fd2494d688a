/*
 * User directory record read from JSON, with camel-case keys and an OData-style "@odata.context"
 * annotation.
 */
using System;
using Newtonsoft.Json;

namespace ZendeRia.Models.Base
{
    public class UserInfo
    {
        /// <summary>
        /// Read as a Uri, so the JSON value must parse as a URI or deserialisation fails.
        /// </summary>
        [JsonProperty("@odata.context")]
        public Uri OdataContext { get; set; }

        /// <summary>
        /// Holds an array of phone strings, and is null when the key is missing.
        /// </summary>
        [JsonProperty("businessPhones")]
        public string[] BusinessPhones { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("givenName")]
        public string GivenName { get; set; }

        [JsonProperty("jobTitle")]
        public string JobTitle { get; set; }

        [JsonProperty("mail")]
        public string Mail { get; set; }

        [JsonProperty("mobilePhone")]
        public string MobilePhone { get; set; }

        [JsonProperty("officeLocation")]
        public string OfficeLocation { get; set; }

        [JsonProperty("preferredLanguage")]
        public string PreferredLanguage { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }

        [JsonProperty("userPrincipalName")]
        public string UserPrincipalName { get; set; }

        /// <summary>
        /// The JSON value must be a GUID string; any other text makes deserialisation throw, and a
        /// missing key leaves Guid.Empty.
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("profilePicture")]
        public string ProfilePicture { get; set; }
    }
}

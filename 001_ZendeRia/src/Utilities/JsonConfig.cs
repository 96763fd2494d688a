/*
 * Provides shared static JSON serializer settings, an en-US culture and a settable user ID.
 */
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZendeRia.Utilities
{
    public static class JsonConfig
    {
        public static int UserID { get; set; }
        /// <summary>
        /// Dates in JSON stay plain strings at the token level, and the ISO converter treats dates
        /// with no zone as UTC when binding to DateTime; $-prefixed properties get no special
        /// metadata handling.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings()
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters = { new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal } }
        };

        public static CultureInfo Culture = CultureInfo.CreateSpecificCulture("en-US");
    }
}

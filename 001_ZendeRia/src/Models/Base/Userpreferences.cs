/*
 * User preference settings covering language, unit, date format, notification switches, time zone
 * and region. Several members start lowercase, but Newtonsoft.Json ignores case when reading, so
 * the JSON keys need not match that casing. When written, those members keep their lowercase
 * names. Time zone fields typed object accept any JSON value.
 */
namespace ZendeRia.Models.Base
{
    public class Userpreferences
    {
        public int UserID { get; set; }
        public object Email { get; set; }
        public int languagePreference { get; set; }
        public int UnitofMeasurement { get; set; }
        public string DisplayDateFormat { get; set; }
        public bool emailNotification { get; set; }
        public bool inappNotification { get; set; }
        public string timezonePreference { get; set; }
        public string LanguageDesc { get; set; }
        public object TimeZone { get; set; }
        public object TimeZoneStandardName { get; set; }
        public int TimeZoneID { get; set; }
        public object TimeZoneDisplayName { get; set; }
        public object TimeZoneString { get; set; }
        public int DateFormatId { get; set; }
        public string LanguageCode { get; set; }
        public double TimeZoneValue { get; set; }
        public string UserRegion { get; set; }
        public string SupportToolbarAccess { get; set; }
        public bool SmsNotification { get; set; }
    }
}

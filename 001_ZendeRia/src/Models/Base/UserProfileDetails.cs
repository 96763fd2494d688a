/*
 * Extended profile fields: English and local name forms, language ids, two phone numbers, a
 * three-line address, location, and display-format ids. Properties have no attributes, so JSON
 * keys are matched by name, ignoring case when reading.
 */
namespace ZendeRia.Models.Base
{
    public class UserProfileDetails
    {
        public int UserID { get; set; }
        public string Email { get; set; }
        public string EnglishFirstName { get; set; }
        public string EnglishLastName { get; set; }
        public string LocalFirstName { get; set; }
        public string LocalLastName { get; set; }
        public int LanguageID { get; set; }
        /// <summary>
        /// The image travels as a string inside the JSON rather than as binary data.
        /// </summary>
        public string ImageString { get; set; }
        public string LanguageDesc { get; set; }
        public string JobTitle { get; set; }
        public string Location { get; set; }
        public string PrimaryPhoneNumber { get; set; }
        public string SecondaryPhoneNumber { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string UserType { get; set; }
        public int LocalLanguageID { get; set; }
        public int DisplayNameFormatID { get; set; }
        public string Title { get; set; }
        public string DisplayTitle { get; set; }
        public int LanguageDisplayNameFormatID { get; set; }
        public string LanguageDisplayTitle { get; set; }
        /// <summary>
        /// Defaults to false when the key is absent.
        /// </summary>
        public bool IsOnPremisesUser { get; set; }
        public string Country { get; set; }
        public string Region { get; set; }
        /// <summary>
        /// Typed object, so any JSON shape under this key is kept as given.
        /// </summary>
        public object JobTypes { get; set; }
    }
}

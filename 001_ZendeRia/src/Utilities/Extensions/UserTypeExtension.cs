/*
 * Maps a user type string to a UserType value, ignoring case.
 */
namespace ZendeRia.Utilities.Extensions
{
    public static class UserTypeExtension
    {


        public static UserType ToJalsanorUserType(this string kgpUserType)
        {
            var type = kgpUserType;
            if (string.IsNullOrEmpty(type))
            {
                return UserType.UnKnown;
            }
            // Lower-casing first lets "Employee" and "EMPLOYEE" match the same way.
            type = type.ToLower();

            if (type.Equals("employee") || type.Equals("maincompany") || type.Equals("subsidiary"))
            {
                return UserType.Employee;
            }

            if (type.Equals("distributor") || type.Equals("area1") || type.Equals("area2"))
            {
                return UserType.Distributor;
            }

            // Null, empty and any other text, such as "Vendor", all fall back to UnKnown.
            return UserType.UnKnown;
        }


    }
}

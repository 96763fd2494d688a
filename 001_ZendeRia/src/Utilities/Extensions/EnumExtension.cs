/*
 * Extension that returns the text of an enum member's Description attribute, or the member name
 * when it has none.
 */
using System;
using System.ComponentModel;

namespace ZendeRia.Utilities.Extensions
{
    public static class EnumExtension
    {
        public static string GetEnumDescription(this Enum enumValue)
        {
            var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
            var attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(
                typeof(DescriptionAttribute),
                false);

            // Without a Description attribute, ToString supplies the name, so a member Foo yields
            // "Foo".
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return enumValue.ToString();
        }

    }
}

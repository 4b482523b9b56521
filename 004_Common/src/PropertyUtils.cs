/*
 * Turns names into title-cased form with the current culture. "USER_NAME" becomes "user name",
 * then "User Name", then "UserName". Without underscores, "userName" becomes "Username".
 */
using System;
using System.Globalization;
using System.Linq;

namespace Common
{
    public class PropertyUtils
    {
        public static string ToCamelCase(string name)
        {
            if (name.Contains("_"))
            {
                return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(name.Replace("_", " ").ToLower()).Replace(" ", "");
            }
            else
            {
                return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(name.ToLower());
            }
        }
    }
}

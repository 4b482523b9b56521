using System;
using System.Globalization;

namespace Common.Utils
{
    public class Converter
    {
        public static T Convert<T>(object value)
        {
            object result = Convert(value, typeof(T));
            return result == DBNull.Value ? default(T) : (T)result;
        }

        /// <summary>
        /// Null becomes DBNull.Value, a Nullable type converts to its underlying type, and a number
        /// converted to DateTime is read as milliseconds since 1970-01-01 in local time.
        /// </summary>
        public static object Convert(object value, Type type)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            long milliseconds;
            if (type == typeof(DateTime) && !(value is DateTime) && long.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), out milliseconds))
            {
                return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddMilliseconds(milliseconds);
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}

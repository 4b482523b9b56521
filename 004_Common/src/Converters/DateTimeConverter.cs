/*
 * Formats dates for WPF bindings. Convert turns a DateTime, or a string holding a count of
 * milliseconds since the 1970 epoch, into text. It uses the binding parameter as the pattern, or
 * the default pattern when the parameter is blank. ConvertBack parses text with the same pattern
 * choice. Unusable input gives null from Convert and DBNull.Value from ConvertBack.
 */
using System;
using System.Windows.Data;

namespace Common.Converters
{
    public class DateTimeConverter : IValueConverter
    {
        private string DefaultFormat = "yyyy-MM-dd HH:mm:ss";

        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)  //  object传来的值、Type目标类型、object传输参数、语言信息
        {
            if (value != null && value != System.DBNull.Value && value is DateTime)
            {
                var time = (DateTime)value;
                // The DateTime default value 0001-01-01 is shown as empty instead of as that date.
                if (time.Year == 1 && time.Month == 1 && time.Day == 1)
                {
                    return null;
                }
                return time.ToString(string.IsNullOrWhiteSpace(parameter as string) ? DefaultFormat : parameter as string);
            }
            else if (value is string)
            {
                try
                {
                    //将长时间格式字符串转为时间  yyyy-mm-dd hh:mm:ss
                    long lTime = long.Parse(value.ToString());
                    // The epoch is treated as UTC and shifted to local time before the count is
                    // added, so "0" in a UTC+8 zone shows as 1970-01-01 08:00:00.
                    DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                    DateTime ms = dt.AddMilliseconds(lTime);
                    var ms1 =  ms;
                    if (ms1.Year == 1 && ms1.Month == 1 && ms1.Day == 1)
                    {
                        return null;
                    }
                    return ms1.ToString(string.IsNullOrWhiteSpace(parameter as string) ? DefaultFormat : parameter as string);
                }
                catch
                {
                    // Text that is not a whole number, or a count too large for AddMilliseconds,
                    // throws and is shown as empty.
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var convertProvider = new System.Globalization.DateTimeFormatInfo();
                // ConvertBack must get the same parameter as Convert so that the text round-trips.
                convertProvider.FullDateTimePattern = string.IsNullOrWhiteSpace(parameter as string) ? DefaultFormat : parameter as string;
                return DateTime.ParseExact(value as string, convertProvider.FullDateTimePattern, convertProvider);
            }
            catch (Exception)
            {
                // Null or non-matching text makes ParseExact throw, and DBNull.Value is returned
                // in its place.
                return System.DBNull.Value;
            }
        }
    }
}

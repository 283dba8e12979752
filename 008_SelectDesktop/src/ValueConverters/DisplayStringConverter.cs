/*
 * Replaces stored line-break markers with real CR-LF breaks for display: the two-character text
 * \r\n and the tags <br> and <br/>. Null, empty or non-string values are returned unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SelectDesktop.ValueConverters
{
    public class DisplayStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string input = value as string;

            if (String.IsNullOrEmpty(input))
            {
                return value;
            }

            // This is a verbatim string, so it matches a literal backslash-r-backslash-n sequence,
            // not an existing line break.
            input = input.Replace(@"\r\n", "\r\n");
            input = input.Replace(@"<br>", "\r\n");
            input = input.Replace(@"<br/>", "\r\n");

            return input;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

#region using

using SelectBusiness.Resources;
using SelectConfiguration;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

#endregion

namespace SelectBusiness
{
    /// <summary>
    /// String and rounding helpers that use the current culture's symbols but drop the thousands
    /// separator.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Rounds the double to caller-specified decimal places and converts it to a string. Removes 
        /// the thousands separator.
        /// </summary>
        public static string ToRoundedString(this double value, int decimalPlaces)
        {
            // The culture's own NumberFormat can be read-only. The clone is a writable copy, so
            // the change never leaks into the culture. Example: 1234.567 with 2 places gives
            // "1234.57".
            NumberFormatInfo number = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            number.NumberGroupSeparator = string.Empty;
            return value.ToString("N" + decimalPlaces.ToString(), number);

        }
        /// <summary>
        /// Rounds the decimal to caller-specified decimal places and converts it to a string. Removes the
        /// thousands separator.
        /// </summary>
        public static string ToRoundedString(this decimal value, int decimalPlaces)
        {
            NumberFormatInfo number = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            number.NumberGroupSeparator = string.Empty;
            return value.ToString("N" + decimalPlaces.ToString(), number);
        }

        /// <summary>
        /// Converts the double to a string without the thousands separator.
        /// </summary>
        public static string ToRoundedString(this double value)
        {
            NumberFormatInfo number = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            number.NumberGroupSeparator = string.Empty;
            return value.ToString(number);
        }

        /// <summary>
        /// Converts the decimal to a string without the thousands separator.
        /// </summary>
        public static string ToRoundedString(this decimal value)
        {
            NumberFormatInfo number = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            number.NumberGroupSeparator = string.Empty;
            return value.ToString(number);
        }

        /// <summary>
        /// Removes the thousands separator.
        /// </summary>
        public static string RemoveThousandsSeparator(this string value)
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            // This uses the current culture, so text written under another culture can change
            // meaning: with "." as group separator, "1.5" becomes "15". A null value throws.
            return value.Replace(ci.NumberFormat.NumberGroupSeparator, string.Empty);
        }

        /// <summary>
        /// Rounds the double to caller-specified decimal places and converts it to a string using the specified decimal separator. Removes 
        /// the thousands separator.
        /// </summary>
        public static string ToRoundedString(this double value, int decimalPlaces, string decimalSeparator)
        {
            NumberFormatInfo number = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            number.NumberGroupSeparator = string.Empty;
            // A null separator falls back to ".".
            number.NumberDecimalSeparator = decimalSeparator ?? ".";
            return value.ToString("N" + decimalPlaces.ToString(), number);

        }

        public static string ToRoundedPreciseString(this decimal value, int precisionCount, string decimalSeparator)
        {
            NumberFormatInfo number = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            number.NumberGroupSeparator = string.Empty;
            number.NumberDecimalSeparator = decimalSeparator ?? ".";

            // precisionCount is the total digit count: decimals = precisionCount minus the integer
            // digits, never below 0. Abs keeps the minus sign from being counted. Example: 123.456
            // with 5 gives "123.46", and 0.01234 with 3 gives "0.01" because the leading 0 counts.
            // An empty separator throws here.
            string[] splPartsCount = Math.Abs(value).ToString(number).Split(number.NumberDecimalSeparator.ElementAt(0));

            string decimalPlacesCount = (precisionCount - splPartsCount[0].Length) < 0 ? "0"
                : (precisionCount - splPartsCount[0].Length).ToString();

            return value.ToString("N" + decimalPlacesCount, number);
        }

        public static string ToRoundedPreciseString(this double value, int precisionCount, string decimalSeparator)
        {
            NumberFormatInfo number = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            number.NumberGroupSeparator = string.Empty;
            number.NumberDecimalSeparator = decimalSeparator ?? ".";

            // Same rules as the decimal overload above.
            string[] splPartsCount = Math.Abs(value).ToString(number).Split(number.NumberDecimalSeparator.ElementAt(0));

            string decimalPlacesCount = (precisionCount - splPartsCount[0].Length) < 0 ? "0"
                : (precisionCount - splPartsCount[0].Length).ToString();

            return value.ToString("N" + decimalPlacesCount, number);
        }


        /// <summary>
        /// Rounds the decimal to caller-specified decimal places and converts it to a string using the specified decimal separator. Removes the
        /// thousands separator.
        /// </summary>
        public static string ToRoundedString(this decimal value, int decimalPlaces, string decimalSeparator)
        {
            NumberFormatInfo number = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            number.NumberGroupSeparator = string.Empty;
            number.NumberDecimalSeparator = decimalSeparator ?? ".";
            return value.ToString("N" + decimalPlaces.ToString(), number);
        }


        /// <summary>
        /// Converts the double to a string using the specified decimal separator, without the thousands separator.
        /// </summary>
        public static string ToRoundedString(this double value, string decimalSeparator)
        {
            NumberFormatInfo number = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            number.NumberGroupSeparator = string.Empty;
            number.NumberDecimalSeparator = decimalSeparator ?? ".";
            return value.ToString(number);
        }

        /// <summary>
        /// Converts the decimal to a string using the specified decimal separator, without the thousands separator.
        /// </summary>
        public static string ToRoundedString(this decimal value, string decimalSeparator)
        {
            NumberFormatInfo number = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            number.NumberGroupSeparator = string.Empty;
            number.NumberDecimalSeparator = decimalSeparator ?? ".";
            return value.ToString(number);
        }

        /// <summary>
        /// Rounds the double to default decimal places and returns it as a double. 
        /// 
        /// Not intended to be used during a calculation because it is susceptible to failure if the number is too 
        /// precise. For example, 30 psia rounds to 29.999999999999999 psia (as evidenced by stepping through the 
        /// engine calcs and viewing the before/after values), which cannot be looked up to find the the gas saturation 
        /// temperature in the property tables (no entry for 244.22¾F).
        /// </summary>
        public static double ToRoundedDouble(this double value, int decimalPlaces = 2)
        {
            // NaN and infinities become 0.0 rather than propagating.
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return 0.0;
            }
            // Midpoints round away from zero: 0.125 to 2 places gives 0.13, not 0.12.
            return Math.Round(value, decimalPlaces, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds the double to default decimal places and returns it as a decimal.
        /// </summary>
        public static decimal ToRoundedDecimal(this double value, int decimalPlaces)
        {
            // The cast throws OverflowException outside the decimal range (about 7.9e28).
            return (decimal)value.ToRoundedDouble(decimalPlaces);
        }

        /// <summary>
        /// Rounds the double to the nearest integer. Specify a double value for midpointValue to change the behavior. 
        /// For example, when midpointValue = 0.50 the function behaves as with the default midpoint value because 
        /// XXX.50 and above will round up. When 0.51, only 50.50 - 50.99 will round down and others will round up. 
        /// </summary>
        public static int ToRoundedInteger(this double value, double midpointValue = 0.00)
        {
            // A midpoint outside 0 to 1 returns 0 without signalling an error.
            if (double.IsNaN(value) || double.IsInfinity(value)
                || midpointValue > 1 || midpointValue < 0)
            {
                return 0;
            }
            // Example: −2.7 gives −2.
            if (midpointValue == 0.00) // Truncates toward zero
            {
                return (int)value;
            }
            else if (value - Math.Floor(value) < midpointValue) // Round down
            {
                // The fraction is measured from Floor, so −2.3 has fraction 0.7 and, with midpoint
                // 0.5, goes up to −2. Whole numbers have fraction 0 and return themselves.
                return (int)Math.Floor(value);
            }
            else // Round up to the next integer
            {
                // With midpoint 1 the fraction is always below it, so this branch is never
                // reached.
                return (int)Math.Ceiling(value);
            }
        }

        /// <summary>
        /// If debug mode is enabled, writes an exception to file. If the message parameter is specified, it will be included in the file as 
        /// well.
        /// </summary>
        public static void ToDebugLog(this Exception value, string message = null)
        {
            // Nothing is written unless debug logging is enabled.
            if (Config.DebugLoggingEnabled)
            {
                StringBuilder fileWriter = new StringBuilder();
                if (!string.IsNullOrWhiteSpace(message))
                {
                    fileWriter.AppendLine(message);
                    fileWriter.AppendLine();
                }

                // Write out the inner exception(s) as well.
                Exception exception = value;
                // The chain is written outermost first.
                while (exception != null)
                {
                    fileWriter.AppendLine(exception.Message);
                    fileWriter.AppendLine();
                    fileWriter.AppendLine(exception.Source);
                    fileWriter.AppendLine();
                    fileWriter.AppendLine(exception.StackTrace);
                    exception = exception.InnerException;
                }

                // log info
                string logPath = Config.GetSetting("DebugLoggingPath");
                logPath = logPath.Replace("{AppData}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

                // A blank setting falls back to a log folder under AppData.
                if (String.IsNullOrWhiteSpace(logPath))
                    logPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Select8\\Logs";

                // Create directory if it does not exist
                if (!Directory.Exists(logPath))
                    Directory.CreateDirectory(logPath);

                // The file is named by tick count, and WriteAllText overwrites any file with the
                // same name.
                File.WriteAllText(string.Format(@"{0}\{1}.txt", logPath, DateTime.Now.Ticks), fileWriter.ToString());
            }
        }

        /// <summary>
        /// Checks if a string has a decimal value by using a regex match.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool HasDecimalValue(this string value)
        {
            // Matches a digit, a literal "." and a digit anywhere in the string: "a1.2b" matches,
            // but "1,5" and ".5" do not. The separator is "." whatever the culture. A null value
            // throws.
            Regex regex = new Regex(@"([0-9]\.[0-9])");
            Match match = regex.Match(value);
            return match.Success;
        }

        /// <summary>
        /// Checks if the double value is within a tolerance. Mainly used for floating point value checking.
        /// </summary>
        public static bool EqualsWithinTolerance(this double value, double? comparison, double tolerance = 0.0001)
        {
            // A null comparison counts as 0. The check is strict, so a difference exactly equal to
            // tolerance fails.
            return Math.Abs(value - (comparison ?? 0)) < tolerance;
        }

        /// <summary>
        /// Checks if the value is scoped as a translation key formatted object.
        /// </summary>
        public static bool IsTranslationKey(this string value)
        {
            // A null value gives false.
            return value?.StartsWith("[key.") ?? false;
        }

    }

}

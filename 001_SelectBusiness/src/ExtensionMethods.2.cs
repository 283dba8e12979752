using System.Globalization;
using System.Linq;
using System;
using System.Text;
using System.IO;

namespace SelectBusiness
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Converts a double to a string that is rounded according to the provided decimal places and the current culture's formatting. Removes
        /// any thousand spearator.
        /// </summary>
        /// <param name="value">The value to format.</param>
        /// <param name="decimalPlaces">The number of decimal places to round to.</param>
        /// <returns></returns>
        public static string ToRoundedString(this double value, int decimalPlaces)
        {
            // Clone gives a writable copy, so the current culture's own format is left unchanged.
            var nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = string.Empty;

            // 1234.567 with 2 places gives 1234.57 under en-US; the culture's decimal separator is
            // kept.
            return value.ToString("N" + decimalPlaces, nfi);
        }

        /// <summary>
        /// Converts a decimal to a string that is rounded according to the provided decimal places and the current culture's formatting. Removes
        /// any thousand spearator.
        /// </summary>
        /// <param name="value">The value to format.</param>
        /// <param name="decimalPlaces">The number of decimal places to round to.</param>
        /// <returns></returns>
        public static string ToRoundedString(this decimal value, int decimalPlaces)
        {
            var nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = string.Empty;

            return value.ToString("N" + decimalPlaces, nfi);
        }

        /// <summary>
        /// Converts a double  to a string that represents the double, without any thousands separators.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns></returns>
        public static string ToRoundedString(this double value)
        {
            var nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = string.Empty;

            // Uses the default format, so no fixed number of decimals is applied.
            return value.ToString(nfi);
        }

        /// <summary>
        /// Converts a decimal to a string that represents the decimal, without any thousands separators.
        /// </summary>
        /// <param name="value">The value to format.</param>
        /// <returns></returns>
        public static string ToRoundedString(this decimal value)
        {
            var nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = string.Empty;

            return value.ToString(nfi);
        }
        /// <summary>
        /// Converts a string that is potentially formatted as a number to a number without any thousands separator.
        /// </summary>
        /// <param name="value">String from which to remove thousands separator.</param>
        /// <returns>A string that represents the input value with the thousands separator removed.</returns>
        public static string RemoveThousandsSeparator(this string value)
        {
            var culture = CultureInfo.CurrentCulture;
            // 1,234,567 becomes 1234567 under en-US. A null value throws, and so does a culture
            // whose group separator is empty, since Replace rejects an empty old value.
            return value.Replace(culture.NumberFormat.NumberGroupSeparator, string.Empty);
        }

        /// <summary>
        /// Converts a double to a string that is rounded according to the provided decimal places and the current culture's formatting. Removes
        /// any thousand spearator.
        /// </summary>
        /// <param name="value">The value to format.</param>
        /// <param name="decimalPlaces">The number of decimal places to round to.</param>
        /// <returns></returns>
        public static string ToRoundedString(this double value, int decimalPlaces, string decimalSeparator)
        {
            var nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = string.Empty;
            // A null separator falls back to a period; an empty string is rejected by the
            // NumberDecimalSeparator setter.
            nfi.NumberDecimalSeparator = decimalSeparator ?? ".";

            return value.ToString("N" + decimalPlaces, nfi);
        }

        /// <summary>
        /// Rounds a decimal to a certain precision of digits.
        /// </summary>
        /// <param name="value">The value to round.</param>
        /// <param name="precisionCount">The precision of digits.</param>
        /// <param name="decimalSeparator">The character to use as the decimal separator.</param>
        /// <returns>A string that represents the rounded value.</returns>
        public static string ToRoundedPreciseString(this decimal value, int precisionCount, string decimalSeparator)
        {
            var nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = string.Empty;
            nfi.NumberDecimalSeparator = decimalSeparator ?? ".";

            // Math.Abs keeps the minus sign out of the integer-digit count. Only the first
            // character of the separator is used to split.
            var parts = Math.Abs(value).ToString(nfi).Split(nfi.NumberDecimalSeparator.ElementAt(0));

            // Decimals are precisionCount minus the integer digits, never below zero. 123.456 with
            // 5 gives 123.46; 123456 with 3 keeps all six digits and no decimals.
            return value.ToString("N" + ((precisionCount - parts[0].Length >= 0) ? precisionCount - parts[0].Length : 0), nfi);
        }

        /// <summary>
        /// Rounds a double to a certain precision of digits.
        /// </summary>
        /// <param name="value">The value to round.</param>
        /// <param name="precisionCount">The precision of digits.</param>
        /// <param name="decimalSeparator">The character to use as the decimal separator.</param>
        /// <returns>A string that represents the rounded value.</returns>
        public static string ToRoundedPreciseString(this double value, int precisionCount, string decimalSeparator)
        {
            var nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = string.Empty;
            nfi.NumberDecimalSeparator = decimalSeparator ?? ".";

            var parts = Math.Abs(value).ToString(nfi).Split(nfi.NumberDecimalSeparator.ElementAt(0));

            // Same rule as the decimal overload; 0.5 with 3 gives 0.50.
            return value.ToString("N" + ((precisionCount - parts[0].Length >= 0) ? precisionCount - parts[0].Length : 0), nfi);
        }

        /// <summary>
        /// Converts a decimal to a string that is rounded according to the provided decimal places and the current culture's formatting. Removes
        /// any thousand spearator.
        /// </summary>
        /// <param name="value">The value to format.</param>
        /// <param name="decimalPlaces">The number of decimal places to round to.</param>
        /// <returns></returns>
        public static string ToRoundedString(this decimal value, int decimalPlaces, string decimalSeparator)
        {
            var nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = string.Empty;
            nfi.NumberDecimalSeparator = decimalSeparator ?? ".";

            return value.ToString("N" + decimalPlaces, nfi);
        }


        /// <summary>
        /// Converts a double  to a string that represents the double, without any thousands separators.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns></returns>
        public static string ToRoundedString(this double value, string decimalSeparator)
        {
            var nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = string.Empty;
            nfi.NumberDecimalSeparator = decimalSeparator ?? ".";

            return value.ToString(nfi);
        }

        /// <summary>
        /// Converts a decimal to a string that represents the decimal, without any thousands separators.
        /// </summary>
        /// <param name="value">The value to format.</param>
        /// <returns></returns>
        public static string ToRoundedString(this decimal value, string decimalSeparator)
        {
            var nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = string.Empty;
            nfi.NumberDecimalSeparator = decimalSeparator ?? ".";

            return value.ToString(nfi);
        }

        /// <summary>
        /// Converts a double to rounded value.
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <param name="decimalPlaces">The number of decimal places to convert to.</param>
        /// <returns></returns>
        public static double ToRoundedDouble(this double value, int decimalPlaces)
        {
            // NaN and infinities become 0 rather than propagating.
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return 0;
            }
            else
            {
                // Midpoints round away from zero: 2.5 to 0 places gives 3, and −2.5 gives −3.
                return Math.Round(value, decimalPlaces, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Converts doubles to rounded values.
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <param name="decimalPlaces">The number of decimal places to convert to.</param>
        /// <returns></returns>
        public static decimal ToRoundedDecimal(this double value, int decimalPlaces)
        {
            // NaN and infinities are already 0 here, but magnitudes beyond the decimal range still
            // make the cast throw OverflowException.
            return (decimal)ToRoundedDouble(value, decimalPlaces);
        }

        /// <summary>
        /// Converts exceptions to a debug log.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="message">An optional message to include in the log.</param>
        public static void ToDebugLog(this Exception value, string message = null)
        {
            // Nothing is built or written unless debug logging is enabled.
            if (SelectConfiguration.Config.DebugLoggingEnabled)
            {
                var logEntry = new StringBuilder();

                if (!string.IsNullOrWhiteSpace(message))
                {
                    logEntry.AppendLine(message);
                    logEntry.AppendLine();
                }

                var currentException = value;

                // Walks the InnerException chain, outermost exception first.
                while (currentException != null)
                {
                    logEntry.AppendLine(currentException.Message);
                    logEntry.AppendLine();
                    logEntry.AppendLine(currentException.Source);
                    logEntry.AppendLine();
                    logEntry.AppendLine(currentException.StackTrace);

                    currentException = currentException.InnerException;
                }

                var writeLogPath = SelectConfiguration.Config.GetSetting("DebugLoggingPath");
                // {AppData} in the setting is replaced by the application-data folder.
                writeLogPath = writeLogPath.Replace("{AppData}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

                // An empty or whitespace path falls back to Select8\Logs under application data.
                if (string.IsNullOrWhiteSpace(writeLogPath))
                {
                    writeLogPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Select8\Logs";
                }

                // WriteAllText does not create folders, so the directory must exist first;
                // CreateDirectory also creates missing parents.
                if (!Directory.Exists(writeLogPath))
                {
                    Directory.CreateDirectory(writeLogPath);
                }

                // One file per call, named by the current tick count; a second call in the same
                // tick overwrites the first file.
                File.WriteAllText(string.Format(@"{0}\{1}.txt", writeLogPath, DateTime.Now.Ticks), logEntry.ToString());
            }
        }

        /// <summary>
        /// Returns true if a string has a decimal value to compare.
        /// </summary>
        /// <param name="value">The string to check.</param>
        /// <returns>True if a decimal match value exists.</returns>
        public static bool HasDecimalValue(this string value)
        {
            // Needs a digit, a literal period and a digit in a row anywhere. 1.5 and x2.0y match;
            // .5 and 1,5 do not. A null value throws.
            var comparisonRegex = new System.Text.RegularExpressions.Regex(@"([0-9]\.[0-9])");

            var match = comparisonRegex.Match(value);

            return match.Success;
        }

        /// <summary>
        /// Checks if value equals within a given tolerance.
        /// </summary>
        /// <param name="value">Input parameter.</param>
        /// <param name="comparison">Value to compare against to check.</param>
        /// <param name="tolerance">Tolerance amount.</param>
        /// <returns>True or flase accordingly.</returns>
        public static bool EqualsWithinTolerance(this double value, double? comparison, double tolerance = 0.0001)
        {
            // A null comparison counts as 0. The test is strict, so a difference equal to
            // tolerance is false. 1.0 against 1.00005 is true by default, and NaN never matches.
            return Math.Abs(value - (comparison ?? 0d)) < tolerance;
        }
        
        public static bool IsTranslationKey(this string value)
        {
            // Null returns false; otherwise the string must begin with [key.
            return value != null && value.StartsWith("[key.");
        }
    }
}

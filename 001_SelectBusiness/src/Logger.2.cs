using System.IO;

namespace SelectBusiness
{
    public static class Logger
    {
        public static void WriteItem(string note, string timestamp, string logPath)
        {
            // AppendText creates a missing file and adds to its end. Each entry is the timestamp,
            // three tabs, the note and a newline.
            StreamWriter streamWriter = File.AppendText(logPath);
            streamWriter.Write(timestamp);
            streamWriter.Write("\t\t\t");
            streamWriter.WriteLine(note);
            streamWriter.Close();
            streamWriter.Dispose();
        }
    }

    public static class NumberFormatProvider
    {
        /// <summary>
        /// Formats double numbers to a standard table format with a fixed number of decimal places.
        /// </summary>
        /// <param name="value">double value to be formatted</param>
        /// <param name="numberofDecimalPlaces">number of decimal places to format</param>
        /// <returns>Formatted numbered value as a string with or without decimals</returns>
        public static string FormatTableDouble(double value, int numberofDecimalPlaces = 2)
        {
            // Builds 0 plus the requested zeros, so 2 gives 0.00 and 3.14159 becomes 3.14. Zero or
            // negative gives whole numbers with no group separator.
            string formatString = "0";
            if (numberofDecimalPlaces > 0)
            {
                formatString += ".";
                for (int i = 0; i < numberofDecimalPlaces; i++)
                {
                    formatString += "0";
                }
            }

            return value.ToString(formatString, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
        }
    }
}

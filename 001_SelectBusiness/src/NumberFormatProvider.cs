using System.Globalization;

namespace SelectBusiness
{
    public static class NumberFormatProvider
    {
        #region Public methods

        /// <summary>
        /// Formats a value for a CNumberFormat cell.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="numberofDecimalPlaces">The numberof decimal places.</param>
        /// <returns></returns>
        public static string FormatTableDouble(double value, int numberofDecimalPlaces = 2)
        {
            // Builds "0.00" for 2 places. Zero or negative gives "0", which rounds to a whole
            // number. No group separator is added: 1234.5 with 2 gives "1234.50".
            string decimalFormat = "0";
            if (numberofDecimalPlaces > 0)
            {
                decimalFormat += ".";
                for (int cnt = 0; cnt < numberofDecimalPlaces; cnt++)
                {
                    decimalFormat += "0";
                }
            }

            return value.ToString(decimalFormat, CultureInfo.CurrentCulture.NumberFormat);
        }

        #endregion
    }
}

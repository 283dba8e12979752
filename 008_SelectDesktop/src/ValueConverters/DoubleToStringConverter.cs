/*
 * Formats a double or decimal to DecimalPlaces decimals with the decimal separator of the culture
 * named by the Language setting, optionally dropping trailing zeros, and parses text back with
 * that culture.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using SelectBusiness;

namespace SelectDesktop.ValueConverters
{
    [ValueConversion(typeof(int), typeof(string))]
    public class DoubleToStringConverter : DependencyObject, IValueConverter
    {
        public int DecimalPlaces { get; set; }
        public bool TrimZeroes { get; set; }

        /// <summary>
        /// The culture of the language setting, or null when none matches it.
        /// </summary>
        private static CultureInfo LanguageCulture()
        {
            // Matches on the two-letter language code and takes the first culture found.
            return CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.TwoLetterISOLanguageName == Properties.Settings.Default.Language);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double dblValue = 0.0;
            // Values that are neither double nor decimal, including ints and null, format as 0.
            if (value is double)
            {
                dblValue = (double) value;
            }
            else if (value is decimal)
            {
                dblValue = (double) (decimal) value;
            }

            //Get the current culture
            var currentCulture = LanguageCulture();

            var decimalSeparator = currentCulture != null ? currentCulture.NumberFormat.NumberDecimalSeparator : ".";

            var returnVal = dblValue.ToRoundedString(DecimalPlaces, decimalSeparator);

            if (TrimZeroes && DecimalPlaces > 0)
            {
                int decPlaces = DecimalPlaces;

                // Re-rounds with one fewer place while the text ends in 0: if 3 places give 2.500,
                // the next tries give 2.50 and then 2.5. Stopping at zero places keeps 10 from
                // becoming 1.
                while(returnVal.EndsWith("0") && decPlaces > 0)
                {
                    decPlaces--;
                    returnVal = dblValue.ToRoundedString(decPlaces, decimalSeparator);
                }
            }

            return returnVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double dblValue = 0.0;
            var currentCulture = LanguageCulture();
            // A failed parse leaves 0, so unreadable text is written back as zero; a non-string
            // value throws on the cast.
            double.TryParse((string)value, NumberStyles.Float | NumberStyles.AllowThousands, currentCulture ?? CultureInfo.InvariantCulture, out dblValue);
            return dblValue;
        }
    }
}

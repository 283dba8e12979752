/*
 * Maps a PowerFrequency to true when its integer value equals TrueFrequency, and maps a bool back
 * to a frequency.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SelectBusiness.SelectObjects;

namespace SelectDesktop.ValueConverters
{
    public class PowerFrequencyToBooleanConverter : IValueConverter
    {
        public int TrueFrequency { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws if the value is null or not a PowerFrequency.
            var frequency = (PowerFrequency)value;

            return ((int)frequency == TrueFrequency);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var boolValue = (bool?) value;

            if (boolValue != null)
            {
                // With TrueFrequency 50, true gives fiftyHz and false gives sixtyHz; with 60 the
                // mapping is reversed.
                if (TrueFrequency == 50)
                {
                    return boolValue.Value ? PowerFrequency.fiftyHz : PowerFrequency.sixtyHz;
                }
                
                if (TrueFrequency == 60)
                {
                    return boolValue.Value ? PowerFrequency.sixtyHz : PowerFrequency.fiftyHz;
                }
            }

            // Null, or any TrueFrequency other than 50 or 60, gives fiftyHz.
            return PowerFrequency.fiftyHz;

        }
    }
}

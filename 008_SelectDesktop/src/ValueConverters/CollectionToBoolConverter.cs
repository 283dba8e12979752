/*
 * Combines two bool bindings into one with OR, and writes a single bool back to both.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SelectDesktop.ValueConverters
{
    public class CollectionToBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws if either value is null or not a bool.
            bool hasItems = (bool) values[0];
            bool hasStringItems = (bool) values[1];
            return hasItems || hasStringItems;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            bool boolValue = (bool) value;
            return new object[] { boolValue, boolValue };
        }
    }
}

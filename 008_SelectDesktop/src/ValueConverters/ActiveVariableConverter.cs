/*
 * Multi-value binding converter that is true only when given exactly two values, a
 * SystemVariableListItem and a string, and the item's Variable text equals that string; any other
 * input gives false, and converting back is not supported.
 */
using System;
using System.Globalization;
using SelectDesktop.ViewModels;
using System.Windows.Data;

namespace SelectDesktop.ValueConverters
{
    public class ActiveVariableConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length == 2)
            {
                if ((values[0] is SystemVariableListItem) && (values[1] is string))
                {
                    // Calls the string overload of Equals, so the match is ordinal and
                    // case-sensitive.
                    return ((values[0] as SystemVariableListItem).Variable.ToString().Equals(values[1] as string));
                }
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Shows an element when the bound SystemVariableListItem's Variable, as text, equals the bound
 * string, with an optional parameter that inverts the result.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using SelectDesktop.ViewModels;
using Visibility = System.Windows.Visibility;

namespace SelectDesktop.ValueConverters
{
    public class VisibleVariableConverter : IMultiValueConverter
    {
        public bool CollapseHidden { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var initResult = false;

            // Anything other than exactly an item followed by a string leaves the result false, so
            // the inverted form shows.
            if (values.Length == 2)
            {
                if(values[0] is SystemVariableListItem && values[1] is string)
                {
                    if(((SystemVariableListItem)values[0]).Variable.ToString().Equals((string)values[1]))
                    {
                        initResult = true;
                    }
                }
            }

            bool boolStr;
            // Parses case-insensitively, so "True" inverts; null or other text leaves the result
            // as is, and a non-string parameter throws on the cast.
            bool.TryParse((string)parameter, out boolStr);
            if (boolStr)
            {
                initResult = !initResult;
            }    

            if(initResult)
            {
                return Visibility.Visible;
            }
            else
            {
                return CollapseHidden ? Visibility.Collapsed : Visibility.Hidden;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

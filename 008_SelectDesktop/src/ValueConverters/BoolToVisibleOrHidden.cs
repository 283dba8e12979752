/*
 * Turns a bool or int binding into Visibility, with Hidden or Collapsed as the off state.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Visibility = System.Windows.Visibility;

namespace SelectDesktop.ValueConverters
{
    public class BoolToVisibleOrHidden : IValueConverter
    {
        public bool IsInverted { get; set; }
        public bool CollapseHidden { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                bool boolValue;
                int intValue;

                switch (value)
                {
                    case bool b:
                        boolValue = b;
                        // Visible when the flag differs from IsInverted: true shows normally,
                        // false shows when inverted.
                        if (boolValue != IsInverted)
                        {
                            return Visibility.Visible;
                        }
                        break;
                    
                    case int i:
                        intValue = i;
                        // Any positive count shows; IsInverted is not applied to ints.
                        if (intValue > 0)
                        {
                            return Visibility.Visible;
                        }
                        break;
                } 
            }
            
            // Null, other types and every non-visible case land here.
            return CollapseHidden ? Visibility.Collapsed : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Visible maps to !IsInverted; Hidden, Collapsed and null map to IsInverted.
            return (Visibility?) value == Visibility.Visible ? !IsInverted : IsInverted;
        }
    }
}

/*
 * Shows an element only when the bound collection has at least one item; null or empty gives
 * Hidden, or Collapsed when CollapseHidden is set.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelectDesktop.ValueConverters
{
    public class CollectionToVisibleOrHidden : IValueConverter
    {
        public bool CollapseHidden { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ICollection collection = null;

            if (value != null) 
            {
                // A non-null value that is not an ICollection makes this cast throw
                // InvalidCastException.
                collection = (ICollection) value;
            }

            return collection != null && collection.Count > 0 ? Visibility.Visible : (CollapseHidden ? Visibility.Collapsed : Visibility.Hidden);
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

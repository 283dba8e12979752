/*
 * Maps a boolean to DataGrid header visibility and back: column headers show when the value
 * differs from IsInverted, and no headers show otherwise.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;

namespace SelectDesktop.ValueConverters
{
    public class BoolToHeaderVisibility : IValueConverter
    {
        public bool IsInverted { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool result = false;
            // A null value counts as false, so with IsInverted false it hides the headers.
            if (value != null)
            {
                result = (bool)value;
            }

            if (result != IsInverted)
            {
                return DataGridHeadersVisibility.Column;
            }

            return DataGridHeadersVisibility.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                DataGridHeadersVisibility vis = (DataGridHeadersVisibility)value;
                // Only Column maps back to the shown state; Row, All and None all give the hidden
                // state.
                if (vis == DataGridHeadersVisibility.Column)
                    return !IsInverted;

                return IsInverted;
            }
            return false;

        }
    }
}

/*
 * Shifts a colour string 10 steps lighter, or darker when Darken is set, on each channel and
 * returns it as a fully opaque colour string.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls;

namespace SelectDesktop.ValueConverters
{
     public class GradientBrushConverter: IValueConverter
    {
        public bool Darken { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a string ColorConverter can parse.
            Color color = (Color)ColorConverter.ConvertFromString((string)value);
            byte red = 0;
            byte green = 0;
            byte blue = 0;

            int origRed = color.R;
            int origGreen = color.G;
            int origBlue = color.B;

            // Clamping each channel to 10..245 keeps the 10-step shift inside 0..255, so the byte
            // casts never wrap: 250 becomes 245 and then 255 when lightened, and 3 becomes 10 and
            // then 0 when darkened.
            if (origRed > 245) { origRed = 245; }
            if (origGreen > 245) { origGreen = 245; }
            if (origBlue > 245) { origBlue = 245; }

            if (origRed < 10) { origRed = 10; }
            if (origGreen < 10) { origGreen = 10; }
            if (origBlue < 10) { origBlue = 10; }

            if (Darken)
            {
                red = (byte)(origRed - 10);
                blue = (byte)(origBlue - 10);
                green = (byte)(origGreen - 10);
            }
            else
            {
                red = (byte)(origRed + 10);
                blue = (byte)(origBlue + 10);
                green = (byte)(origGreen + 10);
            }
            // The input's alpha is dropped; the result is always opaque.
            Color newColor = Color.FromArgb(255, red, green, blue);
            return new ColorConverter().ConvertToString(newColor);
        }

        // do not do convert back, return a default value
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "#ffffffff";
        }
    }
}

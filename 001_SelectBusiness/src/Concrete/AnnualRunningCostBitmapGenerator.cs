/*
 * Draws two kinds of bar chart into a new Bitmap: temperature bands over hours with
 * condensing-temperature step lines, and load capacity over hours. Each public Generate method
 * copies its size, colour and font into fields and asks the view model factory for data. If the
 * factory returns data, it is passed to a Draw method; a null result yields an unpainted bitmap of
 * the requested size. The Draw methods first set the axis ranges, then call DrawAxes, which fixes
 * _plot, and only then draw the data, because scale reads all of these fields. Every call
 * overwrites the fields, so they hold the state of the latest diagram only.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Concrete
{
    public class AnnualRunningCostBitmapGenerator : IAnnualRunningCostBitmapGenerator
    {
        /// <summary>
        /// Pixel area inside the margins where the data is drawn; DrawAxes sets it and scale reads
        /// it, so nothing may be scaled before DrawAxes has run for the current diagram.
        /// </summary>
        private Rectangle _plot;

        /// <summary>
        /// Margins in pixels around the plot; DrawAxes places the y-axis title and labels inside
        /// the left margin.
        /// </summary>
        private Int32 _topMargin = 8;
        private Int32 _leftMargin = 30;
        private Int32 _rightMargin = 5;
        private Int32 _bottomMargin = 5;

        /// <summary>
        /// Axis ranges in the data's own units (°C or kW on y, hours on x); scale maps this range
        /// onto _plot.
        /// </summary>
        private Int32 _yStart;
        private Int32 _yEnd;
        private Int32 _xStart;
        private Int32 _xEnd;
        private Int32 _imageWidth;
        private Int32 _imageHeight;
        private Color _backgroundColour;

        private Font _font;
        private IViewModelFactory _viewModelFactory;

        private IViewModelFactory ViewModelFactory
        {
            get { return _viewModelFactory; }
        }

        public AnnualRunningCostBitmapGenerator(IViewModelFactory viewModelFactory)
        {
            _viewModelFactory = viewModelFactory;
        }

        public Bitmap GenerateDayNightTemperatureDiagram(Guid userId, int width, int height, Color backgroundColour, Font diagramFont, double condOverAmbient, double minCondensing, double comparisonMinCondensing, RunningCostPeriod timePeriod, bool showComparison)
        {
            _font = diagramFont;
            _backgroundColour = backgroundColour;
            _imageWidth = width;
            _imageHeight = height;

            // condOverAmbient and both condensing minimums go to the factory only; nothing in this
            // class reads them.
            var tempData = ViewModelFactory.GetTemperatureDataForCurrentProject(userId, timePeriod, condOverAmbient, minCondensing,comparisonMinCondensing);
            if (tempData != null)
            {
                return DrawTemperatureIntervalGraph(tempData, showComparison);
            }
            // No data: the bitmap gets no background, axes or bars.
            return new Bitmap(width, height);
        }

        /// <summary>
        /// Linear map from data units to pixels, with y flipped so larger values sit higher.
        /// Example: a 200×113 image gives _plot 165×100 at (30, 8); with x 0–24 and y −15 to 30,
        /// the point (6, 0) becomes X = 30 + round(41.25) = 71 and Y = 108 − round(33.3) = 75.
        /// _xEnd must differ from _xStart, and _yEnd from _yStart.
        /// </summary>
        private Point scale(Double x, Double y)
        {
            return new Point
            {
                X = _plot.Left + (Int32)Math.Round((x - _xStart) * (_plot.Right - _plot.Left) / (_xEnd - _xStart)),
                Y = _plot.Bottom - (Int32)Math.Round((y - _yStart) * (_plot.Bottom - _plot.Top) / (_yEnd - _yStart))
            };
        }

        private Bitmap DrawTemperatureIntervalGraph(DayNightViewModel dayNightData, bool showComparison)
        {
            var bmp = new Bitmap(_imageWidth, _imageHeight);
            var graphics = Graphics.FromImage(bmp);
            graphics.Clear(_backgroundColour);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            var brush = new SolidBrush(_backgroundColour);
            graphics.FillRectangle(brush, 0, 0, _imageWidth, _imageHeight);
            brush.Dispose();
            
            // Steps from 0 in 5s until _yStart is at or below the minimum. For MinTemp
            // -12 this gives -15.
            _yStart = 0;
            while (_yStart > dayNightData.MinTemp)
            {
                _yStart -= 5;
            }
            // When MinTemp is 5 or more, this raises _yStart to the largest multiple of 5 not
            // above it; for MinTemp 12 it climbs 0, 5, 10 and stops, because 10 is above 7.
            while (_yStart <= (dayNightData.MinTemp - 5))
            {
                _yStart += 5;
            }
            // _yEnd climbs in 5s from _yStart until it passes the truncated MaxTemp minus 5; for
            // MaxTemp 30 the last step lands on 30.
            _yEnd = _yStart;
            while (_yEnd <= ((Int32)dayNightData.MaxTemp - 5))
            {
                _yEnd += 5;
            }
            _xStart = 0;
            _xEnd = dayNightData.MaxHours;
            // Labels are placed every 20 units, or every 10 when the axis spans under 30; for −15
            // to 30 the span is 45, so labels fall at 0 and 20.
            Int32 yInterval = 20;
            if (_yEnd < (_yStart + 30))
            {
                yInterval = 10;
            }
            DrawAxes(ref graphics, "°C", yInterval);

            // The condensing lines are drawn before the bars, so each bar paints over any part of
            // a line that falls inside it.
            DrawCondensingAboveAmbient(ref graphics, dayNightData, false);
            if (showComparison)
            {
                DrawCondensingAboveAmbient(ref graphics, dayNightData, true);
            }
            DrawTemperatureGraph(ref graphics, dayNightData);

            graphics.Dispose();
            return bmp;
        }

        /// <summary>
        /// Must run after the x and y ranges are set, because it scales tick positions; it also
        /// fixes _plot from the image size less the margins.
        /// </summary>
        protected void DrawAxes(ref Graphics graphics, String yAxisTitle, Int32 yAxisNumberInterval)
        {
            _plot = new Rectangle(_leftMargin, _topMargin, _imageWidth - (_leftMargin + _rightMargin), _imageHeight - (_topMargin + _bottomMargin));
            // About half the font height; subtracting it from a tick's Y centres the label on the
            // tick.
            var lineHeight = (Int32)(_font.GetHeight() / 1.9);

            // The plot area is painted white over the background colour.
            graphics.FillRectangle(Brushes.White, _leftMargin, _topMargin, _imageWidth - _rightMargin - _leftMargin, _imageHeight - _topMargin - _bottomMargin);

            var titleSize = graphics.MeasureString(yAxisTitle, _font);
            graphics.DrawString(yAxisTitle, _font, Brushes.Black, _plot.Left - (titleSize.Width + 5), 5);
            // One step per 5 units. A 3-pixel tick and a label appear only at multiples of
            // yAxisNumberInterval, and only when the tick lies below the title so the two cannot
            // overlap. Otherwise a 1-pixel tick is drawn, and only when the interval is under 20.
            for (Int32 i = _yStart; i <= _yEnd; i += 5)
            {
                var p = scale(0, i);
                Int32 remainder;
                Math.DivRem(i, yAxisNumberInterval, out remainder);
                if (remainder == 0 && p.Y > (10 + titleSize.Height))
                {
                    //draw the y-value
                    graphics.DrawLine(Pens.Black, _plot.Left - 3, p.Y, _plot.Left, p.Y);
                    var textWidth = (Int32)(graphics.MeasureString(i.ToString(), _font).Width);
                    graphics.DrawString(i.ToString(), _font, Brushes.Black, _plot.Left - (textWidth + 5), p.Y - lineHeight);
                }
                else if (yAxisNumberInterval < 20)
                {
                    graphics.DrawLine(Pens.Black, _plot.Left - 1, p.Y, _plot.Left, p.Y);
                }
            }

            // The x axis runs along the plot bottom and the y axis spans the full height between
            // the margins; the x axis gets no ticks or labels.
            graphics.DrawLine(Pens.Black, _leftMargin, _plot.Bottom, _imageWidth - _rightMargin, _plot.Bottom);
            graphics.DrawLine(Pens.Black, _plot.Left, _topMargin, _plot.Left, _imageHeight - _bottomMargin);            
        }

        /// <summary>
        /// Clamps to pure blue at −20 °C or below and to Color.Red at 40 °C or above.
        /// </summary>
        private Color GetColourForTemperature(double temp)
        {
            if (temp <= -20)
            {
                return Color.Blue;
            }
            if (temp >= 40)
            {
                return Color.Red;
            }
            double blue = 255.0;
            if(temp > 15)
            {
                blue = ((40.0 - temp) / 25.0) * 255.0;
            }
            double g = 255.0;
            if(temp < 15)
            {
                g = ((20.0 + temp) / 35.0) * 255.0;
            }            
            // The value named g goes into the red channel. Red rises from 0 at −20 °C to 255 at 15
            // °C, blue falls from 255 at 15 °C to 0 at 40 °C, and green stays 0. So 0 °C gives red
            // 145 and blue 255, and 30 °C gives red 255 and blue 102, each truncated by the cast.
            return Color.FromArgb(255, (Int32)g, 0, (Int32)blue);
        }

        /// <summary>
        /// Draws a purple step line: one flat segment per interval at CondTemp, or at
        /// ComparisonCondTemp when isComparison is set, joined by vertical risers between
        /// intervals.
        /// </summary>
        private void DrawCondensingAboveAmbient(ref Graphics graphics, DayNightViewModel temperatureData, bool isComparison)
        {
            var pen = new Pen(Color.FromArgb(255, 128, 0, 128));
            int intervalStart = 0;
            Point prevEnd = Point.Empty;
            foreach (TemperatureIntervalViewModel interval in temperatureData.TemperatureIntervals)
            {
                var condensingTemp = interval.CondTemp;
                if (isComparison)
                {
                    condensingTemp = interval.ComparisonCondTemp;
                }
                var p = scale(intervalStart + interval.NumberOfHours, condensingTemp);
                var p2 = scale(intervalStart, condensingTemp);                
                // Draws a riser from the previous interval's end to this one's start. It is
                // skipped before the first interval and when the previous end lies above the
                // bitmap top (negative Y).
                if (intervalStart > 0 && prevEnd.Y >= 0)
                {
                    graphics.DrawLine(pen, prevEnd, p2);
                }
                // A comparison segment is left out wherever it equals the main condensing
                // temperature, because it would lie on the main line; segments above the bitmap
                // top are left out as well.
                if((!isComparison || !interval.CondTemp.Equals(interval.ComparisonCondTemp)) && p2.Y >= 0)
                {
                    graphics.DrawLine(pen, p2, p);
                }
                prevEnd = p;
                // Intervals are laid end to end, so each one starts at the hour where the previous
                // one ended.
                intervalStart += interval.NumberOfHours;
            }
            pen.Dispose();
        }

        /// <summary>
        /// Draws one bar per interval, from its start hour to its end hour and from its temperature
        /// down to the plot bottom. Each bar is filled with the colour from GetColourForTemperature
        /// and outlined in dark blue.
        /// </summary>
        private void DrawTemperatureGraph(ref Graphics graphics, DayNightViewModel temperatureData)
        {
            var pen = new Pen(Color.FromArgb(255, 0, 0, 128));            
            int intervalStart = 0;
            var brush = new SolidBrush(Color.Blue);
            foreach (TemperatureIntervalViewModel interval in temperatureData.TemperatureIntervals)
            {
                var p = scale(intervalStart, interval.TemperatureInterval);
                // Only the X of p2 is used, as the bar's right edge; its Y is ignored.
                var p2 = scale(intervalStart + interval.NumberOfHours, temperatureData.MinTemp);
                brush = new SolidBrush(GetColourForTemperature(interval.TemperatureInterval));
                graphics.FillRectangle(brush, new Rectangle(p.X, p.Y, p2.X - p.X, _plot.Bottom - p.Y));
                graphics.DrawRectangle(pen, new Rectangle(p.X, p.Y, p2.X - p.X, _plot.Bottom - p.Y));
                intervalStart += interval.NumberOfHours;
            }
            pen.Dispose();
            brush.Dispose();
        }

        /*********************************************
         ************* CUSTOM LOADS ******************
         *********************************************/
        
        public Bitmap GenerateCustomLoadsDiagram(Guid userId, int width, int height, Color backgroundColour, Font diagramFont, double defaultDayLoad, double defaultNightLoadPercentage, RunningCostPeriod timePeriod)
        {
            _font = diagramFont;
            _backgroundColour = backgroundColour;
            _imageWidth = width;
            _imageHeight = height;

            // defaultDayLoad and defaultNightLoadPercentage go to the factory; timePeriod is used
            // only when drawing.
            var customLoads = ViewModelFactory.GetCustomLoadsForCurrentProject(userId, defaultDayLoad, defaultNightLoadPercentage);
            if (customLoads != null)
            {
                return DrawCustomLoadsDiagram(customLoads, timePeriod);
            }
            return new Bitmap(width, height);
        }

        private Bitmap DrawCustomLoadsDiagram(CustomLoadsViewModel customLoads, RunningCostPeriod timePeriod)
        {
            var bmp = new Bitmap(_imageWidth, _imageHeight);
            var graphics = Graphics.FromImage(bmp);
            graphics.Clear(_backgroundColour);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            var brush = new SolidBrush(_backgroundColour);
            graphics.FillRectangle(brush, 0, 0, _imageWidth, _imageHeight);
            brush.Dispose();

            _yStart = 0;
            // _yStart steps in 5s to a multiple of 5 near the minimum capacity; for a minimum of
            // 37 the second loop climbs 0, 5 … 35 and stops, because 35 is above 32.
            while (_yStart >= ((Int32)customLoads.GetMinCapacity(timePeriod) + 5))
            {
                _yStart -= 5;
            }
            while (_yStart <= ((Int32)customLoads.GetMinCapacity(timePeriod) - 5))
            {
                _yStart += 5;
            }
            // For a maximum capacity of 480, _yEnd stops at 480, the first step above 475.
            _yEnd = _yStart;
            while (_yEnd <= ((Int32)customLoads.GetMaxCapacity(timePeriod) - 5))
            {
                _yEnd += 5;
            }
            _xStart = 0;
            _xEnd = (int) customLoads.MaxHours(timePeriod);

            // Each smaller threshold overrides the one before it, so the tightest match wins:
            // spans of 2000 or more get 500, 500–1999 get 100, 200–499 get 50, 90–199 get 20,
            // 40–89 get 10 and anything under 40 gets 5. For 35 to 480 the span is 445, so the
            // interval is 50.
            Int32 yInterval = 500;
            var yRange = _yEnd - _yStart;
            if (yRange < 2000)
            {
                yInterval = 100;
            }
            if (yRange < 500)
            {
                yInterval = 50;
            }
            if (yRange < 200)
            {
                yInterval = 20;
            }
            if (yRange < 90)
            {
                yInterval = 10;
            }
            if (yRange < 40)
            {
                yInterval = 5;
            }
            // With intervals of 20 or more, DrawAxes draws no minor ticks.
            DrawAxes(ref graphics, "kW", yInterval);
            
            DrawCustomLoads(ref graphics, customLoads, timePeriod);
            graphics.Dispose();
            return bmp;
        }

        /// <summary>
        /// Lays out one yellow bar per interval, end to end. Day uses DayLoad and DayHours; any
        /// other period uses DayLoad scaled by NightLoadPercentage/100, with NightHours. Both the
        /// load and the hours are truncated to int before scaling.
        /// </summary>
        private void DrawCustomLoads(ref Graphics graphics, CustomLoadsViewModel customLoads, RunningCostPeriod timePeriod)
        {
            var intervalStart = 0;
            foreach (var customLoadInterval in customLoads.Intervals)
            {
                int capacity = timePeriod == RunningCostPeriod.Day ? (int)customLoadInterval.DayLoad : (int)(customLoadInterval.DayLoad * (customLoadInterval.NightLoadPercentage/100));
                int hours = timePeriod == RunningCostPeriod.Day ? (int)customLoadInterval.DayHours : (int)customLoadInterval.NightHours;
                var p = scale(intervalStart, capacity);
                // Only the X of p2 is used, as the right edge; the bar runs down to the plot
                // bottom.
                var p2 = scale(intervalStart + hours, customLoads.GetMinCapacity(timePeriod));
                graphics.FillRectangle(Brushes.Yellow, new Rectangle(p.X, p.Y, p2.X - p.X, _plot.Bottom - p.Y));
                graphics.DrawRectangle(Pens.Black, new Rectangle(p.X, p.Y, p2.X - p.X, _plot.Bottom - p.Y));
                intervalStart += hours;
            }
        }
    }
}

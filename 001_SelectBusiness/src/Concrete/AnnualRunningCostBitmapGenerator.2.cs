/*
 * Renders two GDI+ bar diagrams. One is a temperature-interval chart with bars coloured by
 * temperature, a purple stepped condensing-temperature line and an optional comparison line; the
 * other is a custom-loads chart of yellow day or night load bars. Each public method stores size,
 * font and background in fields, fetches its data from the view model factory, and returns a blank
 * bitmap when that data is null. The drawing method then sets the axis range fields and calls
 * DrawAxes to set _plot. Only after that does it draw series through scale, which reads all of
 * those fields. The fields carry this state between calls, so each diagram resets them before
 * drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
   public class AnnualRunningCostBitmapGenerator : IAnnualRunningCostBitmapGenerator
   {
      /// <summary>
      /// Pixel rectangle inside the margins where data is plotted; set by DrawAxes and read by
      /// scale and the bar drawing code.
      /// </summary>
      private Rectangle _plot;
      /// <summary>
      /// Data range mapped onto _plot: the y bounds are multiples of 5 worked out from the data,
      /// and x runs from 0 to the total hours.
      /// </summary>
      private int _yStart;
      private int _yEnd;
      private int _xStart;
      private int _xEnd;
      private int _imageWidth;
      private int _imageHeight;
      private Color _backgroundColour;
      private Font _font;

      /// <summary>
      /// Margins in pixels between the bitmap edge and _plot; the y-axis numbers and title are
      /// drawn inside the left one.
      /// </summary>
      private int _topMargin = 8;
      private int _leftMargin = 30;
      private int _rightMargin = 5;
      private int _bottomMargin = 5;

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

         var dayNightData = ViewModelFactory.GetTemperatureDataForCurrentProject(userId, timePeriod, condOverAmbient, minCondensing, comparisonMinCondensing);

         Bitmap graphImage;

         if (dayNightData != null)
         {
            graphImage = DrawTemperatureIntervalGraph(dayNightData, showComparison);
         }
         else
         {
            // return an empty bitmap
            graphImage = new Bitmap(width, height);
         }

         return graphImage;
      }

      /// <summary>
      /// Linear map from data units to pixels inside _plot, with y flipped so larger values sit
      /// higher. Example: with _plot running from x 30 to 100, _xStart 0 and _xEnd 24, x 12 gives
      /// 30 + round(12 × 70 / 24) = 65.
      /// </summary>
      private Point scale(double x, double y)
      {
         return new Point()
                   {
                      X =
                         _plot.Left +
                         (int) Math.Round((x - _xStart)*(_plot.Right - _plot.Left)/(_xEnd - _xStart)),
                      Y =
                         _plot.Bottom -
                         (int) Math.Round((y - _yStart)*(_plot.Bottom - _plot.Top)/(_yEnd - _yStart))
                   };
      }


      private Bitmap DrawTemperatureIntervalGraph(DayNightViewModel dayNightData, bool showComparison)
      {
         Bitmap bitMap = new Bitmap(_imageWidth, _imageHeight);
         Graphics graphics = Graphics.FromImage(bitMap);



         //Clear the image and draw the graph 
         graphics.Clear(_backgroundColour);
         graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
         graphics.SmoothingMode = SmoothingMode.HighQuality;

         // set background
         var background = new SolidBrush(_backgroundColour);
         graphics.FillRectangle(background, 0, 0, _imageWidth, _imageHeight);
         background.Dispose();

         // Steps _yStart down from 0 until it is at or below MinTemp, then up while it is still
         // five or more below it, leaving the multiple of 5 at or just under MinTemp; MinTemp -7.3
         // gives -10 and MinTemp 12 gives 10.
         _yStart = 0;
         while (_yStart > dayNightData.MinTemp)
         {
            _yStart -= 5;
         }
         while (_yStart <= (dayNightData.MinTemp - 5))
         {
            _yStart += 5;
         }

         // Grows _yEnd from _yStart in steps of 5 while it is at or below the truncated MaxTemp
         // minus 5; from 10 with MaxTemp 23.4 the limit is 18, so it passes 15 and stops at 20.
         _yEnd = _yStart;
         while (_yEnd <= (int)dayNightData.MaxTemp - 5)
         {
            _yEnd += 5;
         }

         _xStart = 0;
         _xEnd = dayNightData.MaxHours;

         // Axis numbers go every 20 degrees, or every 10 when the range spans less than 30, for
         // example 10 to 30.
         int yNumberInterval = 20;

         if (_yEnd < _yStart + 30)
         {
            yNumberInterval = 10;
         }

         DrawAxes(ref graphics, "°C", yNumberInterval);

         // The comparison line is drawn over the main one, and the temperature bars after both, so
         // the filled bars paint over any line segments they overlap.
         DrawCondensingAboveAmbient(ref graphics, dayNightData, false);

         if (showComparison)
         {
            DrawCondensingAboveAmbient(ref graphics, dayNightData, true);
         }

         DrawTemperatureGraph(ref graphics, dayNightData);

         graphics.Dispose();

         return bitMap;
      }



      protected void DrawAxes(ref Graphics graphics, string yAxisTitle, int yAxisNumberInterval)
      {
         _plot = new Rectangle(_leftMargin, _topMargin,
                               (_imageWidth) - (_leftMargin + _rightMargin),
                               (_imageHeight) - (_topMargin + _bottomMargin));

         // Roughly half the font height, used to centre each number vertically on its tick.
         var halfHiegth = (int)(_font.GetHeight() / 1.9);
         // The plot area is always filled white, whatever background colour was passed in.
         graphics.FillRectangle(Brushes.White, _leftMargin, _topMargin, _imageWidth - _rightMargin - _leftMargin, _imageHeight - _topMargin - _bottomMargin);
         var textSize = graphics.MeasureString(yAxisTitle, _font);
         // The axis title sits left of _plot, 5 pixels from the top; its measured height also sets
         // the cut-off for numbers below it.
         graphics.DrawString(yAxisTitle, _font, Brushes.Black, _plot.Left - (textSize.Width + 5), 5);

         // Walks every multiple of 5 in the range. Numbered ticks go at multiples of the interval,
         // skipped unless p.Y is below 10 plus the title height so numbers stay clear of the
         // title; with an interval under 20 the other steps get a 1-pixel tick, otherwise nothing.
         for (var y = _yStart; y <= _yEnd; y += 5)
         {
            var p = scale(0, y);
            int remainder;
            Math.DivRem(y, yAxisNumberInterval, out remainder);
            if ((remainder == 0) && (p.Y > 10 + textSize.Height))
            {
               graphics.DrawLine(Pens.Black, _plot.Left - 3, p.Y, _plot.Left, p.Y);
               int textWidth = (int)(graphics.MeasureString(y.ToString(), _font)).Width;
               graphics.DrawString(y.ToString(), _font, Brushes.Black, (_plot.Left - (textWidth + 5)), p.Y - halfHiegth);
            }
            else if (yAxisNumberInterval < 20)
            {
               // no numbers but full scale so place line
               graphics.DrawLine(Pens.Black, _plot.Left - 1, p.Y, _plot.Left, p.Y);
            }
         }

         // X axis across the bottom of _plot from the left margin, then the y axis along the left
         // edge of _plot down to the bottom margin.
         graphics.DrawLine(Pens.Black, _leftMargin, _plot.Bottom, _imageWidth - _rightMargin, _plot.Bottom);

         graphics.DrawLine(Pens.Black, _plot.Left, _topMargin, _plot.Left, _imageHeight - _bottomMargin);
      }

      /// <summary>
      /// Colour ramp from blue at -20 and below to red at 40 and above. The value in b goes into
      /// the red channel and r into blue: 15 gives (255, 0, 255), 30 gives red 255 and blue 102,
      /// and 0 gives red 145 and blue 255.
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

         double r = 255;
         if (temp > 15)
         {
            r = ((40 - temp) / 25) * 255;
         }

         double b = 255;
         if (temp < 15)
         {
            b = ((20 + temp) / 35) * 255;
         }

         return Color.FromArgb(255, (int)b, 0, (int)r);
      }

      /// <summary>
      /// Draws a stepped line: for each interval a horizontal segment at the condensing temperature
      /// across its hours, joined to the previous segment's end by a vertical segment at the
      /// interval's start.
      /// </summary>
      private void DrawCondensingAboveAmbient(ref Graphics graphics, DayNightViewModel temperatureData, bool isComparison)
      {
         Pen condPen = new Pen(Color.FromArgb(255, 128, 0, 128));

         int start = 0;
         Point last = Point.Empty;
         foreach (TemperatureIntervalViewModel interval in temperatureData.TemperatureIntervals)
         {
            double condValue = interval.CondTemp;
            if (isComparison)
            {
               condValue = interval.ComparisonCondTemp;
            }

            Point p1 = scale(start + interval.NumberOfHours, condValue);
            Point p = scale(start, condValue);

            // There is no join before the first interval, where last is still Point.Empty; joins
            // and segments whose point lies above the bitmap (negative pixel Y) are skipped.
            if (start > 0 && last.Y >= 0)
            {
               graphics.DrawLine(condPen, last, p);
            }

            // On the comparison pass, horizontal segments equal to the main line are left out so
            // only the differing stretches show; the vertical joins are still drawn.
            if (!(isComparison && interval.CondTemp.Equals(interval.ComparisonCondTemp)))
            {
               if (p.Y >= 0)
               {
                  graphics.DrawLine(condPen, p, p1);
               }
            }

            // p1 is this segment's right end, where the next interval's join starts.
            last = p1;

            start += interval.NumberOfHours;
         }

         condPen.Dispose();
      }

      /// <summary>
      /// Draws one bar per interval, laid end to end along x by hours, from the interval
      /// temperature down to the plot bottom. Each bar is filled by GetColourForTemperature and
      /// outlined in dark blue. Only p1.X is used, because bar height comes from _plot.Bottom.
      /// </summary>
      private void DrawTemperatureGraph(ref Graphics graphics, DayNightViewModel temperatureData)
      {
         Pen temperaturePen = new Pen(Color.FromArgb(255, 0, 0, 128));

         int start = 0;
         SolidBrush brush = new SolidBrush(Color.Blue);
         foreach (TemperatureIntervalViewModel interval in temperatureData.TemperatureIntervals)
         {
            Point p = scale(start, interval.TemperatureInterval);
            Point p1 = scale(start + interval.NumberOfHours, temperatureData.MinTemp);
            brush = new SolidBrush(GetColourForTemperature(interval.TemperatureInterval));

            graphics.FillRectangle(brush, new Rectangle(p.X, p.Y, p1.X - p.X, _plot.Bottom - p.Y));
            graphics.DrawRectangle(temperaturePen, new Rectangle(p.X, p.Y, p1.X - p.X, _plot.Bottom - p.Y));

            start += interval.NumberOfHours;
         }

         temperaturePen.Dispose();
         brush.Dispose();
      }

      /// <summary>
      /// Same flow as GenerateDayNightTemperatureDiagram: fields first, then data, and a blank
      /// bitmap when the factory returns null.
      /// </summary>
      public Bitmap GenerateCustomLoadsDiagram(Guid userId, int width, int height, Color backgroundColour, Font diagramFont, double defaultDayLoad, double defaultNightLoadPercentage, RunningCostPeriod timePeriod)
      {
         _font = diagramFont;
         _backgroundColour = backgroundColour;
         _imageWidth = width;
         _imageHeight = height;

         var customLoads = ViewModelFactory.GetCustomLoadsForCurrentProject(userId, defaultDayLoad, defaultNightLoadPercentage);
         Bitmap graphImage;

         if (customLoads != null)
         {
            graphImage = DrawCustomLoadsDiagram(customLoads, timePeriod);
         }
         else
         {
            // return an empty bitmap
            graphImage = new Bitmap(width, height);
         }

         return graphImage;
      }

      private Bitmap DrawCustomLoadsDiagram(CustomLoadsViewModel customLoads, RunningCostPeriod timePeriod)
      {
         Bitmap bitMap = new Bitmap(_imageWidth, _imageHeight);
         Graphics graphics = Graphics.FromImage(bitMap);

         // Clear the image and draw the graph
         graphics.Clear(_backgroundColour);
         graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
         graphics.SmoothingMode = SmoothingMode.HighQuality;

         // set background
         var background = new SolidBrush(_backgroundColour);
         graphics.FillRectangle(background, 0, 0, _imageWidth, _imageHeight);
         background.Dispose();

         // Same search as the temperature chart, but against the truncated minimum capacity, and
         // the first loop only steps down while _yStart is at least 5 above it; a minimum of
         // 1234.7 gives 1230.
         _yStart = 0;
         while (_yStart >= (int)customLoads.GetMinCapacity(timePeriod) + 5)
         {
            _yStart -= 5;
         }
         while (_yStart <= ((int)customLoads.GetMinCapacity(timePeriod) - 5))
         {
            _yStart += 5;
         }

         // _yEnd rises by 5 while it is at or below the truncated maximum capacity minus 5.
         _yEnd = _yStart;
         while (_yEnd <= (int)customLoads.GetMaxCapacity(timePeriod) - 5)
         {
            _yEnd += 5;
         }

         _xStart = 0;
         _xEnd = (int)customLoads.MaxHours(timePeriod);

         // Later checks overwrite earlier ones, so the smallest matching bracket wins: a range of
         // 150 passes the under-2000, under-500 and under-200 checks and ends at 20, while a range
         // of 2000 or more keeps 500.
         int yNumberInterval = 500;   // default

         var range = _yEnd - _yStart;

         if (range < 2000)
         {
            yNumberInterval = 100;
         }
         if (range < 500)
         {
            yNumberInterval = 50;
         }
         if (range < 200)
         {
            yNumberInterval = 20;
         }
         if (range < 90)
         {
            yNumberInterval = 10;
         }
         if (range < 40)
         {
            yNumberInterval = 5;
         }

         DrawAxes(ref graphics, "kW", yNumberInterval);

         DrawCustomLoads(ref graphics, customLoads, timePeriod);

         graphics.Dispose();

         return bitMap;
      }

      /// <summary>
      /// Bars for each interval in order, laid end to end by hours for the chosen period. Day uses
      /// DayLoad and DayHours; otherwise the load comes from DayLoad and NightLoadPercentage / 100
      /// with NightHours. Both values are truncated to int before plotting.
      /// </summary>
      private void DrawCustomLoads(ref Graphics graphics, CustomLoadsViewModel customLoads, RunningCostPeriod timePeriod)
      {
         int start = 0;

         foreach (CustomLoadIntervalViewModel interval in customLoads.Intervals)
         {
            var load = timePeriod == RunningCostPeriod.Day ? (int) interval.DayLoad : (int)(interval.DayLoad * (interval.NightLoadPercentage / 100));
            var hours = timePeriod == RunningCostPeriod.Day ? (int)interval.DayHours : (int)interval.NightHours;
            Point p = scale(start, load);
            // Only p1.X is used; the bar height runs to _plot.Bottom.
            Point p1 = scale(start + hours, customLoads.GetMinCapacity(timePeriod));

            graphics.FillRectangle(Brushes.Yellow, new Rectangle(p.X, p.Y, p1.X - p.X, _plot.Bottom - p.Y));
            graphics.DrawRectangle(Pens.Black, new Rectangle(p.X, p.Y, p1.X - p.X, _plot.Bottom - p.Y));

            start += hours;
         }
      }
   }
}

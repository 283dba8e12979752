/*
 * Declares how running-cost diagrams for a user are drawn as bitmaps. Each diagram is sized by
 * width and height, uses a caller-supplied background colour and font, and is tied to a
 * running-cost period.
 */
using SelectBusiness.SelectObjects;
using System;
using System.Drawing;

namespace SelectBusiness.Abstract
{
	public interface IAnnualRunningCostBitmapGenerator
    {
        /// <summary>
        /// Takes condensing-over-ambient and minimum-condensing inputs, plus a second
        /// minimum-condensing value that sits next to the showComparison flag.
        /// </summary>
        Bitmap GenerateDayNightTemperatureDiagram(
            Guid userId, 
            int width,
            int height,
            Color backgroundColour,
            Font diagramFont,
            double condOverAmbient,
            double minCondensing,
            double comparisonMinCondensing,
            RunningCostPeriod timePeriod,
            bool showComparison);

        /// <summary>
        /// Takes a default day load and a default night-load percentage in place of the condensing
        /// inputs.
        /// </summary>
        Bitmap GenerateCustomLoadsDiagram(
            Guid userId,
            int width,
            int height,
            Color backgroundColour,
            Font diagramFont,
            double defaultDayLoad,
            double defaultNightLoadPercentage,
            RunningCostPeriod timePeriod);
    }
}

/*
 * Declares two bitmap diagrams for a user and running-cost period, each drawn at a given pixel
 * size, background colour and font: day/night temperatures with an optional comparison, and custom
 * loads.
 */
using SelectBusiness.SelectObjects;
using System;
using System.Drawing;

namespace SelectBusiness.Abstract
{
    public interface IAnnualRunningCostBitmapGenerator
    {
        Bitmap GenerateDayNightTemperatureDiagram(Guid userId, int width, int height, Color backgroundColour, Font diagramFont, double condOverAmbient, double minCondensing, double comparisonMinCondensing, RunningCostPeriod timePeriod, bool showComparison);

        Bitmap GenerateCustomLoadsDiagram(Guid userId, int width, int height, Color backgroundColour, Font diagramFont, double defaultDayLoad, double defaultNightLoadPercentage, RunningCostPeriod timePeriod);
    }
}

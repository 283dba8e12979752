using System;
using SelectBusiness.SelectObjects;

namespace SelectBusiness
{
    class ToolBox
    {
        /// <summary>Interpolates between four x,y coordinates to find a value</summary>
        /// <param name="x">The x-axis value to interpolate between (i.e. Suction Temp)</param>
        /// <param name="y">The y-axis value to interpolate between (i.e. Discharge Temp)</param>
        /// <param name="yAxis">The y-values to interpolate between. Should contain 2 values bounding the y value</param>
        /// <param name="xAxis">The x-values to interpolate between. Should contain 2 values bounding the x value</param>
        /// <param name="data">The data to interpolate. A list of 2^2 (4) values that correspond to the values of the xAxis and yAxis. In the form of list of y values per x.</param>
        /// <returns>The value of a bilinear interpolated point. An exception is thrown if
        ///            the requested x value is outside the bounds of the original dataset.
        /// </returns>
        public static double interpolateXY(double x, double y, double[] yAxis, double[] xAxis, double[][] data)
        {
            var xLow = 0;
            var xHi = 0;
            var yLow = 0;
            var yHi = 0;

            // Stops at the first axis point at or above x, capped at the last index.
            while (xLow < xAxis.Length - 1 && x > xAxis[xLow])
            {
                xLow++;
            }
            while (yLow < yAxis.Length - 1 && y > yAxis[yLow])
            {
                yLow++;
            }
            // Only x is range-checked. A y outside the y axis is held at the nearest end row
            // instead of throwing.
            if (x < xAxis[0])
            {
                throw new ValueTooLowForTableRangeException("The value of X is outside the table range, the value is too small.");
            }
            else
                if (x > xAxis[xAxis.Length - 1])
            {
                throw new ValueTooHighForTableRangeException("The value of X is outside the table range, the value is too big.");
            }
            else
            {
                xHi = xLow;
                yHi = yLow;
                if (xLow > 0)
                {
                    --xLow;
                }
                // When y is beyond the last y point, yLow and yHi stay equal. This makes w2 come
                // out as Infinity, which is replaced by 1, giving that edge row.
                if (yLow > 0 && y <= yAxis[yHi])
                {
                    --yLow;
                }
                // Data is indexed [y][x].
                double q00 = data[yLow][xLow];
                double q01 = data[yLow][xHi];
                double q10 = data[yHi][xLow];
                double q11 = data[yHi][xHi];
                // Example: xAxis {0, 10} with x = 2.5 gives w1 = 0.25. An x equal to the first
                // axis point gives 0/0, which is replaced by 1. Both corners are then the same
                // column, so the result is unchanged.
                double w1 = (x - xAxis[xLow]) / (xAxis[xHi] - xAxis[xLow]);
                w1 = Double.IsInfinity(w1) || Double.IsNaN(w1) ? 1 : w1;
                double w2 = (y - yAxis[yLow]) / (yAxis[yHi] - yAxis[yLow]);
                w2 = Double.IsInfinity(w2) || Double.IsNaN(w2) ? 1 : w2;
                double r1 = q00 + w1 * (q01 - q00);
                double r2 = q10 + w1 * (q11 - q10);
                return r1 + w2 * (r2 - r1);
            }
        }
        /// <summary>
        /// Iterates until one step changes x by no more than the precision tolerance, compared as
        /// an absolute difference. The loop has no iteration cap.
        /// </summary>
        public static double NewtonRaphson(Func<double, double> f, Func<double, double> fderiv, double x0, int precision)

        {
            double x_new;
            double x_old = x0; // initial guess
            do

            {
                x_new = x_old;
                x_old = x_new - f(x_new) / fderiv(x_new);
            } while (Math.Abs(x_old - x_new) > precision);
            return x_old;

        }
    }
    class ValueTooLowForTableRangeException : Exception
    {
        public ValueTooLowForTableRangeException() : base() { }
        public ValueTooLowForTableRangeException(string message) : base(message) { }
    }
    class ValueTooHighForTableRangeException : Exception
    {
        public ValueTooHighForTableRangeException() : base() { }
        public ValueTooHighForTableRangeException(string message) : base(message) { }
    }
}

/*
 * Builds data points from a table and fits a linear least-squares model to them.
 * GetDataPointsForParam turns each usable cell into ten cubic terms of suction and discharge
 * temperature, with the converted table value as output. Fit then forms the normal equations from
 * those terms and solves them by Gaussian elimination.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    public class PolynomialFit
    {
        public struct DataPoint
        {
            public double[] inputValues;
            public double outputValue;
            public double fittedValue;
        }

        /// <summary>
        /// Coefficients are zeroed first, so every false return leaves all zeros. The method reads
        /// inputValues[0] to inputValues[numberCoefficients - 1] of each point, so points from
        /// GetDataPointsForParam allow at most ten coefficients.
        /// </summary>
        public static bool Fit(int numberCoefficients, ref List<DataPoint> dataList, out double[] coefficients)
        {
            coefficients = new double[numberCoefficients];
            for (int i = 0; i < numberCoefficients; i++)
            {
                coefficients[i] = 0;
            }
            // At least one more point than coefficients is required.
            if (numberCoefficients >= dataList.Count)
            {
                return false;
            }
            try
            {
                // Rows and columns are used from 1; column numberCoefficients + 1 (firstColumn)
                // holds the right-hand side.
                double[,] a = new double[numberCoefficients + 1 + 2, numberCoefficients + 1 + 3];
                double[,] s = new double[numberCoefficients + 1 + 2, numberCoefficients + 1 + 3];
                for (int i = 0; i <= numberCoefficients + 1; i++)
                {
                    for (int j = 0; j <= numberCoefficients + 2; j++)
                    {
                        a[i, j] = 0.0;
                        s[i, j] = 0.0;
                    }
                }

                int firstColumn = numberCoefficients + 1;

                s[1, 1] = dataList.Count;
                
                for (int k = 0; k < dataList.Count; k++)
                {
                    DataPoint point = dataList[k];
                    for (int i = 1; i <=  numberCoefficients; i++)
                    {
                        for (int j = 1; j <= numberCoefficients; j++)
                        {
                            s[i, j] = s[i, j] + point.inputValues[i - 1] * point.inputValues[j - 1];
                        }
                        s[i, firstColumn] = s[i, firstColumn] + point.inputValues[i - 1] * point.outputValue;
                    }
                }
                // This replaces s[1,1], which by now holds the starting Count plus every point's
                // first term squared, with the point count. For points whose first term is 1.0,
                // that is the plain sum.
                s[1, 1] = dataList.Count;
                // For each pivot column n, any lower row whose entry beats the original pivot
                // magnitude is swapped into row n.
                for (int n = 1; n <= numberCoefficients - 1; n++)
                {
                    double maxValue = Math.Abs(s[n, n]);
                    for (int i = n + 1; i <= numberCoefficients; i++)
                    {
                        if (!(Math.Abs(s[i, n]) <= maxValue))
                        {
                            // interchange positions i & n rows
                            for (int j = n; j <= firstColumn; j++)
                            {
                                double temp = s[i, j];
                                s[i, j] = s[n, j];
                                s[n, j] = temp;
                            }
                        }
                    }
                    // Each row is divided by its column-n entry into a, and lower rows become a[k]
                    // - a[n], which zeroes column n. A row already zero there is skipped, which
                    // also avoids dividing by zero.
                    for (int k = n; k <= numberCoefficients; k++)
                    {
                        double temp1 = s[k, n];
                        for (int j = n; j <= firstColumn; j++)
                        {
                            if (temp1 == 0.0)
                            {
                                break;
                            }
                            a[k, j] = s[k, j] / temp1;
                            if (k != n)
                            {
                                s[k, j] = a[k, j] - a[n, j];
                            }
                        }
                    }
                }
                // Back substitution uses the normalised rows, whose diagonal is 1, so no division
                // is needed after this line.
                coefficients[numberCoefficients - 1] = s[numberCoefficients, firstColumn] / s[numberCoefficients, numberCoefficients];

                for (int n = numberCoefficients - 1; n >= 1; n--)
                {
                    for (int i = n + 1; i <= numberCoefficients; i++)
                    {
                        a[n, firstColumn] = a[n, firstColumn] - coefficients[i - 1] * a[n, i];
                    }
                    coefficients[n - 1] = a[n, firstColumn];
                }
            }
            catch (Exception)
            {
                // Exceptions, for example from inputValues arrays that are too short, turn into
                // false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Cells with a fatal error or an Engineering error are skipped.
        /// </summary>
        public static List<DataPoint> GetDataPointsForParam(Params tableParam, TableObject table, MeasurementUnits units)
        {
            List<DataPoint> theList = new List<DataPoint>();

            foreach (SelectTableRow aRow in table.theRows)
            {
                for (int index = 0; index < table.columnHeads.Count; index++)
                {
                    if (aRow.ErrorNumber(index) < ErrorCode.FirstFatalError && aRow.ErrorNumber(index) != ErrorCode.Engineering)
                    {
                        // get SUCTION  TEMP AND DISCHARGE TEMP FOR GIVEN COLUMN
                        double suctionT = table.columnHeads[index];
                        double dischargeT = aRow.rowHead;
                        // GET OUTPUT VAL
                        double val = UnitConversions.ConvertFromSI(aRow.GetData(index, tableParam), tableParam, units);
                       
                        // For Imperial units, Capacity and Power are also multiplied by 1000 after
                        // conversion.
                        if (units == MeasurementUnits.Imperial)
                        {
                            if (tableParam == Params.Capacity || tableParam == Params.Power)
                            { 
                                val *= 1000.0;
                            }
                        }
                        DataPoint pt;
                        pt = new DataPoint();
                        pt.outputValue = val;
                        pt.inputValues = new double[10];
                        // Terms in order are 1, S, D, S², SD, D², S³, S²D, SD² and D³; for
                        // example, S = -10 and D = 40 give 1, -10, 40, 100, -400, 1600, -1000,
                        // 4000, -16000 and 64000.
                        pt.inputValues[0] = 1.0;
                        pt.inputValues[1] = suctionT;
                        pt.inputValues[2] = dischargeT;
                        pt.inputValues[3] = suctionT * suctionT;
                        pt.inputValues[4] = suctionT * dischargeT;
                        pt.inputValues[5] = dischargeT * dischargeT;
                        pt.inputValues[6] = suctionT * suctionT * suctionT;
                        pt.inputValues[7] = suctionT * suctionT * dischargeT;
                        pt.inputValues[8] = suctionT * dischargeT * dischargeT;
                        pt.inputValues[9] = dischargeT * dischargeT * dischargeT;
                        theList.Add(pt);
                    }
                }
            }
            return theList;
        }
    }
}

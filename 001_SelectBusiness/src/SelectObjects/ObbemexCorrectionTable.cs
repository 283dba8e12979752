/*
 * Builds a correction grid with rows by liquid temperature and columns by evaporating temperature,
 * then reads values from it. Lookups assume rows and columns step 5 apart from FirstLiq and
 * MinEvap. GetKTError names the first limit a point breaks. GetKT interpolates bilinearly and
 * returns 0 when it cannot. GetKS interpolates along the first row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    public class ObbemexCorrectionTable
    {
        /// <summary>
        /// Tolerance for treating a temperature as lying exactly on the grid's last row or column.
        /// </summary>
        private const double EPSILON = 0.0001;

        public int Index { get; set; }

        public int RefrigerantCode { get; set; }

        public char Category { get; set; }

        public ValveType ValveType { get; set; }

        public double MinEvap { get; set; }

        public double FirstLiq { get; set; }

        public List<ObbemexCorrectionRow> Rows { get; set; }

        public int ColumnCount { get; private set; }

        /// <summary>
        /// An empty array leaves Rows empty and the headers at their defaults, so lookups return
        /// NoData or 0.
        /// </summary>
        public ObbemexCorrectionTable(ObbemexCorrectionDataItem[] dataItems)
        {
            Rows = new List<ObbemexCorrectionRow>();
            if (dataItems.Length > 0)
            {
                Index = dataItems[0].Index;
                RefrigerantCode = dataItems[0].RefrigerantCode;
                var cat = dataItems[0].Category;
                // 'E', 'S' and 'T' map to electronic, solenoid and thermal; any other letter gives
                // Unknown.
                switch (cat)
                {
                    case 'E':
                        ValveType = ValveType.Electronic;
                        break;
                    case 'S':
                        ValveType = ValveType.Solenoid;
                        break;
                    case 'T':
                        ValveType = ValveType.Thermal;
                        break;
                    default:
                        ValveType = ValveType.Unknown;
                        break;

                }
                Category = dataItems[0].Category;
                MinEvap = dataItems[0].MinEvap;
                // FirstLiq comes from the first array item, not the sorted minimum, and row
                // indexing counts from it.
                FirstLiq = dataItems[0].LiqTemp;
                ColumnCount = 0;
                // Sorting puts row i at FirstLiq + 5*i; ColumnCount ends as the widest row's
                // positive-entry count.
                foreach (var miniTable in dataItems.OrderBy(d => d.LiqTemp))
                {
                    var row = new ObbemexCorrectionRow(miniTable.LiqTemp, miniTable.Data);
                    Rows.Add(row);
                    if (row.ColumnCount > ColumnCount)
                    {
                        ColumnCount = row.ColumnCount;
                    }
                }
            }
        }

        /// <summary>
        /// Checks in order: no rows, liquid below or above the rows, then evap below MinEvap or
        /// past row i's last column.
        /// </summary>
        public ErrorCode GetKTError(double liqTemp, double evap)
        {
            if (Rows.Count == 0)
            {
                return ErrorCode.NoData;
            }
            int i;
            if (liqTemp >= FirstLiq)
            {
                var maxLiqTemp = Rows[Rows.Count - 1].LiqTemp;
                if (liqTemp > maxLiqTemp)
                {
                    return ErrorCode.HighLiquidTemp;
                }
                i = (int)Math.Floor((liqTemp - FirstLiq) / 5.0);
            }
            else
            {
                return ErrorCode.LowLiquidTemp;
            }

            if (evap >= MinEvap)
            {
                // Example: FirstLiq 20 and liqTemp 32 give i = 2; MinEvap -40 with four positive
                // entries in that row gives highEvap -25.
                var highEvap = MinEvap + (Rows[i].ColumnCount - 1) * 5;
                if (evap > highEvap)
                {
                    return ErrorCode.HighEvap;
                }
            }
            else
            {
                return ErrorCode.LowEvap;
            }
            return ErrorCode.NoError;
        }

        /// <summary>
        /// Returns 0 for no rows, for a point off the grid, or for any corner value that is not
        /// positive.
        /// </summary>
        public double GetKT(double liqTemp, double evap)
        {
            if (Rows.Count == 0)
            {
                return 0.0;
            }
            int i = 0, j = 0;
            double vl0 = 0.0;
            if (liqTemp >= FirstLiq)
            {
                i = (int)Math.Floor((liqTemp - FirstLiq) / 5.0);
            }
            else
            {
                return 0.0;
            }

            if (evap >= MinEvap)
            {
                j = (int)Math.Floor((evap - MinEvap) / 5.0);
            }
            else
            {
                return 0.0;
            }

            // j is bounded by the table-wide ColumnCount, so a shorter row can give a zero e00 and
            // a 0 result.
            if (j < ColumnCount && i < Rows.Count)
            {
                var r1 = Rows[i];
                var e00 = r1.Data[j];
                var xa = MinEvap + j * 5;
                var xb = xa;
                var ya = FirstLiq + i * 5;
                var yb = ya;
                if (e00 > 0.0)
                {
                    double e01 = 0.0;
                    ObbemexCorrectionRow r2;
                    // The next row gives the upper corner. On the last row, only a liqTemp lying
                    // on it within EPSILON is accepted, and that row is reused.
                    if (i < Rows.Count - 1)
                    {
                        r2 = Rows[i + 1];
                        e01 = r2.Data[j];
                        yb = ya + 5.0;
                    }
                    else if (Math.Abs(liqTemp - (FirstLiq + 5 * (Rows.Count - 1))) < EPSILON)
                    {
                        e01 = r1.Data[j];
                        r2 = r1;
                    }
                    else
                    {
                        return 0.0;
                    }

                    if (e01 > 0.0)
                    {
                        double e10 = -1.0;
                        // At the last column, only an evap lying on it is accepted; otherwise e10
                        // stays -1 and the result is 0.
                        if (j < ColumnCount - 1)
                        {
                            e10 = r1.Data[j + 1];
                            xb = xa + 5.0;
                        }
                        else if (Math.Abs(evap - (MinEvap + 5 * (ColumnCount - 1))) < EPSILON)
                        {
                            e10 = e00;
                        }

                        if (e10 > 0.0)
                        {
                            double e11;
                            // At a collapsed edge the missing corner copies its neighbour.
                            if (j >= ColumnCount - 1)
                            {
                                e11 = e01;
                            }
                            else if (i >= Rows.Count - 1)
                            {
                                e11 = e10;
                            }
                            else
                            {
                                e11 = r2.Data[j + 1];
                            }

                            if (e11 > 0.0)
                            {
                                // Example: FirstLiq 20, MinEvap -40, liqTemp 22.5 and evap -37.5
                                // give i = j = 0 and t = 0.5. With e00 1.0, e10 0.8, e01 1.2 and
                                // e11 1.0, vx0 is 0.9, vx1 is 1.1 and the result is 1.0.
                                double t;
                                if (Math.Abs(xa - xb) > EPSILON)
                                {
                                    t = (evap - xa) / (xb - xa);
                                }
                                else
                                {
                                    t = 0.0;
                                }

                                var vx0 = e00 + t * (e10 - e00);
                                var vx1 = e01 + t * (e11 - e01);
                                if (Math.Abs(ya - yb) > EPSILON)
                                {
                                    vl0 = vx0 + (vx1 - vx0) * (liqTemp - ya) / (yb - ya);
                                }
                                else
                                {
                                    vl0 = vx0;
                                }
                            }
                        }
                    }
                }
            }
            return vl0;
        }

        /// <summary>
        /// Any evap of 4.0 or more returns 1.0, even for an empty table; otherwise only the first,
        /// lowest-LiqTemp row is used.
        /// </summary>
        public double GetKS(double evap)
        {
            if (evap >= 4.0)
            {
                return 1.0;
            }

            if (Rows.Count == 0)
            {
                return 0.0;
            }
            int j;
            double vj;

            var r1 = Rows[0];
            if (Math.Abs(evap - MinEvap) < EPSILON)
            {
                return r1.Data[0];
            }

            if (evap > MinEvap)
            {
                vj = (evap - MinEvap) / 5.0;
                j = (int)Math.Floor(vj);
                // Example: MinEvap -40 and evap -32 give vj 1.6 and j 1, so the result is Data[1]
                // + 0.6*(Data[2]-Data[1]). A j without a right-hand neighbour, or an evap below
                // MinEvap, returns 0.
                if (j < ColumnCount - 1)
                {
                    return r1.Data[j] + (vj - j) * (r1.Data[j + 1] - r1.Data[j]);
                }
            }

            return 0.0;
        }
    }
}

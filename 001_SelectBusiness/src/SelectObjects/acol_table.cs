/*
 * Holds a correction-factor grid with one row per liquid temperature and one column per
 * evaporating temperature, each stepped in 5-degree increments from FirstLiq and MinEvap. The
 * constructor sorts raw items into ObbemexCorrectionRow objects and records the widest row.
 * GetKTError classifies a point against the grid, GetKT interpolates bilinearly between the four
 * surrounding entries, and GetKS interpolates along the lowest-temperature row only. Zero or
 * negative entries count as missing data, and the lookups return 0 instead of throwing when a
 * point falls outside the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    public class ObbemexCorrectionTable
    {
        private const double EPSILON = 0.0001;

        public int Index { get; set; }
        public int RefrigerantCode { get; set; }

        public char Category { get; set; }
        public ValveType ValveType { get; set; }
        public Double MinEvap { get; set; }
        public Double FirstLiq { get; set; }
        public List<ObbemexCorrectionRow> Rows { get; set; }

        public int ColumnCount { get; private set; }

        /// <summary>
        /// Header fields come from the first item as given, before sorting, so FirstLiq matches the
        /// first sorted row only when the caller passes the lowest liquid temperature first. An
        /// empty array leaves Rows empty and every other property at its default.
        /// </summary>
        public ObbemexCorrectionTable(ObbemexCorrectionDataItem[] dataItems)
        {
            this.Rows = new List<ObbemexCorrectionRow>();

            if (dataItems.Length > 0)
            {
                this.Index = dataItems[0].Index;
                this.RefrigerantCode = dataItems[0].RefrigerantCode;

                //Determine the type of valve for the selection solution
                switch (dataItems[0].Category)
                {
                    case 'E': this.ValveType = ValveType.Electronic; break;
                    case 'S': this.ValveType = ValveType.Solenoid; break;
                    case 'T': this.ValveType = ValveType.Thermal; break;
                    default: this.ValveType = ValveType.Unknown; break;
                }

                this.Category = dataItems[0].Category;
                this.MinEvap = dataItems[0].MinEvap;
                this.FirstLiq = dataItems[0].LiqTemp;

                this.ColumnCount = 0;

                // Rows end up in ascending liquid temperature, and ColumnCount becomes the largest
                // count of positive entries in any row.
                foreach (ObbemexCorrectionDataItem column in dataItems.OrderBy(d => d.LiqTemp))
                {
                    ObbemexCorrectionRow row = new ObbemexCorrectionRow(column.LiqTemp, column.Data);
                    this.Rows.Add(row);


                    if (row.ColumnCount > this.ColumnCount)
                    {
                        this.ColumnCount = row.ColumnCount;
                    }
                }
            }
        }

        public ErrorCode GetKTError(double liqTemp, double evap)
        {
            if (this.Rows.Count == 0)
            {
                return ErrorCode.NoData;
            }

            int liqIndex;

            // Liquid temperature is checked before evaporating temperature, so a point that is off
            // both axes reports the liquid error.
            if (liqTemp >= this.FirstLiq)
            {
                double lastTempInTable = this.Rows[this.Rows.Count - 1].LiqTemp;
                if (liqTemp > lastTempInTable)
                {
                    return ErrorCode.HighLiquidTemp;
                }

                // The row index is computed from the fixed 5-degree spacing rather than searched,
                // e.g. FirstLiq 20 and liqTemp 33 give floor(13 / 5) = 2.
                liqIndex = (int)Math.Floor((liqTemp - this.FirstLiq) / 5);
            }
            else
            {
                return ErrorCode.LowLiquidTemp;
            }

            if (evap >= this.MinEvap)
            {
                // The upper limit uses the matched row's own positive count, e.g. MinEvap -40 and
                // a row with 9 positive entries allow evaporating temperatures up to -40 + 8 * 5 =
                // 0.
                double maxPossibleEvap = this.MinEvap + (this.Rows[liqIndex].ColumnCount - 1) * 5;
                if (evap > maxPossibleEvap)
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

        public double GetKT(double liqTemp, double evap)
        {
            if (this.Rows.Count == 0)
                return 0;

            int liqIndex, evapIndex;
            double ret = 0;
            double liqLowerVal, liqUpperVal;
            double evapLowerVal, evapUpperVal;

            if (liqTemp >= this.FirstLiq)
            {
                liqIndex = (int)Math.Floor((liqTemp - this.FirstLiq) / 5);
            }
            else
                return 0;

            if (evap >= this.MinEvap)
            {
                evapIndex = (int)Math.Floor((evap - this.MinEvap) / 5);
            }
            else
                return 0;

            // Bounds use the table-wide ColumnCount, and a non-positive corner value at any later
            // step leaves the result at 0.
            if (evapIndex < this.ColumnCount && liqIndex < this.Rows.Count)
            {
                ObbemexCorrectionRow row = this.Rows[liqIndex];

                double v3 = row.Data[evapIndex];
                evapLowerVal = this.MinEvap + (evapIndex * 5);
                evapUpperVal = evapLowerVal;
                liqLowerVal = this.FirstLiq + (liqIndex * 5);
                liqUpperVal = liqLowerVal;

                if (v3 > 0)
                {
                    double v4 = 0;

                    ObbemexCorrectionRow evapRow;

                    // At the last row only a liquid temperature exactly on that row is accepted,
                    // and that row then serves as both liquid neighbours, so liquid interpolation
                    // collapses.
                    if (liqIndex < this.Rows.Count - 1)
                    {
                        evapRow = this.Rows[liqIndex + 1];
                        v4 = evapRow.Data[evapIndex];

                        liqUpperVal += 5;
                    }
                    else
                        if (Math.Abs(liqTemp - (this.FirstLiq + (5 * (this.Rows.Count - 1)))) < EPSILON)
                    {
                        v4 = row.Data[evapIndex];
                        evapRow = row;
                    }
                    else
                        return 0;

                    if (v4 > 0)
                    {
                        double v6 = -1;

                        // The evaporating direction follows the same rule: past the last column
                        // only an exact match is allowed, and v3 is reused as the upper value.
                        if (evapIndex < this.ColumnCount - 1)
                        {
                            v6 = row.Data[evapIndex + 1];
                            evapUpperVal += 5;
                        }
                        else
                            if (Math.Abs(evap - (this.MinEvap + 5 * (this.ColumnCount - 1))) < EPSILON)
                            v6 = v3;

                        if (v6 > 0)
                        {
                            double v7;

                            // At the grid edge the fourth corner repeats an existing one: the last
                            // column reuses v4 and the last row reuses v6.
                            if (evapIndex >= (this.ColumnCount - 1))
                            {
                                v7 = v4;
                            }
                            else
                                if (liqIndex >= (this.Rows.Count - 1))
                            {
                                v7 = v6;
                            }
                            else
                            {
                                v7 = evapRow.Data[evapIndex + 1];
                            }

                            if (v7 > 0)
                            {

                                double v8;
                                if (Math.Abs(evapLowerVal - evapUpperVal) > EPSILON)
                                {
                                    v8 = (evap - evapLowerVal) / (evapUpperVal - evapLowerVal);
                                }
                                else
                                {
                                    v8 = 0;
                                }

                                // Worked example: MinEvap -40 and evap -37 give v8 = 0.6; with v3
                                // 1.0 and v6 1.2, v9 = 1.12; with v4 0.9 and v7 1.1, v10 = 1.02;
                                // FirstLiq 20 and liqTemp 22 then give v11 = 1.12 + (1.02 - 1.12)
                                // * 0.4 = 1.08.
                                double v9 = v3 + (v8) * (v6 - v3);
                                double v10 = v4 + (v8) * (v7 - v4);
                                double v11;

                                if (Math.Abs(liqLowerVal - liqUpperVal) > EPSILON)
                                    v11 = v9 + (v10 - v9) * (liqTemp - liqLowerVal) / (liqUpperVal - liqLowerVal);
                                else
                                    v11 = v9;

                                ret = v11;
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Evaporating temperatures of 4 or more return 1 without reading the table. Below that,
        /// the factor is interpolated along Rows[0], the lowest liquid temperature after sorting,
        /// e.g. MinEvap -40 and evap -32 give exact index 1.6, so the result is Data[1] + 0.6 *
        /// (Data[2] - Data[1]). Points below MinEvap, or past the last column unless exactly on it,
        /// return 0.
        /// </summary>
        public double GetKS(double evap)
        {
            if (evap >= 4)
                return 1;

            if (this.Rows.Count == 0)
            {
                return 0;
            }

            int evapIndex;
            double exactEvapIndex;
            ObbemexCorrectionRow liquidRow = this.Rows[0];

            if (Math.Abs(evap - this.MinEvap) < EPSILON)
            {
                return liquidRow.Data[0];
            }

            if (evap > this.MinEvap)
            {
                exactEvapIndex = (evap - this.MinEvap) / 5;

                evapIndex = (int)Math.Floor(exactEvapIndex);

                if (evapIndex < this.ColumnCount - 1)
                {
                    return liquidRow.Data[evapIndex] + (exactEvapIndex - evapIndex) * (liquidRow.Data[evapIndex + 1] - liquidRow.Data[evapIndex]);
                }
                else if (Math.Abs(evap - (this.MinEvap + 5 * (this.ColumnCount - 1))) < EPSILON)
                {
                    return liquidRow.Data[this.ColumnCount - 1];
                }
            }

            return 0;
        }
    }

    public class ObbemexCorrectionRow
    {
        public double LiqTemp { get; set; }

        public double[] Data { get; set; }

        public int ColumnCount { get; private set; }

        public ObbemexCorrectionRow(Double liqTemp, Double[] data)
        {
            this.LiqTemp = liqTemp;
            this.Data = data;
            // Only positive entries are counted, not the array length, so zeros and negatives act
            // as absent columns in the lookups.
            this.ColumnCount = data.Count(d => d > 0);
        }
    }

    public class ObbemexCorrectionDataItem
    {
        public int Index { get; set; }
        public int RefrigerantCode { get; set; }
        public char Category { get; set; }
        public Double LiqTemp { get; set; }
        public Double MinEvap { get; set; }
        public Double[] Data { get; set; }
    }

}

/*
 * Holds one table row: a head value, a second value supplied with it, and a list of PerfData
 * indexed by column, from which callers read values, error codes and load ratios. A column outside
 * the list makes GetData throw, while ErrorNumber falls back to NoData and LoadRatio to 0.0. A new
 * row starts with no columns, so every column is out of range until perfValues is filled.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.SelectObjects
{
    public class SelectTableRow
    {
        public List<PerfData> perfValues { get; private set; }

        public double rowHead { get; private set; }

        public double rowValue { get; private set; }

        public SelectTableRow(double head, double value)
        {
            perfValues = new List<PerfData>();
            rowHead = head;
            rowValue = value;
        }

        public double GetData(int col, Params param)
        {
            if (col >= 0 && col < perfValues.Count)
            {
                return perfValues[col].getValue(param);
            }
            throw new IndexOutOfRangeException("No column found");
        }

        public ErrorCode ErrorNumber(int col)
        {
            if (col >= 0 && col < perfValues.Count)
            {
                return perfValues[col].errorCode;
            }
            return ErrorCode.NoData;
        }

        public double LoadRatio(int col)
        {
            if (col >= 0 && col < perfValues.Count)
            {
                return perfValues[col].getValue(Params.LoadRatio);
            }
            return 0.0;
        }
    }
}

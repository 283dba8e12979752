/*
 * Holds a grid of performance results whose column and row headers are temperatures. When built
 * from a CustomTableModel, each header is kept both as given and converted to SI with the model's
 * units, at matching list positions. Each SelectTableRow holds one PerfData per column. Its
 * accessors treat a missing column differently: GetData throws, ErrorNumber returns NoData and
 * LoadRatio returns 0.
 */
using SelectBusiness.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SelectBusiness.SelectObjects
{
    [DataObject]
    public class TableObject
    {
        /// <summary>
        /// Starts with empty lists; units is left unset here and also by the CustomTableModel
        /// constructor.
        /// </summary>
        public TableObject()
        {
            theRows = new List<SelectTableRow>();
            columnHeads = new List<double>();
            columnValues = new List<double>();
        }
        public List<SelectTableRow> theRows { get; set; }
        public MeasurementUnits units { get; set; }
        public List<double> columnHeads { get; private set; }
        public List<double> columnValues { get; private set; }
        /// <summary>
        /// Empties the rows and both header lists in place, keeping the same list instances and the
        /// units.
        /// </summary>
        public void clear()
        {
            theRows.Clear();
            columnHeads.Clear();
            columnValues.Clear();
        }
        public TableObject(CustomTableModel customTable)
        {
            theRows = new List<SelectTableRow>();
            columnHeads = new List<double>();
            columnValues = new List<double>();
            foreach (var colhead in customTable.ColumnHeaders)
            {
                columnHeads.Add(colhead);
                // columnHeads[i] and columnValues[i] always describe the same column, as given and
                // in SI.
                columnValues.Add(UnitConversions.ConvertToSI(colhead, Params.Temperature, customTable.Units));
            }
            foreach (var rowHeader in customTable.RowHeaders)
            {
                theRows.Add(new SelectTableRow(rowHeader, UnitConversions.ConvertToSI(rowHeader, Params.Temperature, customTable.Units)));
            }
        }
    }
    public class SelectTableRow
    {
        public SelectTableRow(double head, double value)
        {
            perfValues = new List<PerfData>();
            rowHead = head;
            rowValue = value;
        }
        public double rowHead { get; private set; }
        public double rowValue { get; private set; }
        public List<PerfData> perfValues { get; private set; }
        /// <summary>
        /// col is the column position in perfValues; outside 0 to Count − 1 it throws
        /// IndexOutOfRangeException instead of returning a default.
        /// </summary>
        public double GetData(int col, Params param)
        {
            if (col >= 0 && col < perfValues.Count)
                return perfValues[col].getValue(param);
            else
                throw new IndexOutOfRangeException("No column found");
        }
        public ErrorCode ErrorNumber(int col)
        {
            if (col >= 0 && col < perfValues.Count)
                return perfValues[col].errorCode;
            else
                return ErrorCode.NoData;
        }
        public double LoadRatio(int col)
        {
            if (col >= 0 && col < perfValues.Count)
                return perfValues[col].getValue(Params.LoadRatio);
            else
                return 0;
        }
    }
}

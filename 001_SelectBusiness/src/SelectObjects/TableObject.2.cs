/*
 * Holds a grid of temperature headers plus rows of per-column PerfData. columnHeads keeps each
 * header as given, and columnValues holds its SI-converted temperature at the same index; each row
 * likewise keeps both forms. The CustomTableModel constructor converts with the model's Units, and
 * clear() empties the rows and both header lists together so their indexes stay aligned.
 */
using SelectBusiness.Models;
using System.Collections.Generic;
using System.ComponentModel;

namespace SelectBusiness.SelectObjects
{
    [DataObject]
    public class TableObject
    {
        public List<SelectTableRow> theRows { get; set; }

        public MeasurementUnits units { get; set; }

        public List<double> columnHeads { get; private set; }

        public List<double> columnValues { get; private set; }

        public TableObject()
        {
            theRows = new List<SelectTableRow>();
            columnHeads = new List<double>();
            columnValues = new List<double>();
        }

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
            foreach (var d in customTable.ColumnHeaders)
            {
                columnHeads.Add(d);
                columnValues.Add(UnitConversions.ConvertToSI(d, Params.Temperature, customTable.Units));
            }
            // Rows start with empty perfValues, so until columns are added their readers report
            // NoData or 0.0 and GetData throws.
            foreach (var d2 in customTable.RowHeaders)
            {
                theRows.Add(new SelectTableRow(d2, UnitConversions.ConvertToSI(d2, Params.Temperature, customTable.Units)));
            }
        }
    }
}

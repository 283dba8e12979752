/*
 * Builds performance tables for a selected model and derives tables from them. When the operating
 * conditions do not match the requirement, both SelectTableData overloads first copy the requested
 * speed and loading onto the model. The model then fills a table for its product class.
 * CompareTableDataOutput turns two tables into per-cell percentage differences.
 * ClearCompressorRows blanks a range of rows in place. The other three methods all work through
 * the one _dataTable field, so a table returned earlier can be altered by a later call.
 */
using System;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;

namespace SelectBusiness
{
    public class TableManager
    {
        /// <summary>
        /// A null model returns the current table untouched. An HLR model gets the standard table
        /// and the compressor class even in the condensing-unit group. A non-HLR model in the
        /// compressor group must be a Compressor, or the cast throws.
        /// </summary>
        public TableObject SelectTableData(BaseModel baseModel, ProductGroup productGroup, OpConditions opConditions, MeasurementUnits units, bool isForPolynomial = false)
        {
            if (baseModel != null)
            {
                if (!opConditions.matchRequirement)
                {
                    baseModel.RequiredHzSpeed = opConditions.SpeedHz;
                    baseModel.requiredLoading = opConditions.percentLoaded;
                }
                if (productGroup == ProductGroup.CondensingUnits)
                {
                    if (!baseModel.isHlr)
                    {
                        baseModel.setStandardTable(_dataTable, units);
                        baseModel.calculateTable(_dataTable, opConditions, ProductClass.CondUnit, units);
                    }
                }
                if (productGroup == ProductGroup.Compressors || baseModel.isHlr)
                {
                    if (baseModel.isHlr)
                    {
                        baseModel.setStandardTable(_dataTable, units);
                    }
                    else
                    {
                        ((Compressor)baseModel).setStandardTable(_dataTable, units, isForPolynomial);
                    }
                    baseModel.calculateTable(_dataTable, opConditions, ProductClass.Compressor, units, isForPolynomial);
                }
                // Only valves and filters are computed. A null CorrectionTable counts as a
                // category other than 'U' and goes ahead, while category 'U' leaves the table as
                // it was.
                if (productGroup == ProductGroup.Components)
                {
                    if (baseModel.Type == BaseModelType.Valve || baseModel.Type == BaseModelType.Filter)
                    {
                        var baseCompModel = (Component)baseModel;
                        if (baseCompModel.CorrectionTable?.Category != (int)'U')
                        {
                            baseCompModel.setStandardTable(_dataTable, opConditions.Subcooling, units);
                            baseCompModel.calculateTable(_dataTable, opConditions, ProductClass.Component, units);
                        }

                    }
                }
            }

            return _dataTable;
        }
        /// <summary>
        /// Replaces the shared table with one built from the custom definition and skips the
        /// standard layout. isForPolynomial reaches compressors and components but not condensing
        /// units.
        /// </summary>
        public TableObject SelectTableData(BaseModel baseModel, ProductGroup productGroup, OpConditions opConditions, MeasurementUnits units, CustomTableModel table, bool isForPolynomial = false)
        {
            if (baseModel != null)
            {
                if (!opConditions.matchRequirement)
                {
                    baseModel.RequiredHzSpeed = opConditions.SpeedHz;
                    baseModel.requiredLoading = opConditions.percentLoaded;
                }
                _dataTable = new TableObject(table);
                switch (productGroup)
                {
                    case ProductGroup.CondensingUnits:
                        baseModel.calculateTable(_dataTable, opConditions, ProductClass.CondUnit, units);
                        break;
                    case ProductGroup.Compressors:
                        baseModel.calculateTable(_dataTable, opConditions, ProductClass.Compressor, units, isForPolynomial);
                        break;
                    case ProductGroup.Components:
                        var baseCompModel = (Component)baseModel;
                        if (baseCompModel.CorrectionTable?.Category != (int)'U')
                        {
                            baseCompModel.calculateTable(_dataTable, opConditions, ProductClass.Component, units, isForPolynomial);
                        }
                        break;
                }
            }

            return _dataTable;
        }

        /// <summary>
        /// Each output cell starts as a copy of the reference cell. Every parameter is then
        /// replaced by the difference as a percent of the reference, after both values are
        /// converted from SI to the table's units and rounded with KRound. The compared table needs
        /// at least the reference's rows and cells, or indexing throws.
        /// </summary>
        public TableObject CompareTableDataOutput(TableObject referenceTable, TableObject compareToTable, CustomTableModel table)
        {
            _dataTable = new TableObject(table);
            if (referenceTable != null && compareToTable != null)
            {
                for (var rowIndex = 0; rowIndex < referenceTable.theRows.Count; rowIndex++)
                {
                    for (var colIndex = 0; colIndex < referenceTable.theRows[rowIndex].perfValues.Count; colIndex++)
                    {
                        var firstPerfData = referenceTable.theRows[rowIndex].perfValues[colIndex];
                        var secondPerfData = compareToTable.theRows[rowIndex].perfValues[colIndex];
                        _dataTable.theRows[rowIndex].perfValues.Add(new PerfData(firstPerfData));
                        for (var count = 1; count < Enum.GetValues(typeof(Params)).Length; count++)//skip temp
                        {
                            var param = (Params)(Enum.GetValues(typeof(Params)).GetValue(count));
                            var value = firstPerfData.getValue(param);
                            var value1 = secondPerfData.getValue(param);
                            var convertedValue = Rounding.KRound(UnitConversions.ConvertFromSI(value, param, table.Units), param);
                            var convertedValue1 = Rounding.KRound(UnitConversions.ConvertFromSI(value1, param, table.Units), param);
                            // A reference of 10.0 against 9.5 gives (10.0 - 9.5) / 10.0 * 100 = 5;
                            // a reference of zero or below yields 0 instead of dividing by it.
                            var valueToInput = convertedValue > 0 ? ((convertedValue - convertedValue1) / convertedValue) * 100 : 0;
                            _dataTable.theRows[rowIndex].perfValues[colIndex].setValue(valueToInput, param);
                        }
                    }
                }
            }
            return _dataTable;
        }
        /// <summary>
        /// Mutates and returns the passed table. Rows whose rowHead lies between rowStart and
        /// rowEnd, both ends included, have every parameter from index 1 on zeroed and each cell
        /// marked NoData.
        /// </summary>
        public TableObject ClearCompressorRows(TableObject viewModel, double rowStart, double rowEnd)
        {
            for (var index = 0; index < viewModel.theRows.Count; index++)
            {
                if (viewModel.theRows[index].rowHead >= rowStart && viewModel.theRows[index].rowHead <= rowEnd)
                {
                    for (var colIndex = 0; colIndex < viewModel.theRows[index].perfValues.Count; colIndex++)
                    {
                        for (var count = 1; count < Enum.GetValues(typeof(Params)).Length; count++)//skip temp
                        {
                            var param = (Params)(Enum.GetValues(typeof(Params)).GetValue(count));
                            viewModel.theRows[index].perfValues[colIndex].setValue(0, param);
                            viewModel.theRows[index].perfValues[colIndex].errorCode = ErrorCode.NoData;
                        }
                    }
                }
            }
            return viewModel;
        }
        /// <summary>
        /// Shared by every call; the first SelectTableData overload fills this instance in place,
        /// while the other methods replace it.
        /// </summary>
        private TableObject _dataTable = new TableObject();
    }
}

using System;
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    /// <summary>
    /// Model class to hold information for a custom table.
    /// </summary>

    [Serializable]
    public class CustomTableModel
    {
        /// <summary>
        /// A unique ID to identify and link selections and project serialization.
        /// </summary>
        public Guid ID { get; set; }
        public Guid UserId { get; set; }

        public string Name { get; set; }
        public MeasurementUnits Units { get; set; }
        /// <summary>
        /// Indicates if this is a condensing unit table.
        /// If this is false, it is a compressor table.
        /// </summary>
        public bool IsCondensingUnitTable { get; set; }

        public List<double> ColumnHeaders { get; set; }
        public List<double> RowHeaders { get; set; }

        public bool IsCustom { get; set; }

        // Custom Range
        public int CustomColumnCount { get; set; }
        public int CustomRowCount { get; set; }
        /// <summary>
        /// Nothing here ties the counts to start, increment and end, or checks the increment.
        /// Whoever fills these must keep them consistent.
        /// </summary>
        public double ColumnStart { get; set; }
        public double ColumnIncrement { get; set; }
        public double ColumnEnd { get; set; }
        public double RowStart { get; set; }
        public double RowIncrement { get; set; }
        public double RowEnd { get; set; }

        /// <summary>
        /// Header lists start empty, not null, and every construction assigns a fresh ID.
        /// </summary>
        public CustomTableModel()
        {
            ID = Guid.NewGuid();
            ColumnHeaders = new List<double>();
            RowHeaders = new List<double>();
        }
    }
}

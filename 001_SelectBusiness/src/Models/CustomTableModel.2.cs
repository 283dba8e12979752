/*
 * Serializable definition of a user-defined table: measurement units, a condensing-unit flag,
 * explicit column and row header lists, and start, increment and end ranges with counts for custom
 * axes. The constructor assigns a new random ID and empty header lists.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    [System.Serializable]
    public class CustomTableModel
    {
        public Guid ID { get; set; }
        public Guid UserId { get; set; }

        public String Name { get; set; }

        public MeasurementUnits Units { get; set; }

        public bool IsCondensingUnitTable { get; set; }

        public List<Double> ColumnHeaders { get; set; }

        public List<Double> RowHeaders { get; set; }

        /// <summary>
        /// Nothing in this class ties IsCustom, the counts or the ranges below to the header lists,
        /// so code that sets one side must keep the other in step.
        /// </summary>
        public bool IsCustom { get; set; }

        public int CustomColumnCount { get; set; }

        public int CustomRowCount { get; set; }

        public Double ColumnStart { get; set; }

        public Double ColumnIncrement { get; set; }

        public Double ColumnEnd { get; set; }

        public Double RowStart { get; set; }

        public Double RowIncrement { get; set; }

        public Double RowEnd { get; set; }

        public CustomTableModel()
        {
            //Initialize the model for JSON Conversion
            this.ID = Guid.NewGuid();
            this.ColumnHeaders = new List<Double>();
            this.RowHeaders = new List<Double>();
        }
    }
}

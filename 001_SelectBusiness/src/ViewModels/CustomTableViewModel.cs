/*
 * Defines the row and column headers of a user table, either left empty or generated from start,
 * end and step values chosen by measurement unit. The second constructor picks the ranges from the
 * units, steps from start to end to fill ColumnHeaders and RowHeaders, and records the counts.
 * Each instance gets a fresh Guid.
 */
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
	public class CustomTableViewModel : ViewModelBase
	{
		public Guid ID { get; set; }

		public Guid UserId { get; set; }

		public string Name { get; set; }

		public MeasurementUnits Units { get; set; }

		public bool IsCondensingUnitTable { get; set; }

		public List<double> ColumnHeaders { get; set; }

		public List<double> RowHeaders { get; set; }

		public bool IsCustom { get; set; }

		public int CustomColumnCount { get; set; }

		public int CustomRowCount { get; set; }

		public double ColumnStart { get; set; }

		public double ColumnIncrement { get; set; }

		public double ColumnEnd { get; set; }

		public double RowStart { get; set; }

		public double RowIncrement { get; set; }

		public double RowEnd { get; set; }

		public CustomTableViewModel()
		{
			// This constructor leaves the headers empty and every range value at 0.
			this.ID = Guid.NewGuid();
			this.ColumnHeaders = new List<double>();
			this.RowHeaders = new List<double>();
		}

		public CustomTableViewModel(Guid userId, MeasurementUnits units, bool isCondensingUnitTable, string name)
		{
			this.ID = Guid.NewGuid();
			Name = name;

			this.UserId = userId;
			this.ColumnHeaders = new List<double>();
			this.RowHeaders = new List<double>();
			this.Units = units;
			this.IsCondensingUnitTable = isCondensingUnitTable;
			IsCustom = false;

			// SI and KCal use identical ranges.
			switch (Units)
			{
				case MeasurementUnits.SI:
					ColumnStart = -25;
                    ColumnEnd = 15;
					ColumnIncrement = 5;
					RowStart = 25;
					RowIncrement = 5;
                    RowEnd = 65;
					break;
				case MeasurementUnits.Imperial:
					ColumnStart = -15;
                    ColumnEnd = 55;
					ColumnIncrement = 10;
					RowStart = 60;
					RowIncrement = 10;
                    RowEnd = 130;
					break;
				case MeasurementUnits.KCal:
					ColumnStart = -25;
                    ColumnEnd = 15;
					ColumnIncrement = 5;
					RowStart = 25;
					RowIncrement = 5;
                    RowEnd = 65;
					break;
			}

			int columnCount = 1;
            double i;
            // Adds values from start to end inclusive, with a cap of 22 headers. For SI, -25 to 15
            // in steps of 5 gives 9 columns; for Imperial, -15 to 55 in steps of 10 gives 8.
            for (i = ColumnStart; columnCount <= 22 && i <= ColumnEnd; i += ColumnIncrement, columnCount++)
			{
				this.ColumnHeaders.Add(i);
			}

			int rowCount = 1;
			// Rows follow the same pattern: SI 25 to 65 in steps of 5 gives 9, and Imperial 60 to
			// 130 in steps of 10 gives 8.
			for (double j = RowStart; rowCount <= 22 && j <= RowEnd; j += RowIncrement, rowCount++)
			{
				this.RowHeaders.Add(j);
			}
			// The counts are taken from the generated lists, so they always match the headers.
			this.CustomColumnCount = this.ColumnHeaders.Count;
			this.CustomRowCount = this.RowHeaders.Count;
		}
	}
}

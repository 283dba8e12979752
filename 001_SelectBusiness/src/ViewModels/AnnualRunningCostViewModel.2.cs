/*
 * Presents annual running cost results: per-condition Details columns, a TotalColumn, the tariffs
 * given to the constructor, and string results computed on each read from the totals.
 */
using System.Collections.Generic;
using static Dorrevia.Lorronex.SelectConfiguration.ExtensionMethods;

namespace SelectBusiness.ViewModels
{
	public class AnnualRunningCostViewModel : ViewModelBase
	{
		private string _decimalSeparator;

		#region Properties

		/// <summary>
		/// Tariffs are private and set only by the constructor, so costs at other rates need a new
		/// instance.
		/// </summary>
		private decimal DayElectricityCost { get; set; }
		private decimal NightElectricityCost { get; set; }
		public string RefrigerantName { get; set; }
		public double Load { get; set; }
		public double NightLoad { get; set; }
		public double EvapTemp { get; set; }
		public double SuctionSuperheat { get; set; }
		public double MinCondensing { get; set; }
		public string CurrencySymbol { get; set; }

		public string DecimalSeparator
		{
			// Falls back to a point when nothing or null has been assigned.
			get { return _decimalSeparator ?? "."; }
			set { _decimalSeparator = value; }
		}

		public string AnnualRunningCost
		{
			get
			{
				// Energy is cast to decimal before multiplying by the tariffs: 1000 kWh by day at
				// 0.20 plus 500 kWh by night at 0.10 gives 250, rounded to 2 decimals.
				return ((decimal) TotalColumn.DayInputKWH*DayElectricityCost + (decimal) TotalColumn.NightInputKWH*NightElectricityCost).ToRoundedString(2, DecimalSeparator);
			}
		}

		public string SeasonalEfficiency
		{
			get
			{
				double annualKwh = TotalColumn.DayInputKWH + TotalColumn.NightInputKWH;

				// Capacity hours per input kWh, rounded to 3 decimals; when annual input is zero
				// or below, the fixed string "0.000" is returned instead of dividing.
				return annualKwh > 0
					? ((TotalColumn.DayCapacityHours + TotalColumn.NightCapacityHours)/annualKwh).ToRoundedString(3, DecimalSeparator)
					: "0.000";
			}
		}

		public string AnnualInput { get { return (TotalColumn.DayInputKWH + TotalColumn.NightInputKWH).ToRoundedString(0, DecimalSeparator); } }

		public string AnnualHeatRejection { get { return (TotalColumn.DayHeatRejectionKWH + TotalColumn.NightHeatRejectionKWH).ToRoundedString(0, DecimalSeparator); } }

		public List<AnnualRunningCostDetailViewModel> Details { get; set; }

		public AnnualRunningCostDetailViewModel TotalColumn { get; set; }

		public bool IsError { get; set; }
		public string Error { get; set; }
		public string ErrorToolTip { get; set; }

		// Variable Speed related items
		public bool IsVariableSpeed { get; set; }
		public string SpeedUnity { get; set; }
		public string Requirement { get; set; }

		#endregion Properties

		public AnnualRunningCostViewModel(decimal dayElectricityCost, decimal nightElectricityCost)
		{
			DayElectricityCost = dayElectricityCost;
			NightElectricityCost = nightElectricityCost;

			Details = new List<AnnualRunningCostDetailViewModel>();
			// TotalColumn starts as an empty column, so the computed properties read zeros instead
			// of failing on null until it is filled or replaced.
			TotalColumn = new AnnualRunningCostDetailViewModel();
		}
	}
}

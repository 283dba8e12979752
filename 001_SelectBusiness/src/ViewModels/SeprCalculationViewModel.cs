/*
 * Holds a Sepr calculation for display. It keeps a list of item rows, each with separate LT and MT
 * value strings. It also has flags for which of the LT and MT sides are present and for UsesCopLt
 * and UsesCopMt. The remaining details are kept as preformatted text.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
	public class SeprCalculationViewModel : ViewModelBase
	{
		public List<SeprDataItemViewModel> Items { get; set; }
		public bool HasLt { get; set; }
		public bool HasMt { get; set; }
		public bool UsesCopLt { get; set; }
		public bool UsesCopMt { get; set; }

		public string CapacityControl { get; set; }
		public string ContactDetails { get; set; }
		public string DegredationCoefficientLt { get; set; }
		public string DegredationCoefficientMt { get; set; }
		public string UsedSGR { get; set; }
		public string UsedSuctionUnit { get; set; }
		public string LiquidReceiverPressure { get; set; }
		public string LiquidReceiverPressureUnit { get; set; }

		/// <summary>
		/// Only Items is created, and every string detail stays null until set.
		/// </summary>
		public SeprCalculationViewModel()
		{
			Items = new List<SeprDataItemViewModel>();
		}
	}

	/// <summary>
	/// One row of the calculation. Values, unit and details are plain strings, so any formatting
	/// has to be done before they are stored.
	/// </summary>
	public class SeprDataItemViewModel
	{
		public string Item { get; set; }
		public string Symbol { get; set; }
		public string LtValue { get; set; }
		public string MtValue { get; set; }
		public string Unit { get; set; }
		public string SubcoolingDetails { get; set; }
		public string SpeedDetails { get; set; }
		public bool IsSectionHeader { get; set; }
	}
}

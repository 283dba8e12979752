/*
 * Plain property bag with no logic: integer indices and frequency, double temperatures, pressures,
 * superheat and subcooling, and four boolean flags, all set after the empty constructor.
 */
namespace SelectBusiness.Mobile
{
	public class ExternalQuerySettings
	{
		#region Public Properties

		public int BaseModelIndex { get; set; }

		public int RefrigerantIndex { get; set; }

		public int PowerSupplyIndex { get; set; }

		public int PowerFrequency { get; set; }

		public double EvaporatingTemperature { get; set; }

		public double EvaporatingPressure { get; set; }

		public double CondensingPressure { get; set; }

		public double CondensingTemperature { get; set; }

		public double SuctionGasReturnTemperature { get; set; }

		public double Superheat { get; set; }

		public double Subcooling { get; set; }

		public double LiquidTemperature { get; set; }

		/// <summary>
		/// These flags are only stored here; nothing in this class ties them to the values above.
		/// </summary>
		public bool useEvapTemp { get; set; }

		public bool useCondTemp { get; set; }

		public bool useSGR { get; set; }

		public bool useLiq { get; set; }

		public ExternalQuerySettings()
		{
		}

		#endregion
	}
}

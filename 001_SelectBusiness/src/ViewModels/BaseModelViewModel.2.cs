/*
 * Holds the identity, refrigerant, power supply, speed and many feature flags of one model entry
 * as settable properties; IsHeatReclaimTranscrit is the only value derived from others.
 */
namespace SelectBusiness.ViewModels
{
	public class BaseModelViewModel : BaseModelViewModelBase
	{
		// Class for Database Model definitions

		#region Members

		public string Name { get; set; }
		public int Index { get; set; }
		public bool IsCert { get; set; }
		public string FamilyType { get; set; }
		public bool IsVariableSpeed { get; set; }
		public bool IsDigital { get; set; }
		public bool IsVapourInjection { get; set; }
		/// <summary>
		/// True only when IsHeatReclaim is set and an attached refrigerant reports IsCO2; a null
		/// Refrigerant gives false instead of throwing.
		/// </summary>
		public bool IsHeatReclaimTranscrit { get { return this.IsHeatReclaim && this.Refrigerant != null && this.Refrigerant.IsCO2; } }
		public bool IsSemi { get; set; }
		public int RestrictionCode { get; set; }
		public RefrigerantViewModel Refrigerant { get; set; }
		public int FamilyId { get; set; }

		public int PowerSupplyIndex { get; set; }

		public string PowerSupplyName { get; set; }

		
		public string VoltageAndPhase { get; set; }

		/// <summary>
		/// SpeedHz and SpeedRPM are stored independently; nothing here keeps them in step, so
		/// whoever sets one must convert for the other, e.g. with UnitConversions.ConvertHzToRpm.
		/// </summary>
		public double SpeedHz { get; set; }

		public double SpeedRPM { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this model is high leak rate.
		/// </summary>
		/// <value><c>true</c> if this instance is hlr.; otherwise, <c>false</c>.</value>
		public bool IsHLR { get; set; }

		public string Brand { get; set; }

		public string ApplicationRange { get; set; }

		public string DocumentationURL { get; set; }

		public string SparePartsKey { get; set; }

		public bool IsErpCompliant { get; set; }

		public bool IsInverter { get; set; }

		public bool IsCo2Unit { get; set; }

		public bool IsOfficialModel { get; set; }

		public bool IsCustom { get; set; }

		public bool IsEvi { get; set; }

		public bool IsMusselUnit { get; set; }

		public bool IsMusselCompressor { get; set; }

		public bool IsTL { get; set; }

		public bool IsSynchronous { get; set; }

    public bool IsHeatingCompressor { get; set; }

    public bool IsBigStreamModel { get; set; }

		public bool IsUsing20Coefficients { get; set; }

		public bool IsOMLevelWater { get; set; }

		public bool IsCo2ElectroPWM { get; set; }

		#endregion Members

		public BaseModelViewModel()
		{
			this.Name = string.Empty;
			this.FamilyType = string.Empty;
			// Index and PowerSupplyIndex start at -1 rather than 0, so an unset choice is not
			// mistaken for the first entry; Refrigerant starts null, which makes
			// IsHeatReclaimTranscrit false.
			this.Index = -1;			
			this.Refrigerant = null;
			this.PowerSupplyIndex = -1;
			this.RestrictionCode = 0;
		}
		
	}
}

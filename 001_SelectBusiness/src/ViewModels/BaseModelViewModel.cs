/*
 * Holds the descriptive data for one base model as plain settable properties, and adds two
 * computed flags that combine these with the category checks inherited from the base class. The
 * constructor gives an unfilled instance recognisable defaults: Index and PowerSupplyIndex of -1,
 * empty Name and FamilyType, and no Refrigerant.
 */
using SelectBusiness;
using System;

namespace SelectBusiness.ViewModels
{
	public class BaseModelViewModel : BaseModelViewModelBase
	{
		public string Name { get; set; }

		public int Index { get; set; }

		public bool IsCert { get; set; }

		public string FamilyType { get; set; }

		public bool IsVariableSpeed { get; set; }

		public bool IsDigital { get; set; }

		public bool IsVapourInjection { get; set; }

		public bool IsSemi { get; set; }

		public int RestrictionCode { get; set; }

		public RefrigerantViewModel Refrigerant { get; set; }

		public int FamilyId { get; set; }

		public int PowerSupplyIndex { get; set; }

		public string PowerSupplyName { get; set; }

		public string VoltageAndPhase { get; set; }

		public double SpeedHz { get; set; }

		public double SpeedRPM { get; set; }

		public bool IsHLR { get; set; }

		public string Brand { get; set; }

		public string ApplicationRange { get; set; }

		public string DocumentationURL { get; set; }

		public string SparePartsKey { get; set; }

		public bool IsErpCompliant { get; set; }

		public bool IsInverter { get; set; }

		public bool IsCo2Unit { get; set; }

		public bool IsSystemChargeCompatible { get; set; }

		/// <summary>
		/// Is model with full wording for OM level (official).
		/// Defined means official / not defined means custom
		/// </summary>
		public bool IsOfficialModel { get; set; }

		/// <summary>
		/// Is a model selected in custom compressor list?
		/// May overwrite IsOfficialModel in the case of e65HC
		/// </summary>
		public bool IsCustom { get; set; }

		public bool IsEvi { get; set; }

		public bool IsMusselUnit { get; set; }

		public bool IsMusselCompressor { get; set; }

		public bool IsTandemCompressor { get; set; }

		public bool IsTL { get; set; }

		public bool IsBoosterCycleCompatible { get; set; }

		public bool IsSynchronous { get; set; }

		public bool IsHeatingCompressor { get; set; }

		public bool IsBigStreamModel { get; set; }

		public bool IsUsing20Coefficients { get; set; }

		public bool IsOMLevelWater { get; set; }

		public bool IsCo2ExpansionPWM { get; set; }

		public bool IsCo2InjectionPWM { get; set; }

		public bool IsCo2SuctionDuty { get; set; }

		/// <summary>
		/// True only for the liquid injection category when the CO2 injection PWM flag is not also
		/// set, so a model with IsCo2InjectionPWM true never counts here, even in that category.
		/// </summary>
		public bool IsOriginalObbemexLiquidInjection
		{
			get { return IsObbemexLiquidInjection && !IsCo2InjectionPWM; }
		}

		/// <summary>
		/// Checks Refrigerant for null before reading IsCO2, so a heat reclaim model with no
		/// refrigerant yields false instead of throwing.
		/// </summary>
		public bool IsHeatReclaimTranscrit
		{
			get { return IsHeatReclaim && Refrigerant != null && Refrigerant.IsCO2; }
		}

		public BaseModelViewModel()
		{
			// Empty strings rather than null let callers compare or concatenate Name and
			// FamilyType without null checks.
			Name = string.Empty;
			FamilyType = string.Empty;
			Index = -1;
			Refrigerant = null;
			PowerSupplyIndex = -1;
			RestrictionCode = 0;
		}
	}
}

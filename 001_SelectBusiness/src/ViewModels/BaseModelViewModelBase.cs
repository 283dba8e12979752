/*
 * Classifies a model by a single CategoryType value. Each single-category flag compares
 * BaseModelFamilyType with one category through Is, and the group flags for filter drier, solenoid
 * and transcritical valve combine those flags with OR. Because only one value is stored, at most
 * one single-category flag is true at a time, while a group flag is true when any of its members
 * is.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
	public class BaseModelViewModelBase : ViewModelBase
	{
		/// <summary>
		/// The one category the model belongs to; every flag below derives from it, so changing it
		/// changes them all together.
		/// </summary>
		public CategoryType BaseModelFamilyType { get; set; }

		public bool IsSuctionDuty
		{
			get { return Is(CategoryType.SuctionDuty); }
		}

		public bool IsLiquidHeadPressureDuty
		{
			get { return Is(CategoryType.LiquidHeadPressureDuty); }
		}

		public bool IsHPV
		{
			get { return Is(CategoryType.ObbemexHPV); }
		}

		public bool IsBPV
		{
			get { return Is(CategoryType.ObbemexBPV); }
		}

		public bool IsSuctionLineFilterDrier
		{
			get { return Is(CategoryType.SuctionLineFilterDrier); }
		}

		public bool IsLiquidLineFilterDrier
		{
			get { return Is(CategoryType.LiquidLineFilterDrier); }
		}

		public bool IsFilterDrier
		{
			get { return IsSuctionLineFilterDrier || IsLiquidLineFilterDrier; }
		}

		public bool IsLiquidLineSolenoid
		{
			get { return Is(CategoryType.LiquidLineSolenoid); }
		}

		public bool IsHotGasSolenoid
		{
			get { return Is(CategoryType.HotGasSolenoid); }
		}

		public bool IsSuctionLineSolenoid
		{
			get { return Is(CategoryType.SuctionLineSolenoid); }
		}

		public bool IsSolenoid
		{
			get { return IsLiquidLineSolenoid || IsHotGasSolenoid || IsSuctionLineSolenoid; }
		}

		public bool IsSuctionAccumulator
		{
			get { return Is(CategoryType.SuctionAccumulator); }
		}

		public bool IsOilSeparator
		{
			get { return Is(CategoryType.OilSeparator); }
		}

		public bool IsTranscritValve
		{
			get { return IsHPV || IsBPV; }
		}

		public bool IsHotGasBypass
		{
			get { return Is(CategoryType.HotGasBypass); }
		}

		public bool IsHotGasBypassRegulator
		{
			get { return Is(CategoryType.HotGasBypassRegulator); }
		}

		public bool IsHeatReclaim
		{
			get { return Is(CategoryType.HeatReclaim); }
		}

		public bool IsOilManagement
		{
			get { return Is(CategoryType.OilManagement); }
		}

		public bool IsObbemexLiquidInjection
		{
			get { return Is(CategoryType.ObbemexLiquidInjection); }
		}

		public bool IsEvapBypassRegulator
		{
			get { return Is(CategoryType.EvapBypassRegulator); }
		}

		/// <summary>
		/// Plain equality test behind every single-category flag; derived classes can call it for
		/// categories that have no named flag.
		/// </summary>
		public bool Is(CategoryType categoryType)
		{
			return this.BaseModelFamilyType == categoryType;
		}
	}
}

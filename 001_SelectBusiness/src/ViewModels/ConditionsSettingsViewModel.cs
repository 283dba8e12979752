/*
 * Gathers the inputs of a selection run in one object: units, product view, refrigerant and power
 * supply choices, speed settings, operating conditions, system charge piping, booster cycle and
 * flash tank limits, cost settings, and valve or component filters. Most members are plain
 * settable values. The few derived properties mostly combine View with flags of the selected
 * BaseModel. Nullable doubles let a condition stay unset. The min and max pairs are plain values,
 * and nothing in this class enforces them. The constructor creates the two index lists and the
 * component filter, so these are not null on a new instance.
 */
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
	public class ConditionsSettingsViewModel : ViewModelBase
	{
		public MeasurementUnits Units { get; set; }

		public ProductGroup View { get; set; }

		/// <summary>
		/// True for any compressor view, and for a condensing unit view only when the base model is
		/// an HLR unit; a missing BaseModel counts as not HLR.
		/// </summary>
		public bool IsCompressorOrHlr
		{
			get { return View == ProductGroup.Compressors || (View == ProductGroup.CondensingUnits && (BaseModel?.IsHLR ?? false)); }
		}

		/// <summary>
		/// Mirrors the condensing unit half of IsCompressorOrHlr. A condensing unit view with no
		/// BaseModel counts as non-HLR, so within that view exactly one of the two properties is
		/// true.
		/// </summary>
		public bool IsNonHlrCondensingUnit
		{
			get { return View == ProductGroup.CondensingUnits && (BaseModel == null || !BaseModel.IsHLR); }
		}

		/// <summary>
		/// Nullable so that no refrigerant chosen can be told apart from index 0.
		/// </summary>
		public int? RefrigerantIndex { get; set; }

		public RefrigerantViewModel PrimaryRefrigerant { get; set; }

		/// <summary>
		/// List form alongside the single nullable RefrigerantIndex; the constructor makes it empty
		/// rather than null.
		/// </summary>
		public List<int> SelectedRefrigerantIndexes { get; set; }

		public string RefrigerantNames { get; set; }

		public string RefrigerantNamesWithTempRef { get; set; }

		public bool IsTranscrit { get; set; }

		public bool IsCondPressCritPoint { get; set; }

		public bool IsCondTempCritPoint { get; set; }

		public bool UseMidPoint { get; set; }

		public int PowerFrequency { get; set; }

		public int? PowerSupplyIndex { get; set; }

		public string DefaultPowerSupplyName { get; set; }

		public string PowerSupplyNames { get; set; }

		public List<int> SelectedPowerSupplyIndexes { get; set; }

		public int ModelFilterIndex { get; set; }

		public int ErpFilterIndex { get; set; }

		public int EviSetupFilterIndex { get; set; }

		public double PercentLoaded { get; set; }

		public double RpmSpeed { get; set; }

		public double SpeedHz { get; set; }

		/// <summary>
		/// Passes SpeedHz and the InverterSpeed parameter to Rounding.KRound for display, while
		/// SpeedHz itself keeps its unrounded value.
		/// </summary>
		public double SpeedHzLabel
		{
			get { return Rounding.KRound(SpeedHz, SelectBusiness.SelectObjects.Params.InverterSpeed); }
		}

		public double NominalSpeed { get; set; }

		public int SpeedTypeIndex { get; set; }

		public bool IsSynchronous { get; set; }

		public double MaxSpeedRpm { get; set; }

		public double MaxSpeedHz { get; set; }

		public double MaxSpeedRangeHz { get; set; }

		public double MinSpeedRpm { get; set; }

		public double MinSpeedHz { get; set; }

		public double MinSpeedRangeHz { get; set; }

		/// <summary>
		/// Each bound is rounded to a whole number and then cast to int, so 24.6 and 90.4 give "25
		/// - 90". Math.Round uses banker's rounding by default, so 24.5 gives 24.
		/// </summary>
		public string SpeedRangeLabel
		{
			get { return string.Format("{0} - {1}", (int)Math.Round(MinSpeedRangeHz), (int)Math.Round(MaxSpeedRangeHz)); }
		}

		public bool UseRequirement { get; set; }

		public double? Requirement { get; set; }

		public double? RequiredPressureDiff { get; set; }

		public int CapRequirementType { get; set; }

		public bool IsManualSelection { get; set; }

		public BaseModelViewModel BaseModel { get; set; }

		public int? BaseModelIndex { get; set; }

		public string BaseModelName { get; set; }

		public int? CompressorIndex { get; set; }

		public int? CondensingUnitIndex { get; set; }

		public string CompressorName { get; set; }

		public string CondensingUnitName { get; set; }

		public double LiquidLineDiameter { get; set; }

		public double LiquidLineLength { get; set; }

		public double SuctionLineDiameter { get; set; }

		public double SuctionLineLength { get; set; }

		public double EvaporatorInnerVolume { get; set; }

		public double EvaporatorFillingLevel { get; set; }

		public bool AsercomPresetAvailable { get; set; }

		public bool ValidForAsercomPreset { get; set; }

		public bool OpCondsInAsercomEnvelope { get; set; }

		public bool ValidForObbemexPreset { get; set; }

		public bool IsErpCompliant { get; set; }

		public bool IsAHRI { get; set; }

		public bool EvapIsTemp { get; set; }

		public bool CondIsTemp { get; set; }

		public bool CondIsTempBubble { get; set; }

		public bool UseSgr { get; set; }

		public bool UseLiq { get; set; }

		public bool UseUsefulSuperheat { get; set; }

		/// <summary>
		/// Nullable operating conditions: null marks a value that was not entered, which is
		/// distinct from zero.
		/// </summary>
		public double? LiquidTemp { get; set; }

		public double? Subcooling { get; set; }

		public double? CoolGasTemp { get; set; }

		public double? EvaporatingTemp { get; set; }

		public double? EvaporatingPressure { get; set; }

		public double? CondensingTemp { get; set; }

		public double? CondensingPressure { get; set; }

		public double? CondensingTempBubble { get; set; }

		public double? Superheat { get; set; }

		public double? SGR { get; set; }

		public double? Ambient { get; set; }

		public double? UsefulSuperheat { get; set; }

		public double? SuctionLinePd { get; set; }

		public double? DischargeLinePd { get; set; }

		public double? LiquidLineTempRise { get; set; }

		public bool SystemView { get; set; }

		public double DischargePressure { get; set; }

		public double SuctionPressure { get; set; }

		public double? SystemPressureDrop { get; set; }

		public double? SystemCoolingCapacity { get; set; }

		public double PressureDiff { get; set; }

		public int CycleOptionIndex { get; set; }

		public double InputFlashTankPressure { get; set; }

		public double MinFlashTankPress { get; set; }

		public double MaxFlashTankPress { get; set; }

		public double? DeltaTEconomizer { get; set; }

		public double? EconomizerSuperheat { get; set; }

		/// <summary>
		/// Both conditions must hold. With CycleOptionIndex equal to BoosterSystem but
		/// IsBoosterCycleCompatible false, the result is false, and a missing BaseModel also yields
		/// false.
		/// </summary>
		public bool UseBoosterCycle
		{
			get { return (BaseModel?.IsBoosterCycleCompatible ?? false) && CycleOptionIndex == (int)SystemCycleOptions.BoosterSystem; }
		}

		public double? EvapCapacityMT { get; set; }

		public double? EvapCapacityLT { get; set; }

		public double? InputFlashTankTemp { get; set; }

		public double? EvapTempMT { get; set; }

		public double? EvapTempLT { get; set; }

		public double MinTgc { get; set; }

		public double MaxTgc { get; set; }

		public double MinFlashTankTemp { get; set; }

		public double MaxFlashTankTemp { get; set; }

		public double MinEvapMT { get; set; }

		public double MaxEvapMT { get; set; }

		public double MinEvapLT { get; set; }

		public double MaxEvapLT { get; set; }

		public bool FamiliesAreSelected { get; set; }

		public bool MatchesLowTempPresets { get; set; }

		public bool MatchesMedTempPresets { get; set; }

		public bool MatchesHighTempPresets { get; set; }

		public string TemperatureUnit { get; set; }

		public string TempDiffUnit { get; set; }

		public string PressureUnit { get; set; }

		public string CapacityUnit { get; set; }

		public string SysChargeDiamUnit { get; set; }

		public string SysChargeLenUnit { get; set; }

		public string Location { get; set; }

		public string LocationKey { get; set; }

		public string Currency { get; set; }

		public int CSVFormat { get; set; }

		/// <summary>
		/// decimal keeps the entered electricity prices exact in base ten.
		/// </summary>
		public decimal DayElectricityCost { get; set; }

		public decimal NightElectricityCost { get; set; }

		public SpeedLabel SpeedLabelKey { get; set; }

		public double MinEvap { get; set; }

		public double MaxEvap { get; set; }

		public double MinCond { get; set; }

		public double MaxCond { get; set; }

		public double MinPressureDrop { get; set; }

		public double MaxPressureDrop { get; set; }

		public bool MusselAutoMode { get; set; }

		public bool MusselAutoModeAvailable { get; set; }

		public bool IsFixSpeedRunning { get; set; }

		public decimal MusselAutoDischAbsPressure { get; set; }

		public decimal DiagramFlashTankTemp { get; set; }

		public decimal DiagramFlashTankPressure { get; set; }

		public int SelectedValveConnectionType { get; set; }

		public int SelectedValveSystemOfUnits { get; set; }

		public int SelectedValveMOPFlag { get; set; }

		public int SelectedValveEqualizerType { get; set; }

		public int SelectedValveValveType { get; set; }

		public bool ShowConnectionTypeFilter { get; set; }

		public bool ShowMOPFlagFilter { get; set; }

		public bool ShowEqualizerTypeFilter { get; set; }

		/// <summary>
		/// Whether or not to show valve type filter.
		/// </summary>
		public bool ShowValveTypeFilter { get; set; }

		/// <summary>
		/// Whether valve type is electro valve.
		/// </summary>
		public bool IsElectroValveSelected { get; set; }

		public bool IsAdvanceSearchMode { get; set; }

		public bool IsSystemChargeInputFilled { get; set; }

		/// <summary>
		/// Created in the constructor, so it is non-null on a new instance unless it is replaced.
		/// </summary>
		public ComponentFilterViewModel ComponentFilter { get; set; }

		public bool ShowComponentManufacturerFilter { get; set; }

		public bool ShowReqForSelectedFamily { get; set; }

		public FamilyTypeSelectionViewModel SelectedFamilyType { get; set; }

		/// <summary>
		/// Only the two index lists and ComponentFilter are created here. BaseModel,
		/// PrimaryRefrigerant, SelectedFamilyType and all strings start as null, and the derived
		/// properties above tolerate a null BaseModel.
		/// </summary>
		public ConditionsSettingsViewModel()
		{
			this.SelectedRefrigerantIndexes = new List<int>();
			this.SelectedPowerSupplyIndexes = new List<int>();
			this.ComponentFilter = new ComponentFilterViewModel();
		}
	}
}

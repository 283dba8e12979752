/*
 * Contract for the saved state of one web selection project. It covers the product group in view,
 * family and refrigerant choices, power supply, capacity requirement, speed and loading, operating
 * conditions and costs, line and evaporator data, valve parameters and a search filter. Every
 * member has both a getter and a setter, and an interface carries no defaults, so what an unset
 * project holds depends on the implementing class.
 */
using SelectBusiness.SelectObjects;
using System.Collections.Generic;

namespace SelectBusiness.Abstract
{
    public interface IWebProjectSettings
    {
        /// <summary>
        /// ProductGroup.NotSet has the value 0, so an unassigned field of this type reads as
        /// NotSet.
        /// </summary>
        ProductGroup View { get;set; }

        bool ShowCustomFamilies { get;set; }

        Dictionary<string, bool> Visibility { get; set; }

        string FamilyData { get; set; }

        string CustomFamilyData { get; set; }

        int[] RefrigerantIndexes { get; set; }    

        int PowerSupplyIndex { get; set; }

        int[] PowerSupply50Indexes { get; set; }

        int[] PowerSupply60Indexes { get; set; }

        int PowerFrequency { get; set; }

        int ModelFilterIndex { get; set; }

        bool UseRequirement { get; set; }

        double Requirement { get; set; }

        double RequiredPressureDiff { get; set; }

        int CapRequirementType { get; set; }

        /// <summary>
        /// Nullable, so "no model selected" (null) stays distinct from index 0.
        /// </summary>
        int? SelectedModelIndex { get; set; }
        
        decimal Speed { get; set; }
        
        decimal NominalSpeed { get; set; }

        int SpeedTypeIndex { get; set; }

        int PercentLoaded { get; set; }

        int ErpFilterIndex { get; set; }

        int EviSetupFilterIndex { get; set; }

        bool AhriSelected { get; set; }

        OpCondsPreset OpConds { get; set; }

        bool UseMidPoint { get; set; }

        string Location { get; set; }

        decimal DayElectricityCost { get; set; }

        decimal NightElectricityCost { get; set; }

        /// <summary>
        /// UseAll and the nullable doubles below use null as a separate state from false or 0.0, so
        /// callers must check HasValue before reading Value, which throws InvalidOperationException
        /// on null.
        /// </summary>
        bool? UseAll { get; set; }

        double? UsefulSuperheat { get; set; }

        double? SuctionLinePd { get; set; }

        double? DischargeLinePd { get; set; }

        double? EviLiquidLineTempRise { get; set; }

        bool IsFixSpeedRunning { get; set; }

        int CycleOptionSelection { get; set; }

        decimal FlashTankPressure { get; set; }

        decimal? DeltaTEconomizer { get; set; }

        decimal? EconomizerSuperHeat { get; set; }

        double LiquidLineDiameter { get; set; }

        double LiquidLineLength { get; set; }

        double SuctionLineDiameter { get; set; }

        double SuctionLineLength { get; set; }

        double EvaporatorInnerVolume { get; set; }

        double EvaporatorFillingLevel { get; set; }
        
        // Valve Parameters
        
        bool IsCOPAutoModeEnabled { get; set; }

        int SelectedValveConnectionType { get; set; }

        int SelectedValveSystemOfUnits { get; set; }
        
        int SelectedValveMOPFlag { get; set; }
        
        int SelectedValveEqualizerType { get; set; }

        int SelectedValveValveType { get; set; }
        
        string SelectedManufacturer { get; set; }

        string SelectedGroup { get; set; }
        
        string SelectedCompModel { get; set; }
        
        //Search filter to be applied to the search results ...
        SelectObjects.SearchFilter SearchFilter { get; set; }       
    }
}

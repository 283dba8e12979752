/*
 * Declares the settings a desktop project exposes for selection: family and refrigerant displays
 * and lists, power supply and frequency, model filters, capacity requirement, the selected
 * compressor, condensing unit and component, evaporating, condensing, suction and liquid
 * conditions, speed and loading, running-cost location and tariffs, and component valve choices.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using SelectBusiness.Abstract.Families;
using SelectBusiness.Abstract.Refrigerants;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    public interface IDesktopProjectSettings
    {
        IFamilyDisplay Families { get; set; }
        IEnumerable<ICustomFamilyViewModel> CustomFamilies { get; set; }
        bool ShowCustomFamilies { get; set; }
        /// <summary>
        /// View, ShowCVInputs and the three temperature-preset flags are getter-only, so
        /// implementers compute them and callers cannot assign them.
        /// </summary>
        ProductGroup View { get; }
        IRefrigerantDisplay Refrigerants { get; set; }
        IEnumerable<IRefrigerantListItem> RefrigerantList { get; set; }
        bool UseMidPoint { get; set; }
        PowerFrequency SelectedPowerFrequency { get; set; }
        IEnumerable<IPowerSupplyListItem> PowerSupplyList { get; set; }
        PowerSupplyViewModel SelectedPowerSupply { get; set; }
        /// <summary>
        /// These filter selections and the valve choices further down are plain int indexes, so no
        /// enum range is enforced at this level.
        /// </summary>
        int ModelsFilterSelection { get; set; }
        int ErpFilterIndex { get; set; }
        int EviSetupFilterIndex { get; set; }
        SearchFilterViewModel SearchFilter { get; set; }
        bool UseRequirement { get; set; }
        decimal Requirement { get; set; }
        decimal RequiredPressureDiff { get; set; }
        CapacityRequirementType SelectedCapRequirementType { get; set; }
        SelectionListRowViewModel SelectedCompressor { get; set; }
        SelectionListRowViewModel SelectedCondensingUnit { get; set; }
        SelectionListRowViewModel SelectedComponent { get; set; }
        bool RegionIsAhri { get; set; }
        /// <summary>
        /// EvapIsTemp and CondIsTemp each sit beside both a temperature and a pressure property;
        /// the interface stores both values and enforces no link between flag and values.
        /// </summary>
        bool EvapIsTemp { get; set; }
        decimal EvaporatingTemperature { get; set; }
        decimal EvaporatingPressure { get; set; }
        bool CondIsTemp { get; set; }
        bool CondIsTempBubble { get; set; }
        decimal CondensingTemperature { get; set; }
        decimal CondensingPressure { get; set; }
        /// <summary>
        /// UseSGR, UseSubcooling and UseUsefulSuperheat likewise sit next to their values with no
        /// relation enforced here.
        /// </summary>
        bool UseSGR { get; set; }
        decimal SuctionGasReturn { get; set; }
        decimal SuctionSuperheat { get; set; }
        bool UseSubcooling { get; set; }
        decimal Subcooling { get; set; }
        decimal LiquidTemperature { get; set; }
        decimal CoolGasTemp { get; set; }
        decimal Ambient { get; set; }
        decimal SystemPressureDrop { get; set; }
        decimal SystemCoolingCapacity { get; set; }
        decimal UsefulSuperheat { get; set; }
        bool UseUsefulSuperheat { get; set; }
        decimal DischargeLinePd { get; set; }
        decimal SuctionLinePd { get; set; }
        decimal LiquidLineTempRise { get; set; }
        bool SystemView { get; set; }
        decimal EvapCapacityMT { get; set; }
        decimal EvapCapacityLT { get; set; }
        decimal InputFlashTankTemp { get; set; }
        decimal EvapTempMT { get; set; }
        decimal EvapTempLT { get; set; }
        bool ShowCVInputs { get;}
        decimal Speed { get; set; }
        decimal NominalSpeed { get; set; }
        decimal PercentLoaded { get; set; }
        int SpeedTypeIndex { get; set; }
        bool IsSynchronous { get; set; }
        bool ShowSpeed { get; set; }
        bool ShowPercentLoaded { get; set; }
        string Location { get; set; }
        /// <summary>
        /// Both tariffs are bare decimals; the currency lives only in SelectedCurrency, so the two
        /// must be read together.
        /// </summary>
        decimal DayElectricityCost { get; set; }
        decimal NightElectricityCost { get; set; }
        CurrencyViewModel SelectedCurrency { get; set; }
        bool IsLowTempPreset { get; }
        bool IsMediumTempPreset { get; }
        bool IsHighTempPreset { get; }
        /// <summary>
        /// The four update flags are settable and nothing in the interface sets or clears them, so
        /// whoever edits the matching inputs owns them.
        /// </summary>
        bool EvapIsUpdated { get; set; }
        bool CondIsUpdated { get; set; }
        bool SuctionIsUpdated { get; set; }
        bool SubcoolingOrLiqTempIsUpdated { get; set; }
        bool MusselAutoMode { get; set; }
        int SelectedValveConnectionType { get; set; }
        int SelectedValveSystemOfUnits { get; set; }
        int SelectedValveMOPFlag { get; set; }
        int SelectedValveEqualizerType { get; set; }
        int SelectedValveValveType { get; set; }
        string SelectedComponentManufacturer { get; set; }
        string SelectedComponentGroup { get; set; }
        string SelectedComponentCompressorModel { get; set; }
    }
}

/* IDesktopProjectSettings.IDesktopProjectSettings
 * ProjectSettings are all the user inputs for the current project.
 * Settings held here will not be kept between sessions.
 *  
 * This is intended to facilitate separation of model and view concerns.
 * Although in some cases it is simpler to use a type defined in the view model, to help avoid
 * mis-using the view model elsewhere, the IDesktopProjectSettings does not see any type from the UI libraries
 * 
 */

using SelectBusiness.SelectObjects;
using System.Collections.Generic;
using SelectBusiness.Abstract.Families;
using SelectBusiness.Abstract.Refrigerants;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// View, ShowCVInputs and the three preset flags are get-only here, so code using this
    /// interface cannot assign them. Every other member is read/write.
    /// </summary>
    public interface IDesktopProjectSettings
    {
        #region common settings

        /// <summary>
        /// app-wide settings reflected here, update IDektopProjectManager representation to change
        /// </summary>

        IFamilyDisplay Families { get; set; }

        /// <summary>
        /// Custom families are held as abstract items, and ShowCustomFamilies is a separate switch
        /// next to the list.
        /// </summary>
        IEnumerable<ICustomFamilyViewModel> CustomFamilies { get; set; }

        bool ShowCustomFamilies { get; set; }

        ProductGroup View { get; }

        #endregion

        #region general UI settings

        /// <summary>
        /// Refrigerants and power supplies are each held twice: as a display object or a list of
        /// abstract items, and as a selected value.
        /// </summary>
        IRefrigerantDisplay Refrigerants { get; set; }

        IEnumerable<IRefrigerantListItem> RefrigerantList { get; set; }

        bool UseMidPoint { get; set; }

        PowerFrequency SelectedPowerFrequency { get; set; }

        IEnumerable<IPowerSupplyListItem> PowerSupplyList { get; set; }

        PowerSupplyViewModel SelectedPowerSupply { get; set; }

        /// <summary>
        /// Filter and cycle selections are stored as plain int indexes rather than typed values.
        /// </summary>
        int ModelsFilterSelection { get; set; }

        int ErpFilterIndex { get; set; }

        int EviSetupFilterIndex { get; set; }

        int CycleOptionSelection { get; set; }

        SearchFilterViewModel SearchFilter { get; set; }

        bool UseRequirement { get; set; }

        /// <summary>
        /// Requirement and RequiredPressureDiff are decimals, while SelectedCapRequirementType
        /// holds the requirement type as an enum-style value.
        /// </summary>
        decimal Requirement { get; set; }

        decimal RequiredPressureDiff { get; set; }

        CapacityRequirementType SelectedCapRequirementType { get; set; }

        /// <summary>
        /// Three separate selected-row slots are kept, for compressors, condensing units and
        /// components, all typed as SelectionListRowViewModel.
        /// </summary>
        SelectionListRowViewModel SelectedCompressor { get; set; }

        SelectionListRowViewModel SelectedCondensingUnit { get; set; }

        SelectionListRowViewModel SelectedComponent { get; set; }

        #endregion

        #region operating cond settings

        /// <summary>
        /// Evaporating and condensing conditions each have both a temperature and a pressure
        /// property, alongside the bool flags EvapIsTemp and CondIsTemp.
        /// </summary>
        bool RegionIsAhri { get; set; }

        bool EvapIsTemp { get; set; }

        decimal EvaporatingTemperature { get; set; }

        decimal EvaporatingPressure { get; set; }

        bool CondIsTemp { get; set; }

        /// <summary>
        /// A second condensing flag kept next to CondIsTemp as an independent bool.
        /// </summary>
        bool CondIsTempBubble { get; set; }

        decimal CondensingTemperature { get; set; }

        decimal CondensingPressure { get; set; }

        bool UseSGR { get; set; }

        decimal SuctionGasReturn { get; set; }

        decimal SuctionSuperheat { get; set; }

        /// <summary>
        /// UseSubcooling sits next to both Subcooling and LiquidTemperature.
        /// SubcoolingOrLiqTempIsUpdated, further down, names either of them.
        /// </summary>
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

        decimal InputFlashTankPressure { get; set; }

        decimal DeltaTEconomizer { get; set; }

        decimal EconomizerSuperHeat { get; set; }

        /// <summary>
        /// SystemView is grouped with paired MT and LT evaporating capacities and temperatures and
        /// the flash tank inputs.
        /// </summary>
        bool SystemView { get; set; }

        decimal EvapCapacityMT { get; set; }

        decimal EvapCapacityLT { get; set; }

        decimal InputFlashTankTemp { get; set; }

        decimal EvapTempMT { get; set; }

        decimal EvapTempLT { get; set; }

        bool ShowCVInputs { get; }

        /// <summary>
        /// Speed and NominalSpeed are decimals and SpeedTypeIndex is another int index. ShowSpeed
        /// and ShowPercentLoaded are settable flags.
        /// </summary>
        decimal Speed { get; set; }

        decimal NominalSpeed { get; set; }

        decimal PercentLoaded { get; set; }

        int SpeedTypeIndex { get; set; }

        bool IsSynchronous { get; set; }

        bool ShowSpeed { get; set; }

        bool ShowPercentLoaded { get; set; }

        #endregion

        #region running cost settings

        /// <summary>
        /// Location is a plain string, the same kind of key that the custom loads methods take.
        /// </summary>
        string Location { get; set; }

        decimal DayElectricityCost { get; set; }

        decimal NightElectricityCost { get; set; }

        #endregion

        #region currency settings

        CurrencyViewModel SelectedCurrency { get; set; }

        #endregion

        #region CSV export

        CSVFormatViewModel SelectedCSVFormat { get; set; }

        #endregion

        #region other

        bool IsLowTempPreset { get; }

        bool IsMediumTempPreset { get; }

        bool IsHighTempPreset { get; }

        /// <summary>
        /// These four update flags are settable and stored apart from the values they name.
        /// </summary>
        bool EvapIsUpdated { get; set; }

        bool CondIsUpdated { get; set; }

        bool SuctionIsUpdated { get; set; }

        bool SubcoolingOrLiqTempIsUpdated { get; set; }

        #endregion

        #region MusSelPlus

        bool MusselAutoMode { get; set; }

        /// <summary>
        /// Fixed speed running / autoselecting VSD
        /// </summary>
        bool IsFixSpeedRunning { get; set; }

        #endregion

        #region valve modelseletion

        /// <summary>
        /// Valve selections are five int indexes.
        /// </summary>
        int SelectedValveConnectionType { get; set; }
        int SelectedValveSystemOfUnits { get; set; }
        int SelectedValveMOPFlag { get; set; }
        int SelectedValveEqualizerType { get; set; }
        int SelectedValveValveType { get; set; }

        #endregion

        #region component settings

        /// <summary>
        /// Component selections are held as strings rather than indexes.
        /// </summary>
        string SelectedComponentManufacturer { get; set; }

        string SelectedComponentGroup { get; set; }

        string SelectedComponentCompressorModel { get; set; }

        #endregion

        /// <summary>
        /// Line and evaporator dimensions sit outside any region, as decimals.
        /// </summary>
        decimal LiquidLineDiameter { get; set; }

        decimal LiquidLineLength { get; set; }

        decimal SuctionLineDiameter { get; set; }

        decimal SuctionLineLength { get; set; }

        decimal EvaporatorInnerVol { get; set; }
        
        decimal EvaporatorFillingLevel { get; set; }


    }
}

/*
 * Holds the saved state of one selection project as a serializable bag of auto-properties: contact
 * details, chosen product and refrigerant indexes, operating conditions, display toggles, filter
 * settings and cost inputs. The class has no behaviour of its own. Every member except
 * ErpFilterIndex is a plain get/set property with no validation, so any value, including null
 * strings and out-of-range indexes, is stored exactly as given. Nullable numeric members let an
 * unset value be told apart from zero, while plain bool and int members start at false and 0. No
 * call order is required; callers simply copy values in and out.
 */
using System;
using SelectBusiness.SelectObjects;

namespace DataManager
{
    /// <summary>
    /// Runtime serialization under this attribute works on fields, and each auto-property here is
    /// backed by a hidden field named after it. Renaming or retyping a property therefore changes
    /// the serialized shape, and every field's type, including View's, must itself be serializable.
    /// </summary>
    [Serializable]
    public class ProjectFile
    {
        /// <summary>
        /// Id is not assigned on construction, so callers must set it before the project can be
        /// told apart from others.
        /// </summary>
        public Guid Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Nothing here updates LastUpdate when other properties change; whoever saves the project
        /// must set it.
        /// </summary>
        public bool IsAutoSave { get; set; }
        public DateTime LastUpdate { get; set; }
        public string ContactName { get; set; }
        public string CompanyName { get; set; }
        public string PhoneNumber { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
        public string EmailAddress { get; set; }

        /// <summary>
        /// Nullable, so a project can be held with no user attached.
        /// </summary>
        public Guid? UserId { get; set; }

        /// <summary>
        /// These indexes are int? so that null, meaning nothing chosen, stays distinct from index
        /// 0.
        /// </summary>
        public int? CompressorIndex { get; set; }
        public int? CondensingUnitIndex { get; set; }
        public int? ComponentIndex { get; set; }
        public int? RefrigerantIndex { get; set; }
        public int? ObbemexRefrigerantIndex { get; set; }
        /// <summary>
        /// Multi-selections are kept as one string each rather than a collection, so splitting and
        /// joining is left to the code that reads and writes them.
        /// </summary>
        public string SelectedRefrigerantIndexes { get; set; }
        public int? PowerSupplyIndex { get; set; }
        public string SelectedPowerSupply50Indexes { get; set; }
        public string SelectedPowerSupply60Indexes { get; set; }
        public string CompressorFamilyIndexes { get; set; }
        public string CondensingUnitFamilyIndexes { get; set; }

        /// <summary>
        /// These flags sit beside both the temperature and pressure fields below. Setting a flag
        /// does not clear the other value, so both can be present at once, and the flag alone says
        /// which one applies.
        /// </summary>
        public bool EvapIsTemp { get; set; }
        public bool CondIsTemp { get; set; }
        public bool CondIsTempBubble { get; set; }
        /// <summary>
        /// Null means no value was entered. A reader must not treat it as 0, since 0 is a valid
        /// reading.
        /// </summary>
        public double? LiquidTemp { get; set; }
        public double? Subcooling { get; set; }
        public double? CoolGasTemp { get; set; }
        public double? EvaporatingTemp { get; set; }
        public double? EvaporatingPressure { get; set; }
        public double? CondensingTemp { get; set; }
        public double? CondensingPressure { get; set; }
        public double? Superheat { get; set; }
        public double? SGR { get; set; }
        public double? Ambient { get; set; }
        public double? SystemPressureDrop { get; set; }

        public double? EvapCapacityMT { get; set; }
        public double? EvapCapacityLT { get; set; }
        //Booster
        public double? FlashTankTemp { get; set; }
        /// <summary>
        /// These booster values are independent of EvaporatingTemp above; none is derived from
        /// another here.
        /// </summary>
        public double? EvapTempMT { get; set; }
        public double? EvapTempLT { get; set; }

        public double? SystemCoolingCapacity { get; set; }
        public string ComponentFamilyIndexes { get; set; }

        public bool UseSgr { get; set; }

        public bool UseLiq { get; set; }

        /// <summary>
        /// Defaults to 0 when never set, and nothing checks it against the 50 and 60 power-supply
        /// selections above.
        /// </summary>
        public int PowerFrequency { get; set; }

        public string SelectionListColumns { get; set; }

        public string CuSelectionListColumns { get; set; }

        public bool ShowScrolls { get; set; }
        public bool ShowSemiHermetics { get; set; }

        //scrolls
        public bool ShowScrollAirCon { get; set; }
        public bool ShowScrollRefrigeration { get; set; }
        public bool ShowScrollHeating { get; set; }
        public bool ShowScrollCompetitors { get; set; }
        public bool ShowScrollOthers { get; set; }

        //semis
        public bool ShowSemiHermeticStream { get; set; }
        public bool ShowSemiHermeticValrerix { get; set; }
        public bool ShowSemiHermeticSC { get; set; }
        public bool ShowSemiHermeticPreviousGen { get; set; }
        public bool ShowSemiHermeticCompetitors { get; set; }
        public bool ShowSemiHermeticOthers { get; set; }

        //CondensingUnits
        public bool ShowCondensingUnitScroll { get; set; }
        public bool ShowCondensingUnitEasyCool { get; set; }
        public bool ShowCondensingUnitDWM { get; set; }

        // Condensing Units - Unit Cooler Selection  

        public bool ShowUnitScrollIndoor { get; set; }
        public bool ShowUnitScrollHLR { get; set; }
        public bool ShowUnitScrollOther { get; set; }
        public bool ShowUnitEazyCoolIndoor { get; set; }
        public bool ShowUnitEazyCoolOutdoor { get; set; }
        public bool ShowUnitEazyCoolOutdoorNetwork { get; set; }
        public bool ShowUnitEazyCoolOther { get; set; }
        public bool ShowUnitSemiIndoor { get; set; }
        public bool ShowUnitSemiOutdoor { get; set; }
        public bool ShowUnitSemiOther { get; set; }

        //Vessel - Accessories > Architectural Series Accessories
        public bool ShowObbemexTXV { get; set; }
        public bool ShowObbemexTXVHermetic { get; set; }
        public bool ShowObbemexEEV { get; set; }
        public bool ShowSuctionDuty { get; set; }
        public bool ShowHotGasBypass { get; set; }
        public bool ShowHeatReclaim { get; set; }
        public bool ShowObbemexMisc { get; set; }

        //Vessel - Accessories > Saginomiya Products
        public bool ShowLiquidHeadPressureDuty { get; set; }
        public bool ShowObbemexHPV { get; set; }
        public bool ShowObbemexBPV { get; set; }

        //components
        //semis
        public bool ShowSemiHermeticHermetic { get; set; }

        //Condensing Units
        public bool ShowUnitEazyCoolScrollCDU { get; set; }
        public bool ShowUnitSemiHermeticUnits { get; set; }
        public bool ShowUnitSemiFractionalUnits { get; set; }

        /// <summary>
        /// These group-visibility strings are stored separately from the per-group Show flags, and
        /// nothing here keeps the two in step.
        /// </summary>
        public string CompressorGroupVisibility { get; set; }
        public string CondensingUnitGroupVisibility { get; set; }
        public string ComponentGroupVisibility { get; set; }

        public bool ManualSelection { get; set; }
        public double? Requirement { get; set; }
        public double? RequiredPressureDiff { get; set; }
        public int CapRequirementType { get; set; }
        public string Region { get; set; }

        public bool ShowAccessories { get; set; }
        public bool ShowDrawing { get; set; }
        public bool ShowEnvelope { get; set; }
        public bool ShowMotorCodes { get; set; }
        public bool ShowPerformance { get; set; }
        public bool ShowSelectionList { get; set; }
        public bool ShowTables { get; set; }
        public bool ShowTechnicalData { get; set; }

        public Guid? LastSaveId { get; set; }

        public int SelectedProduct { get; set; }
        public bool ARISelected { get; set; }
        public bool IsCondensingUnitView { get; set; }
        public int ModelFilterIndex { get; set; }
        /// <summary>
        /// Read-only and backed by no field, so it carries no saved state: every instance reports 1
        /// regardless of what was stored.
        /// </summary>
        public int ErpFilterIndex
        {
            get { return 1; }
        }

        public int EviSetupFilterIndex { get; set; }

        public int RpmSpeed { get; set; }
        public double? SpeedHz { get; set; }
        public int SpeedTypeIndex { get; set; }
        public double NominalSpeed { get; set; }
        public int PercentLoaded { get; set; }
        public string DisplayTabId { get; set; }

        public bool UseMidPointForGlide { get; set; }

        public string CustomFamilyIndexes { get; set; }
        public bool ShowCustomFamilies { get; set; }

        public string Location { get; set; }
        /// <summary>
        /// Held as decimal? so entered costs are kept exactly in base ten, with null meaning no
        /// cost was given; Currency is a separate free string.
        /// </summary>
        public decimal? DayElectricityCost { get; set; }
        public decimal? NightElectricityCost { get; set; }
        public string Currency { get; set; }
        
        public string TableColumnWidths { get; set; }
        public string SelectionListColumnWidths { get; set; }

        public int SelectedValveConnectionType { get; set; }
        public int SelectedValveSystemOfUnits { get; set; }
        public int SelectedValveMOPFlag { get; set; }
        public int SelectedValveEqualizerType { get; set; }
        public int SelectedValveValveType { get; set; }
        public bool MusselAutoMode { get; set; }

        /// <summary>
        /// The only member whose type comes from the business-objects namespace, so serializing a
        /// ProjectFile also serializes this object.
        /// </summary>
        public ProductGroup View { get; set; }

        /// <summary>
        /// Switching this off does not reset the filter values below, which stay stored until a
        /// caller changes them.
        /// </summary>
        public bool IsAdvanceSearchMode { get; set; }
        public string ModelNameFilter { get; set; }
        public string SelectedRefrigerantIndexesFilter { get; set; }
        public string SelectedPowerSupplyIndexesFilter { get; set; }
        public bool IncludeACFilter  { get; set; }
        public bool IncludeRefMTFilter  { get; set; }
        public bool IncludeRefLTFilter  { get; set; }
        public bool IncludeRefLTBoosterFilter  { get; set; }
        public bool IncludeHeatingFilter { get; set; }
        public bool IncludeLiquidReceiverFilter { get; set; }
        public bool IncludePistonsFilter { get; set; }
        public bool IncludeScrollsFilter { get; set; }
        public bool IncludeIndoorFilter { get; set; }
        public bool IncludeOutdoorFilter { get; set; }
        public bool IncludeOtherTechFilter { get; set; }
        public bool IncludeStandardModelFilter { get; set; }
        public bool IncludeDigitalFilter { get; set; }
        public bool IncludeVariableSpeedFilter { get; set; }
        public bool IncludeVapourInjectionFilter { get; set; }

        #region OTHER
        /// <summary>
        /// Free-text filter strings with no link to the index-based selections above.
        /// </summary>
        public string SelectedManufacturerFilter { get; set; }
        public string SelectedGroupFilter { get; set; }
        public string SelectedCompModelFilter { get; set; }
        #endregion
    }
}

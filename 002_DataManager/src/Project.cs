/*
 * Maps one row of the dbo.Project table to an object that LINQ to SQL can load, track and write
 * back. The row holds a project's contact details, selection inputs, filter choices and display
 * switches as column-backed properties. Every column property uses the same setter sequence: skip
 * if the value is unchanged, call its OnXChanging hook, raise PropertyChanging, store into the
 * private field, raise PropertyChanged with the property name, then call its OnXChanged hook. A
 * self-referencing association links a project to the project named by LastSaveId, and
 * LastSave_Autosaves is the reverse set; a second set holds SelectUser rows whose CurrentProjectId
 * points here. The constructor wires both sets to attach and detach callbacks that keep each
 * child's back-reference in step, and OnCreated gives every new instance a fresh Guid key.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace DataManager
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Project")]
	public partial class Project : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared argument object is passed with every PropertyChanging event. Its property
		/// name is String.Empty, which by the INotifyPropertyChanging convention means the object
		/// as a whole is about to change, not one named member. PropertyChangingEventArgs exposes
		/// its name read-only, so reusing a single static instance is harmless and avoids one
		/// allocation per setter call. PropertyChanged, by contrast, gets a new argument carrying
		/// the real property name each time.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Storage for the primary key. The column attribute names this field as Storage, so LINQ
		/// to SQL writes it directly when it builds an object from a row. A loaded project
		/// therefore replaces the Guid that OnCreated assigned, and no hooks or change events run
		/// for that load.
		/// </summary>
		private System.Guid _Id;
		
		/// <summary>
		/// The column is NOT NULL and the attribute says CanBeNull=false. Nothing in the
		/// constructor sets a title, so it starts as null, and an insert with a null title fails
		/// against the NOT NULL column. A title must be assigned before the new object is
		/// submitted.
		/// </summary>
		private string _Title;
		
		/// <summary>
		/// The column is bit NOT NULL and a C# bool starts false, so a freshly constructed project
		/// is written with IsAutoSave false unless something sets it first.
		/// </summary>
		private bool _IsAutoSave;
		
		/// <summary>
		/// The column is DateTime NOT NULL, and the field starts at default(DateTime), which is
		/// DateTime.MinValue. That value lies below the range of the SQL Server datetime type, so
		/// inserting a project whose LastUpdate was never set fails.
		/// </summary>
		private System.DateTime _LastUpdate;
		
		/// <summary>
		/// This field and the address, country, phone, company and email fields after it are
		/// nullable NVarChar(250) columns (Postcode is NVarChar(50)). Null means no value is
		/// stored. This class never checks a string's length, so any limit is enforced only by the
		/// database column when changes are submitted.
		/// </summary>
		private string _ContactName;
		
		private string _CompanyName;
		
		private string _PhoneNumber;
		
		private string _AddressLine1;
		
		private string _AddressLine2;
		
		private string _AddressLine3;
		
		private string _Postcode;
		
		private string _Country;
		
		private string _EmailAddress;
		
		/// <summary>
		/// Nullable Guid mapped to the column spelled userId. Unlike LastSaveId, it has no
		/// association in this class, so it can be set at any time without the foreign-key guard
		/// that LastSaveId has.
		/// </summary>
		private System.Nullable<System.Guid> _UserId;
		
		/// <summary>
		/// Nullable int columns such as this one hold a single chosen index, or null when nothing
		/// is chosen. Null and 0 are distinct values here, both in memory and in the column.
		/// </summary>
		private System.Nullable<int> _CompressorIndex;
		
		private System.Nullable<int> _CondensingUnitIndex;
		
		private System.Nullable<int> _RefrigerantIndex;
		
		/// <summary>
		/// Several selections are packed into one NVarChar(250) text value. This class neither
		/// parses nor validates that text; whoever sets the property decides its layout, and it is
		/// stored verbatim.
		/// </summary>
		private string _SelectedRefrigerantIndexes;
		
		private System.Nullable<int> _PowerSupplyIndex;
		
		private string _CompressorFamilyIndexes;
		
		private string _CondensingUnitFamilyIndexes;
		
		/// <summary>
		/// This and every other plain bool field in the class maps to a bit NOT NULL column and
		/// starts false on a new object. None of them can represent "unset"; false is always
		/// written unless it was changed.
		/// </summary>
		private bool _EvapIsTemp;
		
		private bool _CondIsTemp;

        /// <summary>
        /// Int NOT NULL column that starts at 0 on a new object. Its property and hooks sit at the
        /// end of their sections, but the setter behaves exactly like every other int column.
        /// </summary>
        private int _CapRequirementType;

        /// <summary>
        /// This field and the other Nullable&lt;double&gt; fields map to nullable Float columns.
        /// Null means no value was entered and is kept distinct from 0.0. Equality in their setters
        /// uses lifted double comparison, which has consequences for NaN, described at the
        /// LiquidTemp setter.
        /// </summary>
        private System.Nullable<double> _LiquidTemp;
		
		private System.Nullable<double> _Subcooling;
		
		private System.Nullable<double> _CoolGasTemp;
		
		private System.Nullable<double> _EvaporatingTemp;
		
		private System.Nullable<double> _EvaporatingPressure;
		
		private System.Nullable<double> _CondensingTemp;
		
		private System.Nullable<double> _CondensingPressure;
		
		private System.Nullable<double> _Superheat;
		
		private System.Nullable<double> _SGR;
		
		private System.Nullable<double> _Ambient;
		
		private bool _UseSgr;
		
		private bool _UseAll;
		
		private bool _UseLiq;
		
		private bool _Advanced;
		
		/// <summary>
		/// Non-nullable int column (Int NOT NULL). A new object starts at 0 because nothing in this
		/// class gives it another default.
		/// </summary>
		private int _PowerFrequency;
		
		/// <summary>
		/// Capped at NVarChar(100), unlike the 250-character list strings elsewhere. The same cap
		/// applies to CuSelectionListColumns.
		/// </summary>
		private string _SelectionListColumns;
		
		private string _CuSelectionListColumns;
		
		private bool _ShowScrollAirCon;
		
		private bool _ShowScrollRefrigeration;
		
		private bool _ShowScrollHeating;
		
		private bool _ManualSelection;
		
		private System.Nullable<double> _Requirement;
		
		private string _Region;
		
		private bool _ShowAccessories;
		
		private bool _ShowDrawing;
		
		private bool _ShowEnvelope;
		
		private bool _ShowMotorCodes;
		
		private bool _ShowPerformance;
		
		private bool _ShowSelectionList;
		
		private bool _ShowTables;
		
		private bool _ShowTechnicalData;
		
		/// <summary>
		/// Foreign-key value for the LastSave association and the ThisKey of that association. It
		/// is kept in step with _LastSave: the LastSave setter writes this field directly, and the
		/// LastSaveId setter refuses changes once _LastSave has a loaded or assigned entity.
		/// </summary>
		private System.Nullable<System.Guid> _LastSaveId;
		
		private int _SelectedProduct;
		
		private bool _ARISelected;
		
		private bool _ShowScrolls;
		
		private bool _ShowSemiHermetics;
		
		private bool _IsCondensingUnitView;
		
		private bool _ShowCondensingUnitScroll;
		
		private bool _ShowCondensingUnitEasyCool;
		
		private bool _ShowCondensingUnitDWM;
		
		private int _ModelFilterIndex;
		
		private int _RpmSpeed;
		
		private int _PercentLoaded;
		
		/// <summary>
		/// NOT NULL with CanBeNull=false, limited to 30 characters. Like Title, it starts null on a
		/// new object and must be given a value before an insert can succeed.
		/// </summary>
		private string _DisplayTabId;
		
		private bool _UseMidPointForGlide;
		
		private string _Location;
		
		/// <summary>
		/// Decimal(18,2) columns for the day and night costs. In memory the property keeps whatever
		/// scale the decimal carries, so 0.125m is held as 0.125m until it is written to a column
		/// with two decimal places.
		/// </summary>
		private System.Nullable<decimal> _DayElectricityCost;
		
		private System.Nullable<decimal> _NightElectricityCost;
		
		/// <summary>
		/// NVarChar(3) column, so the value stored for a currency can be at most three characters
		/// long.
		/// </summary>
		private string _Currency;
		
		private string _CustomFamilyIndexes;
		
		private bool _ShowCustomFamilies;
		
		private System.Nullable<double> _UsefulSuperheat;
		
		private System.Nullable<double> _SuctionLinePd;
		
		private System.Nullable<double> _DischargeLinePd;
		
		private System.Nullable<double> _EviLiquidLineTempRise;
		
		private int _ErpFilterIndex;
		
		private System.Nullable<double> _SpeedHz;
		
		private bool _MusselAutoMode;
		
		/// <summary>
		/// Unlike most numeric inputs here, this one is a non-nullable double mapped to Float NOT
		/// NULL. It cannot be left empty and starts at 0.0 on a new object.
		/// </summary>
		private double _NominalSpeed;
		
		private int _SpeedTypeIndex;
		
		/// <summary>
		/// The 50 and 60 variants are separate text values. Nothing in this class relates either
		/// one to PowerFrequency or switches between them; callers choose which one to read.
		/// </summary>
		private string _SelectedPowerSupply50Indexes;
		
		private string _SelectedPowerSupply60Indexes;
		
		private int _EviSetupFilterIndex;
		
		private int _View;
		
		private string _ComponentFamilyIndexes;
		
		private bool _ShowObbemexTXV;
		
		private int _SelectedValveConnectionType;
		
		private int _SelectedValveSystemOfUnits;
		
		private int _SelectedValveMOPFlag;
		
		private int _SelectedValveEqualizerType;
		
		private System.Nullable<int> _ComponentIndex;
		
		private System.Nullable<double> _SystemPressureDrop;
		
		private bool _IsAdvanceSearchMode;
		
		private string _ModelNameFilter;
		
		private string _SelectedRefrigerantIndexesFilter;
		
		private string _SelectedPowerSupplyIndexesFilter;
		
		private bool _IncludeACFilter;
		
		private bool _IncludeRefMTFilter;
		
		private bool _IncludeRefLTFilter;
		
		private bool _IncludeRefLTBoosterFilter;
		
		private bool _IncludeHeatingFilter;
		
		private bool _IncludeLiquidReceiverFilter;
		
		private bool _IncludePistonsFilter;
		
		private bool _IncludeScrollsFilter;
		
		private bool _IncludeIndoorFilter;
		
		private bool _IncludeOutdoorFilter;
		
		private bool _IncludeOtherTechFilter;
		
		private bool _IncludeStandardModelFilter;
		
		private bool _IncludeDigitalFilter;
		
		private bool _IncludeVariableSpeedFilter;
		
		private bool _IncludeVapourInjectionFilter;
		
		private bool _ShowObbemexEEV;
		
		private bool _ShowSuctionDuty;
		
		private bool _ShowLiquidHeadPressureDuty;
		
		private bool _ShowHotGasBypass;
		
		private bool _ShowHeatReclaim;
		
		private System.Nullable<int> _ObbemexRefrigerantIndex;
		
		private bool _ShowObbemexHPV;
		
		private bool _ShowObbemexBPV;
		
		private System.Nullable<double> _EvapCapacityMT;
		
		private System.Nullable<double> _EvapCapacityLT;
		
		private System.Nullable<double> _FlashTankTemp;
		
		private System.Nullable<double> _EvapTempMT;
		
		private System.Nullable<double> _EvapTempLT;
		
		private bool _ShowObbemexTXVHermetic;
		
		/// <summary>
		/// This and the two other *GroupVisibility fields are NVarChar(MAX) columns marked
		/// UpdateCheck.Never, so they have no length cap and are left out of the optimistic
		/// concurrency check. Details are at the CompressorGroupVisibility property.
		/// </summary>
		private string _CompressorGroupVisibility;
		
		private string _CondensingUnitGroupVisibility;
		
		private string _ComponentGroupVisibility;
		
		private string _SelectedManufacturerFilter;
		
		private string _SelectedGroupFilter;
		
		private string _SelectedCompModelFilter;
		
		private int _SelectedValveValveType;
		
		private System.Nullable<double> _SystemCoolingCapacity;
		
		private System.Nullable<double> _RequiredPressureDiff;
		
		private bool _CondIsTempBubble;
		
		/// <summary>
		/// Holds the single related Project for the LastSave association. EntityRef is a struct,
		/// and in its default state it has neither loaded nor assigned an entity, so
		/// HasLoadedOrAssignedValue reports false until LastSave is first assigned or loaded.
		/// </summary>
		private EntityRef<Project> _LastSave;
		
		/// <summary>
		/// Reverse side of the LastSave association: the projects whose LastSaveId equals this
		/// project's Id. It is created in the constructor with callbacks that set or clear each
		/// member's LastSave.
		/// </summary>
		private EntitySet<Project> _LastSave_Autosaves;
		
		/// <summary>
		/// Users whose CurrentProjectId equals this project's Id. It is created in the constructor
		/// with callbacks that set or clear each user's Project property.
		/// </summary>
		private EntitySet<SelectUser> _SelectUsers;
		
    #region Extensibility Method Definitions
    /// <summary>
    /// Optional hooks. If a partial method has no implementing body anywhere in the class, C#
    /// removes each call to it together with the evaluation of its arguments, so only hooks that
    /// are given a body do any work. OnCreated does have a body, further down in this file.
    /// </summary>
    partial void OnCreated();
    /// <summary>
    /// Each Changing hook receives the incoming value before the field or any subscriber sees it.
    /// An implementation can inspect the value, or reject it by throwing; a throw leaves the field
    /// unchanged and raises no events. Each Changed hook runs after both events have been raised.
    /// </summary>
    partial void OnIdChanging(System.Guid value);
    partial void OnIdChanged();
    partial void OnTitleChanging(string value);
    partial void OnTitleChanged();
    partial void OnIsAutoSaveChanging(bool value);
    partial void OnIsAutoSaveChanged();
    partial void OnLastUpdateChanging(System.DateTime value);
    partial void OnLastUpdateChanged();
    partial void OnContactNameChanging(string value);
    partial void OnContactNameChanged();
    partial void OnCompanyNameChanging(string value);
    partial void OnCompanyNameChanged();
    partial void OnPhoneNumberChanging(string value);
    partial void OnPhoneNumberChanged();
    partial void OnAddressLine1Changing(string value);
    partial void OnAddressLine1Changed();
    partial void OnAddressLine2Changing(string value);
    partial void OnAddressLine2Changed();
    partial void OnAddressLine3Changing(string value);
    partial void OnAddressLine3Changed();
    partial void OnPostcodeChanging(string value);
    partial void OnPostcodeChanged();
    partial void OnCountryChanging(string value);
    partial void OnCountryChanged();
    partial void OnEmailAddressChanging(string value);
    partial void OnEmailAddressChanged();
    partial void OnUserIdChanging(System.Nullable<System.Guid> value);
    partial void OnUserIdChanged();
    partial void OnCompressorIndexChanging(System.Nullable<int> value);
    partial void OnCompressorIndexChanged();
    partial void OnCondensingUnitIndexChanging(System.Nullable<int> value);
    partial void OnCondensingUnitIndexChanged();
    partial void OnRefrigerantIndexChanging(System.Nullable<int> value);
    partial void OnRefrigerantIndexChanged();
    partial void OnSelectedRefrigerantIndexesChanging(string value);
    partial void OnSelectedRefrigerantIndexesChanged();
    partial void OnPowerSupplyIndexChanging(System.Nullable<int> value);
    partial void OnPowerSupplyIndexChanged();
    partial void OnCompressorFamilyIndexesChanging(string value);
    partial void OnCompressorFamilyIndexesChanged();
    partial void OnCondensingUnitFamilyIndexesChanging(string value);
    partial void OnCondensingUnitFamilyIndexesChanged();
    partial void OnEvapIsTempChanging(bool value);
    partial void OnEvapIsTempChanged();
    partial void OnCondIsTempChanging(bool value);
    partial void OnCondIsTempChanged();
    partial void OnLiquidTempChanging(System.Nullable<double> value);
    partial void OnLiquidTempChanged();
    partial void OnSubcoolingChanging(System.Nullable<double> value);
    partial void OnSubcoolingChanged();
    partial void OnCoolGasTempChanging(System.Nullable<double> value);
    partial void OnCoolGasTempChanged();
    partial void OnEvaporatingTempChanging(System.Nullable<double> value);
    partial void OnEvaporatingTempChanged();
    partial void OnEvaporatingPressureChanging(System.Nullable<double> value);
    partial void OnEvaporatingPressureChanged();
    partial void OnCondensingTempChanging(System.Nullable<double> value);
    partial void OnCondensingTempChanged();
    partial void OnCondensingPressureChanging(System.Nullable<double> value);
    partial void OnCondensingPressureChanged();
    partial void OnSuperheatChanging(System.Nullable<double> value);
    partial void OnSuperheatChanged();
    partial void OnSGRChanging(System.Nullable<double> value);
    partial void OnSGRChanged();
    partial void OnAmbientChanging(System.Nullable<double> value);
    partial void OnAmbientChanged();
    partial void OnUseSgrChanging(bool value);
    partial void OnUseSgrChanged();
    partial void OnUseAllChanging(bool value);
    partial void OnUseAllChanged();
    partial void OnUseLiqChanging(bool value);
    partial void OnUseLiqChanged();
    partial void OnAdvancedChanging(bool value);
    partial void OnAdvancedChanged();
    partial void OnPowerFrequencyChanging(int value);
    partial void OnPowerFrequencyChanged();
    partial void OnSelectionListColumnsChanging(string value);
    partial void OnSelectionListColumnsChanged();
    partial void OnCuSelectionListColumnsChanging(string value);
    partial void OnCuSelectionListColumnsChanged();
    partial void OnShowScrollAirConChanging(bool value);
    partial void OnShowScrollAirConChanged();
    partial void OnShowScrollRefrigerationChanging(bool value);
    partial void OnShowScrollRefrigerationChanged();
    partial void OnShowScrollHeatingChanging(bool value);
    partial void OnShowScrollHeatingChanged();
    partial void OnManualSelectionChanging(bool value);
    partial void OnManualSelectionChanged();
    partial void OnRequirementChanging(System.Nullable<double> value);
    partial void OnRequirementChanged();
    partial void OnRegionChanging(string value);
    partial void OnRegionChanged();
    partial void OnShowAccessoriesChanging(bool value);
    partial void OnShowAccessoriesChanged();
    partial void OnShowDrawingChanging(bool value);
    partial void OnShowDrawingChanged();
    partial void OnShowEnvelopeChanging(bool value);
    partial void OnShowEnvelopeChanged();
    partial void OnShowMotorCodesChanging(bool value);
    partial void OnShowMotorCodesChanged();
    partial void OnShowPerformanceChanging(bool value);
    partial void OnShowPerformanceChanged();
    partial void OnShowSelectionListChanging(bool value);
    partial void OnShowSelectionListChanged();
    partial void OnShowTablesChanging(bool value);
    partial void OnShowTablesChanged();
    partial void OnShowTechnicalDataChanging(bool value);
    partial void OnShowTechnicalDataChanged();
    /// <summary>
    /// These hooks run only when LastSaveId is assigned directly. When the foreign key changes
    /// through the LastSave setter, the field is written without calling them.
    /// </summary>
    partial void OnLastSaveIdChanging(System.Nullable<System.Guid> value);
    partial void OnLastSaveIdChanged();
    partial void OnSelectedProductChanging(int value);
    partial void OnSelectedProductChanged();
    partial void OnARISelectedChanging(bool value);
    partial void OnARISelectedChanged();
    partial void OnShowScrollsChanging(bool value);
    partial void OnShowScrollsChanged();
    partial void OnShowSemiHermeticsChanging(bool value);
    partial void OnShowSemiHermeticsChanged();
    partial void OnIsCondensingUnitViewChanging(bool value);
    partial void OnIsCondensingUnitViewChanged();
    partial void OnShowCondensingUnitScrollChanging(bool value);
    partial void OnShowCondensingUnitScrollChanged();
    partial void OnShowCondensingUnitEasyCoolChanging(bool value);
    partial void OnShowCondensingUnitEasyCoolChanged();
    partial void OnShowCondensingUnitDWMChanging(bool value);
    partial void OnShowCondensingUnitDWMChanged();
    partial void OnModelFilterIndexChanging(int value);
    partial void OnModelFilterIndexChanged();
    partial void OnRpmSpeedChanging(int value);
    partial void OnRpmSpeedChanged();
    partial void OnPercentLoadedChanging(int value);
    partial void OnPercentLoadedChanged();
    partial void OnDisplayTabIdChanging(string value);
    partial void OnDisplayTabIdChanged();
    partial void OnUseMidPointForGlideChanging(bool value);
    partial void OnUseMidPointForGlideChanged();
    partial void OnLocationChanging(string value);
    partial void OnLocationChanged();
    partial void OnDayElectricityCostChanging(System.Nullable<decimal> value);
    partial void OnDayElectricityCostChanged();
    partial void OnNightElectricityCostChanging(System.Nullable<decimal> value);
    partial void OnNightElectricityCostChanged();
    partial void OnCurrencyChanging(string value);
    partial void OnCurrencyChanged();
    partial void OnCustomFamilyIndexesChanging(string value);
    partial void OnCustomFamilyIndexesChanged();
    partial void OnShowCustomFamiliesChanging(bool value);
    partial void OnShowCustomFamiliesChanged();
    partial void OnUsefulSuperheatChanging(System.Nullable<double> value);
    partial void OnUsefulSuperheatChanged();
    partial void OnSuctionLinePdChanging(System.Nullable<double> value);
    partial void OnSuctionLinePdChanged();
    partial void OnDischargeLinePdChanging(System.Nullable<double> value);
    partial void OnDischargeLinePdChanged();
    partial void OnEviLiquidLineTempRiseChanging(System.Nullable<double> value);
    partial void OnEviLiquidLineTempRiseChanged();
    partial void OnErpFilterIndexChanging(int value);
    partial void OnErpFilterIndexChanged();
    partial void OnSpeedHzChanging(System.Nullable<double> value);
    partial void OnSpeedHzChanged();
    partial void OnMusselAutoModeChanging(bool value);
    partial void OnMusselAutoModeChanged();
    partial void OnNominalSpeedChanging(double value);
    partial void OnNominalSpeedChanged();
    partial void OnSpeedTypeIndexChanging(int value);
    partial void OnSpeedTypeIndexChanged();
    partial void OnSelectedPowerSupply50IndexesChanging(string value);
    partial void OnSelectedPowerSupply50IndexesChanged();
    partial void OnSelectedPowerSupply60IndexesChanging(string value);
    partial void OnSelectedPowerSupply60IndexesChanged();
    partial void OnEviSetupFilterIndexChanging(int value);
    partial void OnEviSetupFilterIndexChanged();
    partial void OnViewChanging(int value);
    partial void OnViewChanged();
    partial void OnComponentFamilyIndexesChanging(string value);
    partial void OnComponentFamilyIndexesChanged();
    partial void OnShowObbemexTXVChanging(bool value);
    partial void OnShowObbemexTXVChanged();
    partial void OnSelectedValveConnectionTypeChanging(int value);
    partial void OnSelectedValveConnectionTypeChanged();
    partial void OnSelectedValveSystemOfUnitsChanging(int value);
    partial void OnSelectedValveSystemOfUnitsChanged();
    partial void OnSelectedValveMOPFlagChanging(int value);
    partial void OnSelectedValveMOPFlagChanged();
    partial void OnSelectedValveEqualizerTypeChanging(int value);
    partial void OnSelectedValveEqualizerTypeChanged();
    partial void OnComponentIndexChanging(System.Nullable<int> value);
    partial void OnComponentIndexChanged();
    partial void OnSystemPressureDropChanging(System.Nullable<double> value);
    partial void OnSystemPressureDropChanged();
    partial void OnIsAdvanceSearchModeChanging(bool value);
    partial void OnIsAdvanceSearchModeChanged();
    partial void OnModelNameFilterChanging(string value);
    partial void OnModelNameFilterChanged();
    partial void OnSelectedRefrigerantIndexesFilterChanging(string value);
    partial void OnSelectedRefrigerantIndexesFilterChanged();
    partial void OnSelectedPowerSupplyIndexesFilterChanging(string value);
    partial void OnSelectedPowerSupplyIndexesFilterChanged();
    partial void OnIncludeACFilterChanging(bool value);
    partial void OnIncludeACFilterChanged();
    partial void OnIncludeRefMTFilterChanging(bool value);
    partial void OnIncludeRefMTFilterChanged();
    partial void OnIncludeRefLTFilterChanging(bool value);
    partial void OnIncludeRefLTFilterChanged();
    partial void OnIncludeRefLTBoosterFilterChanging(bool value);
    partial void OnIncludeRefLTBoosterFilterChanged();
    partial void OnIncludeHeatingFilterChanging(bool value);
    partial void OnIncludeHeatingFilterChanged();
    partial void OnIncludeLiquidReceiverFilterChanging(bool value);
    partial void OnIncludeLiquidReceiverFilterChanged();
    partial void OnIncludePistonsFilterChanging(bool value);
    partial void OnIncludePistonsFilterChanged();
    partial void OnIncludeScrollsFilterChanging(bool value);
    partial void OnIncludeScrollsFilterChanged();
    partial void OnIncludeIndoorFilterChanging(bool value);
    partial void OnIncludeIndoorFilterChanged();
    partial void OnIncludeOutdoorFilterChanging(bool value);
    partial void OnIncludeOutdoorFilterChanged();
    partial void OnIncludeOtherTechFilterChanging(bool value);
    partial void OnIncludeOtherTechFilterChanged();
    partial void OnIncludeStandardModelFilterChanging(bool value);
    partial void OnIncludeStandardModelFilterChanged();
    partial void OnIncludeDigitalFilterChanging(bool value);
    partial void OnIncludeDigitalFilterChanged();
    partial void OnIncludeVariableSpeedFilterChanging(bool value);
    partial void OnIncludeVariableSpeedFilterChanged();
    partial void OnIncludeVapourInjectionFilterChanging(bool value);
    partial void OnIncludeVapourInjectionFilterChanged();
    partial void OnShowObbemexEEVChanging(bool value);
    partial void OnShowObbemexEEVChanged();
    partial void OnShowSuctionDutyChanging(bool value);
    partial void OnShowSuctionDutyChanged();
    partial void OnShowLiquidHeadPressureDutyChanging(bool value);
    partial void OnShowLiquidHeadPressureDutyChanged();
    partial void OnShowHotGasBypassChanging(bool value);
    partial void OnShowHotGasBypassChanged();
    partial void OnShowHeatReclaimChanging(bool value);
    partial void OnShowHeatReclaimChanged();
    partial void OnObbemexRefrigerantIndexChanging(System.Nullable<int> value);
    partial void OnObbemexRefrigerantIndexChanged();
    partial void OnShowObbemexHPVChanging(bool value);
    partial void OnShowObbemexHPVChanged();
    partial void OnShowObbemexBPVChanging(bool value);
    partial void OnShowObbemexBPVChanged();
    partial void OnEvapCapacityMTChanging(System.Nullable<double> value);
    partial void OnEvapCapacityMTChanged();
    partial void OnEvapCapacityLTChanging(System.Nullable<double> value);
    partial void OnEvapCapacityLTChanged();
    partial void OnFlashTankTempChanging(System.Nullable<double> value);
    partial void OnFlashTankTempChanged();
    partial void OnEvapTempMTChanging(System.Nullable<double> value);
    partial void OnEvapTempMTChanged();
    partial void OnEvapTempLTChanging(System.Nullable<double> value);
    partial void OnEvapTempLTChanged();
    partial void OnShowObbemexTXVHermeticChanging(bool value);
    partial void OnShowObbemexTXVHermeticChanged();
    partial void OnCompressorGroupVisibilityChanging(string value);
    partial void OnCompressorGroupVisibilityChanged();
    partial void OnCondensingUnitGroupVisibilityChanging(string value);
    partial void OnCondensingUnitGroupVisibilityChanged();
    partial void OnComponentGroupVisibilityChanging(string value);
    partial void OnComponentGroupVisibilityChanged();
    partial void OnSelectedManufacturerFilterChanging(string value);
    partial void OnSelectedManufacturerFilterChanged();
    partial void OnSelectedGroupFilterChanging(string value);
    partial void OnSelectedGroupFilterChanged();
    partial void OnSelectedCompModelFilterChanging(string value);
    partial void OnSelectedCompModelFilterChanged();
    partial void OnSelectedValveValveTypeChanging(int value);
    partial void OnSelectedValveValveTypeChanged();
    partial void OnSystemCoolingCapacityChanging(System.Nullable<double> value);
    partial void OnSystemCoolingCapacityChanged();
    partial void OnRequiredPressureDiffChanging(System.Nullable<double> value);
    partial void OnRequiredPressureDiffChanged();
    partial void OnCondIsTempBubbleChanging(bool value);
    partial void OnCondIsTempBubbleChanged();
    /// <summary>
    /// Declared last, but paired and ordered in the setter exactly like every other column's hooks.
    /// </summary>
    partial void OnCapRequirementTypeChanging(int value);
    partial void OnCapRequirementTypeChanged();
    #endregion

		/// <summary>
		/// Body of the OnCreated hook, which the constructor calls as its last step. The key is set
		/// through the Id property rather than the field, so the Id hooks and both change events
		/// run, but no outside handler can be subscribed yet. Two `new Project()` calls give two
		/// different keys; an object that LINQ to SQL builds from a row has its key overwritten
		/// with the stored one.
		/// </summary>
		partial void OnCreated()
		{
			// Id is not marked as database-generated, so the Guid produced here is the value sent
			// on insert. No server default is needed for the key.
			this.Id = System.Guid.NewGuid();
		}
		
		/// <summary>
		/// Sets up both association containers before OnCreated runs, so the hook could already use
		/// them.
		/// </summary>
		public Project()
		{
			// Explicitly puts the reference in its empty, not-yet-assigned state. That state lets
			// LastSaveId be set freely and makes the first LastSave assignment always go through,
			// even an assignment of null.
			this._LastSave = default(EntityRef<Project>);
			// Both callbacks point back into this instance. Adding project P to this set runs
			// attach_LastSave_Autosaves(P), which sets P.LastSave to this project; removing P runs
			// the detach callback, which sets P.LastSave to null.
			this._LastSave_Autosaves = new EntitySet<Project>(new Action<Project>(this.attach_LastSave_Autosaves), new Action<Project>(this.detach_LastSave_Autosaves));
			// Same wiring for users: adding a SelectUser sets its Project to this project, and
			// removing one sets it to null.
			this._SelectUsers = new EntitySet<SelectUser>(new Action<SelectUser>(this.attach_SelectUsers), new Action<SelectUser>(this.detach_SelectUsers));
			// Called only after every field and container above is initialized, so a hook body
			// never sees a half-built object.
			OnCreated();
		}
		
		/// <summary>
		/// Primary key mapped to the lowercase column id. It is also the OtherKey of LastSave and
		/// the ThisKey of both sets. Changing Id does not update LastSaveId on projects already
		/// linked to this one, because the LastSave setter copies the Id only once, at the moment
		/// of assignment.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", Name="id", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Guids compare by value, so assigning the key the object already has is a no-op:
				// no hooks run and no events are raised.
				if ((this._Id != value))
				{
					// Runs before anything changes, so a throwing implementation aborts the whole
					// assignment.
					this.OnIdChanging(value);
					// Raised while the old value is still in place, so a listener such as a change
					// tracker can record the original state. Moving it after the assignment would
					// let the listener see only the new value.
					this.SendPropertyChanging();
					this._Id = value;
					// Raised after the store, so handlers that read Id get the new key.
					this.SendPropertyChanged("Id");
					// Last step; by now the field holds the new value and both events have fired.
					this.OnIdChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(50), a shorter limit than the 250 used for the contact fields, and NOT NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Title", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				// String != compares by ordinal value, so "a" to "A" counts as a change and raises
				// events. Null to "" also counts as a change. Assigning an equal string in a
				// different instance does not.
				if ((this._Title != value))
				{
					this.OnTitleChanging(value);
					this.SendPropertyChanging();
					this._Title = value;
					this.SendPropertyChanged("Title");
					this.OnTitleChanged();
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL flag. The setter follows the shared sequence with no extra checks.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsAutoSave", DbType="Bit NOT NULL")]
		public bool IsAutoSave
		{
			get
			{
				return this._IsAutoSave;
			}
			set
			{
				if ((this._IsAutoSave != value))
				{
					this.OnIsAutoSaveChanging(value);
					this.SendPropertyChanging();
					this._IsAutoSave = value;
					this.SendPropertyChanged("IsAutoSave");
					this.OnIsAutoSaveChanged();
				}
			}
		}
		
		/// <summary>
		/// DateTime NOT NULL; see the field for why it must be set before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdate", DbType="DateTime NOT NULL")]
		public System.DateTime LastUpdate
		{
			get
			{
				return this._LastUpdate;
			}
			set
			{
				// DateTime inequality compares only the tick count and ignores Kind. Assigning a
				// UTC value with the same ticks as the current Unspecified one is therefore
				// treated as no change, and the stored Kind stays the old one.
				if ((this._LastUpdate != value))
				{
					this.OnLastUpdateChanging(value);
					this.SendPropertyChanging();
					this._LastUpdate = value;
					this.SendPropertyChanged("LastUpdate");
					this.OnLastUpdateChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable NVarChar(250); the contact and address properties that follow share this setter
		/// shape.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactName", DbType="NVarChar(250)")]
		public string ContactName
		{
			get
			{
				return this._ContactName;
			}
			set
			{
				if ((this._ContactName != value))
				{
					this.OnContactNameChanging(value);
					this.SendPropertyChanging();
					this._ContactName = value;
					this.SendPropertyChanged("ContactName");
					this.OnContactNameChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyName", DbType="NVarChar(250)")]
		public string CompanyName
		{
			get
			{
				return this._CompanyName;
			}
			set
			{
				if ((this._CompanyName != value))
				{
					this.OnCompanyNameChanging(value);
					this.SendPropertyChanging();
					this._CompanyName = value;
					this.SendPropertyChanged("CompanyName");
					this.OnCompanyNameChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhoneNumber", DbType="NVarChar(250)")]
		public string PhoneNumber
		{
			get
			{
				return this._PhoneNumber;
			}
			set
			{
				if ((this._PhoneNumber != value))
				{
					this.OnPhoneNumberChanging(value);
					this.SendPropertyChanging();
					this._PhoneNumber = value;
					this.SendPropertyChanged("PhoneNumber");
					this.OnPhoneNumberChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine1", DbType="NVarChar(250)")]
		public string AddressLine1
		{
			get
			{
				return this._AddressLine1;
			}
			set
			{
				if ((this._AddressLine1 != value))
				{
					this.OnAddressLine1Changing(value);
					this.SendPropertyChanging();
					this._AddressLine1 = value;
					this.SendPropertyChanged("AddressLine1");
					this.OnAddressLine1Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine2", DbType="NVarChar(250)")]
		public string AddressLine2
		{
			get
			{
				return this._AddressLine2;
			}
			set
			{
				if ((this._AddressLine2 != value))
				{
					this.OnAddressLine2Changing(value);
					this.SendPropertyChanging();
					this._AddressLine2 = value;
					this.SendPropertyChanged("AddressLine2");
					this.OnAddressLine2Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine3", DbType="NVarChar(250)")]
		public string AddressLine3
		{
			get
			{
				return this._AddressLine3;
			}
			set
			{
				if ((this._AddressLine3 != value))
				{
					this.OnAddressLine3Changing(value);
					this.SendPropertyChanging();
					this._AddressLine3 = value;
					this.SendPropertyChanged("AddressLine3");
					this.OnAddressLine3Changed();
				}
			}
		}
		
		/// <summary>
		/// Only the postcode among the address fields is limited to 50 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Postcode", DbType="NVarChar(50)")]
		public string Postcode
		{
			get
			{
				return this._Postcode;
			}
			set
			{
				if ((this._Postcode != value))
				{
					this.OnPostcodeChanging(value);
					this.SendPropertyChanging();
					this._Postcode = value;
					this.SendPropertyChanged("Postcode");
					this.OnPostcodeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Country", DbType="NVarChar(250)")]
		public string Country
		{
			get
			{
				return this._Country;
			}
			set
			{
				if ((this._Country != value))
				{
					this.OnCountryChanging(value);
					this.SendPropertyChanging();
					this._Country = value;
					this.SendPropertyChanged("Country");
					this.OnCountryChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailAddress", DbType="NVarChar(250)")]
		public string EmailAddress
		{
			get
			{
				return this._EmailAddress;
			}
			set
			{
				if ((this._EmailAddress != value))
				{
					this.OnEmailAddressChanging(value);
					this.SendPropertyChanging();
					this._EmailAddress = value;
					this.SendPropertyChanged("EmailAddress");
					this.OnEmailAddressChanged();
				}
			}
		}
		
		/// <summary>
		/// Explicit column name userId, because the property name differs in letter case from the
		/// column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="userId", Storage="_UserId", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> UserId
		{
			get
			{
				return this._UserId;
			}
			set
			{
				// Lifted comparison on Nullable<Guid>: null to a Guid is a change, a Guid to null
				// is a change, and null to null is not.
				if ((this._UserId != value))
				{
					this.OnUserIdChanging(value);
					this.SendPropertyChanging();
					this._UserId = value;
					this.SendPropertyChanged("UserId");
					this.OnUserIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable index. Setting null to 0 counts as a change and raises events, while setting 0
		/// to 0 does not.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompressorIndex", DbType="Int")]
		public System.Nullable<int> CompressorIndex
		{
			get
			{
				return this._CompressorIndex;
			}
			set
			{
				// Nullable<int> != is lifted, so it compares the HasValue state as well as the
				// number.
				if ((this._CompressorIndex != value))
				{
					this.OnCompressorIndexChanging(value);
					this.SendPropertyChanging();
					this._CompressorIndex = value;
					this.SendPropertyChanged("CompressorIndex");
					this.OnCompressorIndexChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CondensingUnitIndex", DbType="Int")]
		public System.Nullable<int> CondensingUnitIndex
		{
			get
			{
				return this._CondensingUnitIndex;
			}
			set
			{
				if ((this._CondensingUnitIndex != value))
				{
					this.OnCondensingUnitIndexChanging(value);
					this.SendPropertyChanging();
					this._CondensingUnitIndex = value;
					this.SendPropertyChanged("CondensingUnitIndex");
					this.OnCondensingUnitIndexChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RefrigerantIndex", DbType="Int")]
		public System.Nullable<int> RefrigerantIndex
		{
			get
			{
				return this._RefrigerantIndex;
			}
			set
			{
				if ((this._RefrigerantIndex != value))
				{
					this.OnRefrigerantIndexChanging(value);
					this.SendPropertyChanging();
					this._RefrigerantIndex = value;
					this.SendPropertyChanged("RefrigerantIndex");
					this.OnRefrigerantIndexChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(250) text stored verbatim; nothing here reads its contents.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedRefrigerantIndexes", DbType="NVarChar(250)")]
		public string SelectedRefrigerantIndexes
		{
			get
			{
				return this._SelectedRefrigerantIndexes;
			}
			set
			{
				if ((this._SelectedRefrigerantIndexes != value))
				{
					this.OnSelectedRefrigerantIndexesChanging(value);
					this.SendPropertyChanging();
					this._SelectedRefrigerantIndexes = value;
					this.SendPropertyChanged("SelectedRefrigerantIndexes");
					this.OnSelectedRefrigerantIndexesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PowerSupplyIndex", DbType="Int")]
		public System.Nullable<int> PowerSupplyIndex
		{
			get
			{
				return this._PowerSupplyIndex;
			}
			set
			{
				if ((this._PowerSupplyIndex != value))
				{
					this.OnPowerSupplyIndexChanging(value);
					this.SendPropertyChanging();
					this._PowerSupplyIndex = value;
					this.SendPropertyChanged("PowerSupplyIndex");
					this.OnPowerSupplyIndexChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompressorFamilyIndexes", DbType="NVarChar(250)")]
		public string CompressorFamilyIndexes
		{
			get
			{
				return this._CompressorFamilyIndexes;
			}
			set
			{
				if ((this._CompressorFamilyIndexes != value))
				{
					this.OnCompressorFamilyIndexesChanging(value);
					this.SendPropertyChanging();
					this._CompressorFamilyIndexes = value;
					this.SendPropertyChanged("CompressorFamilyIndexes");
					this.OnCompressorFamilyIndexesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CondensingUnitFamilyIndexes", DbType="NVarChar(250)")]
		public string CondensingUnitFamilyIndexes
		{
			get
			{
				return this._CondensingUnitFamilyIndexes;
			}
			set
			{
				if ((this._CondensingUnitFamilyIndexes != value))
				{
					this.OnCondensingUnitFamilyIndexesChanging(value);
					this.SendPropertyChanging();
					this._CondensingUnitFamilyIndexes = value;
					this.SendPropertyChanged("CondensingUnitFamilyIndexes");
					this.OnCondensingUnitFamilyIndexesChanged();
				}
			}
		}
		
		/// <summary>
		/// The property is the only way in this class to change the flag after load; LINQ to SQL
		/// writes the field directly during load.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EvapIsTemp", DbType="Bit NOT NULL")]
		public bool EvapIsTemp
		{
			get
			{
				return this._EvapIsTemp;
			}
			set
			{
				if ((this._EvapIsTemp != value))
				{
					this.OnEvapIsTempChanging(value);
					this.SendPropertyChanging();
					this._EvapIsTemp = value;
					this.SendPropertyChanged("EvapIsTemp");
					this.OnEvapIsTempChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CondIsTemp", DbType="Bit NOT NULL")]
		public bool CondIsTemp
		{
			get
			{
				return this._CondIsTemp;
			}
			set
			{
				if ((this._CondIsTemp != value))
				{
					this.OnCondIsTempChanging(value);
					this.SendPropertyChanging();
					this._CondIsTemp = value;
					this.SendPropertyChanged("CondIsTemp");
					this.OnCondIsTempChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable Float column; null means no value is stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LiquidTemp", DbType="Float")]
		public System.Nullable<double> LiquidTemp
		{
			get
			{
				return this._LiquidTemp;
			}
			set
			{
				// For doubles, NaN != NaN is true. Assigning NaN to a field that already holds NaN
				// therefore raises both events and both hooks every time. Assigning 5.0 when 5.0
				// is stored raises nothing.
				if ((this._LiquidTemp != value))
				{
					this.OnLiquidTempChanging(value);
					this.SendPropertyChanging();
					this._LiquidTemp = value;
					this.SendPropertyChanged("LiquidTemp");
					this.OnLiquidTempChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Subcooling", DbType="Float")]
		public System.Nullable<double> Subcooling
		{
			get
			{
				return this._Subcooling;
			}
			set
			{
				if ((this._Subcooling != value))
				{
					this.OnSubcoolingChanging(value);
					this.SendPropertyChanging();
					this._Subcooling = value;
					this.SendPropertyChanged("Subcooling");
					this.OnSubcoolingChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CoolGasTemp", DbType="Float")]
		public System.Nullable<double> CoolGasTemp
		{
			get
			{
				return this._CoolGasTemp;
			}
			set
			{
				if ((this._CoolGasTemp != value))
				{
					this.OnCoolGasTempChanging(value);
					this.SendPropertyChanging();
					this._CoolGasTemp = value;
					this.SendPropertyChanged("CoolGasTemp");
					this.OnCoolGasTempChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EvaporatingTemp", DbType="Float")]
		public System.Nullable<double> EvaporatingTemp
		{
			get
			{
				return this._EvaporatingTemp;
			}
			set
			{
				if ((this._EvaporatingTemp != value))
				{
					this.OnEvaporatingTempChanging(value);
					this.SendPropertyChanging();
					this._EvaporatingTemp = value;
					this.SendPropertyChanged("EvaporatingTemp");
					this.OnEvaporatingTempChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EvaporatingPressure", DbType="Float")]
		public System.Nullable<double> EvaporatingPressure
		{
			get
			{
				return this._EvaporatingPressure;
			}
			set
			{
				if ((this._EvaporatingPressure != value))
				{
					this.OnEvaporatingPressureChanging(value);
					this.SendPropertyChanging();
					this._EvaporatingPressure = value;
					this.SendPropertyChanged("EvaporatingPressure");
					this.OnEvaporatingPressureChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CondensingTemp", DbType="Float")]
		public System.Nullable<double> CondensingTemp
		{
			get
			{
				return this._CondensingTemp;
			}
			set
			{
				if ((this._CondensingTemp != value))
				{
					this.OnCondensingTempChanging(value);
					this.SendPropertyChanging();
					this._CondensingTemp = value;
					this.SendPropertyChanged("CondensingTemp");
					this.OnCondensingTempChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CondensingPressure", DbType="Float")]
		public System.Nullable<double> CondensingPressure
		{
			get
			{
				return this._CondensingPressure;
			}
			set
			{
				if ((this._CondensingPressure != value))
				{
					this.OnCondensingPressureChanging(value);
					this.SendPropertyChanging();
					this._CondensingPressure = value;
					this.SendPropertyChanged("CondensingPressure");
					this.OnCondensingPressureChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Superheat", DbType="Float")]
		public System.Nullable<double> Superheat
		{
			get
			{
				return this._Superheat;
			}
			set
			{
				if ((this._Superheat != value))
				{
					this.OnSuperheatChanging(value);
					this.SendPropertyChanging();
					this._Superheat = value;
					this.SendPropertyChanged("Superheat");
					this.OnSuperheatChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SGR", DbType="Float")]
		public System.Nullable<double> SGR
		{
			get
			{
				return this._SGR;
			}
			set
			{
				if ((this._SGR != value))
				{
					this.OnSGRChanging(value);
					this.SendPropertyChanging();
					this._SGR = value;
					this.SendPropertyChanged("SGR");
					this.OnSGRChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ambient", DbType="Float")]
		public System.Nullable<double> Ambient
		{
			get
			{
				return this._Ambient;
			}
			set
			{
				if ((this._Ambient != value))
				{
					this.OnAmbientChanging(value);
					this.SendPropertyChanging();
					this._Ambient = value;
					this.SendPropertyChanged("Ambient");
					this.OnAmbientChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UseSgr", DbType="Bit NOT NULL")]
		public bool UseSgr
		{
			get
			{
				return this._UseSgr;
			}
			set
			{
				if ((this._UseSgr != value))
				{
					this.OnUseSgrChanging(value);
					this.SendPropertyChanging();
					this._UseSgr = value;
					this.SendPropertyChanged("UseSgr");
					this.OnUseSgrChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UseAll", DbType="Bit NOT NULL")]
		public bool UseAll
		{
			get
			{
				return this._UseAll;
			}
			set
			{
				if ((this._UseAll != value))
				{
					this.OnUseAllChanging(value);
					this.SendPropertyChanging();
					this._UseAll = value;
					this.SendPropertyChanged("UseAll");
					this.OnUseAllChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UseLiq", DbType="Bit NOT NULL")]
		public bool UseLiq
		{
			get
			{
				return this._UseLiq;
			}
			set
			{
				if ((this._UseLiq != value))
				{
					this.OnUseLiqChanging(value);
					this.SendPropertyChanging();
					this._UseLiq = value;
					this.SendPropertyChanged("UseLiq");
					this.OnUseLiqChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Advanced", DbType="Bit NOT NULL")]
		public bool Advanced
		{
			get
			{
				return this._Advanced;
			}
			set
			{
				if ((this._Advanced != value))
				{
					this.OnAdvancedChanging(value);
					this.SendPropertyChanging();
					this._Advanced = value;
					this.SendPropertyChanged("Advanced");
					this.OnAdvancedChanged();
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL with no range check. Any int, including 0 or a negative number, is accepted
		/// and stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PowerFrequency", DbType="Int NOT NULL")]
		public int PowerFrequency
		{
			get
			{
				return this._PowerFrequency;
			}
			set
			{
				if ((this._PowerFrequency != value))
				{
					this.OnPowerFrequencyChanging(value);
					this.SendPropertyChanging();
					this._PowerFrequency = value;
					this.SendPropertyChanged("PowerFrequency");
					this.OnPowerFrequencyChanged();
				}
			}
		}
		
		/// <summary>
		/// Capped at 100 characters by the column. Longer text is accepted here and is rejected
		/// only when changes reach the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectionListColumns", DbType="NVarChar(100)")]
		public string SelectionListColumns
		{
			get
			{
				return this._SelectionListColumns;
			}
			set
			{
				if ((this._SelectionListColumns != value))
				{
					this.OnSelectionListColumnsChanging(value);
					this.SendPropertyChanging();
					this._SelectionListColumns = value;
					this.SendPropertyChanged("SelectionListColumns");
					this.OnSelectionListColumnsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CuSelectionListColumns", DbType="NVarChar(100)")]
		public string CuSelectionListColumns
		{
			get
			{
				return this._CuSelectionListColumns;
			}
			set
			{
				if ((this._CuSelectionListColumns != value))
				{
					this.OnCuSelectionListColumnsChanging(value);
					this.SendPropertyChanging();
					this._CuSelectionListColumns = value;
					this.SendPropertyChanged("CuSelectionListColumns");
					this.OnCuSelectionListColumnsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowScrollAirCon", DbType="Bit NOT NULL")]
		public bool ShowScrollAirCon
		{
			get
			{
				return this._ShowScrollAirCon;
			}
			set
			{
				if ((this._ShowScrollAirCon != value))
				{
					this.OnShowScrollAirConChanging(value);
					this.SendPropertyChanging();
					this._ShowScrollAirCon = value;
					this.SendPropertyChanged("ShowScrollAirCon");
					this.OnShowScrollAirConChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowScrollRefrigeration", DbType="Bit NOT NULL")]
		public bool ShowScrollRefrigeration
		{
			get
			{
				return this._ShowScrollRefrigeration;
			}
			set
			{
				if ((this._ShowScrollRefrigeration != value))
				{
					this.OnShowScrollRefrigerationChanging(value);
					this.SendPropertyChanging();
					this._ShowScrollRefrigeration = value;
					this.SendPropertyChanged("ShowScrollRefrigeration");
					this.OnShowScrollRefrigerationChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowScrollHeating", DbType="Bit NOT NULL")]
		public bool ShowScrollHeating
		{
			get
			{
				return this._ShowScrollHeating;
			}
			set
			{
				if ((this._ShowScrollHeating != value))
				{
					this.OnShowScrollHeatingChanging(value);
					this.SendPropertyChanging();
					this._ShowScrollHeating = value;
					this.SendPropertyChanged("ShowScrollHeating");
					this.OnShowScrollHeatingChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ManualSelection", DbType="Bit NOT NULL")]
		public bool ManualSelection
		{
			get
			{
				return this._ManualSelection;
			}
			set
			{
				if ((this._ManualSelection != value))
				{
					this.OnManualSelectionChanging(value);
					this.SendPropertyChanging();
					this._ManualSelection = value;
					this.SendPropertyChanged("ManualSelection");
					this.OnManualSelectionChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable Float. Null is a real, storable state, distinct from a requirement of 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Requirement", DbType="Float")]
		public System.Nullable<double> Requirement
		{
			get
			{
				return this._Requirement;
			}
			set
			{
				if ((this._Requirement != value))
				{
					this.OnRequirementChanging(value);
					this.SendPropertyChanging();
					this._Requirement = value;
					this.SendPropertyChanged("Requirement");
					this.OnRequirementChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Region", DbType="NVarChar(50)")]
		public string Region
		{
			get
			{
				return this._Region;
			}
			set
			{
				if ((this._Region != value))
				{
					this.OnRegionChanging(value);
					this.SendPropertyChanging();
					this._Region = value;
					this.SendPropertyChanged("Region");
					this.OnRegionChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowAccessories", DbType="Bit NOT NULL")]
		public bool ShowAccessories
		{
			get
			{
				return this._ShowAccessories;
			}
			set
			{
				if ((this._ShowAccessories != value))
				{
					this.OnShowAccessoriesChanging(value);
					this.SendPropertyChanging();
					this._ShowAccessories = value;
					this.SendPropertyChanged("ShowAccessories");
					this.OnShowAccessoriesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowDrawing", DbType="Bit NOT NULL")]
		public bool ShowDrawing
		{
			get
			{
				return this._ShowDrawing;
			}
			set
			{
				if ((this._ShowDrawing != value))
				{
					this.OnShowDrawingChanging(value);
					this.SendPropertyChanging();
					this._ShowDrawing = value;
					this.SendPropertyChanged("ShowDrawing");
					this.OnShowDrawingChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowEnvelope", DbType="Bit NOT NULL")]
		public bool ShowEnvelope
		{
			get
			{
				return this._ShowEnvelope;
			}
			set
			{
				if ((this._ShowEnvelope != value))
				{
					this.OnShowEnvelopeChanging(value);
					this.SendPropertyChanging();
					this._ShowEnvelope = value;
					this.SendPropertyChanged("ShowEnvelope");
					this.OnShowEnvelopeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowMotorCodes", DbType="Bit NOT NULL")]
		public bool ShowMotorCodes
		{
			get
			{
				return this._ShowMotorCodes;
			}
			set
			{
				if ((this._ShowMotorCodes != value))
				{
					this.OnShowMotorCodesChanging(value);
					this.SendPropertyChanging();
					this._ShowMotorCodes = value;
					this.SendPropertyChanged("ShowMotorCodes");
					this.OnShowMotorCodesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowPerformance", DbType="Bit NOT NULL")]
		public bool ShowPerformance
		{
			get
			{
				return this._ShowPerformance;
			}
			set
			{
				if ((this._ShowPerformance != value))
				{
					this.OnShowPerformanceChanging(value);
					this.SendPropertyChanging();
					this._ShowPerformance = value;
					this.SendPropertyChanged("ShowPerformance");
					this.OnShowPerformanceChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowSelectionList", DbType="Bit NOT NULL")]
		public bool ShowSelectionList
		{
			get
			{
				return this._ShowSelectionList;
			}
			set
			{
				if ((this._ShowSelectionList != value))
				{
					this.OnShowSelectionListChanging(value);
					this.SendPropertyChanging();
					this._ShowSelectionList = value;
					this.SendPropertyChanged("ShowSelectionList");
					this.OnShowSelectionListChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowTables", DbType="Bit NOT NULL")]
		public bool ShowTables
		{
			get
			{
				return this._ShowTables;
			}
			set
			{
				if ((this._ShowTables != value))
				{
					this.OnShowTablesChanging(value);
					this.SendPropertyChanging();
					this._ShowTables = value;
					this.SendPropertyChanged("ShowTables");
					this.OnShowTablesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowTechnicalData", DbType="Bit NOT NULL")]
		public bool ShowTechnicalData
		{
			get
			{
				return this._ShowTechnicalData;
			}
			set
			{
				if ((this._ShowTechnicalData != value))
				{
					this.OnShowTechnicalDataChanging(value);
					this.SendPropertyChanging();
					this._ShowTechnicalData = value;
					this.SendPropertyChanged("ShowTechnicalData");
					this.OnShowTechnicalDataChanged();
				}
			}
		}
		
		/// <summary>
		/// Plain foreign-key column for the LastSave association. Unlike the other setters, this
		/// one checks the association's state before the shared sequence.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastSaveId", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> LastSaveId
		{
			get
			{
				return this._LastSaveId;
			}
			set
			{
				// The equality check comes before the association guard. Assigning the value
				// LastSaveId already holds is always a silent no-op, even after LastSave has been
				// set.
				if ((this._LastSaveId != value))
				{
					// Once LastSave has been loaded or assigned, the key may change only through
					// LastSave, so that the reference and the key cannot disagree. For example,
					// after p.LastSave = q, setting p.LastSaveId = r.Id throws, while p.LastSaveId
					// = q.Id does nothing.
					if (this._LastSave.HasLoadedOrAssignedValue)
					{
						// Thrown before either hook or event, so a rejected assignment leaves no
						// trace on the object.
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// Reached only while _LastSave is still empty, so nothing on the association
					// side needs to be updated here.
					this.OnLastSaveIdChanging(value);
					this.SendPropertyChanging();
					this._LastSaveId = value;
					this.SendPropertyChanged("LastSaveId");
					this.OnLastSaveIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL, starting at 0 on a new object. No value is checked against any list.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedProduct", DbType="Int NOT NULL")]
		public int SelectedProduct
		{
			get
			{
				return this._SelectedProduct;
			}
			set
			{
				if ((this._SelectedProduct != value))
				{
					this.OnSelectedProductChanging(value);
					this.SendPropertyChanging();
					this._SelectedProduct = value;
					this.SendPropertyChanged("SelectedProduct");
					this.OnSelectedProductChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ARISelected", DbType="Bit NOT NULL")]
		public bool ARISelected
		{
			get
			{
				return this._ARISelected;
			}
			set
			{
				if ((this._ARISelected != value))
				{
					this.OnARISelectedChanging(value);
					this.SendPropertyChanging();
					this._ARISelected = value;
					this.SendPropertyChanged("ARISelected");
					this.OnARISelectedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowScrolls", DbType="Bit NOT NULL")]
		public bool ShowScrolls
		{
			get
			{
				return this._ShowScrolls;
			}
			set
			{
				if ((this._ShowScrolls != value))
				{
					this.OnShowScrollsChanging(value);
					this.SendPropertyChanging();
					this._ShowScrolls = value;
					this.SendPropertyChanged("ShowScrolls");
					this.OnShowScrollsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowSemiHermetics", DbType="Bit NOT NULL")]
		public bool ShowSemiHermetics
		{
			get
			{
				return this._ShowSemiHermetics;
			}
			set
			{
				if ((this._ShowSemiHermetics != value))
				{
					this.OnShowSemiHermeticsChanging(value);
					this.SendPropertyChanging();
					this._ShowSemiHermetics = value;
					this.SendPropertyChanged("ShowSemiHermetics");
					this.OnShowSemiHermeticsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsCondensingUnitView", DbType="Bit NOT NULL")]
		public bool IsCondensingUnitView
		{
			get
			{
				return this._IsCondensingUnitView;
			}
			set
			{
				if ((this._IsCondensingUnitView != value))
				{
					this.OnIsCondensingUnitViewChanging(value);
					this.SendPropertyChanging();
					this._IsCondensingUnitView = value;
					this.SendPropertyChanged("IsCondensingUnitView");
					this.OnIsCondensingUnitViewChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowCondensingUnitScroll", DbType="Bit NOT NULL")]
		public bool ShowCondensingUnitScroll
		{
			get
			{
				return this._ShowCondensingUnitScroll;
			}
			set
			{
				if ((this._ShowCondensingUnitScroll != value))
				{
					this.OnShowCondensingUnitScrollChanging(value);
					this.SendPropertyChanging();
					this._ShowCondensingUnitScroll = value;
					this.SendPropertyChanged("ShowCondensingUnitScroll");
					this.OnShowCondensingUnitScrollChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowCondensingUnitEasyCool", DbType="Bit NOT NULL")]
		public bool ShowCondensingUnitEasyCool
		{
			get
			{
				return this._ShowCondensingUnitEasyCool;
			}
			set
			{
				if ((this._ShowCondensingUnitEasyCool != value))
				{
					this.OnShowCondensingUnitEasyCoolChanging(value);
					this.SendPropertyChanging();
					this._ShowCondensingUnitEasyCool = value;
					this.SendPropertyChanged("ShowCondensingUnitEasyCool");
					this.OnShowCondensingUnitEasyCoolChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowCondensingUnitDWM", DbType="Bit NOT NULL")]
		public bool ShowCondensingUnitDWM
		{
			get
			{
				return this._ShowCondensingUnitDWM;
			}
			set
			{
				if ((this._ShowCondensingUnitDWM != value))
				{
					this.OnShowCondensingUnitDWMChanging(value);
					this.SendPropertyChanging();
					this._ShowCondensingUnitDWM = value;
					this.SendPropertyChanged("ShowCondensingUnitDWM");
					this.OnShowCondensingUnitDWMChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModelFilterIndex", DbType="Int NOT NULL")]
		public int ModelFilterIndex
		{
			get
			{
				return this._ModelFilterIndex;
			}
			set
			{
				if ((this._ModelFilterIndex != value))
				{
					this.OnModelFilterIndexChanging(value);
					this.SendPropertyChanging();
					this._ModelFilterIndex = value;
					this.SendPropertyChanged("ModelFilterIndex");
					this.OnModelFilterIndexChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RpmSpeed", DbType="Int NOT NULL")]
		public int RpmSpeed
		{
			get
			{
				return this._RpmSpeed;
			}
			set
			{
				if ((this._RpmSpeed != value))
				{
					this.OnRpmSpeedChanging(value);
					this.SendPropertyChanging();
					this._RpmSpeed = value;
					this.SendPropertyChanged("RpmSpeed");
					this.OnRpmSpeedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PercentLoaded", DbType="Int NOT NULL")]
		public int PercentLoaded
		{
			get
			{
				return this._PercentLoaded;
			}
			set
			{
				if ((this._PercentLoaded != value))
				{
					this.OnPercentLoadedChanging(value);
					this.SendPropertyChanging();
					this._PercentLoaded = value;
					this.SendPropertyChanged("PercentLoaded");
					this.OnPercentLoadedChanged();
				}
			}
		}
		
		/// <summary>
		/// Limited to 30 characters and must be non-null for an insert to succeed, because the
		/// column is NOT NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisplayTabId", DbType="NVarChar(30) NOT NULL", CanBeNull=false)]
		public string DisplayTabId
		{
			get
			{
				return this._DisplayTabId;
			}
			set
			{
				if ((this._DisplayTabId != value))
				{
					this.OnDisplayTabIdChanging(value);
					this.SendPropertyChanging();
					this._DisplayTabId = value;
					this.SendPropertyChanged("DisplayTabId");
					this.OnDisplayTabIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UseMidPointForGlide", DbType="Bit NOT NULL")]
		public bool UseMidPointForGlide
		{
			get
			{
				return this._UseMidPointForGlide;
			}
			set
			{
				if ((this._UseMidPointForGlide != value))
				{
					this.OnUseMidPointForGlideChanging(value);
					this.SendPropertyChanging();
					this._UseMidPointForGlide = value;
					this.SendPropertyChanged("UseMidPointForGlide");
					this.OnUseMidPointForGlideChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Location", DbType="NVarChar(30)")]
		public string Location
		{
			get
			{
				return this._Location;
			}
			set
			{
				if ((this._Location != value))
				{
					this.OnLocationChanging(value);
					this.SendPropertyChanging();
					this._Location = value;
					this.SendPropertyChanged("Location");
					this.OnLocationChanged();
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) column. Values with more than two decimal places are accepted here
		/// unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DayElectricityCost", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> DayElectricityCost
		{
			get
			{
				return this._DayElectricityCost;
			}
			set
			{
				// Decimal equality ignores trailing zeros, so replacing 1.50m with 1.5m is treated
				// as no change and raises nothing, even though the two values print differently.
				if ((this._DayElectricityCost != value))
				{
					this.OnDayElectricityCostChanging(value);
					this.SendPropertyChanging();
					this._DayElectricityCost = value;
					this.SendPropertyChanged("DayElectricityCost");
					this.OnDayElectricityCostChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NightElectricityCost", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> NightElectricityCost
		{
			get
			{
				return this._NightElectricityCost;
			}
			set
			{
				if ((this._NightElectricityCost != value))
				{
					this.OnNightElectricityCostChanging(value);
					this.SendPropertyChanging();
					this._NightElectricityCost = value;
					this.SendPropertyChanged("NightElectricityCost");
					this.OnNightElectricityCostChanged();
				}
			}
		}
		
		/// <summary>
		/// At most three characters are stored; nothing here validates the text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Currency", DbType="NVarChar(3)")]
		public string Currency
		{
			get
			{
				return this._Currency;
			}
			set
			{
				if ((this._Currency != value))
				{
					this.OnCurrencyChanging(value);
					this.SendPropertyChanging();
					this._Currency = value;
					this.SendPropertyChanged("Currency");
					this.OnCurrencyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomFamilyIndexes", DbType="NVarChar(250)")]
		public string CustomFamilyIndexes
		{
			get
			{
				return this._CustomFamilyIndexes;
			}
			set
			{
				if ((this._CustomFamilyIndexes != value))
				{
					this.OnCustomFamilyIndexesChanging(value);
					this.SendPropertyChanging();
					this._CustomFamilyIndexes = value;
					this.SendPropertyChanged("CustomFamilyIndexes");
					this.OnCustomFamilyIndexesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowCustomFamilies", DbType="Bit NOT NULL")]
		public bool ShowCustomFamilies
		{
			get
			{
				return this._ShowCustomFamilies;
			}
			set
			{
				if ((this._ShowCustomFamilies != value))
				{
					this.OnShowCustomFamiliesChanging(value);
					this.SendPropertyChanging();
					this._ShowCustomFamilies = value;
					this.SendPropertyChanged("ShowCustomFamilies");
					this.OnShowCustomFamiliesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UsefulSuperheat", DbType="Float")]
		public System.Nullable<double> UsefulSuperheat
		{
			get
			{
				return this._UsefulSuperheat;
			}
			set
			{
				if ((this._UsefulSuperheat != value))
				{
					this.OnUsefulSuperheatChanging(value);
					this.SendPropertyChanging();
					this._UsefulSuperheat = value;
					this.SendPropertyChanged("UsefulSuperheat");
					this.OnUsefulSuperheatChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SuctionLinePd", DbType="Float")]
		public System.Nullable<double> SuctionLinePd
		{
			get
			{
				return this._SuctionLinePd;
			}
			set
			{
				if ((this._SuctionLinePd != value))
				{
					this.OnSuctionLinePdChanging(value);
					this.SendPropertyChanging();
					this._SuctionLinePd = value;
					this.SendPropertyChanged("SuctionLinePd");
					this.OnSuctionLinePdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DischargeLinePd", DbType="Float")]
		public System.Nullable<double> DischargeLinePd
		{
			get
			{
				return this._DischargeLinePd;
			}
			set
			{
				if ((this._DischargeLinePd != value))
				{
					this.OnDischargeLinePdChanging(value);
					this.SendPropertyChanging();
					this._DischargeLinePd = value;
					this.SendPropertyChanged("DischargeLinePd");
					this.OnDischargeLinePdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EviLiquidLineTempRise", DbType="Float")]
		public System.Nullable<double> EviLiquidLineTempRise
		{
			get
			{
				return this._EviLiquidLineTempRise;
			}
			set
			{
				if ((this._EviLiquidLineTempRise != value))
				{
					this.OnEviLiquidLineTempRiseChanging(value);
					this.SendPropertyChanging();
					this._EviLiquidLineTempRise = value;
					this.SendPropertyChanged("EviLiquidLineTempRise");
					this.OnEviLiquidLineTempRiseChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ErpFilterIndex", DbType="Int NOT NULL")]
		public int ErpFilterIndex
		{
			get
			{
				return this._ErpFilterIndex;
			}
			set
			{
				if ((this._ErpFilterIndex != value))
				{
					this.OnErpFilterIndexChanging(value);
					this.SendPropertyChanging();
					this._ErpFilterIndex = value;
					this.SendPropertyChanged("ErpFilterIndex");
					this.OnErpFilterIndexChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpeedHz", DbType="Float")]
		public System.Nullable<double> SpeedHz
		{
			get
			{
				return this._SpeedHz;
			}
			set
			{
				if ((this._SpeedHz != value))
				{
					this.OnSpeedHzChanging(value);
					this.SendPropertyChanging();
					this._SpeedHz = value;
					this.SendPropertyChanged("SpeedHz");
					this.OnSpeedHzChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MusselAutoMode", DbType="Bit NOT NULL")]
		public bool MusselAutoMode
		{
			get
			{
				return this._MusselAutoMode;
			}
			set
			{
				if ((this._MusselAutoMode != value))
				{
					this.OnMusselAutoModeChanging(value);
					this.SendPropertyChanging();
					this._MusselAutoMode = value;
					this.SendPropertyChanged("MusselAutoMode");
					this.OnMusselAutoModeChanged();
				}
			}
		}
		
		/// <summary>
		/// Non-nullable double mapped to Float NOT NULL; it cannot be cleared to null the way the
		/// Nullable&lt;double&gt; inputs can.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalSpeed", DbType="Float NOT NULL")]
		public double NominalSpeed
		{
			get
			{
				return this._NominalSpeed;
			}
			set
			{
				// Plain double comparison, without lifting. As with the nullable doubles, NaN
				// never equals itself, so reassigning NaN always counts as a change.
				if ((this._NominalSpeed != value))
				{
					this.OnNominalSpeedChanging(value);
					this.SendPropertyChanging();
					this._NominalSpeed = value;
					this.SendPropertyChanged("NominalSpeed");
					this.OnNominalSpeedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpeedTypeIndex", DbType="Int NOT NULL")]
		public int SpeedTypeIndex
		{
			get
			{
				return this._SpeedTypeIndex;
			}
			set
			{
				if ((this._SpeedTypeIndex != value))
				{
					this.OnSpeedTypeIndexChanging(value);
					this.SendPropertyChanging();
					this._SpeedTypeIndex = value;
					this.SendPropertyChanged("SpeedTypeIndex");
					this.OnSpeedTypeIndexChanged();
				}
			}
		}
		
		/// <summary>
		/// Text list for the 50 variant, stored independently of the 60 variant and of
		/// PowerFrequency.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedPowerSupply50Indexes", DbType="NVarChar(250)")]
		public string SelectedPowerSupply50Indexes
		{
			get
			{
				return this._SelectedPowerSupply50Indexes;
			}
			set
			{
				if ((this._SelectedPowerSupply50Indexes != value))
				{
					this.OnSelectedPowerSupply50IndexesChanging(value);
					this.SendPropertyChanging();
					this._SelectedPowerSupply50Indexes = value;
					this.SendPropertyChanged("SelectedPowerSupply50Indexes");
					this.OnSelectedPowerSupply50IndexesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedPowerSupply60Indexes", DbType="NVarChar(250)")]
		public string SelectedPowerSupply60Indexes
		{
			get
			{
				return this._SelectedPowerSupply60Indexes;
			}
			set
			{
				if ((this._SelectedPowerSupply60Indexes != value))
				{
					this.OnSelectedPowerSupply60IndexesChanging(value);
					this.SendPropertyChanging();
					this._SelectedPowerSupply60Indexes = value;
					this.SendPropertyChanged("SelectedPowerSupply60Indexes");
					this.OnSelectedPowerSupply60IndexesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EviSetupFilterIndex", DbType="Int NOT NULL")]
		public int EviSetupFilterIndex
		{
			get
			{
				return this._EviSetupFilterIndex;
			}
			set
			{
				if ((this._EviSetupFilterIndex != value))
				{
					this.OnEviSetupFilterIndexChanging(value);
					this.SendPropertyChanging();
					this._EviSetupFilterIndex = value;
					this.SendPropertyChanged("EviSetupFilterIndex");
					this.OnEviSetupFilterIndexChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_View", DbType="Int NOT NULL")]
		public int View
		{
			get
			{
				return this._View;
			}
			set
			{
				if ((this._View != value))
				{
					this.OnViewChanging(value);
					this.SendPropertyChanging();
					this._View = value;
					this.SendPropertyChanged("View");
					this.OnViewChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ComponentFamilyIndexes", DbType="NVarChar(250)")]
		public string ComponentFamilyIndexes
		{
			get
			{
				return this._ComponentFamilyIndexes;
			}
			set
			{
				if ((this._ComponentFamilyIndexes != value))
				{
					this.OnComponentFamilyIndexesChanging(value);
					this.SendPropertyChanging();
					this._ComponentFamilyIndexes = value;
					this.SendPropertyChanged("ComponentFamilyIndexes");
					this.OnComponentFamilyIndexesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowObbemexTXV", DbType="Bit NOT NULL")]
		public bool ShowObbemexTXV
		{
			get
			{
				return this._ShowObbemexTXV;
			}
			set
			{
				if ((this._ShowObbemexTXV != value))
				{
					this.OnShowObbemexTXVChanging(value);
					this.SendPropertyChanging();
					this._ShowObbemexTXV = value;
					this.SendPropertyChanged("ShowObbemexTXV");
					this.OnShowObbemexTXVChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedValveConnectionType", DbType="Int NOT NULL")]
		public int SelectedValveConnectionType
		{
			get
			{
				return this._SelectedValveConnectionType;
			}
			set
			{
				if ((this._SelectedValveConnectionType != value))
				{
					this.OnSelectedValveConnectionTypeChanging(value);
					this.SendPropertyChanging();
					this._SelectedValveConnectionType = value;
					this.SendPropertyChanged("SelectedValveConnectionType");
					this.OnSelectedValveConnectionTypeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedValveSystemOfUnits", DbType="Int NOT NULL")]
		public int SelectedValveSystemOfUnits
		{
			get
			{
				return this._SelectedValveSystemOfUnits;
			}
			set
			{
				if ((this._SelectedValveSystemOfUnits != value))
				{
					this.OnSelectedValveSystemOfUnitsChanging(value);
					this.SendPropertyChanging();
					this._SelectedValveSystemOfUnits = value;
					this.SendPropertyChanged("SelectedValveSystemOfUnits");
					this.OnSelectedValveSystemOfUnitsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedValveMOPFlag", DbType="Int NOT NULL")]
		public int SelectedValveMOPFlag
		{
			get
			{
				return this._SelectedValveMOPFlag;
			}
			set
			{
				if ((this._SelectedValveMOPFlag != value))
				{
					this.OnSelectedValveMOPFlagChanging(value);
					this.SendPropertyChanging();
					this._SelectedValveMOPFlag = value;
					this.SendPropertyChanged("SelectedValveMOPFlag");
					this.OnSelectedValveMOPFlagChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedValveEqualizerType", DbType="Int NOT NULL")]
		public int SelectedValveEqualizerType
		{
			get
			{
				return this._SelectedValveEqualizerType;
			}
			set
			{
				if ((this._SelectedValveEqualizerType != value))
				{
					this.OnSelectedValveEqualizerTypeChanging(value);
					this.SendPropertyChanging();
					this._SelectedValveEqualizerType = value;
					this.SendPropertyChanged("SelectedValveEqualizerType");
					this.OnSelectedValveEqualizerTypeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ComponentIndex", DbType="Int")]
		public System.Nullable<int> ComponentIndex
		{
			get
			{
				return this._ComponentIndex;
			}
			set
			{
				if ((this._ComponentIndex != value))
				{
					this.OnComponentIndexChanging(value);
					this.SendPropertyChanging();
					this._ComponentIndex = value;
					this.SendPropertyChanged("ComponentIndex");
					this.OnComponentIndexChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SystemPressureDrop", DbType="Float")]
		public System.Nullable<double> SystemPressureDrop
		{
			get
			{
				return this._SystemPressureDrop;
			}
			set
			{
				if ((this._SystemPressureDrop != value))
				{
					this.OnSystemPressureDropChanging(value);
					this.SendPropertyChanging();
					this._SystemPressureDrop = value;
					this.SendPropertyChanged("SystemPressureDrop");
					this.OnSystemPressureDropChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsAdvanceSearchMode", DbType="Bit NOT NULL")]
		public bool IsAdvanceSearchMode
		{
			get
			{
				return this._IsAdvanceSearchMode;
			}
			set
			{
				if ((this._IsAdvanceSearchMode != value))
				{
					this.OnIsAdvanceSearchModeChanging(value);
					this.SendPropertyChanging();
					this._IsAdvanceSearchMode = value;
					this.SendPropertyChanged("IsAdvanceSearchMode");
					this.OnIsAdvanceSearchModeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModelNameFilter", DbType="NVarChar(250)")]
		public string ModelNameFilter
		{
			get
			{
				return this._ModelNameFilter;
			}
			set
			{
				if ((this._ModelNameFilter != value))
				{
					this.OnModelNameFilterChanging(value);
					this.SendPropertyChanging();
					this._ModelNameFilter = value;
					this.SendPropertyChanged("ModelNameFilter");
					this.OnModelNameFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedRefrigerantIndexesFilter", DbType="NVarChar(250)")]
		public string SelectedRefrigerantIndexesFilter
		{
			get
			{
				return this._SelectedRefrigerantIndexesFilter;
			}
			set
			{
				if ((this._SelectedRefrigerantIndexesFilter != value))
				{
					this.OnSelectedRefrigerantIndexesFilterChanging(value);
					this.SendPropertyChanging();
					this._SelectedRefrigerantIndexesFilter = value;
					this.SendPropertyChanged("SelectedRefrigerantIndexesFilter");
					this.OnSelectedRefrigerantIndexesFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedPowerSupplyIndexesFilter", DbType="NVarChar(250)")]
		public string SelectedPowerSupplyIndexesFilter
		{
			get
			{
				return this._SelectedPowerSupplyIndexesFilter;
			}
			set
			{
				if ((this._SelectedPowerSupplyIndexesFilter != value))
				{
					this.OnSelectedPowerSupplyIndexesFilterChanging(value);
					this.SendPropertyChanging();
					this._SelectedPowerSupplyIndexesFilter = value;
					this.SendPropertyChanged("SelectedPowerSupplyIndexesFilter");
					this.OnSelectedPowerSupplyIndexesFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeACFilter", DbType="Bit NOT NULL")]
		public bool IncludeACFilter
		{
			get
			{
				return this._IncludeACFilter;
			}
			set
			{
				if ((this._IncludeACFilter != value))
				{
					this.OnIncludeACFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeACFilter = value;
					this.SendPropertyChanged("IncludeACFilter");
					this.OnIncludeACFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeRefMTFilter", DbType="Bit NOT NULL")]
		public bool IncludeRefMTFilter
		{
			get
			{
				return this._IncludeRefMTFilter;
			}
			set
			{
				if ((this._IncludeRefMTFilter != value))
				{
					this.OnIncludeRefMTFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeRefMTFilter = value;
					this.SendPropertyChanged("IncludeRefMTFilter");
					this.OnIncludeRefMTFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeRefLTFilter", DbType="Bit NOT NULL")]
		public bool IncludeRefLTFilter
		{
			get
			{
				return this._IncludeRefLTFilter;
			}
			set
			{
				if ((this._IncludeRefLTFilter != value))
				{
					this.OnIncludeRefLTFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeRefLTFilter = value;
					this.SendPropertyChanged("IncludeRefLTFilter");
					this.OnIncludeRefLTFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeRefLTBoosterFilter", DbType="Bit NOT NULL")]
		public bool IncludeRefLTBoosterFilter
		{
			get
			{
				return this._IncludeRefLTBoosterFilter;
			}
			set
			{
				if ((this._IncludeRefLTBoosterFilter != value))
				{
					this.OnIncludeRefLTBoosterFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeRefLTBoosterFilter = value;
					this.SendPropertyChanged("IncludeRefLTBoosterFilter");
					this.OnIncludeRefLTBoosterFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeHeatingFilter", DbType="Bit NOT NULL")]
		public bool IncludeHeatingFilter
		{
			get
			{
				return this._IncludeHeatingFilter;
			}
			set
			{
				if ((this._IncludeHeatingFilter != value))
				{
					this.OnIncludeHeatingFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeHeatingFilter = value;
					this.SendPropertyChanged("IncludeHeatingFilter");
					this.OnIncludeHeatingFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeLiquidReceiverFilter", DbType="Bit NOT NULL")]
		public bool IncludeLiquidReceiverFilter
		{
			get
			{
				return this._IncludeLiquidReceiverFilter;
			}
			set
			{
				if ((this._IncludeLiquidReceiverFilter != value))
				{
					this.OnIncludeLiquidReceiverFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeLiquidReceiverFilter = value;
					this.SendPropertyChanged("IncludeLiquidReceiverFilter");
					this.OnIncludeLiquidReceiverFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludePistonsFilter", DbType="Bit NOT NULL")]
		public bool IncludePistonsFilter
		{
			get
			{
				return this._IncludePistonsFilter;
			}
			set
			{
				if ((this._IncludePistonsFilter != value))
				{
					this.OnIncludePistonsFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludePistonsFilter = value;
					this.SendPropertyChanged("IncludePistonsFilter");
					this.OnIncludePistonsFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeScrollsFilter", DbType="Bit NOT NULL")]
		public bool IncludeScrollsFilter
		{
			get
			{
				return this._IncludeScrollsFilter;
			}
			set
			{
				if ((this._IncludeScrollsFilter != value))
				{
					this.OnIncludeScrollsFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeScrollsFilter = value;
					this.SendPropertyChanged("IncludeScrollsFilter");
					this.OnIncludeScrollsFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeIndoorFilter", DbType="Bit NOT NULL")]
		public bool IncludeIndoorFilter
		{
			get
			{
				return this._IncludeIndoorFilter;
			}
			set
			{
				if ((this._IncludeIndoorFilter != value))
				{
					this.OnIncludeIndoorFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeIndoorFilter = value;
					this.SendPropertyChanged("IncludeIndoorFilter");
					this.OnIncludeIndoorFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeOutdoorFilter", DbType="Bit NOT NULL")]
		public bool IncludeOutdoorFilter
		{
			get
			{
				return this._IncludeOutdoorFilter;
			}
			set
			{
				if ((this._IncludeOutdoorFilter != value))
				{
					this.OnIncludeOutdoorFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeOutdoorFilter = value;
					this.SendPropertyChanged("IncludeOutdoorFilter");
					this.OnIncludeOutdoorFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeOtherTechFilter", DbType="Bit NOT NULL")]
		public bool IncludeOtherTechFilter
		{
			get
			{
				return this._IncludeOtherTechFilter;
			}
			set
			{
				if ((this._IncludeOtherTechFilter != value))
				{
					this.OnIncludeOtherTechFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeOtherTechFilter = value;
					this.SendPropertyChanged("IncludeOtherTechFilter");
					this.OnIncludeOtherTechFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeStandardModelFilter", DbType="Bit NOT NULL")]
		public bool IncludeStandardModelFilter
		{
			get
			{
				return this._IncludeStandardModelFilter;
			}
			set
			{
				if ((this._IncludeStandardModelFilter != value))
				{
					this.OnIncludeStandardModelFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeStandardModelFilter = value;
					this.SendPropertyChanged("IncludeStandardModelFilter");
					this.OnIncludeStandardModelFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeDigitalFilter", DbType="Bit NOT NULL")]
		public bool IncludeDigitalFilter
		{
			get
			{
				return this._IncludeDigitalFilter;
			}
			set
			{
				if ((this._IncludeDigitalFilter != value))
				{
					this.OnIncludeDigitalFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeDigitalFilter = value;
					this.SendPropertyChanged("IncludeDigitalFilter");
					this.OnIncludeDigitalFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeVariableSpeedFilter", DbType="Bit NOT NULL")]
		public bool IncludeVariableSpeedFilter
		{
			get
			{
				return this._IncludeVariableSpeedFilter;
			}
			set
			{
				if ((this._IncludeVariableSpeedFilter != value))
				{
					this.OnIncludeVariableSpeedFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeVariableSpeedFilter = value;
					this.SendPropertyChanged("IncludeVariableSpeedFilter");
					this.OnIncludeVariableSpeedFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeVapourInjectionFilter", DbType="Bit NOT NULL")]
		public bool IncludeVapourInjectionFilter
		{
			get
			{
				return this._IncludeVapourInjectionFilter;
			}
			set
			{
				if ((this._IncludeVapourInjectionFilter != value))
				{
					this.OnIncludeVapourInjectionFilterChanging(value);
					this.SendPropertyChanging();
					this._IncludeVapourInjectionFilter = value;
					this.SendPropertyChanged("IncludeVapourInjectionFilter");
					this.OnIncludeVapourInjectionFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowObbemexEEV", DbType="Bit NOT NULL")]
		public bool ShowObbemexEEV
		{
			get
			{
				return this._ShowObbemexEEV;
			}
			set
			{
				if ((this._ShowObbemexEEV != value))
				{
					this.OnShowObbemexEEVChanging(value);
					this.SendPropertyChanging();
					this._ShowObbemexEEV = value;
					this.SendPropertyChanged("ShowObbemexEEV");
					this.OnShowObbemexEEVChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowSuctionDuty", DbType="Bit NOT NULL")]
		public bool ShowSuctionDuty
		{
			get
			{
				return this._ShowSuctionDuty;
			}
			set
			{
				if ((this._ShowSuctionDuty != value))
				{
					this.OnShowSuctionDutyChanging(value);
					this.SendPropertyChanging();
					this._ShowSuctionDuty = value;
					this.SendPropertyChanged("ShowSuctionDuty");
					this.OnShowSuctionDutyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowLiquidHeadPressureDuty", DbType="Bit NOT NULL")]
		public bool ShowLiquidHeadPressureDuty
		{
			get
			{
				return this._ShowLiquidHeadPressureDuty;
			}
			set
			{
				if ((this._ShowLiquidHeadPressureDuty != value))
				{
					this.OnShowLiquidHeadPressureDutyChanging(value);
					this.SendPropertyChanging();
					this._ShowLiquidHeadPressureDuty = value;
					this.SendPropertyChanged("ShowLiquidHeadPressureDuty");
					this.OnShowLiquidHeadPressureDutyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowHotGasBypass", DbType="Bit NOT NULL")]
		public bool ShowHotGasBypass
		{
			get
			{
				return this._ShowHotGasBypass;
			}
			set
			{
				if ((this._ShowHotGasBypass != value))
				{
					this.OnShowHotGasBypassChanging(value);
					this.SendPropertyChanging();
					this._ShowHotGasBypass = value;
					this.SendPropertyChanged("ShowHotGasBypass");
					this.OnShowHotGasBypassChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowHeatReclaim", DbType="Bit NOT NULL")]
		public bool ShowHeatReclaim
		{
			get
			{
				return this._ShowHeatReclaim;
			}
			set
			{
				if ((this._ShowHeatReclaim != value))
				{
					this.OnShowHeatReclaimChanging(value);
					this.SendPropertyChanging();
					this._ShowHeatReclaim = value;
					this.SendPropertyChanged("ShowHeatReclaim");
					this.OnShowHeatReclaimChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ObbemexRefrigerantIndex", DbType="Int")]
		public System.Nullable<int> ObbemexRefrigerantIndex
		{
			get
			{
				return this._ObbemexRefrigerantIndex;
			}
			set
			{
				if ((this._ObbemexRefrigerantIndex != value))
				{
					this.OnObbemexRefrigerantIndexChanging(value);
					this.SendPropertyChanging();
					this._ObbemexRefrigerantIndex = value;
					this.SendPropertyChanged("ObbemexRefrigerantIndex");
					this.OnObbemexRefrigerantIndexChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowObbemexHPV", DbType="Bit NOT NULL")]
		public bool ShowObbemexHPV
		{
			get
			{
				return this._ShowObbemexHPV;
			}
			set
			{
				if ((this._ShowObbemexHPV != value))
				{
					this.OnShowObbemexHPVChanging(value);
					this.SendPropertyChanging();
					this._ShowObbemexHPV = value;
					this.SendPropertyChanged("ShowObbemexHPV");
					this.OnShowObbemexHPVChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowObbemexBPV", DbType="Bit NOT NULL")]
		public bool ShowObbemexBPV
		{
			get
			{
				return this._ShowObbemexBPV;
			}
			set
			{
				if ((this._ShowObbemexBPV != value))
				{
					this.OnShowObbemexBPVChanging(value);
					this.SendPropertyChanging();
					this._ShowObbemexBPV = value;
					this.SendPropertyChanged("ShowObbemexBPV");
					this.OnShowObbemexBPVChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EvapCapacityMT", DbType="Float")]
		public System.Nullable<double> EvapCapacityMT
		{
			get
			{
				return this._EvapCapacityMT;
			}
			set
			{
				if ((this._EvapCapacityMT != value))
				{
					this.OnEvapCapacityMTChanging(value);
					this.SendPropertyChanging();
					this._EvapCapacityMT = value;
					this.SendPropertyChanged("EvapCapacityMT");
					this.OnEvapCapacityMTChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EvapCapacityLT", DbType="Float")]
		public System.Nullable<double> EvapCapacityLT
		{
			get
			{
				return this._EvapCapacityLT;
			}
			set
			{
				if ((this._EvapCapacityLT != value))
				{
					this.OnEvapCapacityLTChanging(value);
					this.SendPropertyChanging();
					this._EvapCapacityLT = value;
					this.SendPropertyChanged("EvapCapacityLT");
					this.OnEvapCapacityLTChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FlashTankTemp", DbType="Float")]
		public System.Nullable<double> FlashTankTemp
		{
			get
			{
				return this._FlashTankTemp;
			}
			set
			{
				if ((this._FlashTankTemp != value))
				{
					this.OnFlashTankTempChanging(value);
					this.SendPropertyChanging();
					this._FlashTankTemp = value;
					this.SendPropertyChanged("FlashTankTemp");
					this.OnFlashTankTempChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EvapTempMT", DbType="Float")]
		public System.Nullable<double> EvapTempMT
		{
			get
			{
				return this._EvapTempMT;
			}
			set
			{
				if ((this._EvapTempMT != value))
				{
					this.OnEvapTempMTChanging(value);
					this.SendPropertyChanging();
					this._EvapTempMT = value;
					this.SendPropertyChanged("EvapTempMT");
					this.OnEvapTempMTChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EvapTempLT", DbType="Float")]
		public System.Nullable<double> EvapTempLT
		{
			get
			{
				return this._EvapTempLT;
			}
			set
			{
				if ((this._EvapTempLT != value))
				{
					this.OnEvapTempLTChanging(value);
					this.SendPropertyChanging();
					this._EvapTempLT = value;
					this.SendPropertyChanged("EvapTempLT");
					this.OnEvapTempLTChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowObbemexTXVHermetic", DbType="Bit NOT NULL")]
		public bool ShowObbemexTXVHermetic
		{
			get
			{
				return this._ShowObbemexTXVHermetic;
			}
			set
			{
				if ((this._ShowObbemexTXVHermetic != value))
				{
					this.OnShowObbemexTXVHermeticChanging(value);
					this.SendPropertyChanging();
					this._ShowObbemexTXVHermetic = value;
					this.SendPropertyChanged("ShowObbemexTXVHermetic");
					this.OnShowObbemexTXVHermeticChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) with UpdateCheck.Never, so when another column of the row is updated, this
		/// value is not part of the optimistic concurrency comparison. If two writers change only
		/// this column, the later SubmitChanges succeeds and overwrites the earlier value without a
		/// conflict being reported.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompressorGroupVisibility", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CompressorGroupVisibility
		{
			get
			{
				return this._CompressorGroupVisibility;
			}
			set
			{
				if ((this._CompressorGroupVisibility != value))
				{
					this.OnCompressorGroupVisibilityChanging(value);
					this.SendPropertyChanging();
					this._CompressorGroupVisibility = value;
					this.SendPropertyChanged("CompressorGroupVisibility");
					this.OnCompressorGroupVisibilityChanged();
				}
			}
		}
		
		/// <summary>
		/// Same unbounded, concurrency-exempt mapping as CompressorGroupVisibility.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CondensingUnitGroupVisibility", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CondensingUnitGroupVisibility
		{
			get
			{
				return this._CondensingUnitGroupVisibility;
			}
			set
			{
				if ((this._CondensingUnitGroupVisibility != value))
				{
					this.OnCondensingUnitGroupVisibilityChanging(value);
					this.SendPropertyChanging();
					this._CondensingUnitGroupVisibility = value;
					this.SendPropertyChanged("CondensingUnitGroupVisibility");
					this.OnCondensingUnitGroupVisibilityChanged();
				}
			}
		}
		
		/// <summary>
		/// Third member of the visibility trio. It is also exempt from the concurrency check and
		/// has no length cap.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ComponentGroupVisibility", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ComponentGroupVisibility
		{
			get
			{
				return this._ComponentGroupVisibility;
			}
			set
			{
				if ((this._ComponentGroupVisibility != value))
				{
					this.OnComponentGroupVisibilityChanging(value);
					this.SendPropertyChanging();
					this._ComponentGroupVisibility = value;
					this.SendPropertyChanged("ComponentGroupVisibility");
					this.OnComponentGroupVisibilityChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(50), shorter than the 250 used for the other filter strings, such as
		/// ModelNameFilter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedManufacturerFilter", DbType="NVarChar(50)")]
		public string SelectedManufacturerFilter
		{
			get
			{
				return this._SelectedManufacturerFilter;
			}
			set
			{
				if ((this._SelectedManufacturerFilter != value))
				{
					this.OnSelectedManufacturerFilterChanging(value);
					this.SendPropertyChanging();
					this._SelectedManufacturerFilter = value;
					this.SendPropertyChanged("SelectedManufacturerFilter");
					this.OnSelectedManufacturerFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedGroupFilter", DbType="NVarChar(50)")]
		public string SelectedGroupFilter
		{
			get
			{
				return this._SelectedGroupFilter;
			}
			set
			{
				if ((this._SelectedGroupFilter != value))
				{
					this.OnSelectedGroupFilterChanging(value);
					this.SendPropertyChanging();
					this._SelectedGroupFilter = value;
					this.SendPropertyChanged("SelectedGroupFilter");
					this.OnSelectedGroupFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedCompModelFilter", DbType="NVarChar(50)")]
		public string SelectedCompModelFilter
		{
			get
			{
				return this._SelectedCompModelFilter;
			}
			set
			{
				if ((this._SelectedCompModelFilter != value))
				{
					this.OnSelectedCompModelFilterChanging(value);
					this.SendPropertyChanging();
					this._SelectedCompModelFilter = value;
					this.SendPropertyChanged("SelectedCompModelFilter");
					this.OnSelectedCompModelFilterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedValveValveType", DbType="Int NOT NULL")]
		public int SelectedValveValveType
		{
			get
			{
				return this._SelectedValveValveType;
			}
			set
			{
				if ((this._SelectedValveValveType != value))
				{
					this.OnSelectedValveValveTypeChanging(value);
					this.SendPropertyChanging();
					this._SelectedValveValveType = value;
					this.SendPropertyChanged("SelectedValveValveType");
					this.OnSelectedValveValveTypeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SystemCoolingCapacity", DbType="Float")]
		public System.Nullable<double> SystemCoolingCapacity
		{
			get
			{
				return this._SystemCoolingCapacity;
			}
			set
			{
				if ((this._SystemCoolingCapacity != value))
				{
					this.OnSystemCoolingCapacityChanging(value);
					this.SendPropertyChanging();
					this._SystemCoolingCapacity = value;
					this.SendPropertyChanged("SystemCoolingCapacity");
					this.OnSystemCoolingCapacityChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RequiredPressureDiff", DbType="Float")]
		public System.Nullable<double> RequiredPressureDiff
		{
			get
			{
				return this._RequiredPressureDiff;
			}
			set
			{
				if ((this._RequiredPressureDiff != value))
				{
					this.OnRequiredPressureDiffChanging(value);
					this.SendPropertyChanging();
					this._RequiredPressureDiff = value;
					this.SendPropertyChanged("RequiredPressureDiff");
					this.OnRequiredPressureDiffChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CondIsTempBubble", DbType="Bit NOT NULL")]
		public bool CondIsTempBubble
		{
			get
			{
				return this._CondIsTempBubble;
			}
			set
			{
				if ((this._CondIsTempBubble != value))
				{
					this.OnCondIsTempBubbleChanging(value);
					this.SendPropertyChanging();
					this._CondIsTempBubble = value;
					this.SendPropertyChanged("CondIsTempBubble");
					this.OnCondIsTempBubbleChanged();
				}
			}
		}

        /// <summary>
        /// Int NOT NULL. It follows the shared sequence even though its field and hooks are
        /// declared apart from the rest.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CapRequirementType", DbType = "Int NOT NULL")]
        public int CapRequirementType
        {
            get
            {
                return this._CapRequirementType;
            }
            set
            {
                if ((this._CapRequirementType != value))
                {
                    this.OnCapRequirementTypeChanging(value);
                    this.SendPropertyChanging();
                    this._CapRequirementType = value;
                    this.SendPropertyChanged("CapRequirementType");
                    this.OnCapRequirementTypeChanged();
                }
            }
        }


		/// <summary>
		/// Navigation to the project named by LastSaveId, on the foreign-key side of a
		/// self-referencing association. Assigning it updates three things together: the old
		/// target's LastSave_Autosaves, the new target's LastSave_Autosaves, and this object's
		/// LastSaveId field.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_LastSave_Autosave", Storage="_LastSave", ThisKey="LastSaveId", OtherKey="Id", IsForeignKey=true)]
		public Project LastSave
		{
			get
			{
				return this._LastSave.Entity;
			}
			set
			{
				// The current target is captured first, because the block below has to detach this
				// object from it.
				Project previousValue = this._LastSave.Entity;
				// The block runs when a different object is assigned, or when the reference has
				// never been loaded or assigned. In the second case, even assigning null marks the
				// reference as assigned, which from then on locks LastSaveId against direct
				// changes.
				if (((previousValue != value) 
							|| (this._LastSave.HasLoadedOrAssignedValue == false)))
				{
					// Announced before any of the three related pieces of state change, so
					// listeners see the whole update as one change of this object.
					this.SendPropertyChanging();
					// Removal from the old target's set happens only when there was an old target.
					if ((previousValue != null))
					{
						// The field is cleared before Remove so that the detach callback's
						// LastSave = null call finds null already stored and the reference already
						// assigned, and returns without doing anything.
						this._LastSave.Entity = null;
						// Remove runs the old target's detach_LastSave_Autosaves callback, which
						// sets this object's LastSave to null. The line above makes that call do
						// nothing.
						previousValue.LastSave_Autosaves.Remove(this);
					}
					// The new target is stored before Add, for the same reason. When the attach
					// callback sets LastSave to value, previousValue already equals value and the
					// reference is assigned, so the setter returns at once. Trace for A.LastSave =
					// B: Entity is set to B, Add(A) runs the callback, A.LastSave = B is a no-op,
					// then LastSaveId becomes B.Id.
					this._LastSave.Entity = value;
					if ((value != null))
					{
						// Puts this object into the target's reverse set, so B.LastSave_Autosaves
						// lists A without being reloaded.
						value.LastSave_Autosaves.Add(this);
						// Writes the field directly, not the LastSaveId property. That skips the
						// property's guard, which would throw now that the reference is assigned,
						// and it also skips the LastSaveId hooks and the "LastSaveId" change
						// event.
						this._LastSaveId = value.Id;
					}
					else
					{
						// Clearing the reference also clears the foreign key to null, so an
						// assignment of null detaches the row when changes are submitted.
						this._LastSaveId = default(Nullable<System.Guid>);
					}
					// Only "LastSave" is announced. Handlers watching "LastSaveId" get no notice
					// when the key changes this way.
					this.SendPropertyChanged("LastSave");
				}
			}
		}
		
		/// <summary>
		/// Projects whose LastSaveId equals this Id, the reverse of LastSave. DeleteRule records
		/// the database constraint's delete rule as NO ACTION; nothing in this class removes linked
		/// projects when this one is deleted.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_LastSave_Autosave", Storage="_LastSave_Autosaves", ThisKey="Id", OtherKey="LastSaveId", DeleteRule="NO ACTION")]
		public EntitySet<Project> LastSave_Autosaves
		{
			get
			{
				return this._LastSave_Autosaves;
			}
			set
			{
				// Assign replaces the set's contents with the given entities. Through the
				// callbacks wired in the constructor, each entity that leaves the set gets
				// LastSave cleared, and each one that enters gets LastSave set to this project.
				this._LastSave_Autosaves.Assign(value);
			}
		}
		
		/// <summary>
		/// SelectUser rows whose CurrentProjectId equals this project's Id, with a NO ACTION delete
		/// rule recorded for the constraint.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_SelectUser_Project", Storage="_SelectUsers", ThisKey="Id", OtherKey="CurrentProjectId", DeleteRule="NO ACTION")]
		public EntitySet<SelectUser> SelectUsers
		{
			get
			{
				return this._SelectUsers;
			}
			set
			{
				// Same Assign behaviour as LastSave_Autosaves: entities that enter or leave the
				// set have their Project set to this project or cleared, through
				// attach_SelectUsers and detach_SelectUsers.
				this._SelectUsers.Assign(value);
			}
		}
		
		/// <summary>
		/// Raised before a stored value changes, always with the shared empty-name argument. A
		/// subscriber learns only that this object is about to change, not which member will
		/// change.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a stored value changes, with the property name. For association changes the
		/// name is "LastSave", and the sets' callbacks raise no PropertyChanged on the parent at
		/// all.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a subclass can extend or replace how the changing notice is sent. Every
		/// column setter, the LastSave setter and all four callbacks call it.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// With no subscribers the event field is null, and the call is simply skipped.
			if ((this.PropertyChanging != null))
			{
				// Passes the shared static argument, so every changing notice from every Project
				// carries the same empty property name.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Virtual counterpart for the post-change notice. It is called with the literal property
		/// name from each setter.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new argument object is created on each call, because this one carries the
				// specific property name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a project is added to this project's LastSave_Autosaves.
		/// </summary>
		private void attach_LastSave_Autosaves(Project entity)
		{
			// Marks this parent project as changing, even though none of its own columns change
			// when a child joins the set.
			this.SendPropertyChanging();
			// Goes through the child's LastSave setter, so the child leaves any previous target's
			// set and takes this project's Id as its LastSaveId.
			entity.LastSave = this;
		}
		
		/// <summary>
		/// Runs when a project is removed from this project's LastSave_Autosaves.
		/// </summary>
		private void detach_LastSave_Autosaves(Project entity)
		{
			this.SendPropertyChanging();
			// Clearing the child's LastSave also sets the child's LastSaveId to null, through the
			// null branch of that setter.
			entity.LastSave = null;
		}
		
		/// <summary>
		/// Runs when a user is added to SelectUsers; it mirrors the autosave callback for the
		/// second association.
		/// </summary>
		private void attach_SelectUsers(SelectUser entity)
		{
			this.SendPropertyChanging();
			// Points the added user's Project property at this project, so the user object
			// reflects membership in the set.
			entity.Project = this;
		}
		
		/// <summary>
		/// Runs when a user is removed from SelectUsers.
		/// </summary>
		private void detach_SelectUsers(SelectUser entity)
		{
			this.SendPropertyChanging();
			// Clears the removed user's Project property so the user no longer refers to this
			// project.
			entity.Project = null;
		}
	}
}

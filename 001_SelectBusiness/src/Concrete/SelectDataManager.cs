/*
 * Exposes a catalogue of compressors, condensing units, refrigerants, power supplies, families,
 * components and related lookup data by forwarding every member to an ISelectData supplied at
 * construction. No member adds caching, validation, defaults or conversion: each argument goes
 * through unchanged and each result is returned as the wrapped object produced it. Reads, lookups
 * and the custom condensing-unit edits all act on that one wrapped instance. Any behaviour on
 * missing names, bad indexes or empty filters is therefore whatever the wrapped implementation
 * does.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Implements ISelectDataManager purely by delegation, so swapping the ISelectData passed in
    /// changes the whole data source without touching callers.
    /// </summary>
    public class SelectDataManager : ISelectDataManager
    {
        /// <summary>
        /// Set only in the constructor and never reassigned here, so every member of one manager
        /// talks to the same data object.
        /// </summary>
        private ISelectData _selectData;

        /// <summary>
        /// The argument is stored as given with no null check; a null here surfaces only when a
        /// member is first used.
        /// </summary>
        public SelectDataManager(ISelectData selectData)
        {
            _selectData = selectData;
        }

        public bool SuccessfullyLoaded
        {
            get { return _selectData.SuccessfullyLoaded; }
            // The setter writes through to the wrapped object, so anything else holding that same
            // ISelectData sees the new load state.
            set { _selectData.SuccessfullyLoaded = value; }
        }

        /// <summary>
        /// This and the following list properties hand back the wrapped object's lists directly;
        /// this class makes no copy of its own.
        /// </summary>
        public List<Compressor> Compressors
        {
            get { return _selectData.Compressors; }
        }

        public List<CondensingUnit> CondensingUnits
        {
            get { return _selectData.CondensingUnits; }
        }

        public List<EnvelopeType> EnvelopeTypes
        {
            get { return _selectData.EnvelopeTypes; }
        }

        public List<Family> Families
        {
            get { return _selectData.Families; }
        }

        public List<PowerSupply> PowerSupplies
        {
            get { return _selectData.PowerSupplies; }
        }

        public List<Refrigerant> Refrigerants
        {
            get { return _selectData.Refrigerants; }
        }

        public List<MotorCode> MotorCodes
        {
            get { return _selectData.MotorCodes; }
        }

        public List<TechHeader> TechnicalData
        {
            get { return _selectData.TechnicalData; }
        }

        public List<DrawingData> DrawingData
        {
            get { return _selectData.DrawingData; }
        }

        /// <summary>
        /// The overload with families and model options forwards to the four-argument
        /// GetCompressors of the data object; the two-argument overload below forwards to its
        /// two-argument counterpart.
        /// </summary>
        public List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ModelFilterOptions models)
        {
            return _selectData.GetCompressors(refrigerant, powerSupply, families, models);
        }

        /// <summary>
        /// Both Find methods take arrays of power supplies and refrigerants, unlike the Get
        /// methods, which take a single value of each.
        /// </summary>
        public List<BaseModel> FindCompressors(string searchKey, PowerSupply[] powerSupplies,
            Refrigerant[] refrigerants)
        {
            return _selectData.FindCompressors(searchKey, powerSupplies, refrigerants);
        }

        public List<BaseModel> FindCondensingUnits(string searchKey, PowerSupply[] powerSupplies,
            Refrigerant[] refrigerants)
        {
            return _selectData.FindCondensingUnits(searchKey, powerSupplies, refrigerants);
        }

        public List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply)
        {
            return _selectData.GetCompressors(refrigerant, powerSupply);
        }

        /// <summary>
        /// GetCondensingUnits has three overloads, each adding one more filter argument (families,
        /// then ERP options, then model options), and each maps to the overload of the same shape
        /// on the data object.
        /// </summary>
        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply,
            Family[] families)
        {
            return _selectData.GetCondensingUnits(refrigerant, powerSupply, families);
        }

        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply,
            Family[] families, ErpFilterOptions erpFilter)
        {
            return _selectData.GetCondensingUnits(refrigerant, powerSupply, families, erpFilter);
        }

        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families,
            ErpFilterOptions erpFilter, ModelFilterOptions modelFilter)
        {
            return _selectData.GetCondensingUnits(refrigerant, powerSupply, families, erpFilter, modelFilter);
        }

        /// <summary>
        /// The five integer settings are passed through in the same order with no range checks
        /// here, so callers must supply values the data object accepts.
        /// </summary>
        public List<BaseModel> GetComponents(Refrigerant refrigerant, Family[] families, int connectionType, int systemOfUnits,
            int MOPFlag, int equalizerType, int valveType)
        {
            return _selectData.GetComponents(refrigerant, families, connectionType, systemOfUnits, MOPFlag, equalizerType,
                valveType);
        }

        /// <summary>
        /// The condensingUnitView flag is forwarded as is; the data object decides how it changes
        /// the result.
        /// </summary>
        public List<BaseModel> GetBaseModels(Refrigerant refrigerant, PowerSupply powerSupply,
            Family[] families, bool condensingUnitView)
        {
            return _selectData.GetBaseModels(refrigerant, powerSupply, families, condensingUnitView);
        }

        public BaseModel GetCondensingUnitByIndex(int condensingUnitId)
        {
            return _selectData.GetCondensingUnitByIndex(condensingUnitId);
        }

        public BaseModel GetCondensingUnitByName(string condensingUnitName, Refrigerant refrigerant,
            PowerSupply powerSupply)
        {
            return _selectData.GetCondensingUnitByName(condensingUnitName, refrigerant, powerSupply);
        }

        public BaseModel GetBaseModelByName(string modelName, Refrigerant refrigerant, PowerSupply powerSupply)
        {
            return _selectData.GetBaseModelByName(modelName, refrigerant, powerSupply);
        }

        /// <summary>
        /// A null index is forwarded rather than handled here.
        /// </summary>
        public BaseModel GetBaseModelByIndex(int? index, ProductGroup productGroup)
        {
            return _selectData.GetBaseModelByIndex(index, productGroup);
        }

        public List<Compressor> GetCompressorsByName(string compressorName)
        {
            return _selectData.GetCompressorsByName(compressorName);
        }

        public List<Compressor> GetCompressorsByName(string compressorName, PowerSupply powerSupply)
        {
            return _selectData.GetCompressorsByName(compressorName, powerSupply);
        }

        public List<CondensingUnit> GetCondensingUnitsByName(string condUnitName, PowerSupply powerSupply)
        {
            return _selectData.GetCondensingUnitsByName(condUnitName, powerSupply);
        }

        public Compressor GetCompressorByName(string compressorName, Refrigerant refrigerant, PowerSupply powerSupply)
        {
            return _selectData.GetCompressorByName(compressorName, refrigerant, powerSupply);
        }

        public Compressor GetCompressorByIndex(int compressorIndex)
        {
            return _selectData.GetCompressorByIndex(compressorIndex);
        }

        /// <summary>
        /// Kept apart from GetCompressorByIndex, which forwards to a different lookup on the data
        /// object.
        /// </summary>
        public Compressor GetCompressorByNonUniqueId(int id)
        {
            return _selectData.GetCompressorByNonUniqueId(id);
        }

        public Component GetComponentByIndex(int valveIndex)
        {
            return _selectData.GetComponentByIndex(valveIndex);
        }

        public List<PowerSupply> GetPowerSupplies(PowerFrequency frequency)
        {
            return _selectData.GetPowerSupplies(frequency);
        }

        public PowerSupply GetPowerSupplyByName(string powerSupplyName)
        {
            return _selectData.GetPowerSupplyByName(powerSupplyName);
        }

        public PowerSupply GetPowerSupplyByIndex(int powerSupplyIndex)
        {
            return _selectData.GetPowerSupplyByIndex(powerSupplyIndex);
        }

        public Refrigerant GetRefrigerantByDisplayName(string refrigerantDisplayName)
        {
            return _selectData.GetRefrigerantByDisplayName(refrigerantDisplayName);
        }

        public Refrigerant GetRefrigerantByIndex(int refrigerantIndex)
        {
            return _selectData.GetRefrigerantByIndex(refrigerantIndex);
        }

        public Family GetFamilyByName(string familyName)
        {
            return _selectData.GetFamilyByName(familyName);
        }

        public Family GetFamilyByIndex(int familyIndex)
        {
            return _selectData.GetFamilyByIndex(familyIndex);
        }

        public DataVersionInfo VersionInfo
        {
            get { return _selectData.VersionInfo; }
        }

        public string ThePath
        {
            get { return _selectData.ThePath; }
        }

        /// <summary>
        /// Takes a base model plus its product group and returns the compressor the data object
        /// associates with it.
        /// </summary>
        public Compressor BaseModelCompressor(BaseModel baseModel, ProductGroup productGroup)
        {
            return _selectData.BaseModelCompressor(baseModel, productGroup);
        }

        /// <summary>
        /// The project is passed along because the unit text may depend on project settings that
        /// the data object reads.
        /// </summary>
        public string GetUnitForParam(Params param, ProjectModel project)
        {
            return _selectData.GetUnitForParam(param, project);
        }

        /// <summary>
        /// Sorting is requested through the column and descending flag, and the list is built by
        /// the data object from the project and the custom families supplied.
        /// </summary>
        public SelectionList GetSelectionList(ProjectModel project, List<CustomFamilyModel> availableCustomFamilies,
            SelectionListColumn sortColumn, bool descending)
        {
            return _selectData.GetSelectionList(project, availableCustomFamilies, sortColumn, descending);
        }

        public decimal MaxSpeedHzForCompressorIndex(int index)
        {
            return _selectData.MaxSpeedHzForCompressorIndex(index);
        }

        /// <summary>
        /// The overload without loading and this loading-aware overload map to separate methods on
        /// the data object, as does the minimum-speed variant below.
        /// </summary>
        public decimal MaxSpeedHzForCompressorIndex(int index, int loading)
        {
            return _selectData.MaxSpeedHzForCompressorIndex(index, loading);
        }

        public decimal MinSpeedHzForCompressorIndex(int index, int loading)
        {
            return _selectData.MinSpeedHzForCompressorIndex(index, loading);
        }

        public decimal MaxSpeedHzForCondensingUnitIndex(int index)
        {
            return _selectData.MaxSpeedHzForCondensingUnitIndex(index);
        }

        public List<DayNightRecord> DayNightRecords
        {
            get
            {
                return _selectData.DayNightRecords;
            }
        }

        public DayNightRecord GetDayNightRecordByLocationName(string locationName)
        {
            return _selectData.GetDayNightRecordByLocationName(locationName);
        }

        public List<string[]> GetCurrencyData()
        {
            return _selectData.GetCurrencyData();
        }

        /// <summary>
        /// Custom condensing units are loaded into, added to, updated in and deleted from the
        /// wrapped data object. These edits reach every reader sharing it, including this manager's
        /// own properties.
        /// </summary>
        public void LoadCustomCondensingUnits(List<CustomCondensingUnitModel> customUnits)
        {
            _selectData.LoadCustomCondensingUnits(customUnits);
        }

        public void AddNewCondensingUnit(CustomCondensingUnitModel customUnit)
        {
            _selectData.AddNewCondensingUnit(customUnit);
        }

        public void UpdateCondensingUnit(CustomCondensingUnitModel customUnit)
        {
            _selectData.UpdateCondensingUnit(customUnit);
        }

        /// <summary>
        /// Deletion is by id only; whether a missing id is ignored or raises is left to the data
        /// object.
        /// </summary>
        public void DeleteCondensingUnit(int id)
        {
            _selectData.DeleteCondensingUnit(id);
        }

        /// <summary>
        /// Manufacturers, groups and models form a chain: Groups needs a manufacturer, and Models
        /// needs both a manufacturer and a group, so callers typically feed each result into the
        /// next call.
        /// </summary>
        public string[] GetComponentFilterManufacturers()
        {
            return _selectData.GetComponentFilterManufacturers();
        }

        public string[] GetComponentFilterGroups(string manufacturer)
        {
            return _selectData.GetComponentFilterGroups(manufacturer);
        }

        public string[] GetComponentFilterModels(string manufacturer, string group)
        {
            return _selectData.GetComponentFilterModels(manufacturer, group);
        }

        /// <summary>
        /// Two overloads exist: this one narrows by manufacturer, group and model, and the other
        /// takes only families and unit system.
        /// </summary>
        public Component[] GetComponentsForFilter(Family[] families, string manufacturer, string group, string model, int systemOfUnits)
        {
            return _selectData.GetComponentsForFilter(families, manufacturer, group, model, systemOfUnits);
        }

        /// <summary>
        /// Forwards to the data object's two-argument overload, with no manufacturer, group or
        /// model narrowing.
        /// </summary>
        public Component[] GetComponentsForFilter(
            Family[] families, 
            int systemOfUnits)
        {
            return _selectData.GetComponentsForFilter(families, systemOfUnits);
        }
    }
}

/*
 * Declares the contract for the product data store: loaded lists of compressors, condensing units,
 * refrigerants, power supplies, families and related tables, plus lookups that filter or search
 * those lists. Most queries take a Refrigerant and PowerSupply pair, optionally with a Family
 * array. They return BaseModel, so compressors, condensing units and components share one result
 * type. Custom condensing units can be loaded, added, updated and deleted here, so the condensing
 * unit data it serves can change after loading. Selection lists, speed limits, running cost
 * records, currency rows and valve filter options are also exposed through it.
 */
using System.Collections.Generic;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    public interface ISelectDataManager
    {
        /// <summary>
        /// Declared with a public setter, so the load flag can be changed by callers and not only
        /// by the implementer.
        /// </summary>
        bool SuccessfullyLoaded { get; set; }

        #region Data Lists

        /// <summary>
        /// The loaded tables are typed as concrete classes, while the filtered queries below return
        /// subsets as BaseModel.
        /// </summary>
        List<Compressor> Compressors { get; }
        List<CondensingUnit> CondensingUnits { get; }
        List<EnvelopeType> EnvelopeTypes { get; }
        List<Family> Families { get; }
        List<PowerSupply> PowerSupplies { get; }
        List<Refrigerant> Refrigerants { get; }
        List<MotorCode> MotorCodes { get; }
        List<TechHeader> TechnicalData { get; }
        List<DrawingData> DrawingData { get; }

        #endregion

        #region Get datalists by filters

        /// <summary>
        /// Overloads narrow step by step: refrigerant and power supply only, then families, then a
        /// model filter.
        /// </summary>
        List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ModelFilterOptions models);
        List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply);
        List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families);
        /// <summary>
        /// SelectObjects.Family and SelectObjects.ErpFilterOptions name the same types as the
        /// unqualified forms, since the file already imports SelectBusiness.SelectObjects.
        /// </summary>
        List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, SelectObjects.Family[] families, SelectObjects.ErpFilterOptions erpFilter);
        List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, SelectObjects.ErpFilterOptions erpFilter, ModelFilterOptions modelFilter);
        /// <summary>
        /// condensingUnitView defaults to false when omitted; it is the only argument here that
        /// switches between product views.
        /// </summary>
        List<BaseModel> GetBaseModels(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, bool condensingUnitView = false);
        /// <summary>
        /// Components are filtered by plain int codes rather than enums, and there is no
        /// PowerSupply argument, unlike the compressor and condensing unit queries.
        /// </summary>
        List<BaseModel> GetComponents(Refrigerant refrigerant, Family[] families, int connectionType, int systemOfUnits, int MOPFlag, int equalizerType, int valveType);

        #endregion

        #region Get specific item from datalist by specific filter

        BaseModel GetCondensingUnitByIndex(int condensingUnitId);

        /// <summary>
        /// Name lookups also take refrigerant and power supply because one name can match several
        /// entries, as the list-returning GetCompressorsByName overloads show.
        /// </summary>
        BaseModel GetCondensingUnitByName(string condensingUnitName, Refrigerant refrigerant, PowerSupply powerSupply);

        BaseModel GetBaseModelByName(string modelName, Refrigerant refrigerant, PowerSupply powerSupply);

        /// <summary>
        /// The index is nullable, so a caller with no selected model can pass null. ProductGroup
        /// travels with the index.
        /// </summary>
        BaseModel GetBaseModelByIndex(int? index, ProductGroup productGroup);

        #endregion

        #region Custom Lists

        List<Compressor> GetCompressorsByName(string compressorName);

        List<Compressor> GetCompressorsByName(string compressorName, PowerSupply powerSupply);

        List<CondensingUnit> GetCondensingUnitsByName(string condUnitName, PowerSupply powerSupply);

        #endregion

        #region Getters

        Compressor GetCompressorByName(string compressorName, Refrigerant refrigerant, PowerSupply powerSupply);
        /// <summary>
        /// These are two separate int keys for compressors, so an index must not be passed where
        /// the non-unique id is expected.
        /// </summary>
        Compressor GetCompressorByIndex(int compressorIndex);
        Compressor GetCompressorByNonUniqueId(int id);
        /// <summary>
        /// Search takes arrays of power supplies and refrigerants, so one search can span several
        /// combinations, unlike the single-value filters above.
        /// </summary>
        List<BaseModel> FindCompressors(string searchKey, PowerSupply[] powerSupplies, Refrigerant[] refrigerants);
        List<BaseModel> FindCondensingUnits(string searchKey, PowerSupply[] powerSupplies, Refrigerant[] refrigerants);
        Component GetComponentByIndex(int valveIndex);
        List<PowerSupply> GetPowerSupplies(PowerFrequency frequency);

        PowerSupply GetPowerSupplyByName(string powerSupplyName);
        PowerSupply GetPowerSupplyByIndex(int powerSupplyIndex);
        Refrigerant GetRefrigerantByDisplayName(string refrigerantDisplayName);
        Refrigerant GetRefrigerantByIndex(int refrigerantIndex);
        Family GetFamilyByName(string familyName);
        Family GetFamilyByIndex(int familyIndex);
        DataVersionInfo VersionInfo { get; }
        string ThePath { get; }

        /// <summary>
        /// Maps a BaseModel back to a Compressor, with the ProductGroup given alongside.
        /// </summary>
        Compressor BaseModelCompressor(BaseModel baseModel, ProductGroup productGroup);
        /// <summary>
        /// Returns the unit label for a Params value as a string, and takes the whole ProjectModel
        /// to do so.
        /// </summary>
        string GetUnitForParam(Params param, ProjectModel project);

        #endregion

        #region Selection List

        /// <summary>
        /// sortColumn and descending set the order. availableCustomFamilies is supplied by the
        /// caller rather than read from this manager.
        /// </summary>
        SelectionList GetSelectionList(ProjectModel project, List<CustomFamilyModel> availableCustomFamilies, SelectionListColumn sortColumn, bool descending);

        #endregion

        #region Max/Min Speed

        /// <summary>
        /// Speed limits come back as decimal Hz. The overloads with loading give the limit at that
        /// loading, and the minimum exists only in that form.
        /// </summary>
        decimal MaxSpeedHzForCompressorIndex(int index);
        decimal MaxSpeedHzForCompressorIndex(int index, int loading);
        decimal MinSpeedHzForCompressorIndex(int index, int loading);
        decimal MaxSpeedHzForCondensingUnitIndex(int index);

        #endregion Max/Min Speed

        #region Running Cost
        /// <summary>
        /// Running cost records, with one record looked up by its location name.
        /// </summary>
        List<DayNightRecord> DayNightRecords { get;}
        DayNightRecord GetDayNightRecordByLocationName(string locationName);
        #endregion Running Cost

        #region Currency

        /// <summary>
        /// Currency data comes as raw string arrays, so the caller must know the column order.
        /// </summary>
        List<string[]> GetCurrencyData();

        #endregion Currency

        #region Custom Condensing Units

        /// <summary>
        /// Custom units arrive as CustomCondensingUnitModel objects, while delete takes only an int
        /// id.
        /// </summary>
        void LoadCustomCondensingUnits(List<CustomCondensingUnitModel> customUnits);
        void AddNewCondensingUnit(CustomCondensingUnitModel customUnit);
        void UpdateCondensingUnit(CustomCondensingUnitModel customUnit);
        void DeleteCondensingUnit(int id);

        #endregion Custom Condensing Units

        #region ValveFilters

        /// <summary>
        /// Cascading text filters: manufacturers, then groups for a manufacturer, then models for a
        /// manufacturer and group. GetComponentsForFilter takes all three, and its shorter overload
        /// skips them.
        /// </summary>
        string[] GetComponentFilterManufacturers();
        string[] GetComponentFilterGroups(string manufacturer);
        string[] GetComponentFilterModels(string manufacturer, string group);
        Component[] GetComponentsForFilter(Family[] families, string manufacturer, string group, string model, int systemOfUnits);
        Component[] GetComponentsForFilter(Family[] families, int systemOfUnits);

        #endregion ValveFilters
    }
}

namespace SelectBusiness.Abstract
{
    using System.Collections.Generic;
    using global::SelectBusiness.SelectObjects;

    /// <summary>
    /// Holds the loaded catalogue; check SuccessfullyLoaded before trusting the lists.
    /// </summary>
    public interface ISelectData
    {
        bool SuccessfullyLoaded { get; set; }

        List<Compressor> Compressors { get; }

        List<CondensingUnit> CondensingUnits { get; }

        List<EnvelopeType> EnvelopeTypes { get; }

        List<Family> Families { get; }

        List<PowerSupply> PowerSupplies { get; }

        List<Refrigerant> Refrigerants { get; }

        List<MotorCode> MotorCodes { get; }

        List<TechHeader> TechnicalData { get; }

        List<DrawingData> DrawingData { get; }

        /// <summary>
        /// Get models for a specified refrigerant, power supply, family and
        /// ModelFilterType. The power supply search will include companion pss.
        /// </summary>
        /// <param name="refrigerant"></param>
        /// <param name="powerSupply"></param>
        /// <param name="families"></param>
        /// <param name="models"></param>
        /// <returns></returns>
        List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ModelFilterOptions models);

        /// <summary>
        /// Get models for a specified refrigerant and power supply. The power supply
        /// search will include companion pss.
        /// </summary>
        /// <param name="refrigerant"></param>
        /// <param name="powerSupply"></param>
        /// <returns></returns>
        List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply);

        /// <summary>
        /// Get models for a specified refrigerant, power supply and family. The power supply
        /// search will include companion pss.
        /// </summary>
        /// <param name="refrigerant"></param>
        /// <param name="powerSupply"></param>
        /// <param name="families"></param>
        /// <returns></returns>
        List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families);

        /// <summary>
        /// erpFilter narrows the results further.
        /// </summary>
        List<BaseModel> GetCondensingUnits(
            Refrigerant refrigerant,
            PowerSupply powerSupply,
            Family[] families,
            ErpFilterOptions erpFilter);

        List<BaseModel> GetCondensingUnits(
            Refrigerant refrigerant,
            PowerSupply powerSupply,
            Family[] families,
            ErpFilterOptions erpFilter,
            ModelFilterOptions modelFilter);

        /// <summary>
        /// condensingUnitView picks condensing units rather than compressors.
        /// </summary>
        List<BaseModel> GetBaseModels(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, bool condensingUnitView = false);

        /// <summary>
        /// The int flags filter components by connection, units system, MOP, equalizer and valve
        /// type.
        /// </summary>
        List<BaseModel> GetComponents(Refrigerant refrigerant, Family[] families, int connectionType, int systemOfUnits, int MOPFlag, int equalizerType, int valveType);

        /// <summary>
        /// Get a condensing by its index.
        /// </summary>
        /// <param name="condensingUnitId"></param>
        /// <returns></returns>
        BaseModel GetCondensingUnitByIndex(int condensingUnitId);

        /// <summary>
        /// Get a condensing unit that has the given name, refrigerant, and power supply.
        /// </summary>
        /// <param name="condensingUnitName"></param>
        /// <param name="powerSupply"></param>
        /// <returns></returns>
        BaseModel GetCondensingUnitByName(string condensingUnitName, Refrigerant refrigerant, PowerSupply powerSupply);
        BaseModel GetBaseModelByName(string modelName, Refrigerant refrigerant, PowerSupply powerSupply);

        /// <summary>
        /// The index is nullable and is read within the given product group.
        /// </summary>
        BaseModel GetBaseModelByIndex(int? index, ProductGroup productGroup);

        /// <summary>
        /// Get a list of compressors with the given name in different power supplies and any refrigerant.
        /// </summary>
        /// <param name="compressorName"></param>
        /// <returns></returns>
        List<Compressor> GetCompressorsByName(string compressorName);

        /// <summary>
        ///  Get a list of compressors with the given name in the given power supply and any refrigerant.
        /// </summary>
        /// <param name="compressorName"></param>
        /// <param name="powerSupply"></param>
        /// <returns></returns>
        List<Compressor> GetCompressorsByName(string compressorName, PowerSupply powerSupply);

        List<CondensingUnit> GetCondensingUnitsByName(string condUnitName, PowerSupply powerSupply);
        /// <summary>
        /// Get a compressor that has the given name, refrigerant, and power supply.
        /// </summary>
        /// <param name="compressorName"></param>
        /// <param name="refrigerant"></param>
        /// <param name="powerSupply"></param>
        /// <returns></returns>
        Compressor GetCompressorByName(string compressorName, Refrigerant refrigerant, PowerSupply powerSupply);

        /// <summary>
        /// Get a compressor by its index.
        /// </summary>
        /// <param name="compressorIndex"></param>
        /// <returns></returns>
        Compressor GetCompressorByIndex(int compressorIndex);

        /// <summary>
        /// The id here need not be unique, so one match is picked from possibly several.
        /// </summary>
        Compressor GetCompressorByNonUniqueId(int id);

        Component GetComponentByIndex(int valveIndex);

        List<PowerSupply> GetPowerSupplies(PowerFrequency frequency);

        PowerSupply GetPowerSupplyByName(string powerSupplyName);

        PowerSupply GetPowerSupplyByIndex(int powerSupplyIndex);

        Refrigerant GetRefrigerantByDisplayName(string refrigerantDisplayName);

        Refrigerant GetRefrigerantByIndex(int refrigerantIndex);

        Family GetFamilyByName(string familyName);

        Family GetFamilyByIndex(int familyIndex);

        /// <summary>
        /// Searches by text over every power supply and refrigerant passed in.
        /// </summary>
        List<BaseModel> FindCompressors(string searchKey, PowerSupply[] powerSupplies, Refrigerant[] refrigerants);

        List<BaseModel> FindCondensingUnits(string searchKey, PowerSupply[] powerSupplies, Refrigerant[] refrigerants);

        DataVersionInfo VersionInfo { get; }

        string ThePath { get; }

        /// <summary>
        /// Gets the compressor for a base model within the given product group.
        /// </summary>
        Compressor BaseModelCompressor(BaseModel baseModel, ProductGroup productGroup);

        /// <summary>
        /// The first parameter is typed Params, whatever its name suggests.
        /// </summary>
        string GetUnitForParam(Params isenEfficiency, SelectBusiness.Models.ProjectModel project);

        /// <summary>
        /// Builds the selection list for a project, sorted on one column in the given order.
        /// </summary>
        SelectionList GetSelectionList(
            SelectBusiness.Models.ProjectModel project, 
            List<SelectBusiness.Models.CustomFamilyModel> availableCustomFamilies, 
            SelectBusiness.Models.SelectionListColumn sortColumn, 
            bool descending);

        /// <summary>
        /// Speed limits in Hz; the overloads taking loading give limits for that loading.
        /// </summary>
        decimal MaxSpeedHzForCompressorIndex(int index);
        decimal MaxSpeedHzForCompressorIndex(int index, int loading);
        decimal MinSpeedHzForCompressorIndex(int index, int loading);

        /// <summary>
        /// Maximum speed when the index names a condensing unit.
        /// </summary>
        decimal MaxSpeedHzForCondensingUnitIndex(int index);

        List<DayNightRecord> DayNightRecords { get; }

        /// <summary>
        /// Finds a day and night record by location name.
        /// </summary>
        DayNightRecord GetDayNightRecordByLocationName(string locationName);

        List<string[]> GetCurrencyData();

        /// <summary>
        /// Custom condensing units join the catalogue data; add, update and delete change it in
        /// memory.
        /// </summary>
        void LoadCustomCondensingUnits(List<SelectBusiness.Models.CustomCondensingUnitModel> customUnits);

        void AddNewCondensingUnit(SelectBusiness.Models.CustomCondensingUnitModel customUnit);

        void UpdateCondensingUnit(SelectBusiness.Models.CustomCondensingUnitModel customUnit);

        void DeleteCondensingUnit(int id);

        string[] GetComponentFilterManufacturers();

        string[] GetComponentFilterGroups(string manufacturer);

        string[] GetComponentFilterModels(string manufacturer, string group);

        /// <summary>
        /// The filter strings narrow results by manufacturer, group and model.
        /// </summary>
        Component[] GetComponentsForFilter(
            Family[] families, 
            string manufacturer, 
            string group, 
            string model,
            int systemOfUnits);
        
        /// <summary>
        /// This overload has no manufacturer, group or model filter.
        /// </summary>
        Component[] GetComponentsForFilter(
            Family[] families, 
            int systemOfUnits);
    }
}

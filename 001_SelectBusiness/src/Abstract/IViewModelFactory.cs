/*
 * Declares the factory that builds view models from a user's project and the product data. Most
 * methods take a Guid userId to pick whose project is used. Others, such as GetBaseModel,
 * GetAvailableRefrigerants or GetAvailableUnits, work from indexes or shared data without a user.
 * Several Set methods return void, so callers see their effect only through later calls. Results
 * are view models, except GetRawBaseModelsForCurrentProject, which returns BaseModel objects that
 * can be passed back into a DataFrame table overload.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    public interface IViewModelFactory
    {
        /// <summary>
        /// These are factory-wide settings on the instance. No method takes a separator or language
        /// argument, so set them before building view models.
        /// </summary>
        string DecimalSeparator { get; set; }
        string SelectedLanguage { get; set; }

        TechnicalDataViewModel GetTechnicalDataForCurrentProject(Guid userId);

        List<MotorCodeViewModel> GetMotorCodesForCurrentProject(Guid userId);

        AccessoriesViewModel GetAccessoriesForCurrentProject(Guid userId);

        DrawingViewModel GetDrawingForCurrentProject(Guid userId);

        /// <summary>
        /// Unlike the project-based drawing getter, this one takes a nullable model index and a
        /// ProductGroup and no user id.
        /// </summary>
        DrawingViewModel GetDrawingForModel(int? modelIndex, ProductGroup productGroup);

        PerformanceViewModel GetPerformanceForCurrentProject(Guid userId);

        /// <summary>
        /// Takes both the user and an explicit baseModelIndex.
        /// </summary>
        PerformanceViewModel GetPerformanceForBaseModelUsingCurrentProject(Guid userId, int baseModelIndex);

        TablesViewModel GetTablesForCurrentProject(Guid userId);

        /// <summary>
        /// The DataSheet variants add a StandardCondition argument. The same pattern recurs for the
        /// envelope key, envelopes and conditions settings.
        /// </summary>
        TablesViewModel GetDataSheetTablesForCurrentProject(Guid userId, StandardCondition cond);

        /// <summary>
        /// This overload takes the list of ParamViewModel for the table parameters.
        /// </summary>
        TablesViewModel GetTablesForCurrentProject(Guid userId, List<ParamViewModel> tableParams);

        /// <summary>
        /// Compares two BaseModelViewModels over selectedParams and returns a list of tables.
        /// </summary>
        List<TablesViewModel> GetTablesViewForOutputComparison(Guid userId, BaseModelViewModel referenceModel, BaseModelViewModel compareToModel, List<Params> selectedParams);

        /// <summary>
        /// sortColumn is an int here, unlike the SelectionListColumn used by ISelectDataManager.
        /// columnCount and useCustomColumns vary the columns between overloads.
        /// </summary>
        SelectionListViewModel GetSelectionListForCurrentProject(Guid userId, int sortColumn, bool useCustomColumns);

        SelectionListViewModel GetSelectionListForCurrentProject(Guid userId, int sortColumn, int columnCount, bool useCustomColumns);

        SelectionListViewModel GetSelectionListForCurrentProjectWithAllColumns(Guid userId, int sortColumn);

        SelectionListColumnsViewModel GetSelectionListColumnsForCurrentProject(Guid userId);

        SelectionListColumnsViewModel GetSelectionListColumnsForCurrentProject(Guid userId, int numberOfColumns);

        EnvelopeKeyViewModel GetEnvelopeKeyForCurrentProject(Guid userId);

        EnvelopeKeyViewModel GetDataSheetEnvelopeKeyForCurrentProject(Guid userId, StandardCondition cond);

        EnvelopeCollectionViewModel GetEnvelopesForCurrentProject(Guid userId);

        EnvelopeCollectionViewModel GetDataSheetEnvelopesForCurrentProject(Guid userId, StandardCondition cond);

        SelectionHeaderViewModel GetSelectionHeaderForCurrentProject(Guid userId, int selectionListSortColumn);

        ConditionsSettingsViewModel GetConditionsSettingsForCurrentProject(Guid userId);

        ConditionsSettingsViewModel GetDataSheetConditionsSettingsForCurrentProject(Guid userId, StandardCondition cond);

        FamilySettingsViewModel GetFamilySettingsForCurrentProject(Guid userId);

        BaseModelViewModel GetSelectedBaseModelForCurrentProject(Guid userId);

        /// <summary>
        /// Pack building takes required and minimum capacity, together with counts of compressors
        /// and models.
        /// </summary>
        PackViewModel GetPackForCurrentProject(Guid userId, double requiredCapacity, double minCapacity, int numberOfCompressors, int numberOfModels);

        SelectionListTableViewModel GetSelectionListTableForCurrentProject(Guid userId, int sortColumn, bool useCustomColumns);

        /// <summary>
        /// isAhri and isCustom are independent flags, so four combinations can be requested.
        /// </summary>
        PolynomialsViewModel GetPolynomialsForCurrentProject(Guid userId, bool isAhri, bool isCustom);

        PolynomialsViewModel GetCoefficientsForCurrentProject(Guid userId);

        List<ParamViewModel> GetDefaultExportParamsForCurrentProject(Guid userId);

        DiagramSettingsViewModel GetDiagramSettingsForCurrentProject(Guid userId);

        /// <summary>
        /// Diagram settings and refrigerant details each have an overload taking an
        /// ISystemDiagramViewModel, which supplies line pressure drops, temperatures and superheat.
        /// </summary>
        DiagramSettingsViewModel GetDiagramSettingsForCurrentProject(Guid userId, ISystemDiagramViewModel system);

        RefrigerantDetailsViewModel GetRefrigerantDetailsForCurrentProject(Guid userId);

        RefrigerantDetailsViewModel GetRefrigerantDetailsForCurrentProject(Guid userId, ISystemDiagramViewModel system);

        List<CurrencyViewModel> GetAvailableCurrencies();

        List<RefrigerantViewModel> GetAvailableRefrigerants();

        List<PowerSupplyViewModel> GetAvailablePowerSuppliesForFrequency(PowerFrequency frequency);

        List<PowerSupplyViewModel> GetAvailablePowerSupplies();

        /// <summary>
        /// The Selected variant also takes the user id, unlike
        /// GetAvailablePowerSuppliesForFrequency.
        /// </summary>
        List<PowerSupplyViewModel> GetSelectedPowerSuppliesForFrequency(Guid userId, PowerFrequency frequency);

        List<BaseModelViewModel> GetAvailableBaseModelsForCurrentProject(Guid userId);

        /// <summary>
        /// This is the largest query. Family choices come both as strings and as an
        /// IVisibleFamilies, and the valve ints and text filters correspond by name to
        /// ISelectDataManager.GetComponents and GetComponentsForFilter.
        /// </summary>
        AvailableBaseModelsViewModel GetAvailableBaseModels(Guid userId, string familyData, string customFamilyData,
            int[] refrigerantIndexes, int[] powerSupplyIndexes, ProductGroup view, int modelFilterIndex, IVisibleFamilies visibleFamilies,
            int valveConnectionType, int valveSystemOfUnits, int valveEqualizerType, int valveMOPFlag, int valveValveType,
            string selectedManufacturer, string selectedGroup, string selectedCompModel);

        /// <summary>
        /// Simpler overload using one refrigerant index and one power supply index, with no user.
        /// </summary>
        List<BaseModelViewModel> GetAvailableBaseModels(int refrigerantIndex, int powerSupplyIndex, ProductGroup view);

        /// <summary>
        /// Alternate versions can be looked up by model name or by model index, each with a power
        /// supply index and view.
        /// </summary>
        List<BaseModelViewModel> GetAlternateVersionsOfModel(string modelName, int powerSupplyIndex, ProductGroup view);

        List<BaseModelViewModel> GetAlternateVersionsOfModel(int modelIndex, int powerSupplyIndex, ProductGroup view);

        List<MeasurementUnitViewModel> GetAvailableUnits();

        FamilyOptionsViewModel GetFamilyOptions();

        BaseModelViewModel GetBaseModel(int index, ProductGroup productGroup);

        /// <summary>
        /// Adds the user id to the same index lookup.
        /// </summary>
        BaseModelViewModel GetBaseModel(int index, ProductGroup productGroup, Guid userId);

        SearchResultViewModel GetSearchResultViewModel(ProductGroup productGroup, SearchFilterViewModel filters);

        ProjectDetailsViewModel GetProjectDetailsForCurrentProject(Guid userId);

        CustomFamilyViewModel GetCustomFamily(Guid userId, Guid customFamilyId);

        List<CustomFamilyViewModel> GetCustomFamiliesForUser(Guid userId);

        List<CustomCondensingUnitViewModel> GetCustomCondensingUnitsForUser(Guid userId);

        CustomTableViewModel GetCustomTable(Guid userId, Guid customTableId);

        CustomTablesViewModel GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable);

        CustomTablesViewModel GetAllCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable);

        List<string> GetAvailableLocations();

        string GetLocationTranslationKey(string locationName);

        DayNightViewModel GetTemperatureDataForCurrentProject(Guid userId, RunningCostPeriod timePeriod, double condOverAmbient, double minCondensing, double comparisonMinCondensing);

        /// <summary>
        /// Running cost methods take two input styles: a single load with nightLoadPercentage, or
        /// an ICustomLoadInterval array. Comparison overloads add evapTemp and subcooling, plus a
        /// comparison model given as a BaseModelViewModel or an int index.
        /// </summary>
        AnnualRunningCostViewModel GetAnnualRunningCostDetailsForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage);

        AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage,
            double evapTemp, double subcooling, BaseModelViewModel comparisonModel);

        AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage,
            double evapTemp, double subcooling, int comparisonModelIndex);

        CustomLoadsViewModel GetCustomLoadsForCurrentProject(Guid userId, double defaultDayLoad, double defaultNightLoad);

        AnnualRunningCostViewModel GetAnnualRunningCostDetailsForCurrentProject(Guid userId, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads);

        AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads,
            double evapTemp, double subcooling, BaseModelViewModel comparisonModel);

        AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads,
            double evapTemp, double subcooling, int comparisonModelIndex);

        /// <summary>
        /// Pack running cost mirrors the single-model methods with a PackViewModel added. The pack
        /// comparison overloads accept only a BaseModelViewModel, not an int index.
        /// </summary>
        AnnualRunningCostViewModel GetPackAnnualRunningCostDetailsForCurrentProject(Guid userId, PackViewModel pack, double condAboveAmbient, double minCond, double load, double nightLoadPercentage);

        AnnualRunningCostViewModel GetPackAnnualRunningCostDetailsForCurrentProject(Guid userId, PackViewModel pack, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads);

        AnnualRunningCostViewModel GetPackAnnualRunningCostComparisonForCurrentProject(Guid userId, PackViewModel pack, double condAboveAmbient, double minCond, double load, double nightLoadPercentage,
            double evapTemp, double subcooling, BaseModelViewModel comparisonModel);

        AnnualRunningCostViewModel GetPackAnnualRunningCostComparisonForCurrentProject(Guid userId, PackViewModel pack, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads,
            double evapTemp, double subcooling, BaseModelViewModel comparisonModel);

        SeprCalculationViewModel GetSeprResultsForCurrentProject(Guid userId);

        SeprCalculationViewModel GetSeprResultsForCurrentProject(Guid userId, bool isCustom);

        VersionStatusViewModel GetInvalidDataFileStatuses();

        List<CountryViewModel> GetListOfCountries();

        /// <summary>
        /// Overload taking an explicit dataPath string.
        /// </summary>
        List<CountryViewModel> GetListOfCountries(string dataPath);

        ValveFiltersViewModel GetValveFilterOptions();

        BillOfMaterialViewModel GetBillOfMaterial(Guid userId);

        /// <summary>
        /// These void methods are keyed by user id and return nothing, so their effect shows only
        /// through later calls.
        /// </summary>
        void SetSpeedConfig(Guid userId);

        void SetBaseModelIndex(Guid userId, int baseModelIndex);

        void SetSelectedCapRequirementType(Guid userId, CapacityRequirementType capReqType);

        SearchFilterViewModel GetSearchFilterDetails(Guid userId);

        /// <summary>
        /// Takes the current TablesViewModel and returns a TablesViewModel.
        /// </summary>
        TablesViewModel GetTablesWithNewlySelectedCellForCurrentProject(Guid userId, TablesViewModel tableModel);

        ObbemexPresetsViewModel GetObbemexPresets(MeasurementUnits units);

        ComponentFilterViewModel GetComponentFilter(string manufacturer, string group, string compressorModel);

        /// <summary>
        /// Takes the user, a bubble temperature and the units, and returns one double.
        /// </summary>
        double GetCondTempDewOrMeanFromBubbleTemp(Guid userId, double bubbleTemp, MeasurementUnits units);

        List<BaseModel> GetRawBaseModelsForCurrentProject(Guid userId);

        DataFrameTableViewModel GetDataFrameTableForCurrentProject(Guid userId, List<BaseModel> models, MeasurementUnits units);

        DataFrameTableViewModel GetDataFrameTableForCurrentProject(Guid userId, MeasurementUnits units);

        /// <summary>
        /// Takes an existing pack and a new required capacity, and returns a PackViewModel.
        /// </summary>
        PackViewModel AdjustPackForCurrentProject(Guid userId, PackViewModel pack, double requiredCapacity);

        List<SelectionListColumn> GetDefaultSelectionListColumnForComponent(Guid userId);

        /// <summary>
        /// condIsTemp tells whether cond is given as a temperature.
        /// </summary>
        double GetFlashTankPressureFromAmbientAndCond(Guid userId, double ambient, bool condIsTemp, double cond, MeasurementUnits units);
    }
}

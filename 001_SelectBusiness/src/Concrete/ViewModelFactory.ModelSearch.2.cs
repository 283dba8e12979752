/*
 * Turns catalogue searches and selection requests into view models for display. The search method
 * asks the shared select data for compressors or condensing units by key, refrigerant and power
 * supply. It then narrows them with the filter flags and gathers the distinct families,
 * refrigerants and per-frequency power supplies of the models that remain. The available-models
 * method builds each refrigerant's models from a comma-separated list of family indexes and runs
 * them through the project filter. It then appends models from the user's custom families. The
 * remaining methods list models for one refrigerant and power supply, or find other versions of a
 * model by its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Returns an empty result view model when the search finds nothing; the Models, Families,
        /// Refrigerants and power-supply lists are filled only from the models that survive every
        /// filter below.
        /// </summary>
        public SearchResultViewModel GetSearchResultViewModel(
          SelectBusiness.SelectObjects.ProductGroup view,
          SearchFilterViewModel filters)
        {
            SearchResultViewModel viewModel = new SearchResultViewModel();
            List<Refrigerant> refrigerantList = new List<Refrigerant>();
            List<PowerSupply> powerSupplyList = new List<PowerSupply>();
            // Each filter index is looked up one by one, so duplicate indexes give duplicate
            // entries in the arrays passed to the search.
            foreach (int refrigerantIndex in filters.RefrigerantIndexes)
                refrigerantList.Add(this._selectData.GetRefrigerantByIndex(refrigerantIndex));
            foreach (int powerSupplyIndex in filters.PowerSupplyIndexes)
                powerSupplyList.Add(this._selectData.GetPowerSupplyByIndex(powerSupplyIndex));
            List<BaseModel> modelList = new List<BaseModel>();
            // Only the Compressors and CondensingUnits views run a search; any other view leaves
            // modelList empty and yields an empty result.
            if (view == SelectBusiness.SelectObjects.ProductGroup.Compressors)
                modelList = this._selectData.FindCompressors(filters.CleanedSearchKey, powerSupplyList.ToArray(), refrigerantList.ToArray());
            else if (view == SelectBusiness.SelectObjects.ProductGroup.CondensingUnits)
                modelList = this._selectData.FindCondensingUnits(filters.CleanedSearchKey, powerSupplyList.ToArray(), refrigerantList.ToArray());
            if (modelList.Count > 0)
            {
                // Models whose application range or family technology type is Unknown are always
                // dropped, before any user flag is applied.
                List<BaseModel> list1 = modelList.Where(m => m.ApplicationRange != BaseUnitApplicationRange.Unknown && m.family.TechnologyType != TechnologyType.Unknown).ToList();
                if (view == SelectBusiness.SelectObjects.ProductGroup.CondensingUnits)
                {
                    // For condensing units the liquid-receiver flag switches the filter: when set,
                    // only isHlr models stay; when clear, models whose family placement is Unknown
                    // are dropped instead.
                    if (filters.IncludeLiquidReceiver)
                        list1 = list1.Where(m => m.isHlr).ToList();
                    else
                        list1 = list1.Where(m => m.family.UnitPlacementType != UnitPlacementType.Unknown).ToList();
                }
                if (!filters.IncludeAC)
                    list1 = list1.Where(m => m.ApplicationRange != BaseUnitApplicationRange.AirConditioning).ToList();
                if (!filters.IncludeRefLT)
                    list1 = list1.Where(m => m.ApplicationRange != BaseUnitApplicationRange.LowTemperature).ToList();
                // Medium-temperature models are dropped only when both IncludeRefMT and
                // IncludeLiquidReceiver are false, so turning on the liquid-receiver option keeps
                // them even with medium temperature unticked.
                if (!filters.IncludeRefMT && !filters.IncludeLiquidReceiver)
                    list1 = list1.Where(m => m.ApplicationRange != BaseUnitApplicationRange.MeduimTemperature).ToList();
                if (!filters.IncludeRefLTBooster)
                    list1 = list1.Where(m => m.ApplicationRange != BaseUnitApplicationRange.LowTempBooster).ToList();
                if (!filters.IncludeHeating)
                    list1 = list1.Where(m => m.ApplicationRange != BaseUnitApplicationRange.HeatPump).ToList();
                // Combined ranges are removed only when both of their parts are unticked; for
                // example, with IncludeAC false and IncludeRefMT true, a
                // BothAirConAndMediumTemperature model is kept.
                if (!filters.IncludeAC && !filters.IncludeRefMT)
                    list1 = list1.Where(m => m.ApplicationRange != BaseUnitApplicationRange.BothAirConAndMediumTemperature).ToList();
                if (!filters.IncludeRefLT && !filters.IncludeRefMT)
                    list1 = list1.Where(m => m.ApplicationRange != BaseUnitApplicationRange.BothLowAndMediumTemperature).ToList();
                if (!filters.IncludePistons)
                    list1 = list1.Where(m => m.family.TechnologyType != TechnologyType.Pistons).ToList();
                if (!filters.IncludeScrolls)
                    list1 = list1.Where(m => m.family.TechnologyType != TechnologyType.Scrolls).ToList();
                if (!filters.IncludeOtherTech)
                    list1 = list1.Where(m => m.family.TechnologyType != TechnologyType.Others).ToList();
                if (!filters.IncludeIndoor)
                    list1 = list1.Where(m => m.family.UnitPlacementType != UnitPlacementType.Indoor).ToList();
                if (!filters.IncludeOutdoor)
                    list1 = list1.Where(m => m.family.UnitPlacementType != UnitPlacementType.Outdoor).ToList();
                // Clearing IncludeStandardModel keeps only models that are EVI, digital, variable
                // speed or inverter; the three following flags can then remove those kinds again.
                if (!filters.IncludeStandardModel)
                    list1 = list1.Where(m => m.isEVI() || m.isDigital() || m.isVariableSpeed() || m.isInverter()).ToList();
                if (!filters.IncludeDigital)
                    list1 = list1.Where(m => !m.isDigital()).ToList();
                if (!filters.IncludeVariableSpeed)
                    list1 = list1.Where(m => !m.isVariableSpeed()).ToList();
                if (!filters.IncludeVapourInjection)
                    list1 = list1.Where(m => !m.isEVI()).ToList();
                // Both frequency lists are fetched once, before the loop, and searched per model
                // rather than being fetched again for each one.
                List<PowerSupplyViewModel> availablePowerSuppliesFor50Hz = this.GetAvailablePowerSuppliesForFrequency(PowerFrequency.fiftyHz);
                List<PowerSupplyViewModel> availablePowerSuppliesFor60Hz = this.GetAvailablePowerSuppliesForFrequency(PowerFrequency.sixtyHz);
                foreach (BaseModel model in list1)
                {
                    viewModel.Models.Add(this.GetViewModelForBaseModel(model));
                    // Families are de-duplicated by index, so a family appears once however many
                    // of its models match; the first matching model supplies its fields.
                    if (viewModel.Families.FirstOrDefault(x => x.Index == model.family.index) == null)
                    {
                        FamilyViewModel FamilyInstance = new FamilyViewModel();
                        FamilyInstance.Index = model.family.index;
                        FamilyInstance.Name = model.family.name;
                        FamilyInstance.CategoryType = model.family.CategoryType;
                        FamilyInstance.Group = model.family.Group;
                        FamilyInstance.FamilyKind = model.family.FamilyKind;
                        FamilyInstance.FamilySection = model.family.Section;
                        FamilyInstance.SetIndex = model.family.SetIndex;
                        FamilyInstance.IsUniqueSelection = model.family.IsUniqueSelection;
                        FamilyInstance.AllowSelectionWithinGroup = model.family.AllowSelectionWithinGroup;
                        // A compressor family whose SetIndex is 10 is marked IsHlr on its view
                        // model; every other family keeps the default.
                        if (model.family.FamilyKind == FamilyKind.Compressor && model.family.SetIndex == 10)
                            FamilyInstance.IsHlr = true;
                        viewModel.Families.Add(FamilyInstance);
                    }
                    // Refrigerants are de-duplicated by index in the same way as families.
                    if (viewModel.Refrigerants.FirstOrDefault(x => x.Index == model.refrigerant.index) == null)
                        viewModel.Refrigerants.Add(this.GetViewModelForRefrigerant(model.refrigerant));
                    // A model's power supply is added to the 50 Hz list only if the 50 Hz lookup
                    // knows that index; the 60 Hz check below is separate, so one supply can
                    // appear in both lists or in neither.
                    if (viewModel.PowerSupplies_50hz.FirstOrDefault(x => x.Index == model.powerSupply.index) == null)
                    {
                        PowerSupplyViewModel psttemp = availablePowerSuppliesFor50Hz.FirstOrDefault(x => x.Index == model.powerSupply.index);
                        if (psttemp != null)
                            viewModel.PowerSupplies_50hz.Add(psttemp);
                    }
                    if (viewModel.PowerSupplies_60hz.FirstOrDefault(x => x.Index == model.powerSupply.index) == null)
                    {
                        PowerSupplyViewModel psttemp = availablePowerSuppliesFor60Hz.FirstOrDefault(x => x.Index == model.powerSupply.index);
                        if (psttemp != null)
                            viewModel.PowerSupplies_60hz.Add(psttemp);
                    }
                }
            }
            return viewModel;
        }

        /// <summary>
        /// Returns an empty Models list when no refrigerant indexes are given, because all the work
        /// sits inside that check; unparsable or hidden family and custom-family entries are
        /// skipped without error.
        /// </summary>
        public AvailableBaseModelsViewModel GetAvailableBaseModels(
          Guid userId,
          string familyData,
          string customFamilyData,
          int[] refrigerantIndexes,
          int[] powerSupplyIndexes,
          SelectBusiness.SelectObjects.ProductGroup view,
          int modelFilterIndex,
          IVisibleFamilies visibleFamilies,
          int valveConnectionType,
          int valveSystemOfUnits,
          int valveEqualizerType,
          int valveMOPFlag,
          int valveValveType,
          string selectedManufacturer,
          string selectedGroup,
          string selectedCompModel)
        {
            // The current project is needed later for FilterBaseModels and for the system of units
            // used with level-water oil components.
            ProjectModel currentProject = this.GetCurrentProject(userId);
            List<BaseModel> modelList = new List<BaseModel>();
            List<BaseModelViewModel> viewModelList = new List<BaseModelViewModel>();
            AvailableBaseModelsViewModel baseModelsViewModel = new AvailableBaseModelsViewModel();
            List<int> intList = new List<int>();
            if (refrigerantIndexes.Length != 0)
            {
                // familyData is a comma-separated list of family indexes; empty entries are
                // removed, and entries that fail int parsing are ignored.
                string[] strArray = familyData.Split(new string[1]
                {
                    ","
                }, StringSplitOptions.RemoveEmptyEntries);
                List<Family> familyList = new List<Family>();
                foreach (string s in strArray)
                {
                    int result;
                    if (int.TryParse(s, out result))
                    {
                        Family familyByIndex = this._selectData.GetFamilyByIndex(result);
                        // A family is kept only if it exists and visibleFamilies reports it as
                        // visible.
                        if (familyByIndex != null && visibleFamilies.FamilyIsVisible(familyByIndex))
                            familyList.Add(familyByIndex);
                    }
                }
                if (familyList.Count > 0)
                {
                    // Results are collected per refrigerant, so models for several refrigerants
                    // are appended one after another into modelList.
                    foreach (int refrigerantIndex in refrigerantIndexes)
                    {
                        Refrigerant refrigerantByIndex = this._selectData.GetRefrigerantByIndex(refrigerantIndex);
                        List<BaseModel> collection = new List<BaseModel>();
                        if (view == SelectBusiness.SelectObjects.ProductGroup.Components)
                        {
                            // Component families are split into three groups: non-oil-management,
                            // oil management other than LevelWater, and LevelWater oil management.
                            // Each group is queried with its own call and its own parameters.
                            Family[] array1 = familyList.Where(f => f.CategoryType != CategoryType.OilManagement).ToArray();
                            Family[] array2 = familyList.Where(f => f.CategoryType == CategoryType.OilManagement && f.SubCategoryType != SubCategoryType.LevelWater).ToArray();
                            Family[] array3 = familyList.Where(f => f.CategoryType == CategoryType.OilManagement && f.SubCategoryType == SubCategoryType.LevelWater).ToArray();
                            collection.AddRange(this._selectData.GetComponents(refrigerantByIndex, array1, valveConnectionType, valveSystemOfUnits, valveMOPFlag, valveEqualizerType, valveValveType));
                            collection.AddRange(this._selectData.GetComponentsForFilter(refrigerantByIndex, array2, selectedManufacturer, selectedGroup, selectedCompModel, valveSystemOfUnits));
                            // This call takes the system of units saved on the current project,
                            // not the valveSystemOfUnits argument used in the two calls above.
                            collection.AddRange(this._selectData.GetComponentsForFilter(refrigerantByIndex, array3, currentProject.SelectedValveSystemOfUnits));
                        }
                        else
                        {
                            // For Compressors and CondensingUnits each refrigerant is paired with
                            // every requested power supply; any other view adds nothing here.
                            foreach (int powerSupplyIndex in powerSupplyIndexes)
                            {
                                PowerSupply powerSupplyByIndex = this._selectData.GetPowerSupplyByIndex(powerSupplyIndex);
                                if (view != SelectBusiness.SelectObjects.ProductGroup.Compressors)
                                {
                                    // Condensing units are always requested with
                                    // ErpCompliantModels, and modelFilterIndex is cast straight to
                                    // ModelFilterOptions.
                                    if (view == SelectBusiness.SelectObjects.ProductGroup.CondensingUnits)
                                        collection.AddRange(this._selectData.GetCondensingUnits(refrigerantByIndex, powerSupplyByIndex, familyList.ToArray(), ErpFilterOptions.ErpCompliantModels, (SelectBusiness.SelectObjects.ModelFilterOptions)modelFilterIndex));
                                }
                                else
                                    collection.AddRange(this._selectData.GetCompressors(refrigerantByIndex, powerSupplyByIndex, familyList.ToArray(), (SelectBusiness.SelectObjects.ModelFilterOptions)modelFilterIndex));
                            }
                        }
                        modelList.AddRange(collection);
                    }
                }
                // The project filter runs even when no family was visible, in which case it
                // receives an empty list.
                modelList = SearchFilterManager.FilterBaseModels(modelList, currentProject);
                if (modelList.Count == 0 && view == SelectBusiness.SelectObjects.ProductGroup.Components)
                {
                    // Only the first refrigerant index is checked here; the fallback applies only
                    // when a Components search with an oil-management family and a non-CO2
                    // refrigerant found nothing.
                    if (familyList.Any(f => f.CategoryType == CategoryType.OilManagement) && !this._selectData.GetRefrigerantByIndex(refrigerantIndexes.FirstOrDefault()).isCO2)
                    {
                        Refrigerant displayName = this._selectData.GetRefrigerantByDisplayName("R744");
                        // The fallback query takes the whole family list, not only the
                        // oil-management families, and it runs after FilterBaseModels, so its
                        // results are not project-filtered.
                        Component[] componentsForFilter = this._selectData.GetComponentsForFilter(displayName, familyList.ToArray(), selectedManufacturer, selectedGroup, selectedCompModel, valveSystemOfUnits);
                        if (componentsForFilter.Length != 0)
                        {
                            modelList.AddRange(componentsForFilter);
                            // These flags are set only when the fallback finds components, so the
                            // caller can switch the selected refrigerant to the one found by
                            // display name.
                            baseModelsViewModel.AutoSelectRefrigerant = true;
                            baseModelsViewModel.AutoSelectRefId = displayName.index;
                        }
                    }
                }
                foreach (BaseModel baseModel in modelList)
                {
                    BaseModelViewModel viewModelForBaseModel = this.GetViewModelForBaseModel(baseModel);
                    viewModelList.Add(viewModelForBaseModel);
                    // intList records the indexes already listed, so models from custom families
                    // below are not added twice.
                    intList.Add(viewModelForBaseModel.Index);
                }
                // customFamilyData is a comma-separated list of custom family GUIDs; entries that
                // do not parse as a Guid are skipped.
                string[] strArray1 = customFamilyData.Split(new string[1]
                {
                    ","
                }, StringSplitOptions.RemoveEmptyEntries);
                List<CustomFamilyModel> customFamilyModelList = new List<CustomFamilyModel>();
                foreach (string s in strArray1)
                {
                    Guid result;
                    if (Guid.TryParse(s, out result))
                    {
                        CustomFamilyModel customFamily = this._customData.GetCustomFamily(userId, result);
                        // Custom families are used only when visibleFamilies allows custom
                        // families at all, whatever each family contains.
                        if (customFamily != null && visibleFamilies.ShowCustomFamilies)
                            customFamilyModelList.Add(customFamily);
                    }
                }
                foreach (CustomFamilyModel customFamilyModel in customFamilyModelList)
                {
                    foreach (int baseModelIndex in customFamilyModel.BaseModelIndexes)
                    {
                        if (!intList.Contains(baseModelIndex))
                        {
                            // Custom family members are always looked up under the Compressors
                            // group, whatever the view, and they do not pass through
                            // FilterBaseModels.
                            BaseModel baseModelByIndex = this._selectData.GetBaseModelByIndex(new int?(baseModelIndex), SelectBusiness.SelectObjects.ProductGroup.Compressors);
                            // A custom family member is added only if it exists and both its
                            // refrigerant and its power supply are among the requested indexes.
                            if (baseModelByIndex != null && refrigerantIndexes.Contains(baseModelByIndex.refrigerant.index) && powerSupplyIndexes.Contains(baseModelByIndex.powerSupply.index))
                            {
                                viewModelList.Add(this.GetViewModelForBaseModel(baseModelByIndex));
                                // The index is recorded so a model listed in two custom families
                                // is added only once.
                                intList.Add(baseModelByIndex.index);
                            }
                        }
                    }
                }
            }
            baseModelsViewModel.Models.AddRange(viewModelList);
            return baseModelsViewModel;
        }

        /// <summary>
        /// Returns the non-HLR models of one product group that match the given refrigerant and
        /// power supply exactly, sorted by name; views other than Compressors and CondensingUnits
        /// return an empty list.
        /// </summary>
        public List<BaseModelViewModel> GetAvailableBaseModels(
          int refrigerantIndex,
          int powerSupplyIndex,
          SelectBusiness.SelectObjects.ProductGroup view)
        {
            List<BaseModelViewModel> viewModelList = new List<BaseModelViewModel>();
            List<BaseModel> modelList = new List<BaseModel>();
            if (view != SelectBusiness.SelectObjects.ProductGroup.Compressors)
            {
                if (view == SelectBusiness.SelectObjects.ProductGroup.CondensingUnits)
                {
                    IEnumerable<CondensingUnit> condensingUnits = this._selectData.CondensingUnits.Where(cu => !cu.isHlr);
                    modelList.AddRange(condensingUnits);
                }
            }
            else
            {
                IEnumerable<Compressor> compressors = this._selectData.Compressors.Where(c => !c.isHlr);
                modelList.AddRange(compressors);
            }
            foreach (BaseModel model in modelList)
            {
                // Models with a null refrigerant or power supply are skipped rather than causing
                // an error.
                if (model.refrigerant != null && model.powerSupply != null && model.refrigerant.index == refrigerantIndex && model.powerSupply.index == powerSupplyIndex)
                    viewModelList.Add(this.GetViewModelForBaseModel(model));
            }
            return viewModelList.OrderBy(m => m.Name).ToList();
        }

        /// <summary>
        /// Returns an empty list when the power supply index is not found, or when the view is
        /// neither Compressors nor CondensingUnits.
        /// </summary>
        public List<BaseModelViewModel> GetAlternateVersionsOfModel(
          string modelName,
          int powerSupplyIndex,
          SelectBusiness.SelectObjects.ProductGroup view)
        {
            List<BaseModelViewModel> versionsOfModel = new List<BaseModelViewModel>();
            PowerSupply powerSupplyByIndex = this._selectData.GetPowerSupplyByIndex(powerSupplyIndex);
            if (powerSupplyByIndex != null)
            {
                if (view != SelectBusiness.SelectObjects.ProductGroup.Compressors)
                {
                    if (view == SelectBusiness.SelectObjects.ProductGroup.CondensingUnits)
                    {
                        // Every condensing unit with the same model name and the given power
                        // supply is returned, not only ones that differ from the starting model.
                        foreach (CondensingUnit condensingUnitsByName in this._selectData.GetCondensingUnitsByName(modelName, powerSupplyByIndex))
                            versionsOfModel.Add(this.GetViewModelForBaseModel(condensingUnitsByName));
                    }
                }
                else
                {
                    foreach (Compressor compressorsByName in this._selectData.GetCompressorsByName(modelName, powerSupplyByIndex))
                        versionsOfModel.Add(this.GetViewModelForBaseModel(compressorsByName));
                }
            }
            return versionsOfModel;
        }

        /// <summary>
        /// Resolves the model by index within the given view, then calls the name-based overload
        /// with its model name; an unknown index gives an empty list.
        /// </summary>
        public List<BaseModelViewModel> GetAlternateVersionsOfModel(
          int modelIndex,
          int powerSupplyIndex,
          SelectBusiness.SelectObjects.ProductGroup view)
        {
            BaseModel baseModelByIndex = this._selectData.GetBaseModelByIndex(new int?(modelIndex), view);
            if (baseModelByIndex != null)
                return this.GetAlternateVersionsOfModel(baseModelByIndex.modelName, powerSupplyIndex, view);
            return new List<BaseModelViewModel>();
        }
    }
}

/*
 * Builds the view models for product search and model lists in the selection screens.
 * GetSearchResultViewModel resolves the filter's refrigerant and power supply indexes, runs a text
 * search for compressors or condensing units and narrows the matches with the filter's include
 * flags. It then gathers the distinct families, refrigerants and 50 Hz and 60 Hz power supplies of
 * what remains. GetAvailableBaseModels turns comma-separated family data into queries per
 * refrigerant and power supply, applies the current project's filtering, then appends compressors
 * from the user's custom families. The remaining methods list models for one refrigerant and power
 * supply, find same-named models on a given power supply, and offer the measurement unit choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Returns a result with every collection left empty when the view is neither Compressors
        /// nor CondensingUnits, or when the search finds nothing.
        /// </summary>
        public SearchResultViewModel GetSearchResultViewModel(ProductGroup view, SearchFilterViewModel filters)
        {
            SearchResultViewModel result = new SearchResultViewModel();
            List<Refrigerant> refrigerants = new List<Refrigerant>();
            List<PowerSupply> powerSupplies = new List<PowerSupply>();

            // Indexes are resolved one at a time in the order given, so a repeated index in the
            // filter is passed to the finder twice.
            foreach (int refIndex in filters.RefrigerantIndexes)
            {
                refrigerants.Add(_selectData.GetRefrigerantByIndex(refIndex));
            }

            foreach (int psIndex in filters.PowerSupplyIndexes)
            {
                powerSupplies.Add(_selectData.GetPowerSupplyByIndex(psIndex));
            }

            // Only the Compressors and CondensingUnits views fill this list; any other view skips
            // everything below.
            List<BaseModel> matches = new List<BaseModel>();

            if (view == ProductGroup.Compressors)
            {
                matches = _selectData.FindCompressors(filters.CleanedSearchKey, powerSupplies.ToArray(), refrigerants.ToArray());
            }
            else if (view == ProductGroup.CondensingUnits)
            {
                matches = _selectData.FindCondensingUnits(filters.CleanedSearchKey, powerSupplies.ToArray(), refrigerants.ToArray());
            }

            if (matches.Count > 0)
            {

                // Runs in both views before any user flag: models with an Unknown application
                // range or an unset technology type are dropped.
                matches = matches.Where(m => m.ApplicationRange != BaseUnitApplicationRange.Unknown && m.family.TechnologyType != TechnologyType.NotSet).ToList();

                // For condensing units, IncludeLiquidReceiver switches to a positive filter that
                // keeps only HLR units, and these may still have an unset placement. Without it,
                // units with an unset placement are dropped instead.
                if (view == ProductGroup.CondensingUnits)
                {
                    if (filters.IncludeLiquidReceiver)
                    {
                        matches = matches.Where(m => m.isHlr).ToList();
                    }
                    else
                    {
                        matches = matches.Where(m => m.family.UnitPlacementType != UnitPlacementType.NotSet).ToList();
                    }
                }

                // From here each flag that is off removes one application range, technology,
                // placement or variant. The filters run in sequence, so a model must pass every
                // one of them.
                if (!filters.IncludeAC)
                {
                    matches = matches.Where(m => m.ApplicationRange != BaseUnitApplicationRange.AirConditioning).ToList();
                }

                if (!filters.IncludeRefLT)
                {
                    matches = matches.Where(m => m.ApplicationRange != BaseUnitApplicationRange.LowTemperature).ToList();
                }

                // Medium temperature survives when either IncludeRefMT or IncludeLiquidReceiver is
                // on, so switching on the liquid receiver keeps these models even with MT off. The
                // check runs in the compressors view as well.
                if (!filters.IncludeRefMT && !filters.IncludeLiquidReceiver)
                {
                    matches = matches.Where(m => m.ApplicationRange != BaseUnitApplicationRange.MeduimTemperature).ToList();
                }

                if (!filters.IncludeRefLTBooster)
                {
                    matches = matches.Where(m => m.ApplicationRange != BaseUnitApplicationRange.LowTempBooster).ToList();
                }

                if (!filters.IncludeHeating)
                {
                    matches = matches.Where(m => m.ApplicationRange != BaseUnitApplicationRange.HeatPump).ToList();
                }

                // A combined range is removed only when both of its parts are excluded. Example:
                // AC off and MT on keeps BothAirConAndMediumTemperature; AC off and MT off removes
                // it.
                if (!filters.IncludeAC && !filters.IncludeRefMT)
                {
                    matches = matches.Where(m => m.ApplicationRange != BaseUnitApplicationRange.BothAirConAndMediumTemperature).ToList();
                }

                // Same rule as above: BothLowAndMediumTemperature stays when either LT or MT is
                // on.
                if (!filters.IncludeRefLT && !filters.IncludeRefMT)
                {
                    matches = matches.Where(m => m.ApplicationRange != BaseUnitApplicationRange.BothLowAndMediumTemperature).ToList();
                }

                if (!filters.IncludePistons)
                {
                    matches = matches.Where(m => m.family.TechnologyType != TechnologyType.Pistons).ToList();
                }

                if (!filters.IncludeScrolls)
                {
                    matches = matches.Where(m => m.family.TechnologyType != TechnologyType.Scrolls).ToList();
                }

                if (!filters.IncludeOtherTech)
                {
                    matches = matches.Where(m => m.family.TechnologyType != TechnologyType.Others).ToList();
                }

                // In the compressors view, models whose placement is NotSet are not removed by
                // either placement flag.
                if (!filters.IncludeIndoor)
                {
                    matches = matches.Where(m => m.family.UnitPlacementType != UnitPlacementType.Indoor).ToList();
                }

                if (!filters.IncludeOutdoor)
                {
                    matches = matches.Where(m => m.family.UnitPlacementType != UnitPlacementType.Outdoor).ToList();
                }

                // A standard model is one that is none of EVI, digital, variable speed or
                // inverter. Excluding standard keeps only models with at least one of these, and
                // the flags below can then remove the individual variants. No flag removes
                // inverter models.
                if (!filters.IncludeStandardModel)
                {
                    matches = matches.Where(m => m.isEVI() || m.isDigital() || m.isVariableSpeed() || m.isInverter()).ToList();
                }

                if (!filters.IncludeDigital)
                {
                    matches = matches.Where(m => !m.isDigital()).ToList();
                }

                if (!filters.IncludeVariableSpeed)
                {
                    matches = matches.Where(m => !m.isVariableSpeed()).ToList();
                }

                if (!filters.IncludeVapourInjection)
                {
                    matches = matches.Where(m => !m.isEVI()).ToList();
                }

                // Both eligible lists are fetched once, before the loop, and only looked up while
                // each model is processed.
                List<PowerSupplyViewModel> eligiblePowerSupplies_50hz = GetAvailablePowerSuppliesForFrequency(PowerFrequency.fiftyHz);
                List<PowerSupplyViewModel> eligiblePowerSupplies_60hz = GetAvailablePowerSuppliesForFrequency(PowerFrequency.sixtyHz);

                // Each surviving model gives one model view model. Families, refrigerants and
                // power supplies are deduplicated by Index through linear scans of the result
                // lists, so each appears once, in the order of its first model.
                foreach (BaseModel model in matches)
                {
                    result.Models.Add(GetViewModelForBaseModel(model));

                    if (result.Families.FirstOrDefault(x => x.Index == model.family.index) == null)
                    {
                        FamilyViewModel familyVM = new FamilyViewModel();
                        familyVM.Index = model.family.index;
                        familyVM.Name = model.family.name;
                        familyVM.CategoryType = model.family.CategoryType;
                        familyVM.Group = model.family.Group;
                        familyVM.FamilyKind = model.family.FamilyKind;
                        familyVM.FamilySection = model.family.Section;
                        familyVM.SetIndex = model.family.SetIndex;
                        familyVM.IsUniqueSelection = model.family.IsUniqueSelection;
                        familyVM.AllowSelectionWithinGroup = model.family.AllowSelectionWithinGroup;

                        // A compressor family whose SetIndex equals 10 is flagged IsHlr; every
                        // other family keeps the view model's default.
                        if (model.family.FamilyKind == FamilyKind.Compressor && model.family.SetIndex == 10)
                        {
                            familyVM.IsHlr = true;
                        }

                        result.Families.Add(familyVM);
                    }

                    if (result.Refrigerants.FirstOrDefault(x => x.Index == model.refrigerant.index) == null)
                    {
                        result.Refrigerants.Add(GetViewModelForRefrigerant(model.refrigerant));
                    }

                    // A model's power supply is listed under 50 Hz only if it is in the eligible
                    // 50 Hz list, and the same holds for 60 Hz. A supply in both lists appears in
                    // both, and a supply in neither is left out of the result.
                    if (result.PowerSupplies_50hz.FirstOrDefault(x => x.Index == model.powerSupply.index) == null)
                    {
                        PowerSupplyViewModel p = eligiblePowerSupplies_50hz.FirstOrDefault(x => x.Index == model.powerSupply.index);
                        if (p != null)
                        {
                            result.PowerSupplies_50hz.Add(p);
                        }
                    }

                    if (result.PowerSupplies_60hz.FirstOrDefault(x => x.Index == model.powerSupply.index) == null)
                    {
                        PowerSupplyViewModel p = eligiblePowerSupplies_60hz.FirstOrDefault(x => x.Index == model.powerSupply.index);
                        if (p != null)
                        {
                            result.PowerSupplies_60hz.Add(p);
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// The interface's form without the ErP filter: all models, compliant or not.
        /// </summary>
        public AvailableBaseModelsViewModel GetAvailableBaseModels(Guid userId, string familyData, string customFamilyData, int[] refrigerantIndexes, int[] powerSupplyIndexes, ProductGroup view, int modelFilterIndex, IVisibleFamilies visibleFamilies, int valveConnectionType, int valveSystemOfUnits, int valveEqualizerType, int valveMOPFlag, int valveValveType, string selectedManufacturer, string selectedGroup, string selectedCompModel)
        {
            // Same arguments as the full overload, with ErpFilterOptions.AllModels inserted as
            // erpFilterIndex right after modelFilterIndex.
            return GetAvailableBaseModels(userId, familyData, customFamilyData, refrigerantIndexes, powerSupplyIndexes, view, modelFilterIndex, (int)ErpFilterOptions.AllModels, visibleFamilies, valveConnectionType, valveSystemOfUnits, valveEqualizerType, valveMOPFlag, valveValveType, selectedManufacturer, selectedGroup, selectedCompModel);
        }

        /// <summary>
        /// Returns an empty model list when refrigerantIndexes is empty; in that case custom
        /// families are not read either. Models keep the order of refrigerant, then power supply,
        /// then custom family.
        /// </summary>
        public AvailableBaseModelsViewModel GetAvailableBaseModels(Guid userId, string familyData, string customFamilyData, int[] refrigerantIndexes, int[] powerSupplyIndexes, ProductGroup view, int modelFilterIndex, int erpFilterIndex, IVisibleFamilies visibleFamilies, int valveConnectionType, int valveSystemOfUnits, int valveEqualizerType, int valveMOPFlag, int valveValveType, string selectedManufacturer, string selectedGroup, string selectedCompModel)
        {
            // The project is needed later both for FilterBaseModels and for the system of units
            // used by the level-water components.
            ProjectModel project = GetCurrentProject(userId);
            List<BaseModel> allModels = new List<BaseModel>();
            List<BaseModelViewModel> modelVMs = new List<BaseModelViewModel>();
            List<int> modelIndexes = new List<int>();
            AvailableBaseModelsViewModel result = new AvailableBaseModelsViewModel();

            if (refrigerantIndexes.Length > 0)
            {
                // Empty entries are dropped, text that is not an integer is skipped, and so are
                // families that are not found or not visible. Example: "3,,x,7" looks up families
                // 3 and 7 only.
                string[] familyIndexes = familyData.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                List<Family> families = new List<Family>();

                foreach (string fid in familyIndexes)
                {
                    if (int.TryParse(fid, out int index))
                    {
                        Family f = _selectData.GetFamilyByIndex(index);
                        if (f != null && visibleFamilies.FamilyIsVisible(f))
                        {
                            families.Add(f);
                        }
                    }
                }

                // With no usable family nothing is queried and allModels stays empty, but custom
                // families are still processed below.
                if (families.Count > 0)
                {
                    foreach (int refIndex in refrigerantIndexes)
                    {
                        Refrigerant r = _selectData.GetRefrigerantByIndex(refIndex);
                        List<BaseModel> matches = new List<BaseModel>();

                        // Components are split into three groups: non-oil families, oil management
                        // without level water, and level-water oil families. Power supplies play
                        // no part in this view.
                        if (view == ProductGroup.Components)
                        {
                            Family[] comps = families.Where(f => f.CategoryType != CategoryType.OilManagement).ToArray();
                            Family[] oilFamilies = families.Where(f => f.CategoryType == CategoryType.OilManagement && f.SubCategoryType != SubCategoryType.LevelWater).ToArray();
                            Family[] lswFamilies = families.Where(f => f.CategoryType == CategoryType.OilManagement && f.SubCategoryType == SubCategoryType.LevelWater).ToArray();

                            matches.AddRange(_selectData.GetComponents(r, comps, valveConnectionType, valveSystemOfUnits, valveMOPFlag, valveEqualizerType, valveValveType));
                            matches.AddRange(_selectData.GetComponentsForFilter(oilFamilies, selectedManufacturer, selectedGroup, selectedCompModel, valveSystemOfUnits));
                            // Level-water families use the project's SelectedValveSystemOfUnits,
                            // not the valveSystemOfUnits argument passed in.
                            matches.AddRange(_selectData.GetComponentsForFilter(lswFamilies, project.SelectedValveSystemOfUnits));
                        }
                        else
                        {
                            // Compressors and condensing units are queried once per power supply
                            // for the current refrigerant, so an empty powerSupplyIndexes yields
                            // no models. erpFilterIndex only reaches the condensing unit query.
                            foreach (int powerSupplyIndex in powerSupplyIndexes)
                            {
                                PowerSupply p = _selectData.GetPowerSupplyByIndex(powerSupplyIndex);

                                if (view == ProductGroup.Compressors)
                                {
                                    matches.AddRange(_selectData.GetCompressors(r, p, families.ToArray(), (ModelFilterOptions)modelFilterIndex));
                                }
                                else if (view == ProductGroup.CondensingUnits)
                                {
                                    matches.AddRange(_selectData.GetCondensingUnits(r, p, families.ToArray(), (ErpFilterOptions)erpFilterIndex, (ModelFilterOptions)modelFilterIndex));
                                }
                            }
                        }

                        allModels.AddRange(matches);
                    }
                }

                // Project filtering runs once, over the models of all refrigerants. Custom family
                // models added below do not go through it.
                allModels = SearchFilterManager.FilterBaseModels(allModels, project);

                foreach (BaseModel model in allModels)
                {
                    BaseModelViewModel vm = GetViewModelForBaseModel(model);
                    modelVMs.Add(vm);
                    // Indexes are recorded so a custom family model that is already listed is not
                    // added a second time.
                    modelIndexes.Add(vm.Index);
                }

                // Split the same way as familyData, but each entry is parsed as a Guid.
                string[] customFamilyIndexes = customFamilyData.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                List<CustomFamilyModel> customFamilies = new List<CustomFamilyModel>();

                foreach (string cfid in customFamilyIndexes)
                {
                    if (Guid.TryParse(cfid, out Guid index))
                    {
                        CustomFamilyModel cf = _customData.GetCustomFamily(userId, index);
                        // Custom families are read as Guids. Entries that do not parse, are not
                        // found, or arrive while custom families are hidden are skipped. Custom
                        // families hold compressors, so they add models only in that view.
                        if (cf != null && visibleFamilies.ShowCustomFamilies && view == ProductGroup.Compressors)
                        {
                            customFamilies.Add(cf);
                        }
                    }
                }

                // now let's get custom models
                foreach (CustomFamilyModel cf in customFamilies)
                {
                    // A custom family model is added only when it is not already listed, exists as
                    // a compressor, and matches one of the requested refrigerants and one of the
                    // requested power supplies. modelIndexes is updated after each add, so a model
                    // found in two custom families appears once.
                    foreach (int modelIndex in cf.BaseModelIndexes)
                    {
                        if (!modelIndexes.Contains(modelIndex))
                        {
                            BaseModel m = _selectData.GetBaseModelByIndex(modelIndex, ProductGroup.Compressors);

                            if (m != null)
                            {
                                if (refrigerantIndexes.Contains(m.refrigerant.index) && powerSupplyIndexes.Contains(m.powerSupply.index))
                                {
                                    modelVMs.Add(GetViewModelForBaseModel(m));
                                    modelIndexes.Add(m.index);
                                }
                            }
                        }
                    }
                }
            }


            result.Models.AddRange(modelVMs);
            return result;
        }

        /// <summary>
        /// Lists the non-HLR compressors or condensing units for exactly one refrigerant and one
        /// power supply. Any other view returns an empty list.
        /// </summary>
        public List<BaseModelViewModel> GetAvailableBaseModels(int refrigerantIndex, int powerSupplyIndex, ProductGroup view)
        {
            List<BaseModelViewModel> vms = new List<BaseModelViewModel>();
            List<BaseModel> allModels = new List<BaseModel>();

            if (view == ProductGroup.Compressors)
            {
                IEnumerable<Compressor> comps = _selectData.Compressors.Where(c => !c.isHlr);
                allModels.AddRange(comps);
            }
            else if (view == ProductGroup.CondensingUnits)
            {
                IEnumerable<CondensingUnit> units = _selectData.CondensingUnits.Where(cu => !cu.isHlr);
                allModels.AddRange(units);
            }

            foreach (BaseModel model in allModels)
            {
                // Models with no refrigerant or power supply are skipped, and the null checks come
                // before the index comparisons.
                if (model.refrigerant != null && 
                    model.powerSupply != null && 
                    model.refrigerant.index == refrigerantIndex && 
                    model.powerSupply.index == powerSupplyIndex)
                {
                    vms.Add(GetViewModelForBaseModel(model));
                }
            }

            // Sorted by the view model's Name; OrderBy is stable, so models with equal names keep
            // their source order.
            return vms.OrderBy(m => m.Name).ToList();
        }

        /// <summary>
        /// Returns an empty list when the power supply index does not resolve or the view is
        /// neither Compressors nor CondensingUnits. Otherwise it keeps the order the name lookup
        /// returns.
        /// </summary>
        public List<BaseModelViewModel> GetAlternateVersionsOfModel(string modelName, int powerSupplyIndex, ProductGroup view)
        {
            List<BaseModelViewModel> vms = new List<BaseModelViewModel>();

            PowerSupply p = _selectData.GetPowerSupplyByIndex(powerSupplyIndex);
            if (p != null)
            {
                if (view == ProductGroup.Compressors)
                {
                    foreach (Compressor c in _selectData.GetCompressorsByName(modelName, p))
                    {
                        vms.Add(GetViewModelForBaseModel(c));
                    }

                }
                else if (view == ProductGroup.CondensingUnits)
                {
                    foreach (CondensingUnit cu in _selectData.GetCondensingUnitsByName(modelName, p))
                    {
                        vms.Add(GetViewModelForBaseModel(cu));
                    }
                }
            }

            return vms;
        }

        /// <summary>
        /// Looks up the starting model in the given view and searches by its modelName on the
        /// requested power supply, which need not be the starting model's own. An unknown index
        /// gives an empty list.
        /// </summary>
        public List<BaseModelViewModel> GetAlternateVersionsOfModel(int modelIndex, int powerSupplyIndex, ProductGroup view)
        {
            BaseModel start = _selectData.GetBaseModelByIndex(modelIndex, view);
            if (start != null)
            {
                return GetAlternateVersionsOfModel(start.modelName, powerSupplyIndex, view);
            }
            else
            {
                return new List<BaseModelViewModel>();
            }
        }

        /// <summary>
        /// Builds a new list on each call, with S.I. first, then Imperial, then KCal.
        /// </summary>
        public List<MeasurementUnitViewModel> GetAvailableUnits()
        {
            return new List<MeasurementUnitViewModel>()
            {
                new MeasurementUnitViewModel() { DisplayName = "S.I.", Units = MeasurementUnits.SI },
                new MeasurementUnitViewModel() { DisplayName = "Imperial", Units = MeasurementUnits.Imperial },
                new MeasurementUnitViewModel() { DisplayName = "KCal", Units = MeasurementUnits.KCal }
            };
        }
    }
}

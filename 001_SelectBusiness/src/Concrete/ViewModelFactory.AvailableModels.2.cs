/*
 * Builds view-model lists for the selection screens: a fixed set of measurement-unit choices, the
 * base models available for a project's current product group, conditions settings for a user's
 * current project, and flags for which component categories a project's families cover. For base
 * models, `_selectData` is queried once per selected refrigerant according to `project.View`. The
 * combined list then passes through `SearchFilterManager.FilterBaseModels`, and each result
 * becomes a view model. For compressors, models from the project's custom families that are not
 * already in the list are appended afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using Omu.ValueInjecter;

namespace SelectBusiness.Concrete {
    public partial class ViewModelFactory : IViewModelFactory {
        /// <summary>
        /// Each call returns a new list with three entries in a fixed order (SI, Imperial, KCal),
        /// so callers may modify it freely.
        /// </summary>
        public List<MeasurementUnitViewModel> GetAvailableUnits() {
            return new List<MeasurementUnitViewModel>()
            {
                new MeasurementUnitViewModel
                {
                    DisplayName = "S.I.",
                    Units = MeasurementUnits.SI
                },
                new MeasurementUnitViewModel
                {
                    DisplayName = "Imperial",
                    Units = MeasurementUnits.Imperial
                },
                new MeasurementUnitViewModel
                {
                    DisplayName = "KCal",
                    Units = MeasurementUnits.KCal
                }
            };
        }

        private List<BaseModelViewModel> GetAvailableBaseModelsForProject(ProjectModel project, List<CustomFamilyModel> customFamilies) {
            List<BaseModelViewModel> viewModels = new List<BaseModelViewModel>();
            // A null project yields an empty list instead of an exception.
            if (project != null) {
                List<BaseModel> models = new List<BaseModel>();
                // Only these three product groups run a data query; for any other View, models
                // stays empty before filtering.
                switch (project.View) {
                    case ProductGroup.Compressors:
                        // Results from each selected refrigerant are concatenated, so two
                        // refrigerants produce two queries whose results are combined, and an
                        // empty refrigerant selection produces no models.
                        foreach (Refrigerant refrigerant in project.SelectedRefrigerants) {
                            models.AddRange(_selectData.GetCompressors(refrigerant, project.PowerSupply, project.AvailableCompressorFamilies, project.ModelFilter));
                        }
                        break;
                    case ProductGroup.CondensingUnits:
                        foreach (Refrigerant refrigerant in project.SelectedRefrigerants) {
                            models.AddRange(_selectData.GetCondensingUnits(refrigerant, project.PowerSupply, project.AvailableCondensingUnitFamilies, project.ErpFilter, project.ModelFilter));
                        }
                        break;
                    case ProductGroup.Components:
                        foreach (Refrigerant refrigerant in project.SelectedRefrigerants)
                        {
                            // Splits the component families into three disjoint groups: everything
                            // outside OilManagement, OilManagement except LevelWater, and
                            // OilManagement LevelWater. Each family therefore goes to exactly one
                            // of the three queries below. The split does not depend on the
                            // refrigerant but is rebuilt on every iteration.
                            var mFamiliesArr = project.AvailableComponentFamilies.Where(f => f.CategoryType != CategoryType.OilManagement).ToArray();
                            var mFiltersFamilies =
                                project.AvailableComponentFamilies.Where(f => f.CategoryType == CategoryType.OilManagement && f.SubCategoryType != SubCategoryType.LevelWater)
                                    .ToArray();
                            var mWLFiltersFamilies = project.AvailableComponentFamilies
                                    .Where(f => f.CategoryType == CategoryType.OilManagement &&
                                                f.SubCategoryType == SubCategoryType.LevelWater)
                                    .ToArray();
                            
                            // Non-oil components are narrowed by the project's selected valve
                            // settings.
                            models.AddRange(_selectData.GetComponents(refrigerant, mFamiliesArr, project.SelectedValveConnectionType, project.SelectedValveSystemOfUnits, project.SelectedValveMOPFlag, project.SelectedValveEqualizerType, project.SelectedValveValveType));
                            // Oil-management families other than LevelWater use the manufacturer,
                            // group and model filters as well as the system of units.
                            models.AddRange(_selectData.GetComponentsForFilter(refrigerant, mFiltersFamilies, project.SelectedManufacturerFilter,
                                project.SelectedGroupFilter, project.SelectedCompModelFilter,project.SelectedValveSystemOfUnits));
                            // LevelWater families are narrowed only by the system of units.
                            models.AddRange(_selectData.GetComponentsForFilter(refrigerant, mWLFiltersFamilies, project.SelectedValveSystemOfUnits));
                        }
                        break;
                }

                // Records each model index already turned into a view model, so that custom-family
                // additions below do not duplicate it.
                var includedIndexes = new List<int>();

                // Filtering happens before conversion; models added later from custom families do
                // not pass through this filter.
                models = SearchFilterManager.FilterBaseModels(models, project);

                foreach (var model in models) {
                    viewModels.Add(GetViewModelForBaseModel(model));
                    includedIndexes.Add(model.index);
                }

                // Custom families are considered only in the Compressors view.
                if (project.View == ProductGroup.Compressors) {
                    List<Guid> customFamilyIndexes = project.GetCustomFamilyIndexes();
                    foreach (CustomFamilyModel cfModel in customFamilies) {
                        // Only custom families whose ID appears in the project's custom family
                        // indexes contribute models.
                        if (customFamilyIndexes.Contains(cfModel.ID)) {
                            foreach (int index in cfModel.BaseModelIndexes) {
                                // If index 42 is listed in two selected custom families, it is
                                // added for the first family and skipped for the second, because
                                // it is recorded in includedIndexes on the first addition.
                                if (!includedIndexes.Contains(index)) {
                                    BaseModel baseModel = _selectData.GetBaseModelByIndex(index, ProductGroup.Compressors);
                                    // A custom-family model is added only if its power supply
                                    // matches the project's and its refrigerant is among the
                                    // selected refrigerants.
                                    if (baseModel.powerSupply.index == project.PowerSupply.index && project.SelectedRefrigerants.Count(x => x.index == baseModel.refrigerant.index) > 0) {
                                        viewModels.Add(GetViewModelForBaseModel(baseModel));
                                        includedIndexes.Add(baseModel.index);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            return viewModels;
        }
        /// <summary>
        /// The conditions settings are built from the user's current project, using the units
        /// stored in that user's details.
        /// </summary>
        public ConditionsSettingsViewModel GetConditionsSettingsForCurrentProject(Guid userId) {
            ProjectModel project = GetCurrentProject(userId);
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            return GetConditionsSettingsForProject(project, userDetails.Units);
        }

        /// <summary>
        /// Each flag is true when at least one of the project's families has that category; an
        /// empty Families collection yields all false.
        /// </summary>
        private FamilyTypeSelectionViewModel GetFamilyTypeSelectionViewModel(ProjectModel project) {
            return new FamilyTypeSelectionViewModel
            {
                IsSuctionLineFilterDrier = project.Families.Any(f => f.CategoryType == CategoryType.SuctionLineFilterDrier),
                IsHeatReclaim = project.Families.Any(f => f.CategoryType == CategoryType.HeatReclaim),
                IsHotGasBypass = project.Families.Any(f => f.CategoryType == CategoryType.HotGasBypass),
                IsHotGasBypassRegulator = project.Families.Any(f => f.CategoryType == CategoryType.HotGasBypassRegulator),
                IsHotGasSolenoid = project.Families.Any(f => f.CategoryType == CategoryType.HotGasSolenoid),
                IsLiquidHeadPressureDuty = project.Families.Any(f => f.CategoryType == CategoryType.LiquidHeadPressureDuty),
                IsLiquidLineFilterDrier = project.Families.Any(f => f.CategoryType == CategoryType.LiquidLineFilterDrier),
                IsLiquidLineSolenoid = project.Families.Any(f => f.CategoryType == CategoryType.LiquidLineSolenoid),
                IsOilManagement = project.Families.Any(f => f.CategoryType == CategoryType.OilManagement),
                IsSuctionDuty = project.Families.Any(f => f.CategoryType == CategoryType.SuctionDuty),
                IsSuctionLineSolenoid = project.Families.Any(f => f.CategoryType == CategoryType.SuctionLineSolenoid),
                IsSuctionAccumulator = project.Families.Any(f => f.CategoryType == CategoryType.SuctionAccumulator),
                IsOilSeparator = project.Families.Any(f => f.CategoryType == CategoryType.OilSeparator),
                IsObbemexLiquidInjection = project.Families.Any(f => f.CategoryType == CategoryType.ObbemexLiquidInjection),
                IsEvapBypassRegulator = project.Families.Any(f => f.CategoryType == CategoryType.EvapBypassRegulator)
            };
        }
    }
}

/*
 * Builds view models for a project's selectable products and its settings.
 * GetAvailableBaseModelsForProject picks a data query by the project's product group, runs it once
 * per selected refrigerant, and narrows the results with SearchFilterManager. It then wraps each
 * result in a view model. For compressors it also appends models from the project's chosen custom
 * families that are not yet listed and that match its power supply and refrigerants. The
 * conditions-settings overloads load the current project and the user's units before delegating,
 * and GetFamilyTypeSelectionViewModel flags which component categories the project's families
 * contain.
 */
using System;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using System.Collections.Generic;
using SelectBusiness.SelectObjects;
using SelectBusiness.Models;
using System.Linq;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        //------------------------------------------------------------------------------
        /*        Get FilterManagement Custom family Matched base models with search    */
        //------------------------------------------------------------------------------
        List<BaseModelViewModel> GetAvailableBaseModelsForProject(ProjectModel project, List<CustomFamilyModel> customFamilies)
        {
            // A null project skips all work, so the caller gets this empty list rather than null.
            var listBaseModelViewModels = new List<BaseModelViewModel>();

            if (project != null)
            {
                List<BaseModel> listBaseModels = new List<BaseModel>();

                // Holds the indexes of models already added, so that custom-family models added
                // later are not duplicated.
                List<int> modelIndex;

                // A View other than these three groups fetches no models, so only an empty list
                // reaches the filter.
                switch (project.View)
                {
                    case ProductGroup.Compressors:
                        {
                            foreach (var refrigerant in project.SelectedRefrigerants)
                            {
                                listBaseModels.AddRange(_selectData.GetCompressors(refrigerant,
                                    project.PowerSupply,
                                    project.AvailableCompressorFamilies,
                                    project.ModelFilter));
                            }
                            break;
                        }
                    case ProductGroup.CondensingUnits:
                        {
                            foreach (var refrigerant in project.SelectedRefrigerants)
                            {
                                listBaseModels.AddRange(_selectData.GetCondensingUnits(refrigerant,
                                    project.PowerSupply,
                                    project.AvailableCondensingUnitFamilies,
                                    project.ErpFilter,
                                    project.ModelFilter));
                            }
                            break;
                        }
                    case ProductGroup.Components:
                        {
                            foreach (var refrigerant in project.SelectedRefrigerants)
                            {
                                // Oil-management families are left out of the per-refrigerant
                                // query and fetched separately below with their own filter
                                // arguments; this array is the same on every iteration.
                                var normalFamily = project.AvailableComponentFamilies.Where(f => f.CategoryType != CategoryType.OilManagement).ToArray();
                                listBaseModels.AddRange(_selectData.GetComponents(refrigerant,
                                    normalFamily,
                                    project.SelectedValveConnectionType,
                                    project.SelectedValveSystemOfUnits,
                                    project.SelectedValveMOPFlag,
                                    project.SelectedValveEqualizerType,
                                    project.SelectedValveValveType));
                            }

                            // Despite its name, this array holds oil-management families whose
                            // subcategory is not LevelWater, and only these are queried with the
                            // manufacturer, group and model filters.
                            var oilManagementLevelWater = project.AvailableComponentFamilies.Where(f => f.CategoryType == CategoryType.OilManagement
                                                                                                        && f.SubCategoryType != SubCategoryType.LevelWater).ToArray();

                            // Holds the LevelWater oil-management families, which are queried with
                            // the system of units alone.
                            var oilManagementLevel1 = project.AvailableComponentFamilies.Where(f => f.CategoryType == CategoryType.OilManagement
                                                                                                        && f.SubCategoryType == SubCategoryType.LevelWater).ToArray();

                            // These two oil-management queries sit outside the refrigerant loop,
                            // so each runs once however many refrigerants are selected.
                            listBaseModels.AddRange(_selectData.GetComponentsForFilter(oilManagementLevelWater, project.SelectedManufacturerFilter,
                                                                                       project.SelectedGroupFilter, project.SelectedCompModelFilter,
                                                                                       project.SelectedValveSystemOfUnits));
                            listBaseModels.AddRange(_selectData.GetComponentsForFilter(oilManagementLevel1, project.SelectedValveSystemOfUnits));
                            break;
                        }
                }

                modelIndex = new List<int>();

                // The search filter applies only to the models fetched above; models appended from
                // custom families further down are not passed through it.
                listBaseModels = SearchFilterManager.FilterBaseModels(listBaseModels, project);

                foreach (var baseModel in listBaseModels)
                {
                    listBaseModelViewModels.Add(GetViewModelForBaseModel(baseModel));
                    // Kept in step with the view-model list so the custom-family pass can check
                    // membership by index.
                    modelIndex.Add(baseModel.index);
                }

                // Custom families are merged only for the compressor view, using the
                // customFamilies argument passed in by the caller.
                if (project.View == ProductGroup.Compressors)
                {
                    var customFamilyIds = project.GetCustomFamilyIndexes();
                    var customFamilyBaseModelModels = customFamilies;

                    foreach (var customFamily in customFamilyBaseModelModels)
                    {
                        // Only families whose ID appears among the project's custom family indexes
                        // contribute models.
                        if (customFamilyIds.Contains(customFamily.ID))
                        {
                            foreach (var bassModelIndex in customFamily.BaseModelIndexes)
                            {
                                // Because each added index is recorded at the end of this block,
                                // two chosen families that list the same index add it once: if
                                // families A and B both hold 42 and 42 was not in the filtered
                                // list, A adds it and B skips it.
                                if (!modelIndex.Contains(bassModelIndex))
                                {
                                    // Loaded directly by index, so a model can be added here even
                                    // when the project's family and model filters would have
                                    // excluded it.
                                    BaseModel tempBaseModel = _selectData.GetBaseModelByIndex(bassModelIndex, ProductGroup.Compressors);

                                    //applied calculated filter of temp base model temp base model's powersupply and selected powersupply index
                                    if (tempBaseModel.powerSupply.index == project.PowerSupply.index
                                        && project.SelectedRefrigerants.Count(x => x.index == tempBaseModel.refrigerant.index) > 0)
                                    {
                                        listBaseModelViewModels.Add(GetViewModelForBaseModel(tempBaseModel));
                                        modelIndex.Add(tempBaseModel.index);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return listBaseModelViewModels;
        }

        public ConditionsSettingsViewModel GetConditionsSettingsForCurrentProject(Guid userId)
        {
            // Same as calling the two-argument overload with calcOptimzedPressure set to false.
            return GetConditionsSettingsForCurrentProject(userId, false);
        }

        public ConditionsSettingsViewModel GetConditionsSettingsForCurrentProject(Guid userId, bool calcOptimzedPressure)
        {
            ProjectModel project = GetCurrentProject(userId);

            // The user's unit setting decides the units the settings are built in, so the user
            // lookup must succeed as well as the project lookup.
            UserDetailsViewModel user = _userRepository.GetUserDetails(userId);

            return GetConditionsSettingsForProject(project, user.Units, calcOptimzedPressure);
        }

        FamilyTypeSelectionViewModel GetFamilyTypeSelectionViewModel(ProjectModel project)
        {
            // Each flag is true when at least one project family has that category, and false for
            // every category when Families is empty.
            FamilyTypeSelectionViewModel model = new FamilyTypeSelectionViewModel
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

            return model;
        }


    }
}

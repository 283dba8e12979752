/*
 * Keeps a user's current selection project in step with incoming settings, applies
 * operating-condition presets, and reports whether the current conditions match a preset. Nearly
 * every public method follows the same order: read the project through GetCurrentProject, change
 * some fields, run ValidateProject, then store the result through the repository. ValidateProject
 * rebuilds the list of candidate models from refrigerants, power supplies, families and filters.
 * It then settles the base model, optionally auto-selects one against the requirement, and adjusts
 * operating conditions and their limits for that model. The only state kept between calls is the
 * _optimizedP2Set flag, which callers clear before validating so the optimized pressure is written
 * again.
 */
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.Models.Families;
using SelectBusiness.Mobile;
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Omu.ValueInjecter;
using SelectBusiness.ViewModels;
using SelectConfiguration;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Holds no project between calls; every operation reloads the project by user id, so two calls
    /// never share an in-memory ProjectModel.
    /// </summary>
    public class ProjectManager : IProjectManager
    {
        private IProjectRepository _projectRepository;
        /// <summary>
        /// Source of catalog lookups used throughout: models by index, refrigerants, power
        /// supplies, selection lists, component filter lists and maximum speeds.
        /// </summary>
        private ISelectDataManager _selectData;
        /// <summary>
        /// Stays null when the two-argument constructor is used; every read of custom families
        /// checks for null first and falls back to an empty list or skips the custom-family step.
        /// </summary>
        private ICustomDataRepository _customData;
        /// <summary>
        /// Cleared by callers just before ValidateProject; ValidateProject sets it after copying
        /// the computed optimized pressure into CondensingPressure. While it is set, later
        /// validations on this instance keep the stored condensing pressure unless it is NaN or
        /// infinite. Because GetCurrentProject also validates without clearing it, read-only calls
        /// do not overwrite a pressure the user entered.
        /// </summary>
        private bool _optimizedP2Set;

        /// <summary>
        /// Loads the stored project, validates it and recomputes ValidForAsercomPreset, but does
        /// not save it. It returns null when the repository has no current project;
        /// UseMidPointForGlide, SetCustomFamilies, SetExternalQuerySettings and the
        /// Is...ForCurrentProject checks handle that case explicitly.
        /// </summary>
        private ProjectModel GetCurrentProject(Guid userId)
        {
            ProjectModel project = _projectRepository.GetCurrentProject(userId);

            if (project != null)
            {
                // Validating on every read means even getters such as CurrentProjectView see a
                // base model, refrigerant and conditions already reconciled with the current
                // catalog and filters, although those changes are only kept if the caller later
                // saves.
                ValidateProject(ref project, userId);
                // Without a base model no preset lookup can succeed, so the flag is set to false
                // directly instead of calling ValidForAsercomPreset.
                if (project.BaseModelIndex.HasValue)
                {
                    project.ValidForAsercomPreset = ValidForAsercomPreset(project);
                }
                else
                {
                    project.ValidForAsercomPreset = false;
                }
            }

            return project;
        }

        /// <summary>
        /// With this constructor _customData stays null, so custom families are never loaded and
        /// ValidateProject adds no custom-family models.
        /// </summary>
        public ProjectManager(IProjectRepository projectRepository, ISelectDataManager selectData)
        {
            _projectRepository = projectRepository;
            _selectData = selectData;
        }

        public ProjectManager(IProjectRepository projectRepository, ISelectDataManager selectData, ICustomDataRepository customData)
        {
            _projectRepository = projectRepository;
            _selectData = selectData;
            _customData = customData;
        }

        /// <summary>
        /// Stores the project exactly as given, with no validation; the other methods call
        /// ValidateProject themselves before reaching this.
        /// </summary>
        public void UpdateCurrentProject(ProjectModel project, Guid userId)
        {
            _projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Applies visibility flags to the sections of one product group and returns the project's
        /// whole family display with those sections changed. Keys are the section's integer enum
        /// value, and for groups the section value, an underscore and the group value. For example,
        /// {"2": false, "2_5": true} hides section 2 but still marks its group 5 as shown. Keys not
        /// present leave the current IsShown untouched, and the caller reads the visibility
        /// property for its own view from the returned object.
        /// </summary>
        private FamilyDisplayModel GetFamilyVisibility(ProjectModel project, ProductGroup view, Dictionary<string, bool> visibility)
        {
            List<FamilySectionModel> sections;
            var oldDisplay = project.GetFamilyDisplay();
            switch (view)
            {
                // Any other view gets an empty list, so no flags change and the display comes back
                // as it was.
                default:
                    sections = new List<FamilySectionModel>();
                    break;
                case ProductGroup.Compressors:
                    sections = oldDisplay.CompressorSections;
                    break;
                case ProductGroup.CondensingUnits:
                    sections = oldDisplay.CondensingUnitSections;
                    break;
                case ProductGroup.Components:
                    sections = oldDisplay.ComponentSections;
                    break;
            }


            foreach (var section in sections)
            {
                // The key uses the numeric enum value, not its name, so the client must send the
                // same numbers.
                string key = ((int)section.Section).ToString();

                if (visibility.ContainsKey(key))
                {
                    section.IsShown = visibility[key];
                }

                foreach (var group in section.Groups)
                {
                    // Group keys are applied even when the section key hides the section, so group
                    // state survives a section being collapsed.
                    string gkey = $"{((int)section.Section)}_{((int) group.Group)}";

                    if (visibility.ContainsKey(gkey))
                    {
                        group.IsShown = visibility[gkey];
                    }
                }
            }
            return oldDisplay;
        }



        /// <summary>
        /// Applies settings from the web client. View-specific fields are copied first, then
        /// requirement, operating conditions, speed, refrigerants, power supplies and search
        /// filters. The project is then validated with operating-condition limits on, and the
        /// system-view losses are set from the settings. The result is stored without a second
        /// validation.
        /// </summary>
        public void UpdateCurrentProject(IWebProjectSettings settings, Guid userId, MeasurementUnits units)
        {
            var project = GetCurrentProject(userId);

            project.View = settings.View;
            // Start value for the speed cap; only the compressor branch replaces it with a value
            // from the catalog, and the condensing-unit view skips the cap entirely further down.
            decimal maxSpeed = 70;
            double nominalSpeed = (double)settings.NominalSpeed;
            if (settings.View == ProductGroup.CondensingUnits)
            {
                var oldDisplay = GetFamilyVisibility(project, ProductGroup.CondensingUnits, settings.Visibility);
                project.CondensingUnitGroupVisibility = oldDisplay.CondensingUnitGroupVisibility;
                project.CondensingUnitFamilyIndexes = settings.FamilyData;
                project.CondensingUnitIndex = settings.SelectedModelIndex;
                // Each condensing-unit update resets the ERP filter index to 0, whatever it was.
                project.ErpFilterIndex = 0;

            }
            if (settings.View == ProductGroup.Compressors)
            {
                var oldDisplay = GetFamilyVisibility(project, ProductGroup.Compressors, settings.Visibility);
                // After the visibility keys are applied, every group of the semi-hermetic section
                // is forced visible, so group keys for that section have no lasting effect; the
                // section's own IsShown still follows its key.
                var hermeticSection = oldDisplay.CompressorSections.FirstOrDefault(s => s.Section == FamilySection.SemiHermeticCompressors);
                if (hermeticSection != null)
                {
                    foreach (var g in hermeticSection.Groups)
                    {
                        g.IsShown = true;
                    }
                }
                project.CompressorGroupVisibility = oldDisplay.CompressorGroupVisibility;
                project.ShowCustomFamilies = settings.ShowCustomFamilies;
                project.ARISelected = settings.AhriSelected;
                project.ModelFilterIndex = settings.ModelFilterIndex;
                project.EviSetupFilterIndex = settings.EviSetupFilterIndex;
                project.CompressorFamilyIndexes = settings.FamilyData;
                project.CompressorIndex = settings.SelectedModelIndex;
                project.CustomFamilyIndexes = settings.CustomFamilyData;
                // The cap depends on the selected compressor and the load percentage; a missing
                // selection is looked up as index 0.
                maxSpeed = _selectData.MaxSpeedHzForCompressorIndex(settings.SelectedModelIndex ?? 0, settings.PercentLoaded);
            }
            if (settings.View == ProductGroup.Components)
            {
                var oldDisplay = GetFamilyVisibility(project, ProductGroup.Components, settings.Visibility);
                project.ComponentGroupVisibility = oldDisplay.ComponentGroupVisibility;
                project.ComponentFamilyIndexes = settings.FamilyData;
                project.ComponentIndex = settings.SelectedModelIndex;
                project.SelectedValveConnectionType = settings.SelectedValveConnectionType;
                project.SelectedValveEqualizerType = settings.SelectedValveEqualizerType;
                project.SelectedValveSystemOfUnits = settings.SelectedValveSystemOfUnits;
                project.SelectedValveMOPFlag = settings.SelectedValveMOPFlag;
                project.SelectedValveValveType = settings.SelectedValveValveType;
                project.SelectedManufacturerFilter = settings.SelectedManufacturer;
                project.SelectedGroupFilter = settings.SelectedGroup;
                project.SelectedCompModelFilter = settings.SelectedCompModel;
                // UseCondTempBubble is compared with true, so a null value counts as false.
                project.CondIsTempBubble = settings.OpConds.UseCondTempBubble == true;
            }


            // UseRequirement and ManualSelection are opposites: using a requirement enables
            // automatic selection during validation.
            project.ManualSelection = !settings.UseRequirement;
            // The project stores SI values; both the requirement and the required pressure
            // difference are converted from the caller's units here.
            project.Requirement = UnitConversions.ConvertToSI(settings.Requirement, Params.Capacity, units);
            project.RequiredPressureDiff = UnitConversions.ConvertToSI(settings.RequiredPressureDiff, Params.PressureDiff, units);
            project.CapRequirementType = settings.CapRequirementType;

            // Looks up the model from the index the client sent, not from the project's stored
            // base model, so speed and power-supply defaults follow the client's choice.
            BaseModel baseModel = _selectData.GetBaseModelByIndex(settings.SelectedModelIndex, settings.View); ;
            OpConditions opConditions = project.OperatingConditions;

            if (settings.OpConds != null)
            {
                // When the client sends conditions, they are applied as a preset in the caller's
                // units; without them the stored conditions are kept and only protocol,
                // requirement type, speed and load are updated.
                SetOpCondsToPreset(ref opConditions, settings.OpConds, units);
            }
            opConditions.RefrigerantProtocol = settings.UseMidPoint ? GlideRefrigerantProtocol.MidPoint : GlideRefrigerantProtocol.DewPoint;
            // Only the value 2 maps to COP; every other value, including 0 and 1, maps to CV.
            opConditions.CapRequirementType = settings.CapRequirementType == 2 ? CapacityRequirementType.COP : CapacityRequirementType.CV;

            // When the speed type changes, the incoming Speed is taken as still expressed in the
            // previous type and is converted in place: type 0 converts rpm to Hz, type 1 converts
            // Hz to rpm, both using the power frequency and nominal speed. Other type values leave
            // the number untouched.
            if (settings.SpeedTypeIndex != project.SpeedTypeIndex)
            {
                project.SpeedTypeIndex = settings.SpeedTypeIndex;
                switch (project.SpeedTypeIndex)
	            {
                    case (0): settings.Speed = (decimal)UnitConversions.ConvertRpmToHz((double)settings.Speed, settings.PowerFrequency, nominalSpeed); break;
                    case (1): settings.Speed = (decimal)UnitConversions.ConvertHzToRpm((double)settings.Speed, settings.PowerFrequency, nominalSpeed); break;

                    default:
                        break;
	            }
            }
            // Operating conditions always hold Hz, so an rpm value (type 1) is converted again for
            // that purpose while the settings object keeps the rpm figure.
            decimal HzSpeed = settings.Speed;
            if (settings.SpeedTypeIndex == 1)
            {
                HzSpeed = (decimal)UnitConversions.ConvertRpmToHz((double)settings.Speed, settings.PowerFrequency, nominalSpeed);                
            }

            // Uses the model's nominal speed when a model was found and otherwise the client's
            // value.
            project.NominalSpeed = baseModel?.NominalSpeed ?? nominalSpeed;
            // Outside the condensing-unit view the speed is capped. For example, with a compressor
            // limit of 70 and a requested 80, SpeedHz becomes 70; a request of 60 is kept.
            if ((settings.View) != ProductGroup.CondensingUnits && HzSpeed > maxSpeed)
            {
                opConditions.SpeedHz = (double)maxSpeed;
            }
            else
            {
                opConditions.SpeedHz = (double)HzSpeed;
            }
            // Copied as sent; the desktop path raises values below 10, this path does not.
            opConditions.percentLoaded = settings.PercentLoaded;

            project.OperatingConditions = opConditions;


            // Indexes the catalog cannot resolve are dropped without error; the remaining order
            // follows the client's list.
            var selectedRefrigerants = new List<Refrigerant>();
            foreach (var refrigerantIndex in settings.RefrigerantIndexes)
            {
                var refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
                if (refrigerant != null)
                {
                    selectedRefrigerants.Add(refrigerant);
                }
            }

            project.SelectedRefrigerants = selectedRefrigerants;

            // Components have no power supplies, so this whole block is skipped for that view.
            if (settings.View != ProductGroup.Components)
            {
                List<PowerSupply> powerSupply = new List<PowerSupply>();
                // With a search filter, both the 50 and the 60 lists are stored. PowerFrequency is
                // set to 50 and then 60 before each assignment, so each list is written while the
                // project reports its own frequency; the final frequency from the settings is
                // written after this block.
                if (settings.SearchFilter != null)
                {
                    project.PowerFrequency = 50;
                    foreach (int psIndex in settings.PowerSupply50Indexes)
                    {
                        var ps = _selectData.GetPowerSupplyByIndex(psIndex);
                        if (ps != null)
                        {
                            powerSupply.Add(ps);
                        }
                    }
                    project.SelectedPowerSupplies = powerSupply;

                    powerSupply = new List<PowerSupply>();
                    project.PowerFrequency = 60;
                    foreach (int psIndex in settings.PowerSupply60Indexes)
                    {
                        var ps = _selectData.GetPowerSupplyByIndex(psIndex);
                        if (ps != null)
                        {
                            powerSupply.Add(ps);
                        }
                    }
                    project.SelectedPowerSupplies = powerSupply;
                }
                else if (project.PowerFrequency == settings.PowerFrequency)
                {
                    foreach (int psIndex in settings.PowerFrequency == 50 ? settings.PowerSupply50Indexes : settings.PowerSupply60Indexes)
                    {
                        var ps = _selectData.GetPowerSupplyByIndex(psIndex);
                        if (ps != null)
                        {
                            powerSupply.Add(ps);
                        }
                    }
                    project.SelectedPowerSupplies = powerSupply;
                }

                project.PowerFrequency = settings.PowerFrequency;
                // A resolved model's own power supply takes priority over the index the client
                // sent.
                project.PowerSupplyIndex =  baseModel != null ? baseModel.powerSupply.index : settings.PowerSupplyIndex;
            }

            project.Location = settings.Location;

            project.DayElectricityCost = settings.DayElectricityCost;
            project.NightElectricityCost = settings.NightElectricityCost;
            project.MusselAutoMode = settings.IsCOPAutoModeEnabled;

            // Cleared so the validation below computes the optimized pressure again and writes it
            // into the conditions.
            _optimizedP2Set = false;
            if (settings.SearchFilter != null)
            {
                project.IsAdvanceSearchMode = settings.SearchFilter.IsAdvanceSearchMode;
                project.ModelNameFilter = settings.SearchFilter.SearchKey;
                project.SelectedRefrigerantIndexesFilter = settings.SearchFilter.SelectedRefrigerantIndexes;
                project.SelectedPowerSupplyIndexesFilter = settings.SearchFilter.SelectedPowerSupplyIndexes;

                project.IncludeACFilter = settings.SearchFilter.IncludeAC;
                project.IncludeRefMTFilter = settings.SearchFilter.IncludeRefMT;
                project.IncludeRefLTFilter = settings.SearchFilter.IncludeRefLT;
                project.IncludeRefLTBoosterFilter = settings.SearchFilter.IncludeRefLTBooster;
                project.IncludeHeatingFilter = settings.SearchFilter.IncludeHeating;

                project.IncludeLiquidReceiverFilter = settings.SearchFilter.IncludeLiquidReceiver;
                project.IncludePistonsFilter = settings.SearchFilter.IncludePistons;
                project.IncludeScrollsFilter = settings.SearchFilter.IncludeScrolls;
                project.IncludeOtherTechFilter = settings.SearchFilter.IncludeOtherTech;

                project.IncludeIndoorFilter = settings.SearchFilter.IncludeIndoor;
                project.IncludeOutdoorFilter = settings.SearchFilter.IncludeOutdoor;

                project.IncludeStandardModelFilter = settings.SearchFilter.IncludeStandardModel;
                project.IncludeDigitalFilter = settings.SearchFilter.IncludeDigital;
                project.IncludeVariableSpeedFilter = settings.SearchFilter.IncludeVariableSpeed;
                project.IncludeVapourInjectionFilter = settings.SearchFilter.IncludeVapourInjection;
            }
            // The third argument turns on the range limits for transcritical valves and
            // heat-reclaim models; validation turns them on anyway when the base model is newly
            // chosen or lost.
            ValidateProject(ref project, userId, true);

            // Re-read after validation, because validation may switch model and refrigerant or
            // rewrite conditions.
            opConditions = project.GetCurrentOperationConditions();
            // Condensing units without HLR never use the system view. In any other case the view
            // is advanced when any line loss is positive, or when UseAll is not true and the
            // useful superheat differs from the superheat. For example, SuctionLinePd 0.2 makes it
            // advanced.
            if (settings.View == ProductGroup.CondensingUnits && baseModel != null && !baseModel.isHlr)
            {
                opConditions.advanced = false;
            }
            else
            {
                opConditions.advanced = settings.SuctionLinePd > 0 || settings.DischargeLinePd > 0 || settings.EviLiquidLineTempRise > 0 || (settings.UseAll != true && settings.UsefulSuperheat != opConditions.Superheat);
            }

            // The block runs unless this is a condensing-unit view whose model is missing or not
            // HLR. With a missing model in that view, advanced can still be true from the rule
            // above while the losses keep their stored values.
            if ((settings.View == ProductGroup.CondensingUnits && (baseModel == null || !baseModel.isHlr)) == false)
            {
                // The Components view always takes the reset branch, even when advanced is true,
                // so components never keep line losses.
                if (opConditions.advanced && settings.View != ProductGroup.Components)
                {
                    opConditions.useAll = settings.UseAll == true;
                    opConditions.UsefulSuperheat = settings.UsefulSuperheat ?? 0;
                    opConditions.slpd = settings.SuctionLinePd ?? 0;
                    opConditions.dlpd = settings.DischargeLinePd ?? 0;
                    opConditions.heatgain = settings.EviLiquidLineTempRise ?? 0;
                    opConditions.useSGR = true;
                }
                else
                {
                    // With UseAll set, zero losses and the useful superheat equal to the
                    // superheat, HasLosses returns false, which lets preset checks match.
                    opConditions.useAll = true;
                    opConditions.UsefulSuperheat = opConditions.Superheat;
                    opConditions.slpd = 0;
                    opConditions.dlpd = 0;
                    opConditions.heatgain = 0;
                }
            }


            project.SetOperatingConditions(opConditions);

            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Applies settings from the desktop client. It rebuilds family selections and the selected
        /// model for the current view, and converts every input to SI. It clamps speed and load,
        /// and it applies a temperature preset when the region changed. Refrigerants and power
        /// supplies are refreshed, then the project is validated; operating-condition limits are
        /// enforced only when the selected model or the view changed.
        /// </summary>
        public void UpdateCurrentProject(IDesktopProjectSettings settings, Guid userId, MeasurementUnits units)
        {
            var project = GetCurrentProject(userId);
            // A view change forces the limit-enforcing validation further down.
            bool serverSelectionChanged = project.View != settings.View;
            bool revalidateProject = false;
            // Compared against the stored region before ARISelected is overwritten, so presets are
            // applied only when the region toggle changed in this call.
            bool preRegionCalcSet = project.ARISelected != settings.RegionIsAhri;
            bool highTempPreset = settings.IsHighTempPreset;
            bool medTempPreset = settings.IsMediumTempPreset;
            bool lowTempPreset = settings.IsLowTempPreset;
            project.View = settings.View;

            project.CompressorGroupVisibility = settings.Families.GetCompressorVisibility();
            project.CondensingUnitGroupVisibility = settings.Families.GetCondensingUnitVisibility();
            project.ComponentGroupVisibility = settings.Families.GetComponentVisibility();
            project.ShowCustomFamilies = settings.ShowCustomFamilies;
            project.MusselAutoMode = settings.MusselAutoMode;

            // SearchFilter is dereferenced without a check, so the desktop client must always send
            // it.
            project.IsAdvanceSearchMode = settings.SearchFilter.IsAdvanceSearchMode;
            project.ModelNameFilter = settings.SearchFilter.SearchKey;
            project.SelectedRefrigerantIndexesFilter = settings.SearchFilter.SelectedRefrigerantIndexes;
            project.SelectedPowerSupplyIndexesFilter = settings.SearchFilter.SelectedPowerSupplyIndexes;

            project.IncludeACFilter = settings.SearchFilter.IncludeAC;
            project.IncludeRefMTFilter = settings.SearchFilter.IncludeRefMT;
            project.IncludeRefLTFilter = settings.SearchFilter.IncludeRefLT;
            project.IncludeRefLTBoosterFilter = settings.SearchFilter.IncludeRefLTBooster;
            project.IncludeHeatingFilter = settings.SearchFilter.IncludeHeating;

            project.IncludeLiquidReceiverFilter = settings.SearchFilter.IncludeLiquidReceiver;
            project.IncludePistonsFilter = settings.SearchFilter.IncludePistons;
            project.IncludeScrollsFilter = settings.SearchFilter.IncludeScrolls;
            project.IncludeOtherTechFilter = settings.SearchFilter.IncludeOtherTech;

            project.IncludeIndoorFilter = settings.SearchFilter.IncludeIndoor;
            project.IncludeOutdoorFilter = settings.SearchFilter.IncludeOutdoor;

            project.IncludeStandardModelFilter = settings.SearchFilter.IncludeStandardModel;
            project.IncludeDigitalFilter = settings.SearchFilter.IncludeDigital;
            project.IncludeVariableSpeedFilter = settings.SearchFilter.IncludeVariableSpeed;
            project.IncludeVapourInjectionFilter = settings.SearchFilter.IncludeVapourInjection;


            // Collects every family of the current view's sections, then writes the selected ones
            // as a comma-separated index list. For example, families 3 (selected), 5 (not) and 8
            // (selected) produce "3,8"; no selection produces an empty string.
            var selectedFamilies = new List<IFamilyViewModel>();
            decimal maxSpeed = 70;
            double nominalSpeed = (double)settings.NominalSpeed;
            if (project.View == ProductGroup.CondensingUnits)
            {
                foreach (var section in settings.Families.CondensingUnitSections)
                {
                    foreach (var group in section.Groups)
                    {
                        selectedFamilies.AddRange(group.Families);
                    }
                }

                StringBuilder selectedFamiliesStringBuilder = new StringBuilder();
                foreach (var family in selectedFamilies)
                {
                    if (family.IsSelected)
                    {
                        if (selectedFamiliesStringBuilder.Length > 0)
                        {
                            selectedFamiliesStringBuilder.Append(",");
                        }
                        selectedFamiliesStringBuilder.Append(family.Index);
                    }
                }

                project.CondensingUnitFamilyIndexes = selectedFamiliesStringBuilder.ToString();
                // True when the stored unit index differs from the client's, including a change
                // between a value and null.
                revalidateProject = project.CondensingUnitIndex != settings.SelectedCondensingUnit?.BaseModel?.Index;
                if (settings.SelectedCondensingUnit != null)
                {
                    project.CondensingUnitIndex = settings.SelectedCondensingUnit?.BaseModel?.Index;
                    maxSpeed = _selectData.MaxSpeedHzForCondensingUnitIndex((int)project.CondensingUnitIndex);
                }
                else
                {
                    project.CondensingUnitIndex = null;
                    // With no unit selected, the cap is the requested speed itself.
                    maxSpeed = settings.Speed;
                }
                // Switching to or updating condensing units resets the ERP filter index to 0.
                project.ErpFilterIndex = 0;
            }
            else if (project.View == ProductGroup.Components)
            {
                foreach (var section in settings.Families.ComponentSections)
                {
                    foreach (var group in section.Groups)
                    {
                        selectedFamilies.AddRange(group.Families);
                    }
                }
                StringBuilder selectedFamiliesStringBuilder = new StringBuilder();
                foreach (var family in selectedFamilies)
                {
                    if (family.IsSelected)
                    {
                        if (selectedFamiliesStringBuilder.Length > 0)
                        {
                            selectedFamiliesStringBuilder.Append(",");
                        }
                        selectedFamiliesStringBuilder.Append(family.Index);
                    }
                }

                project.ComponentFamilyIndexes = selectedFamiliesStringBuilder.ToString();
                revalidateProject = project.ComponentIndex != settings.SelectedComponent?.BaseModel?.Index;
                if (settings.SelectedComponent != null)
                {
                    project.ComponentIndex = settings.SelectedComponent?.BaseModel?.Index;
                } else
                {
                    project.ComponentIndex = null;
                }
                // The desktop sends list positions rather than filter values; a fresh
                // ValveFiltersViewModel supplies the option lists that map each position to its
                // stored value.
                var valveFilters = new ValveFiltersViewModel();
                project.SelectedValveConnectionType = GetValveFilterValueFromDesktopIndex(valveFilters.ConnectionType, settings.SelectedValveConnectionType);
                project.SelectedValveEqualizerType = GetValveFilterValueFromDesktopIndex(valveFilters.EqualizerLineType, settings.SelectedValveEqualizerType);
                project.SelectedValveMOPFlag = GetValveFilterValueFromDesktopIndex(valveFilters.MOPFlag, settings.SelectedValveMOPFlag);
                project.SelectedValveSystemOfUnits = GetValveFilterValueFromDesktopIndex(valveFilters.SystemOfUnits, settings.SelectedValveSystemOfUnits);
                project.SelectedValveValveType = GetValveFilterValueFromDesktopIndex(valveFilters.ValveType, settings.SelectedValveValveType);
                project.SelectedManufacturerFilter = settings.SelectedComponentManufacturer;
                project.SelectedGroupFilter = settings.SelectedComponentGroup;
                project.SelectedCompModelFilter = settings.SelectedComponentCompressorModel;
                project.CondIsTempBubble = settings.CondIsTempBubble;
            }
            else
            {
                foreach (var section in settings.Families.CompressorSections)
                {
                    foreach (var group in section.Groups)
                    {
                        selectedFamilies.AddRange(group.Families);
                    }
                }
                StringBuilder selectedFamiliesStringBuilder = new StringBuilder();
                foreach (var family in selectedFamilies)
                {
                    if (family.IsSelected)
                    {
                        if (selectedFamiliesStringBuilder.Length > 0)
                        {
                            selectedFamiliesStringBuilder.Append(",");
                        }
                        selectedFamiliesStringBuilder.Append(family.Index);
                    }
                }

                project.CompressorFamilyIndexes = selectedFamiliesStringBuilder.ToString();
                revalidateProject = project.CompressorIndex != settings.SelectedCompressor?.BaseModel?.Index;
                if (settings.SelectedCompressor != null)
                {
                    project.CompressorIndex = settings.SelectedCompressor?.BaseModel?.Index;
                } else
                {
                    project.CompressorIndex = null;
                }
                // Only custom families marked selected are kept, stored by their Guid.
                var customFamilyGuids = new List<Guid>();
                foreach (var customFamily in settings.CustomFamilies)
                {
                    if (customFamily.IsSelected)
                    {
                        customFamilyGuids.Add(customFamily.ID);
                    }
                }

                project.SetCustomFamilyIndexes(customFamilyGuids);
                // A missing compressor selection is looked up as index 0 for the speed cap.
                maxSpeed = _selectData.MaxSpeedHzForCompressorIndex(project.CompressorIndex ?? 0, (int)settings.PercentLoaded);
            }
            if (serverSelectionChanged)
            {
                revalidateProject = true;
            }

            // Looked up after the per-view index was written, so it reflects the client's new
            // selection for the current view.
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            project.UseMidPointForGlide = settings.UseMidPoint;

            var opConditions = project.GetCurrentOperationConditions();

            // Every temperature, pressure and capacity is converted to SI with its own parameter
            // kind; both condensing and evaporating pressure use the EvapPressure kind.
            opConditions.ambient = UnitConversions.ConvertToSI((double)settings.Ambient, Params.Temperature, units);
            opConditions.obbemexPD = UnitConversions.ConvertToSI((double)settings.SystemPressureDrop, Params.PressureDiff, units);
            opConditions.SystemCoolingCapacity = UnitConversions.ConvertToSI((double)settings.SystemCoolingCapacity, Params.Capacity, units);
            opConditions.CondensingPressure = UnitConversions.ConvertToSI((double)settings.CondensingPressure, Params.EvapPressure, units);
            opConditions.CondensingTemperature = UnitConversions.ConvertToSI((double)settings.CondensingTemperature, Params.Temperature, units);
            opConditions.useCondTemp = settings.CondIsTemp;
            opConditions.EvaporatingPressure = UnitConversions.ConvertToSI((double)settings.EvaporatingPressure, Params.EvapPressure, units);
            opConditions.EvaporatingTemperature = UnitConversions.ConvertToSI((double)settings.EvaporatingTemperature, Params.Temperature, units);
            opConditions.useEvapTemp = settings.EvapIsTemp;
            opConditions.LiquidTemperature = UnitConversions.ConvertToSI((double)settings.LiquidTemperature, Params.Temperature, units);
            opConditions.SuctionGasReturnTemperature = UnitConversions.ConvertToSI((double)settings.SuctionGasReturn, Params.Temperature, units);
            opConditions.Subcooling = UnitConversions.ConvertToSI((double)settings.Subcooling, Params.TempDiff, units);
            opConditions.Superheat = UnitConversions.ConvertToSI((double)settings.SuctionSuperheat, Params.TempDiff, units);
            opConditions.CoolGasTemperature = UnitConversions.ConvertToSI((double)settings.CoolGasTemp, Params.Temperature, units);
            // useLiq is the inverse of UseSubcooling: liquid temperature is the input unless
            // subcooling is chosen.
            opConditions.useLiq = !settings.UseSubcooling;
            opConditions.useSGR = settings.UseSGR;
            opConditions.CapRequirementType = settings.SelectedCapRequirementType;
            // The CV inputs are only read when the client shows them; otherwise the stored values
            // stay.
            if (settings.ShowCVInputs)
            {
                opConditions.EvapCapacityMT = UnitConversions.ConvertToSI((double)settings.EvapCapacityMT, Params.Capacity, units);
                opConditions.EvapCapacityLT = UnitConversions.ConvertToSI((double)settings.EvapCapacityLT, Params.Capacity, units);
                opConditions.FlashTankTemp = UnitConversions.ConvertToSI((double)settings.InputFlashTankTemp, Params.Temperature, units);
                opConditions.EvapTempMT = UnitConversions.ConvertToSI((double)settings.EvapTempMT, Params.Temperature, units);
                opConditions.EvapTempLT = UnitConversions.ConvertToSI((double)settings.EvapTempLT, Params.Temperature, units);
            }
            // Components and condensing units without an HLR model never use the system view;
            // other cases follow the client's SystemView switch.
            if ((settings.View == ProductGroup.CondensingUnits && (settings.SelectedCondensingUnit == null || !settings.SelectedCondensingUnit.BaseModel.IsHLR)) ||
                settings.View == ProductGroup.Components)
            {
                opConditions.advanced = false;
            }
            else
            {
                opConditions.advanced = settings.SystemView;
            }
            if (opConditions.advanced)
            {
                opConditions.UsefulSuperheat = UnitConversions.ConvertToSI((double)settings.UsefulSuperheat, Params.TempDiff, units);
                opConditions.useAll = false;
                // Line pressure drops are converted here with the TempDiff parameter kind.
                opConditions.slpd = UnitConversions.ConvertToSI((double)settings.SuctionLinePd, Params.TempDiff, units);
                opConditions.dlpd = UnitConversions.ConvertToSI((double)settings.DischargeLinePd, Params.TempDiff, units);
                opConditions.heatgain = UnitConversions.ConvertToSI((double)settings.LiquidLineTempRise, Params.TempDiff, units);
            }
            else
            {
                opConditions.UsefulSuperheat = opConditions.Superheat;
                opConditions.useAll = true;
                opConditions.dlpd = 0;
                opConditions.slpd = 0;
                opConditions.heatgain = 0;
            }
            // A variable-speed synchronous model forces speed type 1 when the client reports a
            // non-synchronous setting. This runs before the change check below, so a stored type 0
            // will convert the incoming value from Hz to rpm.
            if (baseModel != null && baseModel.isVariableSpeed() && baseModel.IsSynchronous() != settings.IsSynchronous && baseModel.IsSynchronous())
            {
                settings.SpeedTypeIndex = 1;
            }
            if (settings.SpeedTypeIndex != project.SpeedTypeIndex)
            {
                project.SpeedTypeIndex = settings.SpeedTypeIndex;
                switch (project.SpeedTypeIndex)
                {
                    case (0): settings.Speed = (decimal)UnitConversions.ConvertRpmToHz((double)settings.Speed, (int)settings.SelectedPowerFrequency, nominalSpeed); break;
                    case (1): settings.Speed = (decimal)UnitConversions.ConvertHzToRpm((double)settings.Speed, (int)settings.SelectedPowerFrequency, nominalSpeed); break;

                    default:
                        break;
                }
            }
            // As in the web path, type 1 means Speed is rpm and is converted back to Hz for the
            // conditions.
            decimal HzSpeed = settings.Speed;
            if (settings.SpeedTypeIndex == 1)
            {
                HzSpeed = (decimal)UnitConversions.ConvertRpmToHz((double)settings.Speed, (int)settings.SelectedPowerFrequency, nominalSpeed);
            }

            project.NominalSpeed = baseModel?.NominalSpeed ?? nominalSpeed;
           // Unlike the web path, the cap applies in every view; for condensing units it comes
           // from the unit or equals the requested speed.
           if (HzSpeed > maxSpeed)
            {
                opConditions.SpeedHz = (double)maxSpeed;
            }
            else
            {
                opConditions.SpeedHz = (double)HzSpeed;
            }
            opConditions.percentLoaded = (int)settings.PercentLoaded;
            // Load below 10 is raised to 10; for example, 5 becomes 10 and 40 stays 40.
            if (opConditions.percentLoaded < 10)
            {
                opConditions.percentLoaded = 10;
            }

            // Stored before any preset is applied below, so a preset overwrites these values.
            project.SetOperatingConditions(opConditions);

            project.EviSetupFilterIndex = settings.EviSetupFilterIndex;

            // The filter index survives only in the Compressors view when the model is not a
            // Compressor (including no model) or is a Mussel-type compressor; every other case
            // resets it to 0.
            if (project.View != ProductGroup.Compressors || (baseModel is Compressor && !((Compressor)baseModel).IsMusselType))
            {
                project.EviSetupFilterIndex = 0;
            }

            project.ModelFilterIndex = settings.ModelsFilterSelection;
            project.ManualSelection = !settings.UseRequirement;
            // The new region is written before presets are chosen, so the preset below follows the
            // new region.
            project.ARISelected = settings.RegionIsAhri;

            project.Requirement = UnitConversions.ConvertToSI((double)settings.Requirement, Params.Capacity, units);
            project.RequiredPressureDiff = UnitConversions.ConvertToSI((double)settings.RequiredPressureDiff, Params.PressureDiff, units);
            project.CapRequirementType = (int)settings.SelectedCapRequirementType;

            // Preset branches pick a set by view, refrigerant and region. For example, condensing
            // units with a CO2 refrigerant in the AHRI region and the high preset use
            // AriR744CuHighTemp. If more than one flag is set, they run high, medium, low in that
            // order and the last one wins. project.Refrigerant is dereferenced, so these branches
            // need a refrigerant on the project.
            if (preRegionCalcSet && (highTempPreset || medTempPreset || lowTempPreset))
            {
                if (highTempPreset)
                {
                    if (project.View == ProductGroup.CondensingUnits)
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriR744CuHighTemp : DefaultOperatingConditions.R744CuHighTemp, units);
                        }
                        else
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriCuHighTemp : DefaultOperatingConditions.CuHighTemp, units);
                        }
                    }
                    else
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriR744HighTemp : DefaultOperatingConditions.R744HighTemp, units);
                        }
                        else
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriHighTemp : DefaultOperatingConditions.EnHighTemp, units);
                        }
                    }
                }
                if (medTempPreset)
                {
                    if (project.View == ProductGroup.CondensingUnits)
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriR744CuMediumTemp : DefaultOperatingConditions.R744CuMediumTemp, units);
                        }
                        else
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriCuMediumTemp : DefaultOperatingConditions.CuMediumTemp, units);
                        }
                    }
                    else
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriR744MedTemp : DefaultOperatingConditions.R744MedTemp, units);
                        }
                        else
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriMediumTemp : DefaultOperatingConditions.EnMediumTemp, units);
                        }
                    }
                }
                if (lowTempPreset)
                {
                    if (project.View == ProductGroup.CondensingUnits)
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriR744CuLowTemp : DefaultOperatingConditions.R744CuLowTemp, units);
                        }
                        else
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriCuLowTemp : DefaultOperatingConditions.CuLowTemp, units);
                        }
                    }
                    else
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriR744LowTemp : DefaultOperatingConditions.R744LowTemp, units);
                        }
                        else
                        {
                            SetToDefaultConditions(ref project, project.ARISelected ? DefaultOperatingConditions.AriLowTemp : DefaultOperatingConditions.EnLowTemp, units);
                        }
                    }
                }
                // Marks the settings so the caller knows the preset replaced evaporating,
                // condensing, liquid and suction values.
                settings.EvapIsUpdated = true;
                settings.CondIsUpdated = true;
                settings.SubcoolingOrLiqTempIsUpdated = true;
                settings.SuctionIsUpdated = true;
            }

            // A null location keeps the stored one; the web path copies it unconditionally.
            if (settings.Location != null)
            {
                project.Location = settings.Location;
            }

            project.DayElectricityCost = settings.DayElectricityCost;
            project.NightElectricityCost = settings.NightElectricityCost;
            // SelectedCurrency is dereferenced without a check.
            project.Currency = settings.SelectedCurrency.ThreeLetterISO;


            var selectedRefrigerants = new List<Refrigerant>();
            // Only items marked selected are looked up; unknown indexes are dropped.
            foreach (var refrigerantItem in settings.RefrigerantList)
            {
                if (refrigerantItem.IsSelected)
                {
                    var refrigerant = _selectData.GetRefrigerantByIndex(refrigerantItem.RefrigerantIndex);
                    if (refrigerant != null)
                    {
                        selectedRefrigerants.Add(refrigerant);
                    }
                }
            }
            project.SelectedRefrigerants = selectedRefrigerants;

            // As in the web path, the supply list is replaced only when the frequency is
            // unchanged; the new frequency is written afterwards.
            if (project.PowerFrequency == (int)settings.SelectedPowerFrequency)
            {
                var psList = new List<PowerSupply>();
                foreach (var psItem in settings.PowerSupplyList)
                {
                    if (psItem.IsSelected)
                    {
                        var ps = _selectData.GetPowerSupplyByIndex(psItem.PowerSupplyIndex);
                        if (ps != null)
                        {
                            psList.Add(ps);
                        }
                    }
                }
                project.SelectedPowerSupplies = psList;
            }

            project.PowerFrequency = (int)settings.SelectedPowerFrequency;


            _optimizedP2Set = false;
            // Limits are enforced only if the selected model or the view changed in this call.
            ValidateProject(ref project, userId, revalidateProject);

            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Maps a desktop list position to the filter value at that position. For example, values
        /// [10, 20, 30] with position 1 give 20; position 5 gives 0.
        /// </summary>
        private int GetValveFilterValueFromDesktopIndex(List<ValveFilterItemViewModel> items, int selectedIndex)
        {
            if (selectedIndex < items.Count)
            {
                return items[selectedIndex].Value;
            }
            return 0;
        }
        /// <summary>
        /// Setting a model from outside defaults to manual selection, so validation does not
        /// auto-select over it.
        /// </summary>
        public void SetBaseModelForCurrentProject(Guid userId, int? baseModelIndex)
        {
            SetBaseModelForCurrentProject(userId, baseModelIndex, true);            
        }
        /// <summary>
        /// ManualSelection is set before validation, so a manual choice skips auto-selection.
        /// Validation still replaces the index with the first candidate when the model is not in
        /// the filtered list.
        /// </summary>
        public void SetBaseModelForCurrentProject(Guid userId, int? baseModelIndex, bool isManualSelection)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.BaseModelIndex = baseModelIndex;
            project.ManualSelection = isManualSelection;
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            // Saves through the repository directly, which is the same as the public
            // UpdateCurrentProject overload.
            _projectRepository.UpdateCurrentProject(project, userId);
        }
        public int? BaseModelIndexForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            return project.BaseModelIndex;
        }
        public string CurrentTabIdForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            return project.DisplayTabId;
        }
        public void SetDisplayTabForCurrentProject(Guid userId, string tabId)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.DisplayTabId = tabId;

            _projectRepository.UpdateCurrentProject(project, userId);
        }
        public void SetManualSelectionForCurrentProject(Guid userId, bool manualSelection)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.ManualSelection = manualSelection;
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            _projectRepository.UpdateCurrentProject(project, userId);
        }
        /// <summary>
        /// With excludeHlrCompressors set, condensing-unit views with an HLR model count as not
        /// being condensing-unit views; a missing model still counts as one.
        /// </summary>
        public bool IsCurrentProjectCondensingUnitView(Guid userId, bool excludeHlrCompressors)
        {
            ProjectModel project = GetCurrentProject(userId);
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (excludeHlrCompressors)
            {
                return project.View == ProductGroup.CondensingUnits && (baseModel == null || !baseModel.isHlr);
            }
            
            return project.View == ProductGroup.CondensingUnits;
        }
        public ProductGroup CurrentProjectView(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            return project.View;
        }
        /// <summary>
        /// Returns false when there is no current project.
        /// </summary>
        public bool UseMidPointForGlide(Guid userId)
        {
            var currentProject = GetCurrentProject(userId);
            return currentProject != null && currentProject.UseMidPointForGlide;
        }
        /// <summary>
        /// Changing to any view other than compressors resets the requirement type to 1, which maps
        /// to CV elsewhere in this class.
        /// </summary>
        public void SetCurrentProjectView(Guid userId, ProductGroup view)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.View = view;
            if (view != ProductGroup.Compressors)
            {
                project.CapRequirementType = 1;
            }

            // Condensing units start without system-view losses; validation later clears them
            // again for non-HLR units.
            if (view == ProductGroup.CondensingUnits)
            {
                var opConditions = project.GetCurrentOperationConditions();
                ClearSystemView(ref opConditions);
                project.SetOperatingConditions(opConditions);
            }


            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            _projectRepository.UpdateCurrentProject(project, userId);
        }
        /// <summary>
        /// Stored without validation, so the candidate list reflects the new filter only at the
        /// next read.
        /// </summary>
        public void SetCurrentProjectDefaultModelFilter(Guid userId, ModelFilterOptions modelFilter)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.ModelFilter = modelFilter;

            _projectRepository.UpdateCurrentProject(project, userId);
        }
        /// <summary>
        /// Returns the name of the model that auto-selection would choose, without saving. It uses
        /// a single capacity column (RequirementInputCOP for requirement type 2, COP otherwise) and
        /// picks the smallest value strictly above the requirement. For example, a requirement of
        /// 10 with values 8, 12 and 15 returns the model at 12. Equal values keep the first one
        /// found, and no match returns an empty string. Unlike AutoSelectCompressorIndex, the
        /// Components view gets no solenoid or load-ratio handling here.
        /// </summary>
        public string GetAutoSelectModelNameForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            List<CustomFamilyModel> customFamilies;
            if (_customData != null && project.ShowCustomFamilies)
            {
                customFamilies = _customData.GetCustomFamiliesForUser(userId);
            }
            else
            {
                customFamilies = new List<CustomFamilyModel>();
            }

            Params loadCapacityColumn;
            if (project.CapRequirementType == 2)
            {
                loadCapacityColumn = Params.RequirementInputCOP;
            } else
            {
                loadCapacityColumn = Params.COP;
            }
            var results = _selectData.GetSelectionList(
                project,
                customFamilies,
                new SelectionListColumn(loadCapacityColumn)
                );

            SelectionListCompressor selectedCompressor = null;
            
            foreach (var compressor in results.ValidCompressors)
            {
                if (compressor.GetValue(loadCapacityColumn) > project.Requirement)
                {
                    if (selectedCompressor == null)
                    {
                        selectedCompressor = compressor;
                    }
                    else if (compressor.GetValue(loadCapacityColumn) < selectedCompressor.GetValue(loadCapacityColumn))
                    {
                        selectedCompressor = compressor;
                    }
                }
            }
            
            if (selectedCompressor != null)
            {
                switch (project.View)
                {
                    case ProductGroup.CondensingUnits:
                        return _selectData.GetCondensingUnitByIndex(selectedCompressor.Index).ToString();
                    case ProductGroup.Compressors:
                        return _selectData.GetCompressorByIndex(selectedCompressor.Index).ToString();
                    case ProductGroup.Components:
                        return _selectData.GetComponentByIndex(selectedCompressor.Index).ToString();
                    default:
                        break;
                }
            }
            
            return string.Empty;
        }
        /// <summary>
        /// Stores the indexes as a comma-separated list (for example [4, 9] becomes "4,9") and
        /// validates so the candidate list follows the new families.
        /// </summary>
        public void SetCompressorFamilies(Guid userId, List<int> familyIndexes)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.CompressorFamilyIndexes = IndexesToString(familyIndexes);
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }
        public void SetCondensingUnitFamilies(Guid userId, List<int> familyIndexes)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.CondensingUnitFamilyIndexes = IndexesToString(familyIndexes);
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }
        public void SetComponentFamilies(Guid userId, List<int> familyIndexes)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.ComponentFamilyIndexes = IndexesToString(familyIndexes);
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }
        /// <summary>
        /// Applies settings from the conditions form. A missing numeric value becomes 0 in the
        /// caller's units before conversion, so it is not necessarily 0 in SI. The speed is stored
        /// without a cap, and the load has no lower limit on this path.
        /// </summary>
        public void SetConditionsSettings(Guid userId, ConditionsSettingsViewModel settings, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);
            double nominalSpeed = (double)settings.NominalSpeed;

            project.View = settings.View;
            // The per-view index is set only when the form names a model; otherwise the stored
            // selection stays.
            if (settings.BaseModel != null)
            {
                switch (project.View)
                {
                    case ProductGroup.CondensingUnits:
                        project.CondensingUnitIndex = settings.BaseModel.Index;
                        break;
                    case ProductGroup.Compressors:
                        project.CompressorIndex = settings.BaseModel.Index;
                        break;
                    case ProductGroup.Components:
                        project.ComponentIndex = settings.BaseModel.Index;
                        break;
                    default:
                        break;
                }
            }
            // Looked up after the per-view index was written, so defaults below follow the form's
            // model.
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            var opConditions = project.GetCurrentOperationConditions();
            opConditions.ambient = UnitConversions.ConvertToSI(settings.Ambient ?? 0, Params.Temperature, units);
            opConditions.CondensingPressure = UnitConversions.ConvertToSI(settings.CondensingPressure ?? 0, Params.EvapPressure, units);
            opConditions.CondensingTemperature = UnitConversions.ConvertToSI(settings.CondensingTemp ?? 0, Params.Temperature, units);
            opConditions.useCondTemp = settings.CondIsTemp;
            opConditions.CoolGasTemperature = UnitConversions.ConvertToSI(settings.CoolGasTemp ?? 0, Params.Temperature, units);
            opConditions.useEvapTemp = settings.EvapIsTemp;
            opConditions.EvaporatingPressure = UnitConversions.ConvertToSI(settings.EvaporatingPressure ?? 0, Params.EvapPressure, units);
            opConditions.EvaporatingTemperature = UnitConversions.ConvertToSI(settings.EvaporatingTemp ?? 0, Params.Temperature, units);
            opConditions.LiquidTemperature = UnitConversions.ConvertToSI(settings.LiquidTemp ?? 0, Params.Temperature, units);
            opConditions.SuctionGasReturnTemperature = UnitConversions.ConvertToSI(settings.SGR ?? 0, Params.Temperature, units);
            opConditions.Subcooling = UnitConversions.ConvertToSI(settings.Subcooling ?? 0, Params.TempDiff, units);
            opConditions.Superheat = UnitConversions.ConvertToSI(settings.Superheat ?? 0, Params.TempDiff, units);
            opConditions.useLiq = settings.UseLiq;
            opConditions.useSGR = settings.UseSgr;
            opConditions.obbemexPD = UnitConversions.ConvertToSI(settings.SystemPressureDrop ?? 0, Params.PressureDiff, units);
            opConditions.SystemCoolingCapacity = UnitConversions.ConvertToSI(settings.SystemCoolingCapacity ?? 0, Params.Capacity, units);
            opConditions.EvapCapacityMT = UnitConversions.ConvertToSI(settings.EvapCapacityMT ?? 0, Params.Capacity, units);
            opConditions.EvapCapacityLT = UnitConversions.ConvertToSI(settings.EvapCapacityLT ?? 0, Params.Capacity, units);
            opConditions.FlashTankTemp = UnitConversions.ConvertToSI(settings.InputFlashTankTemp ?? 0, Params.Temperature, units);
            opConditions.EvapTempMT = UnitConversions.ConvertToSI(settings.EvapTempMT ?? 0, Params.Temperature, units);
            opConditions.EvapTempLT = UnitConversions.ConvertToSI(settings.EvapTempLT ?? 0, Params.Temperature, units);
            project.SetOperatingConditions(opConditions);
            
            project.ModelFilterIndex = settings.ModelFilterIndex;
            project.ManualSelection = settings.IsManualSelection;
            project.EviSetupFilterIndex = settings.EviSetupFilterIndex;
            project.ARISelected = settings.IsAHRI;
            project.Requirement = UnitConversions.ConvertToSI(settings.Requirement ?? 0, Params.Capacity, units);
            project.RequiredPressureDiff = UnitConversions.ConvertToSI(settings.RequiredPressureDiff ?? 0, Params.PressureDiff, units);
            project.CapRequirementType = settings.CapRequirementType;
            // Cast to int with no lower bound.
            project.PercentLoaded = (int)settings.PercentLoaded;

            project.PowerFrequency = settings.PowerFrequency;
            // Outside Components, with a resolved model, the form's power-supply index wins and
            // the model's index is the fallback. In Components only the bubble-temperature flag is
            // copied. Other views without a model change neither.
            if (settings.View != ProductGroup.Components && baseModel != null)
            {
                project.PowerSupplyIndex = settings.PowerSupplyIndex ?? baseModel.powerSupply.index;
            } else if (settings.View == ProductGroup.Components)
            {
                project.CondIsTempBubble = settings.CondIsTempBubble;
            }

            // Valve filters are copied in every view, not only Components.
            project.SelectedValveConnectionType = settings.SelectedValveConnectionType;
            project.SelectedValveMOPFlag = settings.SelectedValveMOPFlag;
            project.SelectedValveEqualizerType = settings.SelectedValveEqualizerType;
            project.SelectedValveSystemOfUnits = settings.SelectedValveSystemOfUnits;
            project.SelectedValveValveType = settings.SelectedValveValveType;

            // Same speed-type conversion as the other updates: the incoming SpeedHz is read in the
            // previous type and rewritten in the new one.
            if (settings.SpeedTypeIndex != project.SpeedTypeIndex)
            {
                project.SpeedTypeIndex = settings.SpeedTypeIndex;
                switch (project.SpeedTypeIndex)
                {
                    case (0): settings.SpeedHz = (double)UnitConversions.ConvertRpmToHz(settings.SpeedHz, settings.PowerFrequency, settings.NominalSpeed); break;
                    case (1): settings.SpeedHz = (double)UnitConversions.ConvertHzToRpm(settings.SpeedHz, settings.PowerFrequency, settings.NominalSpeed); break;

                    default:
                        break;
                }
            }
            var speed = settings.SpeedHz;
            if (settings.SpeedTypeIndex == 1)
            {
                speed = UnitConversions.ConvertRpmToHz(settings.SpeedHz, settings.PowerFrequency, nominalSpeed);
            }
            // Stored directly on the project in Hz, with no maximum-speed cap.
            project.SpeedHz = speed;
            project.NominalSpeed = baseModel != null ? baseModel.NominalSpeed : nominalSpeed;
            var selectedRefrigerants = new List<Refrigerant>();
            foreach (var refrigerantIndex in settings.SelectedRefrigerantIndexes)
            {
                var refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
                if (refrigerant != null)
                {
                    selectedRefrigerants.Add(refrigerant);
                }
            }

            project.SelectedRefrigerants = selectedRefrigerants;
            var powerSupplies = new List<PowerSupply>();
            foreach (var powerSupplyIndex in settings.SelectedPowerSupplyIndexes)
            {
                var selectedPs = _selectData.GetPowerSupplyByIndex(powerSupplyIndex);
                if (selectedPs != null)
                {
                    powerSupplies.Add(selectedPs);
                }
            }

            project.SelectedPowerSupplies = powerSupplies;

            project.UseMidPointForGlide = settings.UseMidPoint;

            // ComponentFilter is dereferenced without a check, so the form must always send it.
            project.SelectedManufacturerFilter = settings.ComponentFilter.SelectedManufacturer;
            project.SelectedGroupFilter = settings.ComponentFilter.SelectedGroup;
            project.SelectedCompModelFilter = settings.ComponentFilter.SelectedCompModel;

            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }
        /// <summary>
        /// Validation replaces the power supply with the first one for the new frequency, or null
        /// if there is none.
        /// </summary>
        public void SetSelectedPowerFrequency(Guid userId, PowerFrequency frequency)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.PowerFrequency = (int)frequency;
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }
        public void SetSelectedPowerSupply(Guid userId, int? powerSupplyId)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.PowerSupplyIndex = powerSupplyId;
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }
        /// <summary>
        /// Stores the indexes as a comma-separated list; a null or empty list gives an empty
        /// string. Only the 50 and 60 Hz values are handled; any other frequency changes nothing
        /// before validation. The optimized-pressure flag is not cleared here.
        /// </summary>
        public void SetSelectedPowerSupplies(Guid userId, PowerFrequency frequency, List<int> psIndexes)
        {
            ProjectModel project = GetCurrentProject(userId);
            var indexesCsv = psIndexes == null ? "" : psIndexes.Count == 0 ? "" : string.Join(",", psIndexes.Select(x => x.ToString()).ToArray());
            if (frequency == PowerFrequency.fiftyHz)
            {
                project.SelectedPowerSupply50Indexes = indexesCsv;
            } else if (frequency == PowerFrequency.sixtyHz)
            {
                project.SelectedPowerSupply60Indexes = indexesCsv;
            }

            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Only compressor and condensing-unit views take the index; in Components the call only
        /// revalidates and saves.
        /// </summary>
        public void SetSelectedBaseModel(Guid userId, int? baseModelIndex)
        {
            ProjectModel project = GetCurrentProject(userId);

            switch (project.View)
            {
                case ProductGroup.Compressors:
                    project.CompressorIndex = baseModelIndex;
                    break;
                case ProductGroup.CondensingUnits:
                    project.CondensingUnitIndex = baseModelIndex;
                    break;
                default:
                    break;
            }
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Changes the speed type without converting the stored speed, unlike the bulk update
        /// methods.
        /// </summary>
        public void SetSelectedSpeedTypeIndex(Guid userId, int speedTypeIndex)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.SpeedTypeIndex = speedTypeIndex;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// InjectFrom copies the properties whose names and types match from the view model onto
        /// the project; the project is saved without validation.
        /// </summary>
        public void SaveProjectDetails(ProjectDetailsViewModel projectDetails, Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.InjectFrom(projectDetails);
            UpdateCurrentProject(project, userId);
        }
        public ProjectDetailsViewModel GetProjectDetails(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            ProjectDetailsViewModel projectDetails = new ProjectDetailsViewModel();
            projectDetails.InjectFrom(project);
            // Country values longer than two characters are converted to a two-letter ISO code;
            // two-letter values pass through unchanged.
            if (projectDetails.Country != null && projectDetails.Country.Length > 2)
            {
                projectDetails.Country = LegacyConversions.GetTwoLetterISOCountryCodeFromEnglishName(projectDetails.Country);
            }
            projectDetails.CurrentProjectId = project.LastSaveId;
            projectDetails.CurrentProjectName = project.Title;
            return projectDetails;
        }
        public void SetSelectedCurrency(Guid userId, string currency)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.Currency = currency;
            UpdateCurrentProject(project, userId);
        }
        public void SetSelectedCapRequirementType(Guid userId, CapacityRequirementType reqType)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.CapRequirementType = (int)reqType;
            UpdateCurrentProject(project, userId);
        }
        public int GetSelectedCapRequirementType(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            return project.CapRequirementType;
        }
        /// <summary>
        /// Turns off Mussel auto mode so the preset is not replaced, applies the preset in SI, and
        /// saves without validation.
        /// </summary>
        public void SetToDefaultConditions(Guid userId, DefaultOperatingConditions defaultSet)
        {
            var project = GetCurrentProject(userId);
            project.MusselAutoMode = false;
            SetToDefaultConditions(ref project, defaultSet, MeasurementUnits.SI);
            UpdateCurrentProject(project, userId);
        }

        public void SetRequirement(Guid userId, double requirement, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);
            // In the Components view, when any family is a solenoid category, the value is a
            // required pressure difference; otherwise it is a capacity requirement.
            if (project.View == ProductGroup.Components && project.Families.Any(f => f.CategoryType == CategoryType.LiquidLineSolenoid
            || f.CategoryType == CategoryType.SuctionLineSolenoid || f.CategoryType == CategoryType.HotGasSolenoid))
            {
                project.RequiredPressureDiff = UnitConversions.ConvertToSI(requirement, Params.PressureDiff, units);
            }
            else
            {
                project.Requirement = UnitConversions.ConvertToSI(requirement, Params.Capacity, units);
            }
            // Turning off manual selection makes the next validation auto-select against this
            // requirement.
            project.ManualSelection = false;
            UpdateCurrentProject(project, userId);
        }

        public void SetSelectionListColumns(Guid userId, string columns)
        {
            ProjectModel project = GetCurrentProject(userId);
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            // Condensing units without HLR keep their own column layout; every other case,
            // including condensing units with an HLR model, uses the shared one.
            if (project.View == ProductGroup.CondensingUnits && (baseModel == null || !baseModel.isHlr))
            {
                project.CuSelectionListColumns = columns;
            }
            else
            {
                project.SelectionListColumns = columns;
            }

            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Loads one compressor and its conditions from an external query. Any other view
        /// switches to compressors. The flag values use negative infinity to mean "not given", in
        /// which case the pressure is used instead of the temperature. The result is stored as a
        /// manual selection with no family filter and without validation. An unknown compressor
        /// returns early without saving, so the view switch is lost.
        /// </summary>
        public ExternalQueryResult SetExternalQuerySettings(Guid userId, ExternalQuerySettings settings)
        {
            ProjectModel project = GetCurrentProject(userId);
            if (project != null)
            {
                if (project.View != ProductGroup.Compressors)
                {
                    project.View = ProductGroup.Compressors;
                }
                BaseModel selected = _selectData.GetCompressorByIndex(settings.BaseModelIndex);
                if (selected == null)
                {
                    return ExternalQueryResult.InvalidCompressor;
                }
                // The project takes the compressor's index, power supply, frequency and
                // refrigerant, so validation later keeps it as a candidate.
                project.BaseModelIndex = selected.index;
                project.PowerSupply = selected.powerSupply;
                project.PowerFrequency = project.PowerSupply.frequency;
                project.Refrigerant = selected.refrigerant;
                // An empty family array removes any family restriction from the previous state.
                project.CompressorFamilies = new Family[] { };
                OpConditions opConditions = project.OperatingConditions;
                opConditions.EvaporatingTemperature = settings.EvaporatingTemperature;
                opConditions.EvaporatingPressure = settings.EvaporatingPressure;
                opConditions.CondensingPressure = settings.CondensingPressure;
                opConditions.CondensingTemperature = settings.CondensingTemperature;
                opConditions.SuctionGasReturnTemperature = settings.SuctionGasReturnTemperature;
                opConditions.Superheat = settings.Superheat;
                opConditions.Subcooling = settings.Subcooling;
                opConditions.LiquidTemperature = settings.LiquidTemperature;
                // Each flag is true unless its value is negative infinity. For example, an
                // evaporating temperature of negative infinity sets useEvapTemp to false, so the
                // evaporating pressure is used.
                opConditions.useEvapTemp = !settings.EvaporatingTemperature.Equals(double.NegativeInfinity);
                opConditions.useCondTemp = !settings.CondensingTemperature.Equals(double.NegativeInfinity);
                opConditions.useSGR = !settings.SuctionGasReturnTemperature.Equals(double.NegativeInfinity);
                opConditions.useLiq = !settings.LiquidTemperature.Equals(double.NegativeInfinity);
                project.OperatingConditions = opConditions;
                project.ManualSelection = true;
                UpdateCurrentProject(project, userId);
                return ExternalQueryResult.Success;
            } else
            {
                return ExternalQueryResult.InvalidProject;
            }
        }

        /// <summary>
        /// Joins the indexes with commas, with no spaces and no trailing comma: [4, 9, 12] gives
        /// "4,9,12" and an empty list gives "". A null list throws when it is enumerated.
        /// </summary>
        private string IndexesToString(List<int> indexes)
        {
            StringBuilder familyIndexesBuilder = new StringBuilder();
            foreach (var h in indexes)
            {
                if (familyIndexesBuilder.Length > 0)
                {
                    familyIndexesBuilder.Append(",");
                }
                familyIndexesBuilder.Append(h.ToString());
            }

            return familyIndexesBuilder.ToString();
        }

        // DEFAULT OPERATING CONDITIONS
        public bool IsLowTempDefaults(ProjectModel project, MeasurementUnits units)
        {
            // Reports whether the conditions match the low-temperature preset for the project. Any
            // line loss returns false at once, and so does a missing refrigerant or model. The
            // preset set is chosen by condensing unit without HLR versus other, CO2 versus not,
            // and AHRI versus not. The preset is rounded to the display units and compared within
            // tolerance.
            if (HasLosses(project.GetCurrentOperationConditions()))
            {
                return false;
            }
            if (project.Refrigerant != null)
            {
                var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                if (baseModel == null)
                {
                    return false;
                }
                if (project.View == ProductGroup.CondensingUnits && !baseModel.isHlr)
                {
                    if (project.Refrigerant.isCO2)
                    {
                        if (project.ARISelected)
                        {
                            return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744CuLowTempPresets.RoundedPreset(units));
                        }
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744CuLowTempPresets.RoundedPreset(units));
                    }
                    else if (project.ARISelected)
                    {
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriCuLowTempPresets.RoundedPreset(units));
                    }
                    return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.CuLowTempPresets.RoundedPreset(units));
                }
                else
                {
                    if (project.Refrigerant.isCO2)
                    {
                        if (project.ARISelected)
                        {
                            return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744LowTempPresets.RoundedPreset(units));
                        }
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744LowTempPresets.RoundedPreset(units));
                    }
                    else if (project.ARISelected)
                    {
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriLowTempPresets.RoundedPreset(units));
                    }
                    return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.EnLowTempPresets.RoundedPreset(units));
                }
            }
            return false;
        }

        public bool IsMedTempDefaults(ProjectModel project, MeasurementUnits units)
        {
            // Same selection as the low-temperature check, except that losses are ignored in the
            // Components view. In that view the conditions are also reset to no losses before
            // comparing, so a system-view value cannot block a match.
            if (HasLosses(project.GetCurrentOperationConditions()) && project.View != ProductGroup.Components)
            {
                return false;
            }
            if (project.Refrigerant != null)
            {
                var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                if (baseModel == null)
                {
                    return false;
                }
                if (project.View == ProductGroup.CondensingUnits && !baseModel.isHlr)
                {
                    if (project.Refrigerant.isCO2)
                    {
                        if (project.ARISelected)
                        {
                            return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744CuMedTempPresets.RoundedPreset(units));
                        }
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744CuMedTempPresets.RoundedPreset(units));
                    }
                    else if (project.ARISelected)
                    {
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriCuMedTempPresets.RoundedPreset(units));
                    }
                    return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.CuMedTempPresets.RoundedPreset(units));
                }
                else
                {
                    OpConditions opConds = project.OperatingConditions;
                    if (project.View == ProductGroup.Components)
                    {
                        opConds.useAll = true;
                        opConds.UsefulSuperheat = opConds.Superheat;
                        opConds.slpd = 0;
                        opConds.dlpd = 0;
                        opConds.heatgain = 0;
                    }
                    if (project.Refrigerant.isCO2)
                    {
                        if (project.ARISelected)
                        {
                            // For CO2 outside condensing units, models reporting isTL and
                            // heat-reclaim models are compared with the full preset; the others
                            // use the subcritical variant.
                            if (baseModel.isTL() || baseModel.family.CategoryType == CategoryType.HeatReclaim)
                            {
                                return CurrentSettingsArePreset(opConds, OpCondsPresetManager.AhriR744MedTempPresets.RoundedPreset(units));
                            }
                            return CurrentSettingsArePreset(opConds, OpCondsPresetManager.AhriR744MedTempSubcriticalPresets.RoundedPreset(units));
                        }
                        if (baseModel.isTL() || baseModel.family.CategoryType == CategoryType.HeatReclaim)
                        {
                            return CurrentSettingsArePreset(opConds, OpCondsPresetManager.R744MedTempPresets.RoundedPreset(units));
                        }
                        return CurrentSettingsArePreset(opConds, OpCondsPresetManager.R744MedTempSubcriticalPresets.RoundedPreset(units));
                    }
                    else if (project.ARISelected)
                    {
                        return CurrentSettingsArePreset(opConds, OpCondsPresetManager.AhriMedTempPresets.RoundedPreset(units));
                    }
                    return CurrentSettingsArePreset(opConds, OpCondsPresetManager.EnMedTempPresets.RoundedPreset(units));
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors the medium-temperature check, including the CO2 split between full and
        /// subcritical presets, but losses always return false, also in the Components view.
        /// </summary>
        public bool IsHighTempDefaults(ProjectModel project, MeasurementUnits units)
        {
            if (HasLosses(project.GetCurrentOperationConditions()))
            {
                return false;
            }
            if (project.Refrigerant != null)
            {
                var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                if (baseModel == null)
                {
                    return false;
                }
                if (project.View == ProductGroup.CondensingUnits && !baseModel.isHlr)
                {
                    if (project.Refrigerant.isCO2)
                    {
                        if (project.ARISelected)
                        {
                            return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744CuHighTempPresets.RoundedPreset(units));
                        }
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744CuHighTempPresets.RoundedPreset(units));
                    }
                    else if (project.ARISelected)
                    {
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriCuHighTempPresets.RoundedPreset(units));
                    }
                    return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.CuHighTempPresets.RoundedPreset(units));
                }
                else
                {
                    if (project.Refrigerant.isCO2)
                    {
                        if (project.ARISelected)
                        {
                            if (baseModel.isTL() || baseModel.family.CategoryType == CategoryType.HeatReclaim)
                            {
                                return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744HighTempPresets.RoundedPreset(units));
                            }
                            return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744HighTempSubcriticalPresets.RoundedPreset(units));
                        }
                        if (baseModel.isTL() || baseModel.family.CategoryType == CategoryType.HeatReclaim)
                        {
                            return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744HighTempPresets.RoundedPreset(units));
                        }
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744HighTempSubcriticalPresets.RoundedPreset(units));
                    }
                    else if (project.ARISelected)
                    {
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriHighTempPresets.RoundedPreset(units));
                    }
                    return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.EnHighTempPresets.RoundedPreset(units));
                }
            }
            return false;
        }

        // Obbemex Preset

        public bool ValidForObbemexPreset(ProjectModel project, MeasurementUnits units)
        {
            // Only valves and filters in the Components view can match. The preset depends on the
            // model's refrigerant, the glide protocol and the family category. Losses are cleared
            // on the local conditions before comparing, so they do not block a match.
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (baseModel != null && project.View == ProductGroup.Components)
            {
                if (baseModel.Type == BaseModelType.Valve || baseModel.Type == BaseModelType.Filter)
                {
                    OpConditions opConditions = project.OperatingConditions;
                    if (HasLosses(opConditions))
                    {
                        opConditions.clearSystemView();
                    }
                    return CurrentSettingsArePreset(
                                opConditions, OpCondsPresetManager.ObbemexComponentPreset(
                                    baseModel.refrigerant,
                                    opConditions.RefrigerantProtocol,
                                    baseModel.family.CategoryType
                                    ).RoundedPreset(units));
                }
            }
            return false;
        }

        // COMPARE CURRENT SETTINGS TO PRESETS

        public bool CurrentSettingsArePreset(OpConditions opConditions, OpCondsPreset preset)
        {
            // Matches only when useAll is set and no losses exist. After that, each preset field
            // that has a value must equal the stored one within tolerance, and fields left null
            // are skipped. For example, a preset that only sets evaporating and condensing
            // temperatures ignores superheat and liquid values. The first mismatch returns false.
            if (!opConditions.useAll || HasLosses(opConditions))
            {
                return false;
            }

            // Temperature and pressure are both compared whenever the preset gives both,
            // regardless of which one the use flag selects.
            if (opConditions.useEvapTemp != preset.UseEvapTemp && preset.UseEvapTemp.HasValue)
            {
                return false;
            }
            if (!ExtensionMethods.EqualsWithinTolerance(opConditions.EvaporatingTemperature, preset.EvapTemp) && preset.EvapTemp.HasValue)
            {
                return false;
            }
            if (!ExtensionMethods.EqualsWithinTolerance(opConditions.EvaporatingPressure, preset.EvapPressure) && preset.EvapPressure.HasValue)
            {
                return false;
            }
            if (!ExtensionMethods.EqualsWithinTolerance(opConditions.ambient, preset.Ambient) && preset.Ambient.HasValue)
            {
                return false;
            }
            if (opConditions.useCondTemp != preset.UseCondTemp && preset.UseCondTemp.HasValue)
            {
                return false;
            }
            if (!ExtensionMethods.EqualsWithinTolerance(opConditions.CondensingTemperature, preset.CondTemp) && preset.CondTemp.HasValue)
            {
                return false;
            }
            if (!ExtensionMethods.EqualsWithinTolerance(opConditions.CondensingPressure, preset.CondPressure) && preset.CondPressure.HasValue)
            {
                return false;
            }
            if (opConditions.useSGR != preset.UseSGR && preset.UseSGR.HasValue)
            {
                return false;
            }
            if (!ExtensionMethods.EqualsWithinTolerance(opConditions.SuctionGasReturnTemperature, preset.SuctGasReturn) && preset.SuctGasReturn.HasValue)
            {
                return false;
            }
            if (!ExtensionMethods.EqualsWithinTolerance(opConditions.Superheat, preset.SuctSuperheat) && preset.SuctSuperheat.HasValue)
            {
                return false;
            }
            if (opConditions.useLiq != preset.UseLiqTemp && preset.UseLiqTemp.HasValue)
            {
                return false;
            }
            if (!ExtensionMethods.EqualsWithinTolerance(opConditions.LiquidTemperature, preset.LiqTemp) && preset.LiqTemp.HasValue)
            {
                return false;
            }
            if (!ExtensionMethods.EqualsWithinTolerance(opConditions.Subcooling, preset.Subcooling) && preset.Subcooling.HasValue)
            {
                return false;
            }
            if (!ExtensionMethods.EqualsWithinTolerance(opConditions.obbemexPD, preset.SystemPressureDrop) && preset.SystemPressureDrop.HasValue)
            {
                return false;
            }
            if (!ExtensionMethods.EqualsWithinTolerance(opConditions.SystemCoolingCapacity, preset.SystemCoolingCapacity) && preset.SystemCoolingCapacity.HasValue)
            {
                return false;
            }


            return true;
        }

        // SET CURRENT SETTINGS TO PRESET

        public void SetOpCondsToPreset(ref OpConditions opConditions, OpCondsPreset preset, MeasurementUnits units)
        {
            // Delegates the whole change to OpConditions.SetToPreset with the given units.
            opConditions.SetToPreset(preset, units);
        }

        /// <summary>
        /// Same as the user-id overload of SetToDefaultConditions, but the preset is rounded to the
        /// given units.
        /// </summary>
        public void SetOpCondsToPreset(DefaultOperatingConditions preset, Guid userId, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.MusselAutoMode = false;
            SetToDefaultConditions(ref project, preset, units);
            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Overwrites the project's conditions with a named preset. The preset is rounded to the
        /// given units and then applied as SI, so no second conversion happens. ObbemexComponent
        /// needs a selected model, or this throws. Any other unlisted value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void SetToDefaultConditions(ref ProjectModel project, DefaultOperatingConditions defaultSet, MeasurementUnits units)
        {
            // The model is only needed for ObbemexComponent, whose preset depends on the model's
            // refrigerant and family category; the other cases ignore it.
            OpConditions opConditions = project.OperatingConditions;
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            switch (defaultSet)
            {
                case DefaultOperatingConditions.AriLowTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriMediumTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriHighTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.EnLowTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.EnLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.EnMediumTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.EnMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.EnHighTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.EnHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.CuLowTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.CuLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.CuMediumTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.CuMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.CuHighTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.CuHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriCuLowTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriCuLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriCuMediumTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriCuMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriCuHighTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriCuHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744CuLowTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744CuLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744CuMediumTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744CuMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744CuHighTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744CuHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744CuLowTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744CuLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744CuMediumTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744CuMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744CuHighTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744CuHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744LowTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744LowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744MedTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744MedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744MedTempSubcritical:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744MedTempSubcriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744HighTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744HighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744HighTempSubcritical:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744HighTempSubcriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744LowTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744LowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744MedTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744MedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744MedTempSubcritical:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744MedTempSubcriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744HighTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744HighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744HighTempSubcritical:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744HighTempSubcriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;

                case DefaultOperatingConditions.HeatingLowTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.HeatingLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.HeatingMediumTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.HeatingMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.HeatingHighTemp:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.HeatingHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;

                case DefaultOperatingConditions.AsercomAirCon:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomAirConPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomRef:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomRefPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomR744Subcritical:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomR744SubcriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomR744Transcritical:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomR744TranscriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomCU:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomCUPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;

                case DefaultOperatingConditions.ObbemexComponent:
                    SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.ObbemexComponentPreset(baseModel.refrigerant, opConditions.RefrigerantProtocol, baseModel.family.CategoryType).RoundedPreset(units), MeasurementUnits.SI);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("defaultSet");
            }
            project.OperatingConditions = opConditions;
        }

        #region autoSelect
        /// <summary>
        /// Picks a component in three passes over the valid list. First, among components whose
        /// rounded load ratio lies between their own minimum and orange points, it takes the
        /// highest ratio; on a tie within 0.0001 it takes the larger capacity. For example, ratios
        /// 55, 70 and 70 with capacities 3 and 5 on the two 70s yield the 70 with capacity 5. If
        /// none fits, it takes the lowest raw ratio above 80 (85, 92 gives 85). If still none, it
        /// takes the highest ratio below 30 (10, 25 gives 25). Anything else returns null.
        /// </summary>
        private SelectionListCompressor AutoSelectComponentIndexByLoadRatio(ref ProjectModel project, SelectionList selectionList)
        {
            SelectionListCompressor selectedComponent = null;
            foreach (var component in selectionList.ValidCompressors)
            {
                double loadRatio = Rounding.KRound(component.GetValue(Params.LoadRatio), Params.LoadRatio);
                if (loadRatio <= component.LoadRatioOrangePoint && loadRatio >= component.LoadRatioMinPoint)
                {
                    if (selectedComponent == null)
                    {
                        selectedComponent = component;
                    }
                    else
                    {
                        double selectedLoadRatio = Rounding.KRound(selectedComponent.GetValue(Params.LoadRatio), Params.LoadRatio);
                        if (loadRatio > selectedLoadRatio)
                        {
                            selectedComponent = component;
                        }
                        // The tie test uses the ratio held before this step, so a component that
                        // just replaced the selection with a higher ratio is not tested again.
                        if (Math.Abs(loadRatio - selectedLoadRatio) < 0.0001 && component.GetValue(Params.Capacity) > selectedComponent.GetValue(Params.Capacity))
                        {
                            selectedComponent = component;
                        }                        
                    }
                }
            }
            if (selectedComponent == null)
            {
                foreach (var component in selectionList.ValidCompressors)
                {
                    if (component.GetValue(Params.LoadRatio) > 80)
                    {
                        if (selectedComponent == null)
                        {
                            selectedComponent = component;
                        }
                        else
                        {
                            if (component.GetValue(Params.LoadRatio) < selectedComponent.GetValue(Params.LoadRatio))
                            {
                                selectedComponent = component;
                            }
                        }
                    }
                }
            }
            if (selectedComponent == null)
            {
                foreach (var component in selectionList.ValidCompressors)
                {
                    if (component.GetValue(Params.LoadRatio) < 30)
                    {
                        if (selectedComponent == null)
                        {
                            selectedComponent = component;
                        }
                        else
                        {
                            if (component.GetValue(Params.LoadRatio) > selectedComponent.GetValue(Params.LoadRatio))
                            {
                                selectedComponent = component;
                            }
                        }
                    }
                }
            }
            return selectedComponent;
        }
        /// <summary>
        /// Chooses a model index against the requirement and writes it into the per-view index. In
        /// Components, if any valid entry is a solenoid, it takes the smallest pressure difference
        /// strictly above the required one; otherwise the load-ratio passes decide. Other views
        /// take the smallest capacity value strictly above the requirement. When nothing qualifies,
        /// the stored indexes are left unchanged.
        /// </summary>
        private void AutoSelectCompressorIndex(ref ProjectModel project)
        {
            List<CustomFamilyModel> customFamilies;
            if (_customData != null && project.ShowCustomFamilies)
            {
                // Custom families are read for the project's own UserId rather than a
                // caller-supplied id.
                customFamilies = _customData.GetCustomFamiliesForUser(project.UserId.GetValueOrDefault());
            }
            else
            {
                customFamilies = new List<CustomFamilyModel>();
            }

            SelectionListCompressor selectedCompressor = null;
            if (project.View == ProductGroup.Components)
            {
                var selectionListCOP = _selectData.GetSelectionList(
                                        project,
                                        customFamilies,
                                        new SelectionListColumn(Params.PressureDiff)
                                        );
                if (selectionListCOP.ValidCompressors.Any(v => v.IsSolenoid))
                {
                    foreach (var component in selectionListCOP.ValidCompressors)
                    {
                        if (component.GetValue(Params.PressureDiff) > project.RequiredPressureDiff)
                        {
                            if (selectedCompressor == null)
                            {
                                selectedCompressor = component;
                            }
                            else if (component.GetValue(Params.PressureDiff) < selectedCompressor.GetValue(Params.PressureDiff))
                            {
                                selectedCompressor = component;
                            }
                        }
                    }
                } 
                else
                {
                    selectedCompressor = AutoSelectComponentIndexByLoadRatio(ref project, selectionListCOP);
                }
            } 
            else
            {
                Params loadCapacityColumn;
                if (project.CapRequirementType == 2)
                {
                    loadCapacityColumn = Params.RequirementInputCOP;
                }
                else
                {
                    loadCapacityColumn = Params.COP;
                }

                var selectionListCOP = _selectData.GetSelectionList(
                                        project,
                                        customFamilies,
                                        new SelectionListColumn(loadCapacityColumn)
                                        );
                foreach (var compressor in selectionListCOP.ValidCompressors)
                {
                    if (compressor.GetValue(loadCapacityColumn) > project.Requirement)
                    {
                        if (selectedCompressor == null)
                        {
                            selectedCompressor = compressor;
                        }
                        else if (compressor.GetValue(loadCapacityColumn) < selectedCompressor.GetValue(loadCapacityColumn))
                        {
                            selectedCompressor = compressor;
                        }
                    }
                }
            }


            if (selectedCompressor != null)
            {
                double d = selectedCompressor.GetValue(Params.LoadRatio);
                switch (project.View)
                {
                    case ProductGroup.CondensingUnits:
                        // The selection-list index is mapped through the catalog lookup for the
                        // view, and the looked-up model's index is what gets stored.
                        var selectedCondingUnit = _selectData.GetCondensingUnitByIndex(selectedCompressor.Index);
                        project.CondensingUnitIndex = selectedCondingUnit.index;
                        break;
                    case ProductGroup.Compressors:
                        var selectedCompressorBaseModel = _selectData.GetCompressorByIndex(selectedCompressor.Index);
                        project.CompressorIndex = selectedCompressorBaseModel.index;
                        break;
                    case ProductGroup.Components:
                        var selectedComponentBaseModel = _selectData.GetBaseModelByIndex(selectedCompressor.Index, ProductGroup.Components);
                        project.ComponentIndex = selectedComponentBaseModel.index;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region Asercom

        /// <summary>
        /// Applies the refrigeration or air-conditioning preset, unrounded and in SI, according to
        /// the category of the compressor behind the model. Other categories keep their values, but
        /// the glide protocol is set to dew point in every case.
        /// </summary>
        protected void SetToAsercom(ref ProjectModel project)
        {
            OpConditions opConditions = project.OperatingConditions;
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            Compressor compressor = _selectData.BaseModelCompressor(baseModel, project.View);

            if (compressor.family.CategoryType == CategoryType.Refrigeration)
            {
                SetToAsercomRefrigeration(ref opConditions);
            }
            if (compressor.family.CategoryType == CategoryType.AirCon)
            {
                SetToAsercomAirCon(ref opConditions);
            }
            opConditions.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
            project.OperatingConditions = opConditions;
        }

        protected void SetToAsercomRefrigeration(ref OpConditions opConditions)
        {
            SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomRefPresets, MeasurementUnits.SI);
        }

        protected void SetToAsercomAirCon(ref OpConditions opConditions)
        {
            SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomAirConPresets, MeasurementUnits.SI);
        }

        /// <summary>
        /// Reports whether the conditions match an Asercom preset. Any loss returns false. Only
        /// refrigerants without glide ('N'), or projects not using mid-point glide, can match.
        /// Certified compressors in the Compressors view are compared by category: refrigeration,
        /// then air conditioning, then CO2 split into transcritical or subcritical by isTranscrit.
        /// Condensing-unit views match the CU preset when the compressor has an envelope for the
        /// project's load. These presets are compared without rounding, unlike the temperature
        /// presets.
        /// </summary>
        public bool ValidForAsercomPreset(ProjectModel project)
        {
            if (HasLosses(project.GetCurrentOperationConditions()))
            {
                return false;
            }
            OpConditions opConditions = project.OperatingConditions;
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (baseModel != null)
            {
                if (baseModel.refrigerant.glide == 'N' || !project.UseMidPointForGlide)
                {
                    Compressor compressor = _selectData.BaseModelCompressor(baseModel, project.View);
                    if (project.View == ProductGroup.Compressors &&
                        compressor.family.FamilyKind == FamilyKind.Compressor && compressor.isCert())
                    {
                        if (compressor.family.CategoryType == CategoryType.Refrigeration)
                        {
                            return CurrentSettingsArePreset(opConditions, OpCondsPresetManager.AsercomRefPresets);
                        }
                        if (compressor.family.CategoryType == CategoryType.AirCon)
                        {
                            return CurrentSettingsArePreset(opConditions, OpCondsPresetManager.AsercomAirConPresets);
                        }
                        if (compressor.refrigerant.isCO2)
                        {
                            if (opConditions.isTranscrit(compressor.refrigerant))
                            {
                                return CurrentSettingsArePreset(opConditions, OpCondsPresetManager.AsercomR744TranscriticalPresets);
                            }
                            return CurrentSettingsArePreset(opConditions, OpCondsPresetManager.AsercomR744SubcriticalPresets);
                        }
                    }
                    if (project.View == ProductGroup.CondensingUnits && compressor.GetAsercomEnvelope(project.PercentLoaded) != null)
                    {
                        return CurrentSettingsArePreset(opConditions, OpCondsPresetManager.AsercomCUPresets);
                    }
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Gives the current project a fresh identity without changing its content, so a later save
        /// is treated as a different project id.
        /// </summary>
        public void GenerateNewProjectIdForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.Id = Guid.NewGuid();
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Forces both inputs to temperature mode so the given values are the ones used.
        /// </summary>
        public void SetEvapTempAndCondTemp(Guid userId, double evapTemp, double condTemp, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);
            OpConditions opConds = project.OperatingConditions;
            opConds.useCondTemp = true;
            opConds.useEvapTemp = true;
            opConds.CondensingTemperature = UnitConversions.ConvertToSI(condTemp, Params.Temperature, units);
            opConds.EvaporatingTemperature = UnitConversions.ConvertToSI(evapTemp, Params.Temperature, units);
            project.OperatingConditions = opConds;
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Only evaporation is switched to temperature mode; the condensing side keeps its mode and
        /// is driven by the new ambient value where that applies.
        /// </summary>
        public void SetEvapTempAndAmbient(Guid userId, double evapTemp, double ambient, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);
            OpConditions opConds = project.OperatingConditions;
            opConds.useEvapTemp = true;
            opConds.ambient = UnitConversions.ConvertToSI(ambient, Params.Temperature, units);
            opConds.EvaporatingTemperature = UnitConversions.ConvertToSI(evapTemp, Params.Temperature, units);
            project.OperatingConditions = opConds;
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Switches condensing to pressure mode, so the given pressure and cool-gas temperature
        /// define the high side.
        /// </summary>
        public void SetEvapTempCoolGasTempAndCondPressure(Guid userId, double evapTemp, double coolGasTemp, double condPressure, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);
            OpConditions opConds = project.OperatingConditions;
            opConds.useEvapTemp = true;
            opConds.useCondTemp = false;
            opConds.CoolGasTemperature = UnitConversions.ConvertToSI(coolGasTemp, Params.Temperature, units);
            opConds.EvaporatingTemperature = UnitConversions.ConvertToSI(evapTemp, Params.Temperature, units);
            opConds.CondensingPressure = UnitConversions.ConvertToSI(condPressure, Params.EvapPressure, units);
            project.OperatingConditions = opConds;
            _optimizedP2Set = false;
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Stores the width as given, with no range check.
        /// </summary>
        public void SetTableColumnWidth(Guid userId, int index, int value)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.SetTableColumnWidth(index, value);
            UpdateCurrentProject(project, userId);
        }

        public void ChangeTableColumnWidth(Guid userId, int index, int changeAmount)
        {
            ProjectModel project = GetCurrentProject(userId);
            // The adjusted width is kept between 40 and 200. For example, 190 + 25 gives 200 and
            // 50 - 30 gives 40.
            var width = project.GetTableColumnWidth(index) + changeAmount;
            if (width < 40)
            {
                width = 40;
            }
            if (width > 200)
            {
                width = 200;
            }
            project.SetTableColumnWidth(index, width);
            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Does nothing when there is no current project.
        /// </summary>
        public void SetCustomFamilies(Guid currentUserId, List<Guid> selectedCustomFamilies)
        {
            var project = GetCurrentProject(currentUserId);
            if (project != null)
            {
                project.SetCustomFamilyIndexes(selectedCustomFamilies);
                _optimizedP2Set = false;
                ValidateProject(ref project, currentUserId);

                UpdateCurrentProject(project, currentUserId);
            }
        }

        /// <summary>
        /// Validates without enforcing operating-condition limits; validation still turns the
        /// limits on itself when the base model is newly chosen or lost.
        /// </summary>
        public void ValidateProject(ref ProjectModel project, Guid userId)
        {
            ValidateProject(ref project, userId, false);
        }

        /// <summary>
        /// Central reconciliation step, and the order of its steps matters. It trims the family
        /// choices, fixes the power supply and component filters, then builds candidate models per
        /// refrigerant and adds custom-family models. After the search filter, it keeps or picks a
        /// base model and auto-selects when not manual. Last, it adapts the conditions to the
        /// chosen model and optionally clamps them to model-specific ranges.
        /// </summary>
        private void ValidateProject(ref ProjectModel project, Guid userId, bool setOpCondLimits)
        {
            // CV defaults are filled in only once, while the project reports them as unset.
            if (project.CVDefaultsNotSet)
            {
                project.SetCVDefaults();
            }
            // When a family requires unique selection, only families of its category remain, and
            // only the unique family itself unless it allows selection within its group. For
            // example, A (unique, category X), B (X) and C (Y) become [A], or [A, B] when allowed;
            // C is always dropped.
            var uniqueFamily = project.Families.FirstOrDefault(f => f.IsUniqueSelection);
            if (uniqueFamily != null)
            {
                var families = new List<Family>();
                foreach (var family in project.Families)
                {
                    if (family.CategoryType == uniqueFamily.CategoryType)
                    {
                        if (family.index == uniqueFamily.index || uniqueFamily.AllowSelectionWithinGroup)
                        {
                            families.Add(family);
                        }
                    }
                }
                project.Families = families.ToArray();
            }
            // A missing power supply also counts as a mismatch; it is replaced by the first supply
            // for the project frequency, or null when there is none.
            if (project.PowerSupply?.frequency != project.PowerFrequency)
            {
                var pwrSupplies = _selectData.GetPowerSupplies((PowerFrequency)project.PowerFrequency);
                if (pwrSupplies.Count > 0)
                {
                    project.PowerSupply = pwrSupplies[0];
                }
                else
                {
                    project.PowerSupply = null;
                }
            }
            // Manufacturer, group and model filters are checked in this order because each list
            // depends on the previous choice. A value not in its list is replaced by the first
            // entry, and an empty list leaves the value alone.
            var manufacturers = _selectData.GetComponentFilterManufacturers();
            if (manufacturers.Length > 0 && !manufacturers.Contains(project.SelectedManufacturerFilter)) {
                project.SelectedManufacturerFilter = manufacturers[0];
            }

            var groups = _selectData.GetComponentFilterGroups(project.SelectedManufacturerFilter);
            if (groups.Length > 0 && !groups.Contains(project.SelectedGroupFilter)) {
                project.SelectedGroupFilter = groups[0];
            }

            var models = _selectData.GetComponentFilterModels(project.SelectedManufacturerFilter, project.SelectedGroupFilter);
            if (models.Length > 0 && !models.Contains(project.SelectedCompModelFilter)) {
                project.SelectedCompModelFilter = models[0];
            }
            

            if (project.View == ProductGroup.Components)
            {
                if (project.ComponentFamilies.Length > 0)
                {
                    bool hasElectro = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexElectroExpansion);
                    bool hasHPV = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexHPV || f.CategoryType == CategoryType.ObbemexBPV);
                    bool hasFlter = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.LiquidLineFilterDrier || f.CategoryType == CategoryType.SuctionLineFilterDrier);
                    bool hasSolenoid = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.LiquidLineSolenoid || f.CategoryType == CategoryType.HotGasSolenoid || f.CategoryType == CategoryType.SuctionLineSolenoid);
                    bool hasSuctionAccumulator = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionAccumulator);

                    // Connection type resets for electronic expansion, HPV/BPV and solenoid
                    // families. MOP flag and equalizer type also reset for filter driers and
                    // suction accumulators. The valve type resets whenever no solenoid is chosen.
                    if (hasElectro || hasHPV || hasSolenoid)
                    {
                        // reset connection type when switching from to BPV, HPV, EV or solenoid
                        project.SelectedValveConnectionType = 0;
                    }
                    if (hasElectro || hasHPV || hasFlter || hasSolenoid || hasSuctionAccumulator)
                    {
                        project.SelectedValveMOPFlag = 0;
                    }
                    if (hasElectro || hasHPV || hasFlter || hasSolenoid || hasSuctionAccumulator)
                    {
                        project.SelectedValveEqualizerType = 0;
                    }
                    // A missing refrigerant index is looked up as index 0.
                    if (hasElectro && _selectData.GetRefrigerantByIndex(project.ObbemexRefrigerantIndex ?? 0)?.isCO2 == true)
                    {
                        project.CondIsTempBubble = false;
                    }
                    if (!hasSolenoid)
                    {
                        project.SelectedValveValveType = 0;
                    }
                }

                // For oil management, when the current refrigerant finds no components with the
                // present filters, the refrigerant switches to R744 if that finds any; otherwise
                // it is left as it is.
                if (project.Families.Any(f => f.CategoryType == CategoryType.OilManagement))
                {
                    if (_selectData.GetComponentsForFilter(_selectData.GetRefrigerantByIndex(project.ObbemexRefrigerantIndex ?? 0), project.Families, project.SelectedManufacturerFilter, project.SelectedGroupFilter, project.SelectedCompModelFilter, project.SelectedValveSystemOfUnits).Count() == 0)
                    {
                        Refrigerant newRef = _selectData.GetRefrigerantByDisplayName("R744");
                        if (_selectData.GetComponentsForFilter(newRef, project.Families, project.SelectedManufacturerFilter, project.SelectedGroupFilter, project.SelectedCompModelFilter, project.SelectedValveSystemOfUnits).Count() != 0)
                        {
                            project.ObbemexRefrigerantIndex = newRef.index;
                        }
                    }
                }
            }

            // Candidates are gathered per selected refrigerant. Components split into display
            // families, oil-management filters and level-water families, and ignore power
            // supplies. Compressors and condensing units are queried once per selected power
            // supply.
            var baseModels = new List<BaseModel>();

            foreach (var refrigerant in project.SelectedRefrigerants)
            {
                if (project.View == ProductGroup.Components)
                {
                    var displayFamilies = project.AvailableComponentFamilies.Where(f => f.CategoryType != CategoryType.OilManagement).ToArray();
                    var filterFamilies = project.AvailableComponentFamilies.Where(f => f.CategoryType == CategoryType.OilManagement && f.SubCategoryType != SubCategoryType.LevelWater).ToArray();
                    var levelWaterFamilies = project.AvailableComponentFamilies.Where(f => f.CategoryType == CategoryType.OilManagement && f.SubCategoryType == SubCategoryType.LevelWater).ToArray();

                    baseModels.AddRange(_selectData.GetComponents(refrigerant, displayFamilies, project.SelectedValveConnectionType, project.SelectedValveSystemOfUnits, project.SelectedValveMOPFlag, project.SelectedValveEqualizerType, project.SelectedValveValveType));
                    baseModels.AddRange(_selectData.GetComponentsForFilter(refrigerant, filterFamilies, project.SelectedManufacturerFilter, project.SelectedGroupFilter, project.SelectedCompModelFilter, project.SelectedValveSystemOfUnits));
                    baseModels.AddRange(_selectData.GetComponentsForFilter(refrigerant, levelWaterFamilies, project.SelectedValveSystemOfUnits));
                }
                else
                {
                    foreach (var powerSupply in project.SelectedPowerSupplies)
                    {
                        switch (project.View)
                        {
                            case ProductGroup.Compressors:
                                baseModels.AddRange(
                                    _selectData.GetCompressors(
                                        refrigerant, 
                                        powerSupply, 
                                        project.AvailableCompressorFamilies, 
                                        project.ModelFilter
                                        ));
                                break;
                            case ProductGroup.CondensingUnits:
                                baseModels.AddRange(_selectData.GetCondensingUnits(
                                    refrigerant, 
                                    powerSupply, 
                                    project.AvailableCondensingUnitFamilies, 
                                    project.ErpFilter, 
                                    project.ModelFilter
                                    ));
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // Adds models from the selected custom families that the catalog query did not return.
            // Their indexes are de-duplicated and those already present are removed. A model is
            // added once per selected refrigerant it matches, and only if its power supply is the
            // project's current one, so PowerSupply must be set. For example, indexes [5, 7, 7, 9]
            // with 7 already present leave 5 and 9 to check.
            if (project.View == ProductGroup.Compressors && _customData != null)
            {
                if (project.ShowCustomFamilies)
                {
                    List<CustomFamilyModel> customFamilies = _customData.GetCustomFamiliesForUser(userId);
                    var selectedFamilies = project.GetCustomFamilyIndexes();
                    List<CustomFamilyModel> filteredCustomFamilies = customFamilies.Where(customFamily => selectedFamilies.Contains(customFamily.ID)).ToList();
                    List<int> indexes = new List<int>();
                    foreach (var customFamily in filteredCustomFamilies)
                    {
                        indexes.AddRange(customFamily.BaseModelIndexes);
                    }

                    indexes = indexes.Distinct().ToList();
                    foreach (var baseModel in baseModels)
                    {
                        if (indexes.Contains(baseModel.index))
                        {
                            indexes.Remove(baseModel.index);
                        }
                    }
                    foreach (var refrigerant in project.SelectedRefrigerants)
                    {
                        foreach (var index in indexes)
                        {
                            var baseModel = _selectData.GetBaseModelByIndex(index, ProductGroup.Compressors);
                            if (baseModel != null)
                            {
                                if (baseModel.refrigerant.index == refrigerant.index && baseModel.powerSupply.index == project.PowerSupply.index)
                                {
                                    baseModels.Add(baseModel);
                                }
                            }
                        }
                    }
                }
            }

            // The search filter runs on the full list, custom models included, before the base
            // model is chosen.
            baseModels = SearchFilterManager.FilterBaseModels(baseModels, project);
            bool requiredCompressorRevalidation = false;

            if (baseModels.Count > 0)
            {
                foreach (var baseModel in baseModels)
                {
                    // The first variable-speed Mussel-type compressor among the candidates
                    // switches an automatic project to manual and turns off requirement matching,
                    // so auto-selection below is skipped.
                    if (baseModel is Compressor && !project.ManualSelection && ((Compressor) baseModel).IsMusselType && ((Compressor) baseModel).isVariableSpeed())
                    {
                        project.ManualSelection = true;
                        project.OperatingConditions.matchRequirement = false;
                        break;
                    }
                }
                // A stored model that is still a candidate is kept; one that dropped out is
                // replaced by the first candidate. A project with no model gets the first
                // candidate and both speed-type revalidation and condition limits.
                if (project.BaseModelIndex.HasValue)
                {
                    bool found = false;
                    foreach (BaseModel model in baseModels)
                    {
                        if (model.index == (int)project.BaseModelIndex)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        project.BaseModelIndex = baseModels[0].index;
                    }
                }
                else
                {
                    project.BaseModelIndex = baseModels[0].index;
                    requiredCompressorRevalidation = true;
                    setOpCondLimits = true;
                }
            }
            else
            {
                // No candidates leaves the project without a model and turns on the limits step,
                // although that step needs a model and so does not run.
                project.BaseModelIndex = null;
                setOpCondLimits = true;
            }

            if (!project.ManualSelection)
            {
                // Runs after the base model was settled, so an automatic project may end up on a
                // different per-view model than the one just chosen.
                AutoSelectCompressorIndex(ref project);
            }

            var opConditions = project.GetCurrentOperationConditions();

            if (project.BaseModelIndex != null)
            {
                var selectedBaseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                if (selectedBaseModel != null)
                {
                    // The project refrigerant always follows the selected model.
                    project.Refrigerant = selectedBaseModel.refrigerant;

                    if (opConditions.advanced && project.View == ProductGroup.CondensingUnits && !selectedBaseModel.isHlr)
                    {
                        ClearSystemView(ref opConditions);
                    }

                    // Valves and filters with a CO2 refrigerant turn off the AHRI region.
                    if (selectedBaseModel.Type == BaseModelType.Valve || selectedBaseModel.Type == BaseModelType.Filter)
                    {
                        if (selectedBaseModel.refrigerant.isCO2)
                        {
                            project.ARISelected = false;
                        }
                    }

                    // For condensing units on a glide refrigerant using mid-point glide,
                    // evaporation switches to temperature mode and the cycle is recalculated for
                    // the refrigerant.
                    if (project.UseMidPointForGlide && selectedBaseModel.refrigerant.glide != 'N' && project.View == ProductGroup.CondensingUnits)
                    {
                        opConditions.useEvapTemp = true;
                        opConditions.calculateCycle(project.Refrigerant);
                    }

                    // CO2 condensing units work from superheat, so a suction-gas-return input is
                    // converted: for example, a return of 5 with evaporation at -10 gives
                    // superheat 15, and useSGR is turned off.
                    if (selectedBaseModel is CondensingUnit && ((CondensingUnit)selectedBaseModel).CUType == CuType.CO2 && opConditions.useSGR)
                    {
                        opConditions.Superheat = opConditions.SuctionGasReturnTemperature - opConditions.EvaporatingTemperature;
                        opConditions.useSGR = false;
                    }

                    if (selectedBaseModel is Compressor)
                    {
                        Compressor compState = (Compressor)selectedBaseModel;
                        // In optimized-pressure mode for Mussel-type compressors, the optimized
                        // high pressure is computed each time. Below the critical temperature the
                        // liquid temperature follows the cool-gas temperature. The pressure itself
                        // is copied into CondensingPressure only when the flag is clear or the
                        // stored pressure is NaN or infinite; that copy also zeroes the discharge
                        // loss and uses pressure mode.
                        if (opConditions.OptimizedPressureMode && compState.IsMusselType)
                        {
                            opConditions.OptimizedP2 = compState.GetOptimizedPressure(opConditions);
                            if (opConditions.CoolGasTemperature < compState.refrigerant.critTemp)
                            {
                                opConditions.LiquidTemperature = opConditions.CoolGasTemperature;
                            }
                            
                            if (!_optimizedP2Set || Double.IsNaN(opConditions.CondensingPressure) || Double.IsInfinity(opConditions.CondensingPressure))
                            {
                                opConditions.CondensingPressure = opConditions.OptimizedP2;
                                opConditions.dlpd = 0;
                                opConditions.useCondTemp = false;
                                if (opConditions.CondensingPressure < compState.refrigerant.critPress)
                                {
                                    opConditions.LiquidTemperature = opConditions.CoolGasTemperature;
                                    opConditions.useLiq = true;
                                }
                                _optimizedP2Set = true;
                            }
                        }
                        // When the model was chosen freshly, a synchronous compressor switches a
                        // Hz speed type to 1 and takes its nominal speed.
                        if (requiredCompressorRevalidation && compState.IsSynchronous() && project.SpeedTypeIndex == 0)
                        {
                            project.SpeedTypeIndex = 1;
                            project.NominalSpeed = compState.NominalSpeed;
                        }
                    }

                    if (setOpCondLimits)
                    {
                        // Transcritical valve families are clamped: cool gas 31 to 45, flash tank
                        // -5 to 10, medium evaporation -20 to 5, low evaporation -40 to -25. For
                        // example, a cool-gas value of 50 becomes 45.
                        if (selectedBaseModel.family.CategoryType == CategoryType.ObbemexBPV || selectedBaseModel.family.CategoryType == CategoryType.ObbemexHPV)
                        {
                            if (opConditions.CoolGasTemperature < 31)
                            {
                                opConditions.CoolGasTemperature = 31;
                            }
                            if (opConditions.CoolGasTemperature > 45)
                            {
                                opConditions.CoolGasTemperature = 45;
                            }
                            if (opConditions.FlashTankTemp < -5)
                            {
                                opConditions.FlashTankTemp = -5;
                            }
                            if (opConditions.FlashTankTemp > 10)
                            {
                                opConditions.FlashTankTemp = 10;
                            }
                            if (opConditions.EvapTempMT < -20)
                            {
                                opConditions.EvapTempMT = -20;
                            }
                            if (opConditions.EvapTempMT > 5)
                            {
                                opConditions.EvapTempMT = 5;
                            }
                            if (opConditions.EvapTempLT < -40)
                            {
                                opConditions.EvapTempLT = -40;
                            }
                            if (opConditions.EvapTempLT > -25)
                            {
                                opConditions.EvapTempLT = -25;
                            }
                        }
                        // Heat-reclaim models clamp the pressure drop to 0.1 to 1. With both
                        // temperatures as inputs, evaporation is clamped to -45 to 15 and
                        // condensing to 30 to 60, except that CO2 has no lower condensing limit.
                        if (selectedBaseModel.family.CategoryType == CategoryType.HeatReclaim)
                        {
                            if (opConditions.obbemexPD < 0.1)
                            {
                                opConditions.obbemexPD = 0.1;
                            }
                            if (opConditions.obbemexPD > 1)
                            {
                                opConditions.obbemexPD = 1;
                            }
                            if (opConditions.useEvapTemp && opConditions.useCondTemp)
                            {
                                if (opConditions.EvaporatingTemperature > 15)
                                {
                                    opConditions.EvaporatingTemperature = 15;
                                }
                                if (opConditions.EvaporatingTemperature < -45)
                                {
                                    opConditions.EvaporatingTemperature = -45;
                                }
                                if (opConditions.CondensingTemperature > 60)
                                {
                                    opConditions.CondensingTemperature = 60;
                                }
                                if (opConditions.CondensingTemperature < 30 && !selectedBaseModel.refrigerant.isCO2)
                                {
                                    opConditions.CondensingTemperature = 30;
                                }
                            }
                            else
                            {
                                // With pressure inputs, two copies are calculated at (-45, 30) and
                                // (15, 60), and their resulting values give the bounds. Each side
                                // is clamped in whichever mode it uses, temperature or pressure.
                                OpConditions opLow = new OpConditions(opConditions);
                                OpConditions opHigh = new OpConditions(opConditions);
                                
                                opLow.useEvapTemp = true;
                                opLow.useCondTemp = true;
                                opLow.EvaporatingTemperature = -45;
                                opLow.CondensingTemperature = 30;

                                opHigh.useEvapTemp = true;
                                opHigh.useCondTemp = true;
                                opHigh.EvaporatingTemperature = 15;
                                opHigh.CondensingTemperature = 60;
                                opLow.calculateCycle(selectedBaseModel.refrigerant);
                                opHigh.calculateCycle(selectedBaseModel.refrigerant);
                                if (opConditions.useEvapTemp)
                                {
                                    if (opConditions.EvaporatingTemperature > opHigh.EvaporatingTemperature)
                                    {
                                        opConditions.EvaporatingTemperature = opHigh.EvaporatingTemperature;
                                    }
                                    if (opConditions.EvaporatingTemperature < opLow.EvaporatingTemperature)
                                    {
                                        opConditions.EvaporatingTemperature = opLow.EvaporatingTemperature;
                                    }
                                }
                                else
                                {
                                    if (opConditions.EvaporatingPressure > opHigh.EvaporatingPressure)
                                    {
                                        opConditions.EvaporatingPressure = opHigh.EvaporatingPressure;
                                    }
                                    if (opConditions.EvaporatingPressure < opLow.EvaporatingPressure)
                                    {
                                        opConditions.EvaporatingPressure = opLow.EvaporatingPressure;
                                    }
                                }
                                if (opConditions.useCondTemp)
                                {
                                    if (opConditions.CondensingTemperature > opHigh.CondensingTemperature)
                                    {
                                        opConditions.CondensingTemperature = opHigh.CondensingTemperature;
                                    }
                                    if (opConditions.CondensingTemperature < opLow.CondensingTemperature)
                                    {
                                        opConditions.CondensingTemperature = opLow.CondensingTemperature;
                                    }
                                }
                                else
                                {
                                    if (opConditions.CondensingPressure > opHigh.CondensingPressure)
                                    {
                                        opConditions.CondensingPressure = opHigh.CondensingPressure;
                                    }
                                    if (opConditions.CondensingPressure < opLow.CondensingPressure)
                                    {
                                        opConditions.CondensingPressure = opLow.CondensingPressure;
                                    }
                                }
                            }
                        }
                    }
                    // Written back only when a model was resolved; the two branches below change
                    // conditions only when they were advanced.
                    project.SetOperatingConditions(opConditions);
                }
                else
                {
                    // An index the catalog cannot resolve is treated as no model: refrigerant and
                    // index are cleared, and any system view is removed.
                    project.Refrigerant = null;
                    project.BaseModelIndex = null;
                    if (opConditions.advanced)
                    {
                        ClearSystemView(ref opConditions);
                        project.SetOperatingConditions(opConditions);
                    }
                }
            }
            else
            {
                project.Refrigerant = null;

                if (opConditions.advanced)
                {
                    ClearSystemView(ref opConditions);
                    project.SetOperatingConditions(opConditions);
                }
            }
        }
        /// <summary>
        /// Only the ERP filter index is reset; the project is saved without validation.
        /// </summary>
        public void ResetDefaults(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.ErpFilterIndex = 0;

            UpdateCurrentProject(project, userId);
        }
        public void LoadCustomCondensingUnitsForUser(Guid userId)
        {
        }

        /// <summary>
        /// Clearing the flag lets validation write the optimized pressure again when the mode is
        /// turned on.
        /// </summary>
        public void SetOptimisedCOPModeForCurrentProject(Guid currentUserId, bool enabled)
        {
            var project = GetCurrentProject(currentUserId);
            project.MusselAutoMode = enabled;
            _optimizedP2Set = false;
            ValidateProject(ref project, currentUserId);

            UpdateCurrentProject(project, currentUserId);
        }

        // Validation methods

        protected bool HasLosses(OpConditions opConditions)
        {
            // A loss exists when any line loss or heat gain exceeds 0.0001 in magnitude. It also
            // exists when useAll is set and the useful superheat differs from the superheat by
            // more than that. For example, slpd 0.00005 counts as no loss. With useAll off, the
            // superheat difference is ignored.
            return Math.Abs(opConditions.slpd) > 0.0001 || Math.Abs(opConditions.dlpd) > 0.0001 || Math.Abs(opConditions.heatgain) > 0.0001 || (opConditions.useAll && Math.Abs(opConditions.Superheat - opConditions.UsefulSuperheat) > 0.0001);
        }
        /// <summary>
        /// After this, HasLosses is false whatever useAll holds, since every loss is zero and the
        /// useful superheat equals the superheat.
        /// </summary>
        protected void ClearSystemView(ref OpConditions opConditions)
        {
            opConditions.advanced = false;
            opConditions.slpd = 0;
            opConditions.dlpd = 0;
            opConditions.heatgain = 0;
            opConditions.UsefulSuperheat = opConditions.Superheat;
        }
        public bool IsAdvanceSearchMode(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            return project.IsAdvanceSearchMode;
        }
        /// <summary>
        /// Validates and saves only when the advanced filter was active; otherwise nothing is
        /// written.
        /// </summary>
        public void RemoveAdvanceSearchFilter(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            if (project.IsAdvanceSearchMode)
            {
                project.IsAdvanceSearchMode = false;
                ValidateProject(ref project, userId);

                _projectRepository.UpdateCurrentProject(project, userId);
            }
        }
        public bool IsTranscritValveSelectedForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            
            if (project != null)
            {
                var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                if (baseModel != null)
                {
                    // True only for HPV and BPV families; a missing project or model gives false.
                    return baseModel.family.CategoryType == CategoryType.ObbemexHPV || baseModel.family.CategoryType == CategoryType.ObbemexBPV;
                }
            }

            return false;
        }
        public bool IsOilManagementSelectedForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);

            if (project != null && project.View == ProductGroup.Components)
            {
                // These checks read AvailableComponentFamilies rather than Families, and return
                // false outside the Components view.
                return project.AvailableComponentFamilies.Any(f => f.CategoryType == CategoryType.OilManagement);
            }

            return false;
        }
        public bool IsSuctionLineFilterDrierForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);

            if (project != null && project.View == ProductGroup.Components)
            {
                return project.AvailableComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionLineFilterDrier);
            }

            return false;
        }
        public bool IsFilterDrierForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);

            if (project != null && project.View == ProductGroup.Components)
            {
                return project.AvailableComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionLineFilterDrier || f.CategoryType == CategoryType.LiquidLineFilterDrier);
            }

            return false;
        }
        public bool IsSuctionAccumulatorForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);

            if (project != null && project.View == ProductGroup.Components)
            {
                return project.AvailableComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionAccumulator);
            }

            return false;
        }
    }
}

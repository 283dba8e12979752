/*
 * Manages each user's current selection project. Every public operation loads the project through
 * IProjectRepository, changes some settings, usually runs ValidateProject, and writes the project
 * back. ValidateProject does most of the work: it narrows family and filter choices, gathers the
 * models that fit the selected refrigerants, power supplies and filters, keeps or replaces the
 * selected model, runs auto-selection when selection is not manual, and adjusts the operating
 * conditions for the chosen model. ISelectDataManager supplies models, refrigerants, power
 * supplies and selection lists, and ICustomDataRepository, when one is given, adds the user's
 * custom families. The preset helpers compare operating conditions with, or overwrite them from,
 * the OpCondsPresetManager sets, and _optimizedP2Set must be cleared before validation whenever
 * inputs change.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Families;
using SelectBusiness.Models;
using SelectBusiness.Models.Families;
using SelectBusiness.Mobile;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using Omu.ValueInjecter;

#endregion

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Holds no project of its own: every call takes a user id and reloads that user's current
    /// project from the repository, so the public methods can be called in any order. The only
    /// value carried from one call to the next is the _optimizedP2Set flag on this instance.
    /// </summary>
    public class ProjectManager : IProjectManager
    {
        #region Private Members
        /// <summary>
        /// Reads and stores the per-user current project. Each setter below finishes by handing its
        /// changed project back through UpdateCurrentProject, which writes to this repository
        /// without validating.
        /// </summary>
        private IProjectRepository _projectRepository;
        /// <summary>
        /// Catalogue of models, refrigerants, power supplies, speed limits and selection lists.
        /// Every lookup of a model by index, and every capacity or load ratio used during
        /// auto-selection, comes through this object.
        /// </summary>
        private ISelectDataManager _selectData;
        /// <summary>
        /// Stays null when the two-argument constructor is used. Each use checks for null first and
        /// then either uses an empty custom family list or skips custom family handling entirely.
        /// </summary>
        private ICustomDataRepository _customData;
        /// <summary>
        /// ValidateProject sets this to true once it has written an optimized condensing pressure
        /// for a compressor in OptimizedPressureMode. While it stays true, later validations keep
        /// that pressure unless the stored pressure is NaN or infinite. Setters that change inputs
        /// reset it to false before validating, so the pressure is worked out again for the new
        /// settings.
        /// </summary>
        private bool _optimizedP2Set = false;
        #endregion

        #region Public Methods

        #region Get current project
        /// <summary>
        /// Gets the current project for this user
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        private ProjectModel GetCurrentProject(Guid userId)
        {
            // Validates by default, so the project returned here has already been through
            // ValidateProject and has its ValidForAsercomPreset flag refreshed.
            return this.GetCurrentProject(userId, true);
        }

        /// <summary>
        /// With validate set to false the stored project comes back exactly as the repository holds
        /// it. Callers that change fields and then run ValidateProject themselves use this form, so
        /// validation runs once, on the updated values, instead of also running on the stale ones.
        /// </summary>
        private ProjectModel GetCurrentProject(Guid userId, bool validate)
        {
            // May be null when the repository holds no project for this user. Validation is then
            // skipped and null is returned, which SetExternalQuerySettings and SetCustomFamilies
            // check for.
            var project = this._projectRepository.GetCurrentProject(userId);
            if (project != null && validate)
            {
                // ValidateProject can replace the selected model or clear it, so the Asercom check
                // has to come after it and read the final BaseModelIndex.
                this.ValidateProject(ref project, userId);
                // Without a selected model there is no compressor to test, so the flag is cleared
                // instead of calling ValidForAsercomPreset.
                if (project.BaseModelIndex != null)
                {
                    project.ValidForAsercomPreset = this.ValidForAsercomPreset(project);
                }
                else
                {
                    project.ValidForAsercomPreset = false;
                }
            }
            return project;
        }
        #endregion
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="projectRepository"></param>
        /// <param name="selectData"></param>
        public ProjectManager(IProjectRepository projectRepository, ISelectDataManager selectData)
        {
            // This form leaves _customData null, so projects handled by this instance never load
            // custom families, and custom family grouping in ValidateProject is skipped.
            this._projectRepository = projectRepository;
            this._selectData = selectData;
        }

        /// <summary>
        /// Constructor with custom data
        /// </summary>
        /// <param name="projectRepository"></param>
        /// <param name="selectData"></param>
        /// <param name="customData"></param>
        public ProjectManager(IProjectRepository projectRepository, ISelectDataManager selectData, ICustomDataRepository customData)
        {
            // Same as the two-argument constructor, but custom families become available to
            // auto-selection, validation and the auto-select model name whenever a project has
            // ShowCustomFamilies set.
            this._projectRepository = projectRepository;
            this._selectData = selectData;
            this._customData = customData;
        }

        /// <summary>
        /// Updates the current project
        /// </summary>
        /// <param name="project"></param>
        public void UpdateCurrentProject(ProjectModel project, Guid userId) 
        {
            // Stores the project exactly as given. No validation runs here, so a caller that
            // changed selection inputs must call ValidateProject first if it wants the stored
            // model and conditions to be consistent.
            this._projectRepository.UpdateCurrentProject(project, userId);
        }

        #region Solver Routines
        /// <summary>
        /// Figure out which families should be displayed
        /// </summary>
        /// <param name="project"></param>
        /// <param name="view"></param>
        /// <param name="visibility"></param>
        /// <returns></returns>
        private FamilyDisplayModel GetFamilyVisibility(ProjectModel project, ProductGroup view, Dictionary<string, bool> visibility)
        {
            List<FamilySectionModel> sections;
            // The display model is built from the project, and the switch then picks the section
            // list that belongs to the requested view. A view outside the three groups gets an
            // empty list, so the display model comes back with no visibility applied.
            FamilyDisplayModel fdm = project.GetFamilyDisplay();
            switch (view)
            {
                case ProductGroup.Compressors:
                    sections = fdm.CompressorSections;
                    break;
                case ProductGroup.CondensingUnits:
                    sections = fdm.CondensingUnitSections;
                    break;
                case ProductGroup.Components:
                    sections = fdm.ComponentSections;
                    break;
                default:
                    sections = new List<FamilySectionModel>();
                    break;
            }
            

            // Visibility keys are the section enum value as an integer, and for a group the
            // section and group values joined by an underscore. For example, a section whose value
            // is 3 is keyed "3", and its group with value 5 is keyed "3_5". A section or group
            // missing from the map keeps its current IsShown.
            foreach (var section in sections) {
                string sectionId = ((Int32) section.Section).ToString();
                if (visibility.ContainsKey(sectionId)) {
                    section.IsShown = visibility[sectionId];
                }

                foreach (var group in section.Groups) {
                    string groupId = $"{(Int32) section.Section}_{(Int32) @group.Group}";
                    if (visibility.ContainsKey(groupId)) {
                        @group.IsShown = visibility[groupId];
                    }
                }
            }

            return fdm;
        }

        /// <summary>
        /// Updates the current project
        /// </summary>
        public void UpdateCurrentProject(IWebProjectSettings settings, Guid userId, MeasurementUnits units)
        {
            // Loaded without validation because this method validates once near the end, with
            // operating-condition limits enforced, after every setting has been copied in.
            ProjectModel project = this.GetCurrentProject(userId, false);

            project.View = settings.View;

            // Default ceiling in Hz for the requested speed. Only the compressor view replaces it
            // with the selected model's maximum, and the condensing unit view skips the ceiling
            // check entirely, so this 70 Hz default only affects components.
            decimal maxFrequency = new decimal(70.0); //Hz
            double nominalSpeed = (double)settings.NominalSpeed;

            // Only the settings of the active product group are written. The family, model and
            // filter choices saved for the other two groups therefore survive a switch between
            // views.
            if (settings.View == ProductGroup.CondensingUnits)
            {
                var familyData = this.GetFamilyVisibility(project, ProductGroup.CondensingUnits, settings.Visibility);

                // The group visibility stored on the project comes from the display model after
                // the client map was applied, not straight from the client map.
                project.CondensingUnitGroupVisibility = familyData.CondensingUnitGroupVisibility;
                project.CondensingUnitFamilyIndexes = settings.FamilyData;
                project.CondensingUnitIndex = settings.SelectedModelIndex;
                project.ErpFilterIndex = settings.ErpFilterIndex;
            }

            if (settings.View == ProductGroup.Compressors)
            {
                var familyData = this.GetFamilyVisibility(project, ProductGroup.Compressors, settings.Visibility);
                // After the client map is applied, every group in the semi-hermetic section is
                // forced visible again, so that section cannot be hidden one group at a time
                // through this path.
                var semiHermeticCompressorSection = familyData.CompressorSections.FirstOrDefault(s => s.Section == FamilySection.SemiHermeticCompressors);
                if(semiHermeticCompressorSection != null) {
                    foreach(var group in semiHermeticCompressorSection.Groups) {
                        group.IsShown = true;
                    }
                }

                project.CompressorGroupVisibility = familyData.CompressorGroupVisibility;
                project.ShowCustomFamilies = settings.ShowCustomFamilies;
                project.ARISelected = settings.AhriSelected;
                project.ModelFilterIndex = settings.ModelFilterIndex;
                project.EviSetupFilterIndex = settings.EviSetupFilterIndex;
                project.CompressorFamilyIndexes = settings.FamilyData;
                project.CompressorIndex = settings.SelectedModelIndex;
                project.CustomFamilyIndexes = settings.CustomFamilyData;
                // A null selected model index is passed as 0. The limit returned depends on the
                // model and on the requested percent loaded, and it becomes the ceiling for the
                // speed clamp below.
                maxFrequency = this._selectData.MaxSpeedHzForCompressorIndex(settings.SelectedModelIndex.GetValueOrDefault(), settings.PercentLoaded);
            }

            if (settings.View == ProductGroup.Components)
            {
                var familyData = this.GetFamilyVisibility(project, ProductGroup.Components, settings.Visibility);

                project.ComponentGroupVisibility = familyData.ComponentGroupVisibility;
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
                // A missing OpConds object leaves bubble condensing temperature off.
                project.CondIsTempBubble = settings.OpConds?.UseCondTempBubble ?? false;
            }

            project.ManualSelection = !settings.UseRequirement;
            // Requirement and pressure difference arrive in the user's units and are stored in SI.
            // Each ConvertToSI call below follows the same rule, with the Params argument naming
            // the kind of quantity.
            project.Requirement = UnitConversions.ConvertToSI(settings.Requirement, Params.Capacity, units);
            project.RequiredPressureDiff = UnitConversions.ConvertToSI(settings.RequiredPressureDiff, Params.PressureDiff, units);
            project.CapRequirementType = settings.CapRequirementType;
            project.IsFixSpeedRunning = settings.IsFixSpeedRunning;
            project.CycleOptionIndex = settings.CycleOptionSelection;

            // Looked up from the incoming settings rather than from the project, so it reflects
            // the model the client currently shows. It is null when no model is selected, and each
            // use below checks for that.
            BaseModel baseModel = this._selectData.GetBaseModelByIndex(settings.SelectedModelIndex, settings.View);

            OpConditions opConditions = project.OperatingConditions;
            // When the client sends preset conditions, they overwrite the stored conditions first.
            // The individual flags and values set after this line are applied on top of the
            // preset, so they win over it.
            if(settings.OpConds != null) {
                this.SetOpCondsToPreset(ref opConditions, settings.OpConds, units);
            }
            // The glide protocol is rebuilt on every update: MidPoint when the client asks for it,
            // otherwise DewPoint.
            opConditions.RefrigerantProtocol = settings.UseMidPoint ? GlideRefrigerantProtocol.MidPoint : GlideRefrigerantProtocol.DewPoint;
            // A cap requirement type of 2 means a heating requirement; any other value
            // means cooling power.
            opConditions.CapRequirementType = settings.CapRequirementType == (int)CapacityRequirementType.Heating ? CapacityRequirementType.Heating : CapacityRequirementType.Cooling;

            // When the speed unit changes, the value typed in the old unit is converted into the
            // new one first. The step below then reads a value in the unit the index now names.
            // Index 0 converts from RPM to Hz and index 1 from Hz to RPM, and any other index
            // leaves the value unconverted.
            if (settings.SpeedTypeIndex != project.SpeedTypeIndex)
            {
                project.SpeedTypeIndex = settings.SpeedTypeIndex;
                switch (project.SpeedTypeIndex)
                {
                    case 0: // Hertz
                        settings.Speed = (decimal) UnitConversions.ConvertRpmToHz((double)settings.Speed, settings.PowerFrequency, nominalSpeed);
                        break;
                    case 1: // RPM
                        settings.Speed = (decimal) UnitConversions.ConvertHzToRpm((double)settings.Speed, settings.PowerFrequency, nominalSpeed);
                        break;
                }
            }

            // The stored conditions always hold speed in Hz, so a value given in RPM is converted
            // using the power frequency and the nominal speed.
            decimal actualDesiredFrequency = settings.Speed;
            if (settings.SpeedTypeIndex == (int)SpeedType.SpeedTypeRpm)
            {
                actualDesiredFrequency = (decimal) UnitConversions.ConvertRpmToHz((double)settings.Speed, settings.PowerFrequency, nominalSpeed);
            }
            
            // Nominal speed comes from the selected model when there is one, and from the client's
            // value otherwise.
            project.NominalSpeed = baseModel?.NominalSpeed ?? nominalSpeed;
            // Example: a desired 85 Hz with a compressor maximum of 70 Hz stores 70 Hz, while 60
            // Hz is stored unchanged. Condensing units always keep the requested frequency
            // whatever the ceiling.
            if(settings.View != ProductGroup.CondensingUnits && actualDesiredFrequency > maxFrequency) {
                opConditions.SpeedHz = (Double)maxFrequency;
            }
            else {
                opConditions.SpeedHz = (Double)actualDesiredFrequency;
            }
            // Percent loaded is copied as sent. Unlike the desktop path, no lower floor is applied
            // here.
            opConditions.percentLoaded = settings.PercentLoaded;
            // The booster cycle is used only when the model supports it and the booster option is
            // chosen. With no model selected it is off.
            opConditions.useBoosterCycle = (baseModel != null && baseModel.IsBoosterCycleCompatible) && settings.CycleOptionSelection == (int)SystemCycleOptions.BoosterSystem;
            // The economizer needs a model that is both IsNewCoolMediumTemp and EVI, and the
            // economizer heat exchanger EVI setup must be selected.
            opConditions.useEconomizer = baseModel != null && baseModel.IsNewCoolMediumTemp && baseModel != null && baseModel.isEVI() && (settings.EviSetupFilterIndex == (int)MusselEviSetupOptions.EconomizerHX);
            opConditions.FlashTankAbsPressure = UnitConversions.ConvertToSI((Double) settings.FlashTankPressure, Params.EvapPressure, units);
            // DeltaTEconomizer and EconomizerSuperHeat are read through .Value, so the client must
            // send both on every update.
            opConditions.deltaTHX = UnitConversions.ConvertToSI((Double) settings.DeltaTEconomizer.Value, Params.TempDiff, units);
            opConditions.HXsh = UnitConversions.ConvertToSI((Double) settings.EconomizerSuperHeat.Value, Params.TempDiff, units);

            // System-charge inputs are copied only for a condensing unit whose SystemCharge is
            // set. The cast relies on every base model in this view being a CondensingUnit.
            if (settings.View == ProductGroup.CondensingUnits && baseModel != null && ((CondensingUnit)baseModel).SystemCharge != null)
            {
                opConditions.liquidLineDiameter = UnitConversions.ConvertToSI(settings.LiquidLineDiameter, Params.SystemChargeInputDiameter, units);
                opConditions.liquidLineLength = UnitConversions.ConvertToSI(settings.LiquidLineLength, Params.SystemChargeInputLength, units);
                opConditions.suctionLineDiameter = UnitConversions.ConvertToSI(settings.SuctionLineDiameter, Params.SystemChargeInputDiameter, units);
                opConditions.suctionLineLength = UnitConversions.ConvertToSI(settings.SuctionLineLength, Params.SystemChargeInputLength, units);
                opConditions.evaporatorInnerVol = settings.EvaporatorInnerVolume;
                // The filling level arrives as a percentage and is stored as a fraction, so 80
                // becomes 0.8.
                opConditions.evaporatorFillingLevel = settings.EvaporatorFillingLevel / 100.0;
            }

            // Written back before validation so that ValidateProject sees the new conditions when
            // it adjusts them for the model.
            project.OperatingConditions = opConditions;

            // The EVI setup filter is kept only in the compressor view, and there only if the
            // model is not a Compressor without IsNewCoolMediumTemp. With no model in the
            // compressor view it is kept. Every other case resets it to 0.
            project.EviSetupFilterIndex = settings.EviSetupFilterIndex;
            if (project.View != ProductGroup.Compressors
                || baseModel != null && (baseModel is Compressor && !((Compressor)baseModel).IsNewCoolMediumTemp))
            {
                project.EviSetupFilterIndex = 0;
            }

            // Refrigerant indexes the catalogue cannot resolve are dropped without notice. If none
            // resolve, an empty list is stored, and validation then finds no valid models.
            List<Refrigerant> refrigerants = new List<Refrigerant>();
            foreach (int index in settings.RefrigerantIndexes)
            {
                var refrigerant = this._selectData.GetRefrigerantByIndex(index);
                if (refrigerant != null)
                {
                    refrigerants.Add(refrigerant);
                }
            }
            project.SelectedRefrigerants = refrigerants;

            // Power supplies do not apply to components, so the components view leaves the stored
            // supply selection and frequency untouched.
            if (settings.View != ProductGroup.Components) {
                var powerSupplies = new List<PowerSupply>();

                //Search filters are applied, then the selected power frequency isn't updated yet, so handle this case here.
                if(settings.SearchFilter != null) {
                    // Both frequency lists are stored. Each one is assigned while PowerFrequency
                    // holds its own value, and the frequency requested by the client is put back
                    // right after this branch.
                    project.PowerFrequency = 50;
                    foreach (int index in settings.PowerSupply50Indexes)
                    {
                        var powerSupply = this._selectData.GetPowerSupplyByIndex(index);
                        if (powerSupply != null)
                        {
                            powerSupplies.Add(powerSupply);
                        }
                    }
                    project.SelectedPowerSupplies = powerSupplies;
                    powerSupplies = new List<PowerSupply>();
                    project.PowerFrequency = 60;
                    foreach (int index in settings.PowerSupply60Indexes)
                    {
                        var powerSupply = this._selectData.GetPowerSupplyByIndex(index);
                        if (powerSupply != null)
                        {
                            powerSupplies.Add(powerSupply);
                        }
                    }
                    project.SelectedPowerSupplies = powerSupplies;
                }
                //Normal flows - if the power frequency has been updated then we'd have already updated the list in the call to SetSelectedPowerSupplies when the frequency changed before
                else if (project.PowerFrequency == settings.PowerFrequency) {
                    foreach (int index in settings.PowerFrequency == 50 ? settings.PowerSupply50Indexes : settings.PowerSupply60Indexes)
                    {
                        var powerSupply = this._selectData.GetPowerSupplyByIndex(index);
                        if (powerSupply != null)
                        {
                            powerSupplies.Add(powerSupply);
                        }
                    }
                    project.SelectedPowerSupplies = powerSupplies;
                }
                // Always set last, so the project ends on the client's frequency whichever branch
                // ran.
                project.PowerFrequency = settings.PowerFrequency;

                // The project's power supply follows the selected model when there is one, and the
                // client's choice otherwise.
                project.PowerSupplyIndex = baseModel != null ? baseModel.powerSupply.index : settings.PowerSupplyIndex;
            }

            // Location and electricity costs are copied as sent, including nulls.
            project.Location = settings.Location;
            project.DayElectricityCost = settings.DayElectricityCost;
            project.NightElectricityCost = settings.NightElectricityCost;
            project.MusselAutoMode = settings.IsCOPAutoModeEnabled;
            // Cleared so that validation recalculates the optimized condensing pressure for the
            // new inputs.
            this._optimizedP2Set = false;

            // Search filter fields are copied only when a filter is sent. Otherwise the previous
            // filter stays in force when validation narrows the model list.
            if(settings.SearchFilter != null) {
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

            // The true argument enforces model limits on the conditions. Validation can change the
            // selected model and clamp the conditions before the losses below are worked out.
            this.ValidateProject(ref project, userId, true);

            // Read again after validation because ValidateProject may have rewritten the
            // conditions.
            opConditions = project.GetCurrentOperationConditions();
            // Check for any losses
            if (settings.View == ProductGroup.CondensingUnits && baseModel != null && !baseModel.isHlr)
            {
                opConditions.advanced = false;
            } else {
                // Advanced is on when any loss value is positive, or when UseAll is null or false
                // and the useful superheat differs from the superheat. For example, a suction line
                // pressure drop of 0.2 alone turns it on, while all losses at 0 with UseAll true
                // leave it off.
                opConditions.advanced = (settings.SuctionLinePd != null && settings.SuctionLinePd > 0)
                                    || (settings.DischargeLinePd != null && settings.DischargeLinePd > 0)
                                    || (settings.EviLiquidLineTempRise != null && settings.EviLiquidLineTempRise > 0)
                                    || ((settings.UseAll == null || !settings.UseAll.Value)
                                        && settings.UsefulSuperheat != opConditions.Superheat);
            }

            // Keep advanced OFF for CU and components
            // only update Adv flags on useful superheat values, if Adv flags are ON
            if (settings.View != ProductGroup.CondensingUnits || (baseModel != null && baseModel.isHlr))
            {
                // Client loss values are kept only when advanced is on, the view is not components
                // and no booster cycle is used. Null client values become 0 through
                // GetValueOrDefault, and suction gas return input is switched on.
                if (opConditions.advanced && settings.View != ProductGroup.Components && !opConditions.useBoosterCycle)
                {
                    opConditions.useAll = settings.UseAll.GetValueOrDefault();
                    opConditions.UsefulSuperheat = settings.UsefulSuperheat.GetValueOrDefault();
                    opConditions.slpd = settings.SuctionLinePd.GetValueOrDefault();
                    opConditions.dlpd = settings.DischargeLinePd.GetValueOrDefault();
                    opConditions.heatgain = settings.EviLiquidLineTempRise.GetValueOrDefault();
                    opConditions.useSGR = true;
                }
                else
                {
                    // Otherwise losses are zeroed and useful superheat follows superheat, which is
                    // exactly the state HasLosses treats as loss free.
                    opConditions.useAll = true;
                    opConditions.UsefulSuperheat = opConditions.Superheat;
                    opConditions.slpd = 0.0;
                    opConditions.dlpd = 0.0;
                    opConditions.heatgain = 0.0;
                }
            }

            // These loss settings are stored after validation and are not validated again before
            // saving.
            project.SetOperatingConditions(opConditions);

            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Updates the current project
        /// </summary>
        public void UpdateCurrentProject(IDesktopProjectSettings settings, Guid userId, MeasurementUnits units)
        {
            // Loaded unvalidated. The method validates once after all settings are copied, and
            // enforces condition limits only when the view or the selected model changed.
            ProjectModel project = this.GetCurrentProject(userId, false);

            // The change flags are taken before any field is overwritten, because they compare the
            // stored project with the incoming settings.
            bool viewIsUpdated = project.View != settings.View;
            bool indexOfSelectedModelIsUpdated = false;
            // Parsed as (!ARISelected) == RegionIsAhri, so it is true exactly when the stored
            // region flag differs from the incoming one.
            bool arisSelectionIsUpdated = !project.ARISelected == settings.RegionIsAhri;

            // The preset flags are captured now because, further down, they decide whether the
            // matching temperature preset is reapplied for a new region.
            bool isHighTemp = settings.IsHighTempPreset;
            bool isMedTemp = settings.IsMediumTempPreset;
            bool isLowTemp = settings.IsLowTempPreset;

            project.View = settings.View;

            // Visibility for all three product groups is taken from the desktop families model on
            // every update, not only for the active view.
            project.CompressorGroupVisibility = settings.Families.GetCompressorVisibility();
            project.CondensingUnitGroupVisibility = settings.Families.GetCondensingUnitVisibility();
            project.ComponentGroupVisibility = settings.Families.GetComponentVisibility();

            project.ShowCustomFamilies = settings.ShowCustomFamilies;

            project.MusselAutoMode = settings.MusselAutoMode;

            project.IsFixSpeedRunning = settings.IsFixSpeedRunning;

            // Unlike the web path, the search filter is always copied here, so SearchFilter must
            // be present.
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

            // Defaults to 70 Hz. The condensing unit and compressor branches replace it with the
            // limit for the chosen model, and components keep this default.
            decimal maxFrequencyHz = new decimal(70.0); //Hz
            double nominalSpeed = (double)settings.NominalSpeed;

            if(settings.View == ProductGroup.CondensingUnits) {
                // Families are gathered across every section and group. The indexes of the
                // selected ones are joined with commas in that order, so selected families 4 and 9
                // give "4,9", and no selection gives an empty string.
                var families = new List<IFamilyViewModel>();
                foreach (var section in settings.Families.CondensingUnitSections) {
                    foreach (var fam in section.Groups) {
                        families.AddRange(fam.Families);
                    }
                }

                var familyIndexes = new StringBuilder();
                foreach (var family in families) {
                    if (family.IsSelected) {
                        if (familyIndexes.Length > 0) {
                            familyIndexes.Append(",");
                        }
                        familyIndexes.Append(family.Index);
                    }
                }

                project.CondensingUnitFamilyIndexes = familyIndexes.ToString();

                // True when the stored index differs from the incoming one, including a change
                // from a model to none or from none to a model.
                indexOfSelectedModelIsUpdated = project.CondensingUnitIndex != settings.SelectedCondensingUnit?.BaseModel?.Index;
                if(settings.SelectedCondensingUnit != null) {
                    project.CondensingUnitIndex = settings.SelectedCondensingUnit?.BaseModel?.Index;
                    // The chosen unit's own speed limit becomes the ceiling for the clamp further
                    // down.
                    maxFrequencyHz = this._selectData.MaxSpeedHzForCondensingUnitIndex(project.CondensingUnitIndex.Value);
                }
                else {
                    project.CondensingUnitIndex = null;
                    // With no unit selected, the ceiling is the requested speed value as sent.
                    maxFrequencyHz = settings.Speed;
                }

                // The ERP filter is stored only in the condensing unit view.
                project.ErpFilterIndex = settings.ErpFilterIndex;
            }
            else if(settings.View == ProductGroup.Components) {
                var families = new List<IFamilyViewModel>();
                foreach (var section in settings.Families.ComponentSections) {
                    foreach (var fam in section.Groups) {
                        families.AddRange(fam.Families);
                    }
                }

                var familyIndexes = new StringBuilder();
                foreach (var family in families) {
                    if (family.IsSelected) {
                        if (familyIndexes.Length > 0) {
                            familyIndexes.Append(",");
                        }
                        familyIndexes.Append(family.Index);
                    }
                }

                project.ComponentFamilyIndexes = familyIndexes.ToString();
                // Same comparison as for condensing units, made before the stored index is
                // overwritten.
                indexOfSelectedModelIsUpdated = project.ComponentIndex != settings.SelectedComponent?.BaseModel?.Index;
                if(settings.SelectedComponent != null) {
                    project.ComponentIndex = settings.SelectedComponent?.BaseModel?.Index;
                }
                else {
                    project.ComponentIndex = null;
                }

                // The desktop sends list positions. Each one is translated into the filter value
                // at that position in the matching ValveFiltersViewModel list.
                var valveFilterHelper = new ValveFiltersViewModel();
                project.SelectedValveConnectionType = this.GetValveFilterValueFromDesktopIndex(valveFilterHelper.ConnectionType, settings.SelectedValveConnectionType);
                project.SelectedValveEqualizerType = this.GetValveFilterValueFromDesktopIndex(valveFilterHelper.EqualizerLineType, settings.SelectedValveEqualizerType);
                project.SelectedValveMOPFlag = this.GetValveFilterValueFromDesktopIndex(valveFilterHelper.MOPFlag, settings.SelectedValveMOPFlag);
                project.SelectedValveSystemOfUnits = this.GetValveFilterValueFromDesktopIndex(valveFilterHelper.SystemOfUnits, settings.SelectedValveSystemOfUnits);
                project.SelectedValveValveType = this.GetValveFilterValueFromDesktopIndex(valveFilterHelper.ValveType, settings.SelectedValveValveType);
                project.SelectedManufacturerFilter = settings.SelectedComponentManufacturer;
                project.SelectedGroupFilter = settings.SelectedComponentGroup;
                project.SelectedCompModelFilter = settings.SelectedComponentCompressorModel;
                // Bubble condensing temperature is copied only in the components view.
                project.CondIsTempBubble = settings.CondIsTempBubble;
            }
            else {
                var families = new List<IFamilyViewModel>();
                foreach (var section in settings.Families.CompressorSections) {
                    foreach (var fam in section.Groups) {
                        families.AddRange(fam.Families);
                    }
                }

                var familyIndexes = new StringBuilder();
                foreach (var family in families) {
                    if (family.IsSelected) {
                        if (familyIndexes.Length > 0) {
                            familyIndexes.Append(",");
                        }
                        familyIndexes.Append(family.Index);
                    }
                }

                project.CompressorFamilyIndexes = familyIndexes.ToString();
                // Same change test for compressors, made before the stored index is overwritten.
                indexOfSelectedModelIsUpdated = project.CompressorIndex != settings.SelectedCompressor?.BaseModel?.Index;
                if(settings.SelectedCompressor != null) {
                    project.CompressorIndex = settings.SelectedCompressor?.BaseModel?.Index;
                }
                else {
                    project.CompressorIndex = null;
                }

                // Custom families are tracked by their Guid IDs, not by integer index, and only
                // the ticked ones are stored.
                var selectedCustomFamilies = new List<Guid>();
                foreach(var cf in settings.CustomFamilies) {
                    if(cf.IsSelected) {
                        selectedCustomFamilies.Add(cf.ID);
                    }
                }
                project.SetCustomFamilyIndexes(selectedCustomFamilies);

                // A missing compressor index is looked up as 0, with percent loaded cast to an
                // integer.
                maxFrequencyHz = this._selectData.MaxSpeedHzForCompressorIndex(project.CompressorIndex.GetValueOrDefault(), (int)settings.PercentLoaded);
            }
            // A view change always counts as a model change, so validation then enforces condition
            // limits.
            if (viewIsUpdated)
            {
                indexOfSelectedModelIsUpdated = true;
            }

            // Resolved through the project's BaseModelIndex for its view after the indexes above
            // were set, so it reflects the model now chosen. It is null when none is chosen.
            BaseModel baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            project.UseMidPointForGlide = settings.UseMidPoint;

            // Every condition below is converted from the user's units to SI. The Params argument
            // names the kind of quantity, so pressures use EvapPressure and temperature
            // differences use TempDiff.
            OpConditions opConditions = project.GetCurrentOperationConditions();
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
            // useLiq is true exactly when subcooling is not used, so exactly one of liquid
            // temperature and subcooling is marked as the input.
            opConditions.useLiq = !settings.UseSubcooling;
            opConditions.useSGR = settings.UseSGR;
            opConditions.CapRequirementType = settings.SelectedCapRequirementType;

            // Same booster and economizer rules as the web path, but checked against the model
            // resolved from the project.
            opConditions.useBoosterCycle = (baseModel != null && baseModel.IsBoosterCycleCompatible) && settings.CycleOptionSelection == (int)SystemCycleOptions.BoosterSystem;
            opConditions.useEconomizer = baseModel != null && baseModel.IsNewCoolMediumTemp && baseModel != null && baseModel.isEVI() && (settings.EviSetupFilterIndex == (int)MusselEviSetupOptions.EconomizerHX);
            opConditions.FlashTankAbsPressure = UnitConversions.ConvertToSI((Double) settings.InputFlashTankPressure, Params.EvapPressure, units);
            opConditions.deltaTHX = UnitConversions.ConvertToSI((Double) settings.DeltaTEconomizer, Params.TempDiff, units);
            opConditions.HXsh = UnitConversions.ConvertToSI((Double) settings.EconomizerSuperHeat, Params.TempDiff, units);

            // Booster-related capacities and temperatures are overwritten only when those inputs
            // are shown. Hidden fields keep their stored values.
            if (settings.ShowCVInputs)
            {
                opConditions.EvapCapacityMT = UnitConversions.ConvertToSI((double)settings.EvapCapacityMT, Params.Capacity, units);
                opConditions.EvapCapacityLT = UnitConversions.ConvertToSI((double)settings.EvapCapacityLT, Params.Capacity, units);
                opConditions.FlashTankTemp = UnitConversions.ConvertToSI((double)settings.InputFlashTankTemp, Params.Temperature, units);
                opConditions.EvapTempMT = UnitConversions.ConvertToSI((double)settings.EvapTempMT, Params.Temperature, units);
                opConditions.EvapTempLT = UnitConversions.ConvertToSI((double)settings.EvapTempLT, Params.Temperature, units);
            }

            // Advanced is forced off for components, and for condensing units that have no
            // selection or are not HLR. Otherwise it follows the system view toggle.
            if ((settings.View == ProductGroup.CondensingUnits && (settings.SelectedCondensingUnit == null || !settings.SelectedCondensingUnit.BaseModel.IsHLR))
                || settings.View == ProductGroup.Components)
            {
                opConditions.advanced = false;
            }
            else
            {
                opConditions.advanced = settings.SystemView;
            }

            if (settings.View == ProductGroup.CondensingUnits && settings.SelectedCondensingUnit != null)
            {
                // System-charge inputs are taken only when the selected unit is system-charge
                // compatible. The filling level percentage becomes a fraction, so 80 becomes 0.8.
                if (settings.SelectedCondensingUnit.BaseModel?.IsSystemChargeCompatible ?? false)
                {
                    opConditions.liquidLineDiameter = UnitConversions.ConvertToSI((double)settings.LiquidLineDiameter, Params.SystemChargeInputDiameter, units);
                    opConditions.liquidLineLength = UnitConversions.ConvertToSI((double)settings.LiquidLineLength, Params.SystemChargeInputLength, units);
                    opConditions.suctionLineDiameter = UnitConversions.ConvertToSI((double)settings.SuctionLineDiameter, Params.SystemChargeInputDiameter, units);
                    opConditions.suctionLineLength = UnitConversions.ConvertToSI((double)settings.SuctionLineLength, Params.SystemChargeInputLength, units);
                    opConditions.evaporatorInnerVol = (double)settings.EvaporatorInnerVol;
                    opConditions.evaporatorFillingLevel = (double)settings.EvaporatorFillingLevel / 100.0;
                }
            }

            // Losses are kept only in advanced mode without a booster cycle, and useAll is then
            // forced off. Otherwise they are zeroed and useful superheat follows superheat, so
            // HasLosses reports none.
            if (opConditions.advanced && !opConditions.useBoosterCycle)
            {
                opConditions.UsefulSuperheat = UnitConversions.ConvertToSI((double)settings.UsefulSuperheat, Params.TempDiff, units);
                opConditions.useAll = false;
                opConditions.slpd = UnitConversions.ConvertToSI((double)settings.SuctionLinePd, Params.TempDiff, units);
                opConditions.dlpd = UnitConversions.ConvertToSI((double)settings.DischargeLinePd, Params.TempDiff, units);
                opConditions.heatgain = UnitConversions.ConvertToSI((double)settings.LiquidLineTempRise, Params.TempDiff, units);
            }
            else
            {
                opConditions.UsefulSuperheat = opConditions.Superheat;
                opConditions.useAll = true;
                opConditions.dlpd = 0.0;
                opConditions.slpd = 0.0;
                opConditions.heatgain = 0.0;
            }

            // A variable-speed synchronous model whose settings say it is not synchronous switches
            // the client to RPM. If the stored speed type was Hz, this also triggers the
            // conversion below.
            if (baseModel != null && baseModel.isVariableSpeed() && baseModel.IsSynchronous() != settings.IsSynchronous && baseModel.IsSynchronous())
            {
                settings.SpeedTypeIndex = (int)SpeedType.SpeedTypeRpm;
            }

            // When the unit index changes, the speed value is converted from the old unit into the
            // new one, using the selected power frequency.
            if (settings.SpeedTypeIndex != project.SpeedTypeIndex)
            {
                project.SpeedTypeIndex = settings.SpeedTypeIndex;
                switch (project.SpeedTypeIndex)
                {
                    case 0: // Hertz
                        settings.Speed = (decimal) UnitConversions.ConvertRpmToHz((double)settings.Speed, (int)settings.SelectedPowerFrequency, nominalSpeed);
                        break;
                    case 1: // RPM
                        settings.Speed = (decimal) UnitConversions.ConvertHzToRpm((double)settings.Speed, (int)settings.SelectedPowerFrequency, nominalSpeed);
                        break;
                }
            }

            decimal actualDesiredFrequency = settings.Speed;
            // Ends in Hz: an RPM value is converted before it is compared with the ceiling.
            if (settings.SpeedTypeIndex == (int)SpeedType.SpeedTypeRpm)
            {
                actualDesiredFrequency = (decimal) UnitConversions.ConvertRpmToHz((double)settings.Speed, (int)settings.SelectedPowerFrequency, nominalSpeed);
            }

            project.NominalSpeed = baseModel?.NominalSpeed ?? nominalSpeed;
            // Example: 80 Hz requested against a 70 Hz limit stores 70 Hz.
            if (actualDesiredFrequency > maxFrequencyHz)
            {
                opConditions.SpeedHz = (Double)maxFrequencyHz;
            }
            else
            {
                opConditions.SpeedHz = (Double)actualDesiredFrequency;
            }

            opConditions.percentLoaded = (int)settings.PercentLoaded;
            // Part load has a floor of 10 percent, so 5 becomes 10 while 50 stays 50.
            if (opConditions.percentLoaded < 10)
            {
                opConditions.percentLoaded = 10;
            }

            // Conditions are stored before the region preset logic, which reads them from the
            // project and rewrites them through SetToDefaultConditions.
            project.SetOperatingConditions(opConditions);

            // Same EVI setup rule as the web path: kept only in the compressor view and only if
            // the model is not a Compressor without IsNewCoolMediumTemp.
            project.EviSetupFilterIndex = settings.EviSetupFilterIndex;
            if (project.View != ProductGroup.Compressors
                || baseModel != null && (baseModel is Compressor && !((Compressor) baseModel).IsNewCoolMediumTemp))
            {
                project.EviSetupFilterIndex = 0;
            }

            project.ModelFilterIndex = settings.ModelsFilterSelection;

            project.ManualSelection = !settings.UseRequirement;

            project.ARISelected = settings.RegionIsAhri;
            project.Requirement = UnitConversions.ConvertToSI((double)settings.Requirement, Params.Capacity, units);
            project.RequiredPressureDiff = UnitConversions.ConvertToSI((double)settings.RequiredPressureDiff, Params.PressureDiff, units);
            project.CapRequirementType = (int)settings.SelectedCapRequirementType;
            project.CycleOptionIndex = settings.CycleOptionSelection;

            // When the region flag changed and the conditions were on a temperature preset, the
            // same temperature level is reapplied for the new region. The preset is chosen by
            // level, condensing unit view, CO2 refrigerant and ARISelected. For instance, medium
            // temperature in the compressor view with a refrigerant that is not CO2 and
            // ARISelected true gives AriMediumTemp. If several level flags are set, each is
            // applied in turn and low temperature ends up stored.
            if (arisSelectionIsUpdated && (isHighTemp || isMedTemp || isLowTemp))
            {
                if (isHighTemp)
                {
                    if (project.View == ProductGroup.CondensingUnits)
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            this.SetToDefaultConditions(ref project, (project.ARISelected == true) ? DefaultOperatingConditions.AriR744CuHighTemp : DefaultOperatingConditions.R744CuHighTemp, units);
                        }
                        else
                        {
                            this.SetToDefaultConditions(ref project, project.ARISelected == true ? DefaultOperatingConditions.AriCuHighTemp : DefaultOperatingConditions.CuHighTemp, units);
                        }
                    }
                    else
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            this.SetToDefaultConditions(ref project, (project.ARISelected == true) ? DefaultOperatingConditions.AriR744HighTemp : DefaultOperatingConditions.R744HighTemp, units);
                        }
                        else
                        {
                            this.SetToDefaultConditions(ref project, project.ARISelected == true ? DefaultOperatingConditions.AriHighTemp : DefaultOperatingConditions.EnHighTemp, units);
                        }
                    }
                }
                if (isMedTemp)
                {
                    if (project.View == ProductGroup.CondensingUnits)
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            this.SetToDefaultConditions(ref project, (project.ARISelected == true) ? DefaultOperatingConditions.AriR744CuMediumTemp : DefaultOperatingConditions.R744CuMediumTemp, units);
                        }
                        else
                        {
                            this.SetToDefaultConditions(ref project, project.ARISelected == true ? DefaultOperatingConditions.AriCuMediumTemp : DefaultOperatingConditions.CuMediumTemp, units);
                        }
                    }
                    else
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            this.SetToDefaultConditions(ref project, (project.ARISelected == true) ? DefaultOperatingConditions.AriR744MedTemp : DefaultOperatingConditions.R744MedTemp, units);
                        }
                        else
                        {
                            this.SetToDefaultConditions(ref project, project.ARISelected == true ? DefaultOperatingConditions.AriMediumTemp : DefaultOperatingConditions.EnMediumTemp, units);
                        }
                    }
                }
                if (isLowTemp)
                {
                    if (project.View == ProductGroup.CondensingUnits)
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            this.SetToDefaultConditions(ref project, (project.ARISelected == true) ? DefaultOperatingConditions.AriR744CuLowTemp : DefaultOperatingConditions.R744CuLowTemp, units);
                        }
                        else
                        {
                            this.SetToDefaultConditions(ref project, project.ARISelected == true ? DefaultOperatingConditions.AriCuLowTemp : DefaultOperatingConditions.CuLowTemp, units);
                        }
                    }
                    else
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            this.SetToDefaultConditions(ref project, (project.ARISelected == true) ? DefaultOperatingConditions.AriR744LowTemp : DefaultOperatingConditions.R744LowTemp, units);
                        }
                        else
                        {
                            this.SetToDefaultConditions(ref project, project.ARISelected == true ? DefaultOperatingConditions.AriLowTemp : DefaultOperatingConditions.EnLowTemp, units);
                        }
                    }
                }

                // These flags tell the caller that every condition field was rewritten by the
                // preset.
                settings.EvapIsUpdated = true;
                settings.CondIsUpdated = true;
                settings.SubcoolingOrLiqTempIsUpdated = true;
                settings.SuctionIsUpdated = true;
            }

            // A null location keeps the stored one, while the electricity costs are always
            // overwritten.
            if (settings.Location != null)
            {
                project.Location = settings.Location;
            }
            project.DayElectricityCost = settings.DayElectricityCost;
            project.NightElectricityCost = settings.NightElectricityCost;
            // SelectedCurrency and SelectedCSVFormat are read directly, so both must be present.
            project.Currency = settings.SelectedCurrency.ThreeLetterISO;
            project.CSVFormat = settings.SelectedCSVFormat.Code;

            List<Refrigerant> refrigerants = new List<Refrigerant>();
            // Only ticked refrigerants that resolve in the catalogue are kept, in list order.
            foreach (var rl in settings.RefrigerantList)
            {
                if (rl.IsSelected)
                {
                    var refrigerant = this._selectData.GetRefrigerantByIndex(rl.RefrigerantIndex);
                    if (refrigerant != null)
                    {
                        refrigerants.Add(refrigerant);
                    }
                }
            }
            project.SelectedRefrigerants = refrigerants;

            // As in the web path, the power supply list is replaced only when the frequency is
            // unchanged.
            if (project.PowerFrequency == (int)settings.SelectedPowerFrequency) {
                List<PowerSupply> powerSupplies = new List<PowerSupply>();
                foreach (var ps in settings.PowerSupplyList)
                {
                    if (ps.IsSelected)
                    {
                        var powerSupply = this._selectData.GetPowerSupplyByIndex(ps.PowerSupplyIndex);
                        if (powerSupply != null)
                        {
                            powerSupplies.Add(powerSupply);
                        }
                    }
                }
                project.SelectedPowerSupplies = powerSupplies;
            }
            project.PowerFrequency = (int)settings.SelectedPowerFrequency;

            this._optimizedP2Set = false;
            // Limits are enforced only when the view or the selected model changed, so a user's
            // edits to the conditions of the same model are not clamped.
            this.ValidateProject(ref project, userId, indexOfSelectedModelIsUpdated);

            // Saves the validated project, including any model switch validation made.
            this.UpdateCurrentProject(project, userId);
        }

        private int GetValveFilterValueFromDesktopIndex(List<ValveFilterItemViewModel> items, int selectedIndex)
        {
            // Returns the filter value at the desktop list position, or 0 when the position is
            // past the end. For a list of three items, position 2 gives the third value and
            // position 5 gives 0.
            if(selectedIndex < items.Count) {
                return items[selectedIndex].Value;
            }
            return 0;
        }

        /// <summary>
        /// Sets the base model for the current project
        /// </summary>
        /// <param name="baseModelIndex"></param>
        public void SetBaseModelForCurrentProject(Guid userId, int? baseModelIndex)
        {
            // Treats the choice as manual, so validation keeps it instead of running
            // auto-selection.
            this.SetBaseModelForCurrentProject(userId, baseModelIndex, true);
        }

        /// <summary>
        /// Sets the compressor index for the current project
        /// </summary>
        /// <param name="baseModelIndex"></param>
        public void SetBaseModelForCurrentProject(Guid userId, int? baseModelIndex, bool isManualSelection)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            // Set directly. Validation then replaces it with the first valid model if it is not
            // among the models that pass the current filters.
            project.BaseModelIndex = baseModelIndex;
            project.ManualSelection = isManualSelection;
            this._optimizedP2Set = false;
            // With isManualSelection false, validation runs auto-selection and may choose a
            // different model than the one passed in.
            this.ValidateProject(ref project, userId);
            this._projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Gets the base model index for the current project
        /// </summary>
        /// <returns></returns>
        public int? BaseModelIndexForCurrentProject(Guid userId)
        {
            // Validation runs only when the stored index is null, which gives it a chance to pick
            // a model. A stored index is returned without being checked against the current
            // filters.
            ProjectModel project = this.GetCurrentProject(userId, false);
            if (project.BaseModelIndex == null)
            {
                project = this.GetCurrentProject(userId);
            }
            return project.BaseModelIndex;
        }

        /// <summary>
        /// Gets the current tab id for the current project
        /// </summary>
        /// <returns></returns>
        public string CurrentTabIdForCurrentProject(Guid userId)
        {
            // Read without validation, so the stored tab id is returned as is.
            return this.GetCurrentProject(userId, false).DisplayTabId;
        }

        /// <summary>
        /// Sets the display tab for the current project
        /// </summary>
        /// <param name="tabId"></param>
        public void SetDisplayTabForCurrentProject(Guid userId, string tabId)
        {
            // Loaded validated, so storing the tab also saves any model or condition changes
            // validation made.
            ProjectModel project = this.GetCurrentProject(userId);
            project.DisplayTabId = tabId;
            this._projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the value of manual selection for the current project
        /// </summary>
        /// <param name="manualSelection"></param>
        public void SetManualSelectionForCurrentProject(Guid userId, bool manualSelection)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            // Turning manual selection off makes the following validation auto-select a model
            // against the requirement.
            project.ManualSelection = manualSelection;
            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this._projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Determines if viewing CondensingUnits for the current project
        /// </summary>
        /// <returns></returns>
        public bool IsCurrentProjectCondensingUnitView(Guid userId, bool excludeHlrCompressors)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            // As in BaseModelIndexForCurrentProject, validation runs only when no model is stored.
            if (project.BaseModelIndex == null)
            {
                project = this.GetCurrentProject(userId);
            }

            var baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            // With excludeHlrCompressors, a condensing unit view whose selected model is HLR does
            // not count. A view with no selected model still counts.
            if (excludeHlrCompressors) {
                return project.View == ProductGroup.CondensingUnits 
                       && (baseModel == null || !baseModel.isHlr);
            }

            return project.View == ProductGroup.CondensingUnits;
        }

        /// <summary>
        /// Returns the product group of the current project
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public ProductGroup CurrentProjectView(Guid userId)
        {
            return this.GetCurrentProject(userId, false).View;
        }

        /// <summary>
        /// Returns true if the current project uses the glide as mean temp
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool UseMidPointForGlide(Guid userId)
        {
            var project = this.GetCurrentProject(userId, false);
            // A missing project reads as dew point, that is false.
            return project != null && project.UseMidPointForGlide;
        }

        /// <summary>
        /// Sets the view for the current project
        /// </summary>
        /// <param name="view"></param>
        public void SetCurrentProjectView(Guid userId, ProductGroup view)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            project.View = view;

            //Reset filter back to default on type of product switch
            if (view != ProductGroup.Compressors)
            {
                project.CapRequirementType = (int)CapacityRequirementType.Cooling;
            }

            // Switching to the condensing unit view clears advanced losses from the current
            // conditions before validation.
            if (view == ProductGroup.CondensingUnits) {
                OpConditions refrigConditions = project.GetCurrentOperationConditions();
                this.ClearSystemView(ref refrigConditions);
                project.SetOperatingConditions(refrigConditions);
            }

            // Validation then picks a model valid for the new view.
            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this._projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the default model filter for the current project
        /// </summary>
        /// <param name="modelFilter"></param>
        public void SetCurrentProjectDefaultModelFilter(Guid userId, ModelFilterOptions modelFilter)
        {
            // Validated load, so the filter change is saved together with whatever validation
            // adjusted.
            ProjectModel project = this.GetCurrentProject(userId);
            project.ModelFilter = modelFilter;
            this._projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Gets the AutoSelect Model name for the current project
        /// </summary>
        /// <returns></returns>
        public string GetAutoSelectModelNameForCurrentProject(Guid userId)
        {
            // Validated first so that the selection list reflects the current filters and model.
            ProjectModel project = this.GetCurrentProject(userId);
            List<CustomFamilyModel> customFamilies;
            // Custom families count only when custom data exists and the project shows them.
            if (this._customData != null && project.ShowCustomFamilies)
            {
                customFamilies = this._customData.GetCustomFamiliesForUser(userId);
            }
            else
            {
                customFamilies = new List<CustomFamilyModel>();
            }

            // A heating requirement is compared with heating capacity, and every other type with
            // cooling capacity.
            Params cap = (project.CapRequirementType == (int)CapacityRequirementType.Heating)
                ? Params.HeatingCapacity
                : Params.Capacity;
            var selectionList = this._selectData.GetSelectionList(project, customFamilies, new SelectionListColumn(cap), false);
            SelectionListCompressor selectedCompressor = null;
            // Picks the smallest capacity strictly above the requirement, compared unrounded.
            // Example: requirement 10 with capacities 8, 12 and 15 picks 12, and a model at
            // exactly 10 is not chosen. A null requirement makes every comparison false, so
            // nothing is picked.
            foreach (SelectionListCompressor compressor in selectionList.ValidCompressors)
            {
                if (compressor.GetValue(cap) > project.Requirement)
                {
                    if (selectedCompressor == null)
                    {
                        selectedCompressor = compressor;
                    }
                    else if (compressor.GetValue(cap) < selectedCompressor.GetValue(cap))
                    {
                        selectedCompressor = compressor;
                    }
                }
            }
            // The selection list index is resolved in the catalogue for the active view, and the
            // model's ToString gives the returned name. Any other view, or no match, returns an
            // empty string.
            if (selectedCompressor != null)
            {
                switch (project.View)
                {
                    case ProductGroup.CondensingUnits:
                        return this._selectData.GetCondensingUnitByIndex(selectedCompressor.Index).ToString();
                    case ProductGroup.Compressors:
                        return this._selectData.GetCompressorByIndex(selectedCompressor.Index).ToString();
                    case ProductGroup.Components:
                        return this._selectData.GetComponentByIndex(selectedCompressor.Index).ToString();
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Sets the compressor families
        /// </summary>
        /// <param name="familyIndexes"></param>
        public void SetCompressorFamilies(Guid userId, List<int> familyIndexes)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            // Stored as a comma-separated string, so [2, 5] becomes "2,5" and an empty list
            // becomes an empty string.
            project.CompressorFamilyIndexes = this.IndexesToString(familyIndexes);
            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the condensing unit families
        /// </summary>
        /// <param name="familyIndexes"></param>
        public void SetCondensingUnitFamilies(Guid userId, List<int> familyIndexes)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            // Same storage format as for compressor families, written to the condensing unit
            // field.
            project.CondensingUnitFamilyIndexes = this.IndexesToString(familyIndexes);
            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the component families
        /// </summary>
        /// <param name="familyIndexes"></param>
        public void SetComponentFamilies(Guid userId, List<int> familyIndexes)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            // Same storage format, written to the component field, and then validated against the
            // new families.
            project.ComponentFamilyIndexes = this.IndexesToString(familyIndexes);
            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the conditions for the current project
        /// </summary>
        public void SetConditionsSettings(Guid userId, ConditionsSettingsViewModel settings, MeasurementUnits units)
        {
            // Loaded unvalidated. Validation runs once at the end without enforcing limits.
            ProjectModel project = this.GetCurrentProject(userId, false);
            double nominalSpeed = settings.NominalSpeed;
            project.View = settings.View;
            // The incoming model is written only to the index of the chosen view. A null model
            // leaves all stored indexes as they were.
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
                }
            }
            BaseModel baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            OpConditions opConditions = project.GetCurrentOperationConditions();

            // Missing nullable inputs become 0 before conversion, so an omitted field is stored as
            // the SI value of 0 in the user's units.
            opConditions.ambient = UnitConversions.ConvertToSI(settings.Ambient.GetValueOrDefault(), Params.Temperature, units);
            opConditions.CondensingPressure = UnitConversions.ConvertToSI(settings.CondensingPressure.GetValueOrDefault(), Params.EvapPressure, units);
            opConditions.CondensingTemperature = UnitConversions.ConvertToSI(settings.CondensingTemp.GetValueOrDefault(), Params.Temperature, units);
            opConditions.useCondTemp = settings.CondIsTemp;
            opConditions.CoolGasTemperature = UnitConversions.ConvertToSI(settings.CoolGasTemp.GetValueOrDefault(), Params.Temperature, units);
            opConditions.useEvapTemp = settings.EvapIsTemp;
            opConditions.EvaporatingPressure = UnitConversions.ConvertToSI(settings.EvaporatingPressure.GetValueOrDefault(), Params.EvapPressure, units);
            opConditions.EvaporatingTemperature = UnitConversions.ConvertToSI(settings.EvaporatingTemp.GetValueOrDefault(), Params.Temperature, units);
            opConditions.LiquidTemperature = UnitConversions.ConvertToSI(settings.LiquidTemp.GetValueOrDefault(), Params.Temperature, units);
            opConditions.SuctionGasReturnTemperature = UnitConversions.ConvertToSI(settings.SGR.GetValueOrDefault(), Params.Temperature, units);
            opConditions.Subcooling = UnitConversions.ConvertToSI(settings.Subcooling.GetValueOrDefault(), Params.TempDiff, units);
            opConditions.Superheat = UnitConversions.ConvertToSI(settings.Superheat.GetValueOrDefault(), Params.TempDiff, units);
            opConditions.useLiq = settings.UseLiq;
            opConditions.useSGR = settings.UseSgr;
            opConditions.obbemexPD = UnitConversions.ConvertToSI(settings.SystemPressureDrop.GetValueOrDefault(), Params.PressureDiff, units);
            opConditions.SystemCoolingCapacity = UnitConversions.ConvertToSI(settings.SystemCoolingCapacity.GetValueOrDefault(), Params.Capacity, units);
            opConditions.EvapCapacityMT = UnitConversions.ConvertToSI(settings.EvapCapacityMT.GetValueOrDefault(), Params.Capacity, units);
            opConditions.EvapCapacityLT = UnitConversions.ConvertToSI(settings.EvapCapacityLT.GetValueOrDefault(), Params.Capacity, units);
            opConditions.FlashTankTemp = UnitConversions.ConvertToSI(settings.InputFlashTankTemp.GetValueOrDefault(), Params.Temperature, units);
            opConditions.EvapTempMT = UnitConversions.ConvertToSI(settings.EvapTempMT.GetValueOrDefault(), Params.Temperature, units);
            opConditions.EvapTempLT = UnitConversions.ConvertToSI(settings.EvapTempLT.GetValueOrDefault(), Params.Temperature, units);
            opConditions.IsFixSpeedRunning = settings.IsFixSpeedRunning;
            // Flash tank pressure is written only when the booster cycle is used. Otherwise the
            // stored value stays.
            if (settings.UseBoosterCycle)
            {
                opConditions.FlashTankAbsPressure = UnitConversions.ConvertToSI(settings.InputFlashTankPressure, Params.EvapPressure, units);
            }
            project.SetOperatingConditions(opConditions);

            project.ModelFilterIndex = settings.ModelFilterIndex;
            project.ManualSelection = settings.IsManualSelection;
            project.EviSetupFilterIndex = settings.EviSetupFilterIndex;
            // The integer index is cast straight to the enum.
            project.ErpFilter = (ErpFilterOptions) settings.ErpFilterIndex;
            project.ARISelected = settings.IsAHRI;
            project.Requirement = UnitConversions.ConvertToSI(settings.Requirement.GetValueOrDefault(),
                                                              Params.Capacity, units);
            project.RequiredPressureDiff = UnitConversions.ConvertToSI(settings.RequiredPressureDiff.GetValueOrDefault(),
                                                               Params.PressureDiff, units);
            project.CapRequirementType = settings.CapRequirementType;
            project.IsFixSpeedRunning = settings.IsFixSpeedRunning;
            project.PercentLoaded = (int)settings.PercentLoaded;
            project.PowerFrequency = settings.PowerFrequency;
            // For compressors and condensing units with a model, an explicit power supply wins and
            // the model's supply fills in for null. The components view stores bubble temperature
            // instead.
            if(settings.View != ProductGroup.Components && baseModel!= null) {
                project.PowerSupplyIndex = settings.PowerSupplyIndex ?? baseModel.powerSupply.index;
            }
            else if(settings.View == ProductGroup.Components) {
                project.CondIsTempBubble = settings.CondIsTempBubble;
            }
            
            // Valve filters are copied for every view, not only for components.
            project.SelectedValveConnectionType = settings.SelectedValveConnectionType;
            project.SelectedValveMOPFlag = settings.SelectedValveMOPFlag;
            project.SelectedValveEqualizerType = settings.SelectedValveEqualizerType;
            project.SelectedValveSystemOfUnits = settings.SelectedValveSystemOfUnits;
            project.SelectedValveValveType = settings.SelectedValveValveType;

            // Set speed
            if (settings.SpeedTypeIndex != project.SpeedTypeIndex)
            {
                project.SpeedTypeIndex = settings.SpeedTypeIndex;
                switch (project.SpeedTypeIndex)
                {
                    case (int)SpeedType.SpeedTypeHz:
                        settings.SpeedHz = UnitConversions.ConvertRpmToHz(settings.SpeedHz, settings.PowerFrequency, settings.NominalSpeed);
                        break;
                    case (int)SpeedType.SpeedTypeRpm:
                        settings.SpeedHz = UnitConversions.ConvertHzToRpm(settings.SpeedHz, settings.PowerFrequency, settings.NominalSpeed);
                        break;
                }
            }
            // Ends in Hz: an RPM value is converted using the power frequency and nominal speed.
            // No ceiling is applied on this path.
            double speed = settings.SpeedHz;
            if (settings.SpeedTypeIndex == (int)SpeedType.SpeedTypeRpm)
            {
                speed = UnitConversions.ConvertRpmToHz(settings.SpeedHz, settings.PowerFrequency, nominalSpeed);
            } 
            project.SpeedHz = speed;

            // Nominal speed follows the model when there is one, and the client value otherwise.
            project.NominalSpeed = baseModel != null ? baseModel.NominalSpeed : nominalSpeed;

            //refrigerant list
            List<Refrigerant> refrigerants = new List<Refrigerant>();
            // Indexes that do not resolve are dropped, and both lists are replaced outright rather
            // than merged.
            foreach (var index in settings.SelectedRefrigerantIndexes)
            {
                var refrigerant = this._selectData.GetRefrigerantByIndex(index);
                if (refrigerant != null)
                {
                    refrigerants.Add(refrigerant);
                }
            }
            project.SelectedRefrigerants = refrigerants;

            //power supply list
            List<PowerSupply> powerSupplies = new List<PowerSupply>();
            foreach (var index in settings.SelectedPowerSupplyIndexes)
            {
                var powerSupply = this._selectData.GetPowerSupplyByIndex(index);
                if (powerSupply != null)
                {
                    powerSupplies.Add(powerSupply);
                }
            }
            project.SelectedPowerSupplies = powerSupplies;

            project.UseMidPointForGlide = settings.UseMidPoint;
            //Component Filters
            project.SelectedManufacturerFilter = settings.ComponentFilter.SelectedManufacturer;
            project.SelectedGroupFilter = settings.ComponentFilter.SelectedGroup;
            project.SelectedCompModelFilter = settings.ComponentFilter.SelectedCompModel;

            this._optimizedP2Set = false;
            //Validate and select an appropriate compressor (to avoid invalid project)
            this.ValidateProject(ref project, userId);
            //Update project
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the selected power frequency
        /// </summary>
        /// <param name="frequency"></param>
        public void SetSelectedPowerFrequency(Guid userId, PowerFrequency frequency)
        {
            // Validation sees that the current supply no longer matches the frequency and switches
            // to the first supply for the new frequency, or to none.
            ProjectModel project = this.GetCurrentProject(userId, false);
            project.PowerFrequency = (int)frequency;
            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the selected power supply
        /// </summary>
        /// <param name="powerSupplyId"></param>
        public void SetSelectedPowerSupply(Guid userId, int? powerSupplyId)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            // A null id is stored as is. Validation then checks the power supply against the
            // frequency.
            project.PowerSupplyIndex = powerSupplyId;
            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the selected power supplies
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="psIndexes"></param>
        public void SetSelectedPowerSupplies(Guid userId, PowerFrequency frequency, List<int> psIndexes)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            //Make sure we aren't to reference the input list for this property in our code
            string selectedPowerSupplyIndexes = psIndexes == null ? "" : (psIndexes.Count == 0 ? "" : String.Join(",", psIndexes.Select(x => x.ToString()).ToArray()));
            // Frequencies other than 50 and 60 Hz store nothing, but validation and saving still
            // run.
            if (frequency == PowerFrequency.fiftyHz)
            {
                project.SelectedPowerSupply50Indexes = selectedPowerSupplyIndexes;
            }
            else if (frequency == PowerFrequency.sixtyHz)
            {
                project.SelectedPowerSupply60Indexes = selectedPowerSupplyIndexes;
            }
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the selected model
        /// </summary>
        /// <param name="baseModelIndex"></param>
        public void SetSelectedBaseModel(Guid userId, int? baseModelIndex)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            // The components view has no case here, so the index is ignored in that view.
            switch (project.View)
            {
                case ProductGroup.Compressors:
                    project.CompressorIndex = baseModelIndex;
                    break;
                case ProductGroup.CondensingUnits:
                    project.CondensingUnitIndex = baseModelIndex;
                    break;
            }
            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the selected speed type index
        /// </summary>
        /// <param name="speedTypeIndex"></param>
        public void SetSelectedSpeedTypeIndex(Guid userId, int speedTypeIndex)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            // Only the unit index is stored. The speed value itself is not converted.
            project.SpeedTypeIndex = speedTypeIndex;
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Saves the project details
        /// </summary>
        /// <param name="projectDetails"></param>
        public void SaveProjectDetails(ProjectDetailsViewModel projectDetails, Guid userId)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            // InjectFrom copies same-named, same-typed properties from the details model onto the
            // project, overwriting them.
            project.InjectFrom(projectDetails);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Gets the project details
        /// </summary>
        /// <returns></returns>
        public ProjectDetailsViewModel GetProjectDetails(Guid userId)
        {
            // Validates by default, like GetCurrentProject.
            return this.GetProjectDetails(userId, true);
        }

        public ProjectDetailsViewModel GetProjectDetails(Guid userId, bool validate)
        {
            ProjectModel project = this.GetCurrentProject(userId, validate);
            var model = new ProjectDetailsViewModel();
            // Project fields are copied into the view model by matching name and type.
            model.InjectFrom(project);
            //Convert legacy english country values to iso 2 letter code
            if (model.Country.Length > 2)
            {
                model.Country = LegacyConversions.GetTwoLetterISOCountryCodeFromEnglishName(model.Country);
            }
            // The saved id and title are exposed under the names the view model uses.
            model.CurrentProjectId = project.LastSaveId;
            model.CurrentProjectName = project.Title;
            return model;
        }

        /// <summary>
        /// Sets the selected currency
        /// </summary>
        /// <param name="currency"></param>
        public void SetSelectedCurrency(Guid userId, string currency)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            project.Currency = currency;
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the selected csv format
        /// </summary>
        /// <param name="csvFormat"></param>
        public void SetSelectedCSVFormat(Guid userId, int csvFormat)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            project.CSVFormat = csvFormat;
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the selected cap requirement type
        /// </summary>
        /// <param name="reqType"></param>
        public void SetSelectedCapRequirementType(Guid userId, CapacityRequirementType reqType)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            project.CapRequirementType = (int)reqType;
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the selected cycle option
        /// </summary>
        /// <param name="cycleOption"></param>
        public void SetSelectedCycleOption(Guid userId, SystemCycleOptions cycleOption)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            project.CycleOptionIndex = (int) cycleOption;
            // UseBoosterCycle is derived from the option, so the flag and the option always agree
            // after this call.
            project.UseBoosterCycle = project.CycleOptionIndex == (int)SystemCycleOptions.BoosterSystem;
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Gets the selected cap requirement type
        /// </summary>
        public int GetSelectedCapRequirementType(Guid userId)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            return project.CapRequirementType;
        }

        /// <summary>
        /// Sets the project conditions to one of the preset values
        /// </summary>
        public void SetToDefaultConditions(Guid userId, DefaultOperatingConditions defaultSet)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            // Applying a preset turns Mussel auto mode off.
            project.MusselAutoMode = false;
            // The preset is requested in SI, so no display rounding applies.
            this.SetToDefaultConditions(ref project, defaultSet, MeasurementUnits.SI);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the project conditions to one of the preset values
        /// </summary>
        public void SetToDefaultConditions(Guid userId, ConditionsSettingsViewModel conditions, DefaultOperatingConditions defaultSet)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            project.MusselAutoMode = false;
            // The booster flag is taken from the incoming conditions before the preset is applied.
            project.UseBoosterCycle = conditions.UseBoosterCycle;
            this.SetToDefaultConditions(ref project, defaultSet, MeasurementUnits.SI);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the project's capacity requirement
        /// </summary>
        /// <param name="requirement"></param>
        public void SetRequirement(Guid userId, double requirement, MeasurementUnits units)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            // In a components view that contains any solenoid family, the value is a required
            // pressure difference. Otherwise it is a capacity. Either way it is converted to SI.
            if(project.View == ProductGroup.Components && project.Families.Any(f => f.CategoryType == CategoryType.LiquidLineSolenoid || f.CategoryType == CategoryType.SuctionLineSolenoid || f.CategoryType == CategoryType.HotGasSolenoid)) {
                project.RequiredPressureDiff = UnitConversions.ConvertToSI(requirement, Params.PressureDiff, units);
            }
            else {
                project.Requirement = UnitConversions.ConvertToSI(requirement, Params.Capacity, units);
            }
            // Entering a requirement switches to automatic selection. No validation runs here, so
            // the selected model changes only at the next validation.
            project.ManualSelection = false;

            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the selection list columns
        /// </summary>
        /// <param name="columns"></param>
        public void SetSelectionListColumns(Guid userId, string columns)
        {
            var project = this.GetCurrentProject(userId, false);
            var baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            // Condensing units that are not HLR, components, and everything else (compressors and
            // HLR units) each keep their own column string. A missing model in the condensing unit
            // view counts as not HLR.
            if (project.View == ProductGroup.CondensingUnits && (baseModel == null || !baseModel.isHlr))
            {
                project.CuSelectionListColumns = columns;
            }
            else if (project.View == ProductGroup.Components)
            {
                project.CmpSelectionListColumns = columns;
            }
            else
            {
                project.SelectionListColumns = columns;
            }
            this.UpdateCurrentProject(project, userId);
        }

        public void ResetObbemexSelectedColumns(Guid userId, List<SelectionListColumn> defaultColumns)
        {
            var project = this.GetCurrentProject(userId);
            // Technical items are stored by their string form and other columns by their
            // parameter's integer value, separated by commas. An empty list sets the setting to
            // null.
            if(defaultColumns.Count > 0) {
                var columns = new List<string>();
                foreach(SelectionListColumn slc in defaultColumns) {
                    if(slc.IsTechItem) {
                        columns.Add(slc.ToString());
                    }
                    else {
                        columns.Add(((int)slc.Parameter).ToString());
                    }
                }
                project.CmpSelectionListColumns = string.Join(",", columns);
            }
            else {
                project.CmpSelectionListColumns = null;
            }
            this.UpdateCurrentProject(project, userId);
        }

        public void ClearObbemexSelectedColumns(Guid userId)
        {
            var project = this.GetCurrentProject(userId);
            // Null means no component columns are stored for the project.
            project.CmpSelectionListColumns = null;
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets an external query's settings into the users current session
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        public ExternalQueryResult SetExternalQuerySettings(Guid userId, ExternalQuerySettings settings)
        {
            // Validated load. A null project gives InvalidProject.
            var project = this.GetCurrentProject(userId);
            if (project != null)
            {
                // External queries always work in the compressor view.
                if (project.View != ProductGroup.Compressors) {
                    //Set to compressors view since we dont support setting this externally
                    project.View = ProductGroup.Compressors;
                }
                var compressor = this._selectData.GetCompressorByIndex(settings.BaseModelIndex);
                // An unknown compressor index stops here without saving anything.
                if (compressor == null)
                {
                    return ExternalQueryResult.InvalidCompressor;
                }
                project.BaseModelIndex = compressor.index;
                // Power supply, frequency and refrigerant are taken from the compressor, and the
                // compressor family filters are emptied.
                project.PowerSupply = compressor.powerSupply;
                project.PowerFrequency = project.PowerSupply.frequency;
                project.Refrigerant = compressor.refrigerant;
                project.CompressorFamilies = new Family[] { };
                OpConditions refrigConditions = project.OperatingConditions;
                refrigConditions.EvaporatingTemperature = settings.EvaporatingTemperature;
                refrigConditions.EvaporatingPressure = settings.EvaporatingPressure;
                refrigConditions.CondensingPressure = settings.CondensingPressure;
                refrigConditions.CondensingTemperature = settings.CondensingTemperature;
                refrigConditions.SuctionGasReturnTemperature = settings.SuctionGasReturnTemperature;
                refrigConditions.Superheat = settings.Superheat;
                refrigConditions.Subcooling = settings.Subcooling;
                refrigConditions.LiquidTemperature = settings.LiquidTemperature;

                // Negative infinity marks a temperature the query did not supply. The matching
                // flag then goes off, so the other input of each pair is used instead: pressure,
                // superheat or subcooling.
                refrigConditions.useEvapTemp = settings.EvaporatingTemperature != Double.NegativeInfinity;
                refrigConditions.useCondTemp = settings.CondensingTemperature != Double.NegativeInfinity;
                refrigConditions.useSGR = settings.SuctionGasReturnTemperature != Double.NegativeInfinity;
                refrigConditions.useLiq = settings.LiquidTemperature != Double.NegativeInfinity;

                project.OperatingConditions = refrigConditions;
                // Marked manual so later validation keeps this compressor if it stays valid. The
                // project is saved here without validating.
                project.ManualSelection = true;
                this.UpdateCurrentProject(project, userId);
                return ExternalQueryResult.Success;
            }
            return ExternalQueryResult.InvalidProject;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Converts a list of selected family indexes to the serialized format used in the project model
        /// </summary>
        /// <param name="indexes"></param>
        /// <returns></returns>
        private string IndexesToString(List<int> indexes)
        {
            // Example: [3, 7, 12] gives "3,7,12", and an empty list gives an empty string.
            StringBuilder familyIndexes = new StringBuilder();
            foreach (int index in indexes)
            {
                if (familyIndexes.Length > 0)
                {
                    familyIndexes.Append(",");
                }
                familyIndexes.Append(index.ToString());
            }
            return familyIndexes.ToString();
        }

        #endregion

        #region Preset Validation Methods

        /// <summary>
        /// Returns true if the project is using the low temp default conditions preset
        /// </summary>
        /// <param name="project"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public bool IsLowTempDefaults(ProjectModel project, MeasurementUnits units)
        {
            // Condensing units that are not HLR use the Cu sets, split by CO2, ARISelected and,
            // for CO2, booster-cycle compatibility. Compressors and HLR units use the other sets,
            // split by CO2 and ARISelected. Each preset is rounded in the caller's units before
            // the comparison. Losses, no refrigerant or no resolvable model give false.
            OpConditions currentConditions = project.GetCurrentOperationConditions();
            //Ignore all preset validation when losses are defined
            if (this.HasLosses(currentConditions))
            {
                return false;
            }
            else
            {
                if (project.Refrigerant != null)
                {
                    var baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                    if (baseModel == null)
                    {
                        return false;
                    }

                    //CU Case
                    if (project.View == ProductGroup.CondensingUnits && !baseModel.isHlr)
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            if (project.ARISelected)
                            {
                                // Booster-capable CO2 condensing units are compared with the
                                // NewCool low temperature set instead of the standard one.
                                if(baseModel.IsBoosterCycleCompatible) {
                                    return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744CuNewCoolLowTempPresets.RoundedPreset(units));
                                }
                                return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744CuLowTempPresets.RoundedPreset(units));
                            }
                            if (baseModel.IsBoosterCycleCompatible) {
                                return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744CuNewCoolLowTempPresets.RoundedPreset(units));
                            }
                            return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744CuLowTempPresets.RoundedPreset(units));
                        }
                        if (project.ARISelected)
                        {
                            return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriCuLowTempPresets.RoundedPreset(units));
                        }
                        return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.CuLowTempPresets.RoundedPreset(units));
                    }

                    //Compressor/HLR Case:
                    if (project.Refrigerant.isCO2)
                    {
                        if (project.ARISelected)
                        {
                            return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744LowTempPresets.RoundedPreset(units));
                        }
                        return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744LowTempPresets.RoundedPreset(units));
                    }
                    if (project.ARISelected)
                    {
                        return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriLowTempPresets.RoundedPreset(units));
                    }
                    return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.EnLowTempPresets.RoundedPreset(units));
                }
                return false;
            } 
        }

        /// <summary>
        /// Returns true if the project is using the medium temp default conditions preset
        /// </summary>
        /// <param name="project"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public bool IsMedTempDefaults(ProjectModel project, MeasurementUnits units)
        {
            // Unlike the low and high checks, losses do not block the check in the components
            // view.
            OpConditions currentConditions = project.GetCurrentOperationConditions();
            //Ignore all preset validation when losses are defined
            if (this.HasLosses(currentConditions) && project.View != ProductGroup.Components)
            {
                return false;
            }
            else
            {
                if (project.Refrigerant != null)
                {
                    var baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                    if (baseModel == null)
                    {
                        return false;
                    }

                    //CU Case
                    if (project.View == ProductGroup.CondensingUnits && !baseModel.isHlr)
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            if (project.ARISelected)
                            {
                                return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744CuMedTempPresets.RoundedPreset(units));
                            }
                            return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744CuMedTempPresets.RoundedPreset(units));
                        }
                        if (project.ARISelected)
                        {
                            return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriCuMedTempPresets.RoundedPreset(units));
                        }
                        return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.CuMedTempPresets.RoundedPreset(units));
                    }

                    // In the components view, losses on this value are reset before comparing:
                    // useAll on, pressure drops and heat gain zero, and useful superheat equal to
                    // superheat.
                    OpConditions currentOpCondsCopy = project.OperatingConditions;
                    if (project.View == ProductGroup.Components) 
                    {
                        currentOpCondsCopy.useAll = true;
                        currentOpCondsCopy.UsefulSuperheat = currentOpCondsCopy.Superheat;
                        currentOpCondsCopy.slpd = 0.0;
                        currentOpCondsCopy.dlpd = 0.0;
                        currentOpCondsCopy.heatgain = 0.0;
                    }

                    //Compressor/HLR Case:
                    if (project.Refrigerant.isCO2)
                    {
                        if (project.ARISelected)
                        {
                            // CO2 models that are TL or belong to heat reclaim families use the
                            // regular set. Other CO2 models use the subcritical set.
                            if (baseModel.isTL() || baseModel.family.CategoryType == CategoryType.HeatReclaim)
                            {
                                return this.CurrentSettingsArePreset(currentOpCondsCopy, OpCondsPresetManager.AhriR744MedTempPresets.RoundedPreset(units));
                            }
                            return this.CurrentSettingsArePreset(currentOpCondsCopy, OpCondsPresetManager.AhriR744MedTempSubcriticalPresets.RoundedPreset(units));
                        }
                        if (baseModel.isTL() || baseModel.family.CategoryType == CategoryType.HeatReclaim)
                        {
                            return this.CurrentSettingsArePreset(currentOpCondsCopy, OpCondsPresetManager.R744MedTempPresets.RoundedPreset(units));
                        }
                        return this.CurrentSettingsArePreset(currentOpCondsCopy, OpCondsPresetManager.R744MedTempSubcriticalPresets.RoundedPreset(units));
                    }
                    if (project.ARISelected)
                    {
                        return this.CurrentSettingsArePreset(currentOpCondsCopy, OpCondsPresetManager.AhriMedTempPresets.RoundedPreset(units));
                    }
                    return this.CurrentSettingsArePreset(currentOpCondsCopy, OpCondsPresetManager.EnMedTempPresets.RoundedPreset(units));
                }
                return false;
            } 
        }

        /// <summary>
        /// Returns true if the project is using the high temp default conditions preset
        /// </summary>
        /// <param name="project"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public bool IsHighTempDefaults(ProjectModel project, MeasurementUnits units)
        {
            // Same branching as the medium check, except that losses always give false.
            OpConditions currentConditions = project.GetCurrentOperationConditions();
            //Ignore all preset validation when losses are defined
            if (this.HasLosses(currentConditions))
            {
                return false;
            }
            else
            {
                if (project.Refrigerant != null)
                {
                   var baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                   if (baseModel == null)
                   {
                       return false;
                   }

                    //CU Case
                    if (project.View == ProductGroup.CondensingUnits && !baseModel.isHlr)
                    {
                        if (project.Refrigerant.isCO2)
                        {
                            if (project.ARISelected)
                            {
                                return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744CuHighTempPresets.RoundedPreset(units));
                            }
                            return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744CuHighTempPresets.RoundedPreset(units));
                        }
                        if (project.ARISelected)
                        {
                            return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriCuHighTempPresets.RoundedPreset(units));
                        }
                        return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.CuHighTempPresets.RoundedPreset(units));
                    }

                    //Compressor/HLR Case:
                    if (project.Refrigerant.isCO2)
                    {
                        if (project.ARISelected)
                        {
                            // The same TL or heat reclaim split as in the medium check chooses
                            // between the regular and subcritical CO2 sets.
                            if (baseModel.isTL() || baseModel.family.CategoryType == CategoryType.HeatReclaim)
                            {
                                return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744HighTempPresets.RoundedPreset(units));
                            }
                            return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriR744HighTempSubcriticalPresets.RoundedPreset(units));
                        }
                        if (baseModel.isTL() || baseModel.family.CategoryType == CategoryType.HeatReclaim)
                        {
                            return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744HighTempPresets.RoundedPreset(units));
                        }
                        return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744HighTempSubcriticalPresets.RoundedPreset(units));
                    }
                    if (project.ARISelected)
                    {
                        return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriHighTempPresets.RoundedPreset(units));
                    }
                    return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.EnHighTempPresets.RoundedPreset(units));
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true if the project is using the default obbemex conditions preset
        /// </summary>
        /// <param name="project"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public bool ValidForObbemexPreset(ProjectModel project, MeasurementUnits units)
        {
            // Only valves and filters in the components view can match. The preset depends on the
            // model's refrigerant, the glide protocol and the family category.
            var baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (baseModel != null && project.View == ProductGroup.Components)
            {
                if (baseModel.Type == BaseModelType.Valve || baseModel.Type == BaseModelType.Filter)
                {
                    var opConditions = project.OperatingConditions;
                    //Ignore all preset validation when losses are defined
                    if (this.HasLosses(opConditions))
                    {
                        // Losses are cleared before comparing instead of failing the check.
                        opConditions.clearSystemView();
                    }
                    return this.CurrentSettingsArePreset(opConditions, OpCondsPresetManager.ObbemexComponentPreset(baseModel.refrigerant, opConditions.RefrigerantProtocol, baseModel.family.CategoryType).RoundedPreset(units));
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if settings match the preset values
        /// </summary>
        /// <param name="preset"></param>
        /// <returns></returns>
        public bool CurrentSettingsArePreset(OpConditions opConditions, OpCondsPreset preset)
        {
            //If we're not using compressor cycle to define all conditions we can only be using this preset in a partial capacity, so ignore it
            if(!opConditions.useAll) {
                return false;
            }

            //Ignore all preset validation when losses are defined
            if (this.HasLosses(opConditions))
            {
                return false;
            }

            // Each check below fails only if the value differs and the preset defines that field,
            // so a preset field left null matches anything. Flags must match exactly, and numbers
            // must be equal within EqualsWithinTolerance. Example: a preset evaporating
            // temperature of -10 against a current -10 passes, and a preset without a condensing
            // pressure skips that check.
            if (opConditions.useEvapTemp != preset.UseEvapTemp)
            {
                if (preset.UseEvapTemp.HasValue)
                {
                    return false;
                }
            }
            if (!opConditions.EvaporatingTemperature.EqualsWithinTolerance(preset.EvapTemp)) 
            {
                if (preset.EvapTemp.HasValue)
                {
                    return false;
                }
            }
            if (!opConditions.EvaporatingPressure.EqualsWithinTolerance(preset.EvapPressure)) 
            {
                if (preset.EvapPressure.HasValue)
                {
                    return false;
                }
            }
            if (!opConditions.ambient.EqualsWithinTolerance(preset.Ambient)) 
            {
                if (preset.Ambient.HasValue)
                {
                    return false;
                }
            }
            if (opConditions.useCondTemp != preset.UseCondTemp)
            {
                if (preset.UseCondTemp.HasValue)
                {
                    return false;
                }
            }
            if (!opConditions.CondensingTemperature.EqualsWithinTolerance(preset.CondTemp))
            {
                if (preset.CondTemp.HasValue)
                {
                    return false;
                }
            }
            if (!opConditions.CondensingPressure.EqualsWithinTolerance(preset.CondPressure)) 
            {
                if (preset.CondPressure.HasValue)
                {
                    return false;
                }
            }
            if (opConditions.useSGR != preset.UseSGR)
            {
                if (preset.UseSGR.HasValue)
                {
                    return false;
                }    
            }
            if (!opConditions.SuctionGasReturnTemperature.EqualsWithinTolerance(preset.SuctGasReturn)) 
            {
                if (preset.SuctGasReturn.HasValue)
                {
                    return false;
                }
            }
            if (!opConditions.Superheat.EqualsWithinTolerance(preset.SuctSuperheat)) 
            {
                if (preset.SuctSuperheat.HasValue)
                {
                    return false;
                }
            }
            if (opConditions.useLiq != preset.UseLiqTemp)
            {
                if (preset.UseLiqTemp.HasValue)
                {
                    return false;
                }  
            }
            if (!opConditions.LiquidTemperature.EqualsWithinTolerance(preset.LiqTemp)) 
            {
                if (preset.LiqTemp.HasValue)
                {
                    return false;
                }
            }
            if (!opConditions.Subcooling.EqualsWithinTolerance(preset.Subcooling)) 
            {
                if (preset.Subcooling.HasValue)
                {
                    return false;
                }
            }
            if (!opConditions.obbemexPD.EqualsWithinTolerance(preset.SystemPressureDrop)) 
            {
                if (preset.SystemPressureDrop.HasValue)
                {
                    return false;
                }
            }
            if (!opConditions.SystemCoolingCapacity.EqualsWithinTolerance(preset.SystemCoolingCapacity)) 
            {
                if (preset.SystemCoolingCapacity.HasValue)
                {
                    return false;
                }
            }
            // Flash tank pressure is compared only when the booster cycle is in use.
            if (opConditions.useBoosterCycle && !opConditions.FlashTankAbsPressure.EqualsWithinTolerance(preset.FlashTankAbsPressure)) {
                if(preset.FlashTankAbsPressure.HasValue) {
                    return false;
                }
            }
            // Reached only when every field the preset defines has matched.
            return true;
        }
        #endregion

        #region SetToDefaultMethods

        /// <summary>
        /// Sets the current operating conditions to one of the preset value sets for the 3 types (low, med, high).
        /// </summary>
        /// <param name="opConditions">The opConditions param is an in/out param that is updated in-place from the project model ref param</param>
        /// <param name="preset"></param>
        /// <param name="units"></param>
        public void SetOpCondsToPreset(ref OpConditions opConditions, OpCondsPreset preset, MeasurementUnits units)
        {
            // Passes the units on to SetToPreset.
            opConditions.SetToPreset(preset, units);
        }

        /// <summary>
        /// Sets the current operating conditions to one of the preset value sets for the 3 types (low, med, high).
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="preset"></param>
        /// <param name="units"></param>
        public void SetOpCondsToPreset(DefaultOperatingConditions preset, Guid userId, MeasurementUnits units)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            // Applying a preset turns Mussel auto mode off, as in SetToDefaultConditions.
            project.MusselAutoMode = false;
            this.SetToDefaultConditions(ref project, preset, units);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the current operating conditions to one of the preset value sets for the 3 types (low, med, high).
        /// </summary>
        /// <param name="project">The project param is an in/out param that is updated in-place from the caller</param>
        /// <param name="defaultSet"></param>
        public void SetToDefaultConditions(ref ProjectModel project, DefaultOperatingConditions defaultSet, MeasurementUnits units)
        {
            // Each case rounds its preset for the caller's units and applies it as SI, so the
            // stored conditions stay in SI. The base model is looked up once for the cases that
            // depend on it.
            OpConditions opConditions = project.OperatingConditions;
            BaseModel baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            switch (defaultSet)
            {
                #region AHRI Standard Conditions
                case DefaultOperatingConditions.AriLowTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriMediumTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriHighTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                #endregion
                #region EN Standard Conditions
                case DefaultOperatingConditions.EnLowTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.EnLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.EnMediumTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.EnMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.EnHighTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.EnHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                #endregion
                #region Condensing Unit Standard Conditions
                case DefaultOperatingConditions.CuLowTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.CuLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.CuMediumTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.CuMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.CuHighTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.CuHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                #endregion
                #region AHRI Condensing Unit Standard Conditions
                case DefaultOperatingConditions.AriCuLowTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriCuLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriCuMediumTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriCuMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriCuHighTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriCuHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                #endregion
                #region CO2 Condensing Unit Standard Conditions
                case DefaultOperatingConditions.R744CuLowTemp:
                    // Low temperature CO2 condensing unit presets switch to the NewCool set for
                    // booster-capable models.
                    if(baseModel != null && baseModel.IsBoosterCycleCompatible) {
                        this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744CuNewCoolLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    }
                    else {
                        this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744CuLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    }
                    break;
                case DefaultOperatingConditions.R744CuMediumTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744CuMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744CuHighTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744CuHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                #endregion
                #region AHRI CO2 Condensing Unit Standard Conditions
                case DefaultOperatingConditions.AriR744CuLowTemp:
                    if (baseModel != null && baseModel.IsBoosterCycleCompatible) {
                        this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744CuNewCoolLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    }
                    else {
                        this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744CuLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    }
                    break;
                case DefaultOperatingConditions.AriR744CuMediumTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744CuMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744CuHighTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744CuHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                #endregion
                #region EN CO2 Standard Conditions
                case DefaultOperatingConditions.R744LowTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744LowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744MedTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744MedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744MedTempSubcritical:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744MedTempSubcriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744HighTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744HighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744HighTempSubcritical:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.R744HighTempSubcriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                #endregion
                #region AHRI CO2 Standard Conditions
                case DefaultOperatingConditions.AriR744LowTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744LowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744MedTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744MedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744MedTempSubcritical:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744MedTempSubcriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744HighTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744HighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriR744HighTempSubcritical:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AhriR744HighTempSubcriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                #endregion
                #region Heating Standard Conditions
                case DefaultOperatingConditions.HeatingLowTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.HeatingLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.HeatingMediumTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.HeatingMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.HeatingHighTemp:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.HeatingHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                #endregion
                #region Asercom Standard Conditions
                case DefaultOperatingConditions.AsercomAirCon:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomAirConPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomRef:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomRefPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomR744Subcritical:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomR744SubcriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomR744Transcritical:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomR744TranscriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomCU:
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomCUPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                #endregion
                #region Obbemex Component Standard Conditions
                case DefaultOperatingConditions.ObbemexComponent:
                    // The Obbemex component preset is built from the selected model's refrigerant
                    // and family, so this case needs a resolvable model.
                    this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.ObbemexComponentPreset(baseModel.refrigerant, opConditions.RefrigerantProtocol, baseModel.family.CategoryType).RoundedPreset(units), MeasurementUnits.SI);
                    break;
                #endregion
                default:
                    // Any option without a case throws before the project is touched.
                    throw new ArgumentOutOfRangeException("defaultSet");
            }
            
            // Written back so that callers holding the ref project see the new conditions.
            project.OperatingConditions = opConditions;
        }

        /// <summary>
        /// Determines the appropriate compressorIndex using the loadratio technique using precalculated values
        /// </summary>
        private SelectionListCompressor AutoSelectComponentIndexByLoadRatio(ref ProjectModel project, SelectionList selectionList)
        {
            // Choose the valid compressor that's load ratio is the closest to [65%...75%]
            SelectionListCompressor selectedCompressor = null;
            // First pass: among models whose rounded load ratio lies between LoadRatioMinPoint and
            // LoadRatioOrangePoint inclusive, the highest ratio wins. Ratios within 0.0001 of each
            // other go to the larger capacity. Example: in-range ratios 60, 70 and 70 with
            // capacities 5 and 6 for the two at 70 pick the one with 6.
            foreach (SelectionListCompressor component in selectionList.ValidCompressors)
            {
                double loadRatio = Rounding.KRound(component.GetValue(Params.LoadRatio), Params.LoadRatio);
                if (loadRatio <= component.LoadRatioOrangePoint && loadRatio >= component.LoadRatioMinPoint)
                {
                    if (selectedCompressor == null)
                    {
                        selectedCompressor = component;
                    }
                    else
                    {
                        double loadRatioCompare = Rounding.KRound(selectedCompressor.GetValue(Params.LoadRatio), Params.LoadRatio);
                        if (loadRatio > loadRatioCompare)
                        {
                            selectedCompressor = component;
                        }
                        else if(Math.Abs(loadRatio - loadRatioCompare) < 0.0001) {
                            //Break ties through max capacity
                            if(component.GetValue(Params.Capacity) > selectedCompressor.GetValue(Params.Capacity)) {
                                selectedCompressor = component;
                            }
                        }
                    }
                }
            }
            // Second pass, used only if nothing was in range: among models with an unrounded ratio
            // above 80, the lowest wins, so 85 beats 95.
            if (selectedCompressor == null)
            {
                // Now the loadRatio is not in [65%...75%], we choose the smallest loadratio if it perfectly exceeds the limit
                foreach (SelectionListCompressor component in selectionList.ValidCompressors)
                {
                    if (component.GetValue(Params.LoadRatio) > 80)
                    {
                        if (selectedCompressor == null)
                        {
                            selectedCompressor = component;
                        }
                        else if (component.GetValue(Params.LoadRatio) < selectedCompressor.GetValue(Params.LoadRatio))
                        {
                            selectedCompressor = component;
                        }
                    }
                }
            }
            // Third pass: among models below 30 the highest wins, so 25 beats 10. A ratio in
            // neither band, such as 78 when the orange point is lower, leaves the result null and
            // the caller keeps the current index.
            if (selectedCompressor == null)
            {
                // Now the loadRatio is below than 30%, we choose the largest loadratio if this loadratio is lower than 30%
                foreach (SelectionListCompressor component in selectionList.ValidCompressors)
                {
                    if (component.GetValue(Params.LoadRatio) < 30)
                    {
                        if (selectedCompressor == null)
                        {
                            selectedCompressor = component;
                        }
                        else if (component.GetValue(Params.LoadRatio) > selectedCompressor.GetValue(Params.LoadRatio))
                        {
                            selectedCompressor = component;
                        }
                    }
                }
            }
            return selectedCompressor;
        }

        /// <summary>
        /// Sets the project's compressor
        /// </summary>
        /// <param name="project"></param>
        private void AutoSelectCompressorIndex(ref ProjectModel project)
        {
            //Get our custom families as well if that's enabled
            List<CustomFamilyModel> customFamilies;
            if (this._customData != null && project.ShowCustomFamilies)
            {
                // A project without a UserId looks up custom families for an empty Guid.
                customFamilies = this._customData.GetCustomFamiliesForUser(project.UserId.GetValueOrDefault());
            }
            else
            {
                customFamilies = new List<CustomFamilyModel>();
            }

            SelectionListCompressor selectedCompressor = null;
            if (project.View == ProductGroup.Components)
            {
                // Components use the pressure-difference column. If any solenoid is in the list,
                // the rule becomes smallest pressure difference above the requirement. Otherwise,
                // if any Co2InjectionPWM is present, it becomes smallest mass flow above the
                // requirement. Otherwise load ratio selection is used. The first matching kind
                // decides the rule for the whole list.
                SelectionList defaultSelectionList = this._selectData.GetSelectionList(project, customFamilies, new SelectionListColumn(Params.PressureDiff), false);
                if (defaultSelectionList.ValidCompressors.Any(v => v.IsSolenoid))
                {
                    foreach (SelectionListCompressor component in defaultSelectionList.ValidCompressors)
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
                else if (defaultSelectionList.ValidCompressors.Any(v => v.IsCo2InjectionPWM))
                {
                    foreach (SelectionListCompressor component in defaultSelectionList.ValidCompressors)
                    {
                        if (component.GetValue(Params.MassFlow) > project.Requirement)
                        {
                            if (selectedCompressor == null)
                            {
                                selectedCompressor = component;
                            }
                            else if (component.GetValue(Params.MassFlow) < selectedCompressor.GetValue(Params.MassFlow))
                            {
                                selectedCompressor = component;
                            }
                        }
                    }
                }
                else
                {
                    selectedCompressor = this.AutoSelectComponentIndexByLoadRatio(ref project, defaultSelectionList);
                }
            }
            else
            {
                // Other views pick the smallest rounded capacity at or above the requirement.
                // Example: requirement 10 with rounded capacities 9.6, 10 and 12 picks 10.
                Params cap = (project.CapRequirementType == (int)CapacityRequirementType.Heating)
                    ? Params.HeatingCapacity
                    : Params.Capacity;
                SelectionList defaultSelectionList = this._selectData.GetSelectionList(project, customFamilies, new SelectionListColumn(cap), false);
                foreach (SelectionListCompressor component in defaultSelectionList.ValidCompressors)
                {
                    var componentCap = Rounding.KRound(component.GetValue(cap), cap);
                    if(componentCap >= project.Requirement) {
                        if (selectedCompressor == null)
                        {
                            selectedCompressor = component;
                        }
                        else if (Rounding.KRound(component.GetValue(cap), cap) < Rounding.KRound(selectedCompressor.GetValue(cap), cap))
                        {
                            selectedCompressor = component;
                        }
                    }
                }

                //Fallback to footnote 8 conditions (i.e. pick closest mode that meets the capacity at SH=0 or is operating at max speed)
                if(selectedCompressor == null && project.Requirement != null) {
                    // If none reaches the requirement, the model with the largest rounded capacity
                    // is taken, because requirement minus capacity is smallest there. The first
                    // model seeds the comparison, and a null requirement skips this step.
                    foreach(SelectionListCompressor component in defaultSelectionList.ValidCompressors) {
                        if(selectedCompressor == null) {
                            selectedCompressor = component;
                        }
                        if(project.Requirement.Value - Rounding.KRound(component.GetValue(cap), cap) < project.Requirement.Value - Rounding.KRound(selectedCompressor.GetValue(cap), cap)) {
                            selectedCompressor = component;
                        }
                    }
                }
                //Fallback to footnote 14 conditions (i.e. allow tandem models even if other compressor meets requirements)
                if(project.IsFixSpeedRunning != null && project.View == ProductGroup.CondensingUnits) {
                    if(defaultSelectionList.ValidCompressors.Exists(m => m.IsTandemCompressor && m.IsMussel)) {
                        //Find tandem in selection list to get the configured capacity
                        List<SelectionListCompressor> tandemUnits = defaultSelectionList.ValidCompressors.Where(m => m.IsTandemCompressor && m.IsMussel).ToList();

                        //If current run mode should be toggled then update the conditions and run auto-select again to re-select
                        OpConditions opConditions = project.OperatingConditions;
                        // Decides whether the tandem units should run at fixed speed for this
                        // requirement. If the answer differs from the current mode, the flag flips
                        // and selection reruns from scratch, and this call then selects nothing
                        // itself.
                        bool shouldToggle = this.ShouldToggleOnFixSpeed(tandemUnits, opConditions, project.Requirement.Value, project.IsFixSpeedRunning.Value);
                        if(project.IsFixSpeedRunning.Value != shouldToggle) {
                            project.IsFixSpeedRunning = shouldToggle;
                            this.AutoSelectCompressorIndex(ref project);
                            return;
                        }
                    }
                }
            }

            // The selection list index is resolved through the catalogue for the view and stored.
            // With nothing selected, the project's indexes stay as they were.
            if (selectedCompressor != null)
            {
                switch (project.View)
                {
                    case ProductGroup.CondensingUnits:
                        var cu = this._selectData.GetCondensingUnitByIndex(selectedCompressor.Index);
                        project.CondensingUnitIndex = cu.index;
                        break;
                    case ProductGroup.Compressors:
                        var comp = this._selectData.GetCompressorByIndex(selectedCompressor.Index);
                        project.CompressorIndex = comp.index;
                        break;
                    case ProductGroup.Components:
                        var component = this._selectData.GetBaseModelByIndex(selectedCompressor.Index, ProductGroup.Components);
                        project.ComponentIndex = component.index;
                        break;
                }
            }
        }

        /// <summary>
        /// Determines whether fixed speed running should be on for the tandem units
        /// </summary>
        /// <param name="tandemUnits"></param>
        /// <param name="opconds"></param>
        /// <param name="requirement"></param>
        /// <param name="isFixSpeedOn"></param>
        /// <returns></returns>
        private bool ShouldToggleOnFixSpeed(List<SelectionListCompressor> tandemUnits, OpConditions opconds, double requirement, bool isFixSpeedOn)
        {
            // The first tandem units with the minimum and the maximum raw capacity. The list is
            // not empty because the caller checked for tandem units first.
            SelectionListCompressor smallest = tandemUnits.FirstOrDefault(m => m.GetValue(Params.Capacity) == tandemUnits.Min(m2 => m2.GetValue(Params.Capacity)));
            SelectionListCompressor largest = tandemUnits.FirstOrDefault(m => m.GetValue(Params.Capacity) == tandemUnits.Max(m2 => m2.GetValue(Params.Capacity)));

            //Keep fixed speed enabled if requirement can't be met without it
            if(isFixSpeedOn && requirement > Rounding.KRound(largest.GetValue(Params.Capacity), Params.Capacity)) {
                return isFixSpeedOn;
            }
            //Now that the requirement can be met with the fixed speed on, keep it on if we can meet it with either only the largest unit (at max speed)
            //or smallest unit (at requirement speed)
            else if(isFixSpeedOn && requirement <= Rounding.KRound(smallest.GetValue(Params.Capacity), Params.Capacity)) {
                opconds.IsFixSpeedRunning = false;
                foreach(SelectionListCompressor cu in tandemUnits) {
                    BaseModel baseModel = this._selectData.GetCondensingUnitByIndex(cu.Index);
                    // Error codes below FirstFatalError count as a usable result. The capacity is
                    // read from the model after its own calculation, not from the selection list.
                    if(baseModel.calculate(opconds, ProductClass.CondUnit) < ErrorCode.FirstFatalError && Rounding.KRound(baseModel.getValue(Params.Capacity), Params.Capacity) >= requirement) {
                        return false;
                    }
                }
            }

            //Check to see if we should toggle fixed speed mode on
            if(!isFixSpeedOn && Rounding.KRound(largest.GetValue(Params.Capacity), Params.Capacity) < requirement) {
                return true;
            }

            return isFixSpeedOn;
        }

        /// <summary>
        /// Sets the selected conditions to the asercom presets
        /// </summary>
        /// <param name="project"></param>
        protected void SetToAsercom(ref ProjectModel project)
        {
            // Picks the refrigeration or air conditioning Asercom set from the category of the
            // compressor behind the selected model. Other categories change only the glide
            // protocol. The presets are applied unrounded, in SI.
            OpConditions opConditions = project.OperatingConditions;
            BaseModel baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            var comp = this._selectData.BaseModelCompressor(baseModel, project.View);
            if (comp.family.CategoryType == CategoryType.Refrigeration)
            {
                this.SetToAsercomRefrigeration(ref opConditions);
            }
            if (comp.family.CategoryType == CategoryType.AirCon)
            {
                this.SetToAsercomAirCon(ref opConditions);
            }
            //Always use the dew point rule of thumb for asercom presets
            opConditions.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
            project.OperatingConditions = opConditions;
        }

        /// <summary>
        /// Sets the selected conditions to the asercom refrigeration presets
        /// </summary>
        /// <param name="opConditions"></param>
        protected void SetToAsercomRefrigeration(ref OpConditions opConditions)
        {
            // The unrounded preset is applied in SI.
            this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomRefPresets, MeasurementUnits.SI);
        }

        /// <summary>
        /// Sets the selected conditions to the asercom air conditioning presets
        /// </summary>
        /// <param name="opConditions"></param>
        protected void SetToAsercomAirCon(ref OpConditions opConditions)
        {
            this.SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomAirConPresets, MeasurementUnits.SI);
        }

        /// <summary>
        /// Returns true if the project is using the asercom conditions preset
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public bool ValidForAsercomPreset(ProjectModel project)
        {
            // No losses are allowed, there must be a model, and only the compressor and condensing
            // unit views can match.
            OpConditions opConditions = project.GetCurrentOperationConditions();
            //Ignore all preset validation when losses are defined
            if (this.HasLosses(opConditions))
            {
                return false;
            }
            else
            {
                BaseModel baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                if (baseModel != null)
                {
                    // Parsed as (refrigerant known and glide 'N') or not using mid point, so a
                    // refrigerant with glide is accepted only with dew point.
                    if (baseModel.refrigerant != null && baseModel.refrigerant.glide == 'N' ||
                        !project.UseMidPointForGlide)
                    {
                        var comp = this._selectData.BaseModelCompressor(baseModel, project.View);
                        // Certified compressors in the compressor view: refrigeration and air
                        // conditioning categories use their own sets, and CO2 compressors in other
                        // categories use the transcritical or subcritical set, depending on
                        // whether the current conditions are transcritical for that refrigerant.
                        if (project.View == ProductGroup.Compressors
                            && comp.family.FamilyKind == FamilyKind.Compressor
                            && comp.isCert())
                        {
                            if (comp.family.CategoryType == CategoryType.Refrigeration)
                            {
                                return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AsercomRefPresets);
                            }
                            else if (comp.family.CategoryType == CategoryType.AirCon)
                            {
                                return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AsercomAirConPresets);
                            }
                            else if (comp.refrigerant.isCO2)
                            {
                                if (project.OperatingConditions.isTranscrit(comp.refrigerant))
                                {
                                    return this.CurrentSettingsArePreset(project.OperatingConditions,
                                                                         OpCondsPresetManager
                                                                                .AsercomR744TranscriticalPresets);
                                }
                                return this.CurrentSettingsArePreset(project.OperatingConditions,
                                                                     OpCondsPresetManager.AsercomR744SubcriticalPresets);
                            }
                        }
                        else if (project.View == ProductGroup.CondensingUnits)
                        {
                            // Condensing units match only when the compressor has an Asercom
                            // envelope at the project's percent loaded. The comparisons here use
                            // unrounded presets.
                            if (comp.GetAsercomEnvelope(project.PercentLoaded) != null)
                            {
                                return this.CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AsercomCUPresets);
                            }
                        }
                    }
                }
                return false;
            }
        }
        #endregion

        #region Miscellaneous Methods
        /// <summary>
        /// Generates a new project id for the current project
        /// </summary>
        public void GenerateNewProjectIdForCurrentProject(Guid userId)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            // A new Id gives the project a new identity before it is validated and saved.
            project.Id = Guid.NewGuid();
            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the evap temp and cond temp to the given values
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="evapTemp"></param>
        /// <param name="condTemp"></param>
        /// <param name="units"></param>
        public void SetEvapTempAndCondTemp(Guid userId, double evapTemp, double condTemp, MeasurementUnits units)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            OpConditions opConditions = project.OperatingConditions;
            // Switches both sides to temperature input so the given values govern instead of
            // pressures.
            opConditions.useCondTemp = true;
            opConditions.useEvapTemp = true;
            opConditions.CondensingTemperature = UnitConversions.ConvertToSI(condTemp, Params.Temperature, units);
            opConditions.EvaporatingTemperature = UnitConversions.ConvertToSI(evapTemp, Params.Temperature, units);
            project.OperatingConditions = opConditions;

            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the evap temp and ambientTemp
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="evapTemp"></param>
        /// <param name="ambient"></param>
        /// <param name="units"></param>
        public void SetEvapTempAndAmbient(Guid userId, double evapTemp, double ambient, MeasurementUnits units)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            OpConditions opConditions = project.OperatingConditions;
            // Only the evaporating side switches to temperature input. Condensing input stays as
            // it was, and ambient is set alongside.
            opConditions.useEvapTemp = true;
            opConditions.ambient = UnitConversions.ConvertToSI(ambient, Params.Temperature, units);
            opConditions.EvaporatingTemperature = UnitConversions.ConvertToSI(evapTemp, Params.Temperature, units);
            project.OperatingConditions = opConditions;

            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the evap temp, condpressure and cool gas temp to the given values
        /// </summary>
        public void SetEvapTempCoolGasTempAndCondPressure(Guid userId, double evapTemp, double coolGasTemp, double condPressure, MeasurementUnits units)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            OpConditions opConditions = project.OperatingConditions;
            // The condensing side is defined here by pressure and cool gas temperature, with
            // condensing temperature input switched off.
            opConditions.useEvapTemp = true;
            opConditions.useCondTemp = false;
            opConditions.CoolGasTemperature = UnitConversions.ConvertToSI(coolGasTemp, Params.Temperature, units);
            opConditions.EvaporatingTemperature = UnitConversions.ConvertToSI(evapTemp, Params.Temperature, units);
            opConditions.CondensingPressure = UnitConversions.ConvertToSI(condPressure, Params.EvapPressure, units);
            project.OperatingConditions = opConditions;

            this._optimizedP2Set = false;
            this.ValidateProject(ref project, userId);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the table column width for a column at the particular index
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetTableColumnWidth(Guid userId, int index, int value)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            project.SetTableColumnWidth(index, value);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Changes the table column width for the column at a particular index by the specified amount (can be positive or negative). The width will be constrained between 40 and 200px.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="index"></param>
        /// <param name="changeAmount"></param>
        public void ChangeTableColumnWidth(Guid userId, int index, int changeAmount)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            // Clamped to 40..200, so 190 plus 25 gives 200 and 50 minus 30 gives 40.
            int columnWidth = project.GetTableColumnWidth(index) + changeAmount;
            if (columnWidth < 40)
            {
                columnWidth = 40;
            }
            if (columnWidth > 200)
            {
                columnWidth = 200;
            }
            project.SetTableColumnWidth(index, columnWidth);
            this.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the custom families that are validated for the current projet and model selection
        /// </summary>
        /// <param name="currentUserId"></param>
        /// <param name="selectedCustomFamilies"></param>
        public void SetCustomFamilies(Guid currentUserId, List<Guid> selectedCustomFamilies)
        {
            ProjectModel project = this.GetCurrentProject(currentUserId);
            if (project != null)
            {
                // Replaces the stored custom family selection, then validates so the model list
                // reflects it.
                project.SetCustomFamilyIndexes(selectedCustomFamilies);
                this._optimizedP2Set = false;
                this.ValidateProject(ref project, currentUserId);
                this.UpdateCurrentProject(project, currentUserId);
            }
        }

        /// <summary>
        /// Validates a project and makes sure it's settings are all valid.  The project is automatically updated within the call, as required.
        /// <param name="userId"></param>
        /// </summary>
        public void ValidateProject(ref ProjectModel project, Guid userId)
        {
            // This entry point leaves condition limits off unless no model was selected or no
            // model is valid.
            this.ValidateProject(ref project, userId, false);
        }

        /// <summary>
        /// Validates a project and makes sure it's settings are all valid.  The project is automatically updated within the call, as required.
        /// <param name="setOpCondLimits">If true then model limits will be enforced on the conditions</param>
        /// </summary>
        private void ValidateProject(ref ProjectModel project, Guid userId, bool setOpCondLimits)
        {
            // Steps run in order, each using the result of the one before: CV defaults, unique
            // family selection, power supply, component filter cascade, component valve options,
            // gathering valid models, custom families, search filter, keeping or replacing the
            // selected model, auto-selection, then condition adjustments for the chosen model.
            if (project.CVDefaultsNotSet)
            {
                project.SetCVDefaults();
            }
            
            // When a family allows only unique selection, families of other categories are
            // dropped. Within its own category only that family remains, unless
            // AllowSelectionWithinGroup keeps the whole category.
            Family singleSelection = project.Families.FirstOrDefault(f => f.IsUniqueSelection);
            if (singleSelection != null)
            {
                //Read all other family selections from family visibility and untoggle family selection from any other subcategory
                var familyGroupingEnabledFamilies = new List<Family>();
                foreach (var f in project.Families)
                {
                    if (f.CategoryType == singleSelection.CategoryType)
                    {
                        if (f.index == singleSelection.index || singleSelection.AllowSelectionWithinGroup)
                        {
                            familyGroupingEnabledFamilies.Add(f);
                        }
                    }   
                }
                project.Families = familyGroupingEnabledFamilies.ToArray();
            }

            //Validate power supply
            if (project.PowerSupply?.frequency != project.PowerFrequency)
            {
                var powerSupplies = this._selectData.GetPowerSupplies((PowerFrequency)project.PowerFrequency);
                if (powerSupplies.Count > 0)
                {
                    project.PowerSupply = powerSupplies[0];
                }
                else
                {
                    project.PowerSupply = null;
                }
            }

            //Validate component manufacturer
            string[] manufacturers = this._selectData.GetComponentFilterManufacturers();
            if (manufacturers.Length > 0 && !manufacturers.Contains(project.SelectedManufacturerFilter))
            {
                project.SelectedManufacturerFilter = manufacturers[0];
            }
            //Validate component group
            string[] groups = this._selectData.GetComponentFilterGroups(project.SelectedManufacturerFilter);
            if (groups.Length > 0 && !groups.Contains(project.SelectedGroupFilter))
            {
                project.SelectedGroupFilter = groups[0];
            }
            //Validate component model
            string[] models = this._selectData.GetComponentFilterModels(project.SelectedManufacturerFilter, project.SelectedGroupFilter);
            if (models.Length > 0 && !models.Contains(project.SelectedCompModelFilter))
            {
                project.SelectedCompModelFilter = models[0];
            }

            //Validate valve options based on the current selection list
            if (project.View == ProductGroup.Components)
            {
                // Valve options that do not apply to the selected component categories are reset
                // to 0.
                if (project.ComponentFamilies.Length > 0)
                {
                    var isObbemexElectronicExpansion = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexElectroExpansion);
                    var isObbemexBpvHpv = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexHPV || f.CategoryType == CategoryType.ObbemexBPV);
                    var isFilterDrier = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.LiquidLineFilterDrier || f.CategoryType == CategoryType.SuctionLineFilterDrier);
                    var isSolenoid = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.LiquidLineSolenoid || f.CategoryType == CategoryType.HotGasSolenoid || f.CategoryType == CategoryType.SuctionLineSolenoid);
                    var isSuctionAccumulator = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionAccumulator);

                    if (isObbemexElectronicExpansion || isObbemexBpvHpv || isSolenoid)
                    {
                        project.SelectedValveConnectionType = 0;
                    }

                    if (isObbemexElectronicExpansion || isObbemexBpvHpv || isFilterDrier || isSolenoid || isSuctionAccumulator)
                    {
                        project.SelectedValveMOPFlag = 0;
                    }

                    if (isObbemexElectronicExpansion || isObbemexBpvHpv || isFilterDrier || isSolenoid || isSuctionAccumulator)
                    {
                        project.SelectedValveEqualizerType = 0;
                    }

                    if (isObbemexElectronicExpansion)
                    {
                        // A missing ObbemexRefrigerantIndex is looked up as index 0. Bubble
                        // condensing temperature is switched off only when the resolved
                        // refrigerant is CO2.
                        if (this._selectData.GetRefrigerantByIndex(project.ObbemexRefrigerantIndex.GetValueOrDefault())?.isCO2 ?? false)
                        {
                            project.CondIsTempBubble = false;
                        }
                    }

                    // The valve type option is kept only for solenoid categories.
                    if (!isSolenoid)
                    {
                        project.SelectedValveValveType = 0;
                    }
                }

                // Oil management components that have matches but no selected refrigerant get the
                // catalogue's first refrigerant, so the loop over refrigerants below is not empty.
                if (project.Families.Any(f => f.CategoryType == CategoryType.OilManagement) && this._selectData.GetComponentsForFilter(project.Families, project.SelectedManufacturerFilter, project.SelectedGroupFilter, project.SelectedCompModelFilter, project.SelectedValveSystemOfUnits).Length > 0 && project.SelectedRefrigerants.Count == 0)
                {
                    var defaultRefrigerant = this._selectData.Refrigerants.FirstOrDefault();
                    if (defaultRefrigerant != null)
                    {
                        List<Refrigerant> selectedRefrigerants = new List<Refrigerant>();
                        selectedRefrigerants.Add(defaultRefrigerant);
                        project.SelectedRefrigerants = selectedRefrigerants;
                    }
                }
            }


            //Validate and update the current base model
            List<BaseModel> validBaseModels = new List<BaseModel>();
            // Models are gathered per refrigerant. Components ignore power supplies and combine
            // general families, oil management line filters and level water receivers. Compressors
            // and condensing units are gathered per selected power supply. Duplicates are not
            // removed.
            foreach (Refrigerant refrigerant in project.SelectedRefrigerants)
            {
                if (project.View == ProductGroup.Components)
                {
                    Family[] filters = project.AvailableComponentFamilies.Where(f => f.CategoryType != CategoryType.OilManagement).ToArray();
                    Family[] lineFilters = project.AvailableComponentFamilies.Where(f => f.CategoryType == CategoryType.OilManagement).Where(f => f.SubCategoryType != SubCategoryType.LevelWater).ToArray();
                    Family[] receiverFilters = project.AvailableComponentFamilies.Where(f => f.CategoryType == CategoryType.OilManagement).Where(f => f.SubCategoryType == SubCategoryType.LevelWater).ToArray();
                    validBaseModels.AddRange(this._selectData.GetComponents(refrigerant, filters, project.SelectedValveConnectionType, project.SelectedValveSystemOfUnits, project.SelectedValveMOPFlag, project.SelectedValveEqualizerType, project.SelectedValveValveType));
                    validBaseModels.AddRange(this._selectData.GetComponentsForFilter(lineFilters, project.SelectedManufacturerFilter, project.SelectedGroupFilter, project.SelectedCompModelFilter, project.SelectedValveSystemOfUnits));
                    validBaseModels.AddRange(this._selectData.GetComponentsForFilter(receiverFilters, project.SelectedValveSystemOfUnits));
                }
                else
                {
                    foreach (PowerSupply powerSupply in project.SelectedPowerSupplies)
                    {
                        switch (project.View)
                        {
                            case ProductGroup.Compressors:
                                validBaseModels.AddRange(this._selectData.GetCompressors(refrigerant, powerSupply, project.AvailableCompressorFamilies, project.ModelFilter));
                                break;
                            case ProductGroup.CondensingUnits:
                                validBaseModels.AddRange(this._selectData.GetCondensingUnits(refrigerant, powerSupply, project.AvailableCondensingUnitFamilies, project.ErpFilter, project.ModelFilter));
                                break;
                        }
                    }
                }

            }

            //Check for custom family grouping stuff as well
            if (project.View == ProductGroup.Compressors && this._customData != null && project.ShowCustomFamilies)
            {
                // Models from the user's ticked custom families that are not already valid are
                // added when they match a selected refrigerant and the project's power supply
                // index.
                List<CustomFamilyModel> customFamilies = this._customData.GetCustomFamiliesForUser(userId);
                List<Guid> selectedFamilies = project.GetCustomFamilyIndexes();
                List<CustomFamilyModel> selectedCustomFamilies = customFamilies.Where(customFamily => selectedFamilies.Contains(customFamily.ID)).ToList();
                List<int> compressorIndexes = new List<int>();
                foreach (CustomFamilyModel model in selectedCustomFamilies)
                {
                    compressorIndexes.AddRange(model.BaseModelIndexes);
                }
                compressorIndexes = compressorIndexes.Distinct().ToList();
                foreach (BaseModel model in validBaseModels)
                {
                    if (compressorIndexes.Contains(model.index))
                    {
                        compressorIndexes.Remove(model.index);
                    }
                }
                //Pull in the missing custom compressors
                foreach (Refrigerant refrigerant in project.SelectedRefrigerants)
                {
                    foreach (int index in compressorIndexes)
                    {
                        var customCompressor = this._selectData.GetBaseModelByIndex(index, ProductGroup.Compressors);
                        if (customCompressor != null)
                        {
                            if (customCompressor.refrigerant.index == refrigerant.index && customCompressor.powerSupply.index == project.PowerSupply.index)
                            {
                                validBaseModels.Add(customCompressor);
                            }
                        }
                    }
                }
            }

            // The search filter narrows the list before the selected model is checked against it.
            validBaseModels = SearchFilterManager.FilterBaseModels(validBaseModels, project);

            bool optCopsUpdated = false;
            if (validBaseModels.Count > 0)
            {
                // A stored model that is not in the valid list is replaced by the first valid one.
                // With no stored model the first one is picked, and that also switches on limits
                // and the synchronous speed check.
                if (project.BaseModelIndex != null)
                {
                    bool foundCompressor = false;
                    foreach (BaseModel model in validBaseModels)
                    {
                        if (model.index == project.BaseModelIndex)
                        {
                            foundCompressor = true;
                            break;
                        }
                    }
                    if (!foundCompressor)
                    {
                        project.BaseModelIndex = validBaseModels[0].index;
                    }
                }
                else
                {
                    project.BaseModelIndex = validBaseModels[0].index;
                    optCopsUpdated = true;
                    setOpCondLimits = true;
                }
            }
            else
            {
                // No valid model clears the selection and enforces limits.
                project.BaseModelIndex = null;
                setOpCondLimits = true;
            }

            // Automatic selection forces IsFixSpeedRunning on before choosing, so
            // ShouldToggleOnFixSpeed always starts from fixed speed here. It may override the
            // model kept above.
            if(!project.ManualSelection) {
                project.IsFixSpeedRunning = true;
                this.AutoSelectCompressorIndex(ref project);
            }

            OpConditions opConditions = project.GetCurrentOperationConditions();

            //Refrigerant
            if (project.BaseModelIndex != null)
            {
                BaseModel baseModel = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                if (baseModel != null)
                {
                    // The project refrigerant always follows the chosen model.
                    project.Refrigerant = baseModel.refrigerant;
                    // Condensing units that are not HLR never keep advanced losses.
                    if (opConditions.advanced && project.View == ProductGroup.CondensingUnits && !baseModel.isHlr)
                    {
                        this.ClearSystemView(ref opConditions);
                    }
                    // Valves and filters with a CO2 refrigerant turn ARISelected off.
                    if (baseModel.Type == BaseModelType.Valve || baseModel.Type == BaseModelType.Filter)
                    {
                        if (baseModel.refrigerant.isCO2)
                        {
                            project.ARISelected = false;
                        }
                    }
                    // Condensing units with a glide refrigerant and the mid point protocol switch
                    // to evaporating temperature input and recalculate the cycle for the
                    // refrigerant.
                    if (project.UseMidPointForGlide && baseModel.refrigerant.glide != 'N'
                        && project.View == ProductGroup.CondensingUnits)
                    {
                        opConditions.useEvapTemp = true;
                        opConditions.calculateCycle(project.Refrigerant);
                    }
                    // CO2 condensing units do not keep suction gas return input: superheat becomes
                    // return temperature minus evaporating temperature, so 5 and -10 give 15, and
                    // useSGR goes off.
                    if (baseModel is CondensingUnit && ((CondensingUnit)baseModel).CUType == CuType.CO2 && opConditions.useSGR == true)
                    {
                        opConditions.Superheat = opConditions.SuctionGasReturnTemperature - opConditions.EvaporatingTemperature;
                        opConditions.useSGR = false;
                    }
                    if (baseModel is Compressor)
                    {
                        Compressor currentCompressor = (Compressor)baseModel;

                        //Update P2 value if the mode has only been updated now
                        if (opConditions.OptimizedPressureMode && currentCompressor.IsNewCoolMediumTemp)
                        {
                            // Recalculated when _optimizedP2Set is false or the stored condensing
                            // pressure is NaN or infinite. The result becomes the condensing
                            // pressure, pressure input replaces temperature input, and discharge
                            // line losses are cleared.
                            if (!this._optimizedP2Set || double.IsNaN(opConditions.CondensingPressure) || double.IsInfinity(opConditions.CondensingPressure))
                            {
                                opConditions.OptimizedP2 = currentCompressor.GetOptimizedPressure(opConditions);

                                //When transcritical, dont let LiquidTemperature == CoolGasTemperature because we want to appropriately sub-cool in this case
                                if (opConditions.CoolGasTemperature < currentCompressor.refrigerant.critTemp)
                                {
                                    opConditions.LiquidTemperature = opConditions.CoolGasTemperature;
                                }
                                opConditions.CondensingPressure = opConditions.OptimizedP2;
                                opConditions.dlpd = 0.0;
                                opConditions.useCondTemp = false;
                                // Below the refrigerant's critical pressure, the liquid
                                // temperature is tied to the cool gas temperature and used as the
                                // input.
                                if (opConditions.CondensingPressure < currentCompressor.refrigerant.critPress)
                                {
                                    opConditions.LiquidTemperature = opConditions.CoolGasTemperature;
                                    opConditions.useLiq = true;
                                }

                                this._optimizedP2Set = true;
                            }
                        }

                        //Disable boosterCycle to compute default/legacy conditions
                        if (!currentCompressor.IsBoosterCycleCompatible)
                        {
                            project.UseBoosterCycle = false;
                            opConditions.useBoosterCycle = false;
                        }
                        else
                        {
                            // Compatible compressors follow the cycle option for both the project
                            // and the conditions.
                            project.UseBoosterCycle = (project.CycleOptionIndex == (int)SystemCycleOptions.BoosterSystem);
                            opConditions.useBoosterCycle = (project.CycleOptionIndex == (int)SystemCycleOptions.BoosterSystem);
                        }

                        // Only for a freshly picked model: a synchronous compressor moves from Hz
                        // to RPM and takes its own nominal speed.
                        if(optCopsUpdated && currentCompressor.IsSynchronous() && project.SpeedTypeIndex == (int)SpeedType.SpeedTypeHz) {
                            project.SpeedTypeIndex = (int)SpeedType.SpeedTypeRpm;
                            project.NominalSpeed = currentCompressor.NominalSpeed;
                        }
                    }

                    // The EVI setup resets only when the model's EVI status changes: becoming EVI
                    // uses the flash tank, and leaving EVI uses the economizer heat exchanger.
                    var isMusselEvi = baseModel.IsNewCoolMediumTemp && baseModel.isEVI();
                    if (project.IsMusselEvi != isMusselEvi)
                    {
                        if (isMusselEvi)
                        {
                            opConditions.EviSetup = MusselEviSetupOptions.FlashTank;
                        }
                        else
                        {
                            opConditions.EviSetup = MusselEviSetupOptions.EconomizerHX;
                        }
                        project.IsMusselEvi = isMusselEvi; 
                    }

                    //Auto-limit the operating conditions to the valid range for the particular model
                    if (setOpCondLimits)
                    {
                        // BPV and HPV families are clamped to cool gas 31..45, flash tank -5..10,
                        // MT evaporation -20..5 and LT evaporation -40..-25. For example, a cool
                        // gas temperature of 50 becomes 45.
                        if (baseModel.family.CategoryType == CategoryType.ObbemexBPV || baseModel.family.CategoryType == CategoryType.ObbemexHPV)
                        {
                            if (opConditions.CoolGasTemperature < 31.0)
                            {
                                opConditions.CoolGasTemperature = 31.0;
                            }
                            if (opConditions.CoolGasTemperature > 45.0)
                            {
                                opConditions.CoolGasTemperature = 45.0;
                            }

                            if (opConditions.FlashTankTemp < -5.0)
                            {
                                opConditions.FlashTankTemp = -5.0;
                            }
                            if (opConditions.FlashTankTemp > 10.0)
                            {
                                opConditions.FlashTankTemp = 10.0;
                            }

                            if (opConditions.EvapTempMT < -20.0)
                            {
                                opConditions.EvapTempMT = -20.0;
                            }
                            if (opConditions.EvapTempMT > 5.0)
                            {
                                opConditions.EvapTempMT = 5.0;
                            }

                            if (opConditions.EvapTempLT < -40.0)
                            {
                                opConditions.EvapTempLT = -40.0;
                            }
                            if (opConditions.EvapTempLT > -25.0)
                            {
                                opConditions.EvapTempLT = -25.0;
                            }
                        }

                        // Heat reclaim: the system pressure drop is clamped to 0.1..1.0. With both
                        // temperatures as input, evaporation stays within -45..15 and condensation
                        // at most 60, with a floor of 30 only for refrigerants other than CO2.
                        if (baseModel.family.CategoryType == CategoryType.HeatReclaim)
                        {
                            if (opConditions.obbemexPD < 0.1)
                            {
                                opConditions.obbemexPD = 0.1;
                            }
                            if (opConditions.obbemexPD > 1.0)
                            {
                                opConditions.obbemexPD = 1.0;
                            }

                            if (opConditions.useEvapTemp && opConditions.useCondTemp)
                            {
                                if (opConditions.EvaporatingTemperature > 15.0)
                                {
                                    opConditions.EvaporatingTemperature = 15.0;
                                }
                                if (opConditions.EvaporatingTemperature < -45.0)
                                {
                                    opConditions.EvaporatingTemperature = -45.0;
                                }

                                if (opConditions.CondensingTemperature > 60.0)
                                {
                                    opConditions.CondensingTemperature = 60.0;
                                }
                                if (opConditions.CondensingTemperature < 30.0 && !baseModel.refrigerant.isCO2)
                                {
                                    opConditions.CondensingTemperature = 30.0;
                                }
                            }
                            else
                            {
                                // With any pressure input, the bounds come from two copies of the
                                // conditions calculated at -45/30 and 15/60. Each side is then
                                // clamped in whichever of temperature or pressure it uses.
                                OpConditions lowerLimit = new OpConditions(opConditions);
                                OpConditions upperLimit = new OpConditions(opConditions);
                                lowerLimit.useEvapTemp = true;
                                lowerLimit.useCondTemp = true;
                                lowerLimit.EvaporatingTemperature = -45;
                                lowerLimit.CondensingTemperature = 30;
                                upperLimit.useEvapTemp = true;
                                upperLimit.useCondTemp = true;
                                upperLimit.EvaporatingTemperature = 15;
                                upperLimit.CondensingTemperature = 60;
                                lowerLimit.calculateCycle(baseModel.refrigerant);
                                upperLimit.calculateCycle(baseModel.refrigerant);

                                if (opConditions.useEvapTemp)
                                {
                                    if (opConditions.EvaporatingTemperature > upperLimit.EvaporatingTemperature)
                                    {
                                        opConditions.EvaporatingTemperature = upperLimit.EvaporatingTemperature;
                                    }
                                    if (opConditions.EvaporatingTemperature < lowerLimit.EvaporatingTemperature)
                                    {
                                        opConditions.EvaporatingTemperature = lowerLimit.EvaporatingTemperature;
                                    }
                                }
                                else
                                {
                                    if (opConditions.EvaporatingPressure > upperLimit.EvaporatingPressure)
                                    {
                                        opConditions.EvaporatingPressure = upperLimit.EvaporatingPressure;
                                    }
                                    if (opConditions.EvaporatingPressure < lowerLimit.EvaporatingPressure)
                                    {
                                        opConditions.EvaporatingPressure = lowerLimit.EvaporatingPressure;
                                    }
                                }

                                if (opConditions.useCondTemp)
                                {
                                    if (opConditions.CondensingTemperature > upperLimit.CondensingTemperature)
                                    {
                                        opConditions.CondensingTemperature = upperLimit.CondensingTemperature;
                                    }
                                    if (opConditions.CondensingTemperature < lowerLimit.CondensingTemperature)
                                    {
                                        opConditions.CondensingTemperature = lowerLimit.CondensingTemperature;
                                    }
                                }
                                else
                                {
                                    if (opConditions.CondensingPressure > upperLimit.CondensingPressure)
                                    {
                                        opConditions.CondensingPressure = upperLimit.CondensingPressure;
                                    }
                                    if (opConditions.CondensingPressure < lowerLimit.CondensingPressure)
                                    {
                                        opConditions.CondensingPressure = lowerLimit.CondensingPressure;
                                    }
                                }
                            }
                        }
                    }
                    // Conditions are stored only on this path, where a model resolved.
                    project.SetOperatingConditions(opConditions);
                }
                else
                {
                    // A model index that no longer resolves is cleared along with the refrigerant,
                    // and advanced losses are removed.
                    project.Refrigerant = null;
                    project.BaseModelIndex = null;
                    if(opConditions.advanced) {
                        this.ClearSystemView(ref opConditions);
                        project.SetOperatingConditions(opConditions);
                    }
                }
            }
            else
            {
                // No model selected: refrigerant cleared, and advanced losses removed if present.
                project.Refrigerant = null;
                if(opConditions.advanced) {
                    this.ClearSystemView(ref opConditions);
                    project.SetOperatingConditions(opConditions);
                }
            }

            // Discharge temperature columns are removed from both selection lists on every
            // validation.
            project.CompressorSelectionListDataColumns = project.CompressorSelectionListDataColumns.Where(x => x.Parameter != Params.DischargeTemp).ToArray();
            project.CondensingUnitSelectionListDataColumns = project.CondensingUnitSelectionListDataColumns.Where(x => x.Parameter != Params.DischargeTemp).ToArray();
        }

        /// <summary>
        /// Resets the default project and options
        /// </summary>
        public void ResetDefaults(Guid userId)
        {
            ProjectModel project = this.GetCurrentProject(userId);
            // Only the ERP filter is reset here, and it is saved without validating again.
            project.ErpFilterIndex = (int)ErpFilterOptions.ErpCompliantModels;
            this.UpdateCurrentProject(project, userId);
        }

        public void LoadCustomCondensingUnitsForUser(Guid userId)
        {
        }

        #region "Mussel Methods"

        /// <summary>
        /// Sets the optimizedEnabled flag for the current project
        /// </summary>
        /// <param name="currentUserId"></param>
        /// <param name="enabled"></param>
        public void SetOptimisedCOPModeForCurrentProject(Guid currentUserId, bool enabled)
        {
            ProjectModel project = this.GetCurrentProject(currentUserId, false);
            // Changing auto mode can change the optimized pressure, so the flag is cleared before
            // validating.
            project.MusselAutoMode = enabled;
            this._optimizedP2Set = false;
            this.ValidateProject(ref project, currentUserId);
            this.UpdateCurrentProject(project, currentUserId);
        }

        #endregion
        #endregion

        /// <summary>
        /// Returns true if any losses are defined within the current settings
        /// </summary>
        /// <param name="opConditions"></param>
        /// <returns></returns>
        protected bool HasLosses(OpConditions opConditions) {
            // A suction pressure drop, discharge pressure drop or heat gain above 0.0001 in
            // magnitude is a loss, and so is a useful superheat that differs from superheat while
            // useAll is on. Example: slpd of 0.00005 alone is no loss, while 0.01 is one.
            return Math.Abs(opConditions.slpd) > 0.0001 || Math.Abs(opConditions.dlpd) > 0.0001 || Math.Abs(opConditions.heatgain) > 0.0001 || (opConditions.useAll && Math.Abs(opConditions.Superheat - opConditions.UsefulSuperheat) > 0.0001);
        }

        protected void ClearSystemView(ref OpConditions opConditions) {
            // Turns advanced off and clears every value HasLosses checks, so HasLosses is false
            // afterwards.
            opConditions.advanced = false;
            opConditions.slpd = 0.0;
            opConditions.dlpd = 0.0;
            opConditions.heatgain = 0.0;
            opConditions.UsefulSuperheat = opConditions.Superheat;
        }

        public bool IsAdvanceSearchMode(Guid userId)
        {
            return this.GetCurrentProject(userId, false).IsAdvanceSearchMode;
        }

        public void RemoveAdvanceSearchFilter(Guid userId)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            // Validates and saves only when something changed, since leaving advanced search can
            // widen the model list.
            if (project.IsAdvanceSearchMode)
            {
                project.IsAdvanceSearchMode = false;
                this.ValidateProject(ref project, userId);
                this._projectRepository.UpdateCurrentProject(project, userId);
            }
        }
        public bool IsTranscritValveSelectedForCurrentProject(Guid userId)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            if (project != null)
            {
                BaseModel selectedValve = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                if (selectedValve != null)
                {
                    // True only for HPV or BPV family models. No project or no resolvable model
                    // gives false.
                    return selectedValve.family.CategoryType == CategoryType.ObbemexHPV || selectedValve.family.CategoryType == CategoryType.ObbemexBPV;
                }
            }
            return false;
        }

        public bool IsOilManagementSelectedForCurrentProject(Guid userId)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            if (project != null && project.View == ProductGroup.Components)
            {
                // These checks look at the available component families, not at the selected
                // model, and give false outside the components view.
                return project.AvailableComponentFamilies.Any(f => f.CategoryType == CategoryType.OilManagement);
            }
            return false;
        }

        public bool IsSuctionLineFilterDrierForCurrentProject(Guid userId)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            if (project != null && project.View == ProductGroup.Components)
            {
                return project.AvailableComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionLineFilterDrier);
            }
            return false;
        }

        public bool IsFilterDrierForCurrentProject(Guid userId)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            if (project != null && project.View == ProductGroup.Components)
            {
                return project.AvailableComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionLineFilterDrier || f.CategoryType == CategoryType.LiquidLineFilterDrier);
            }
            return false;
        }

        public bool IsSuctionAccumulatorForCurrentProject(Guid userId)
        {
            ProjectModel project = this.GetCurrentProject(userId, false);
            if (project != null && project.View == ProductGroup.Components)
            {
                return project.AvailableComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionAccumulator);
            }
            return false;
        }
    }
    #endregion
}

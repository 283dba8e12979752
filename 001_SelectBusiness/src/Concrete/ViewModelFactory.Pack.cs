/*
 * Builds compressor pack view models (counts of models meant to reach a required capacity) and
 * envelope collections for a user's current project. GetPackForCurrentProject runs
 * GetPackForProject once per selected refrigerant and keeps one result. GetPackForProject gathers
 * candidate models through GetPackBaseModelsForProject and lets Pack.SuggestPack set a
 * SuggestedPackNumber on each model when PackParametersAreValid passes. It then turns the
 * candidates into rows. AdjustPackForCurrentProject rebuilds an unsized pack, copies the user's
 * counts onto it and recalculates variable-speed and digital models to cover the remaining
 * capacity. The envelope methods pick operating conditions and hand them to
 * GetEnvelopesForProject.
 */
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Capacities arrive in the user's units. With no selected refrigerants the loop adds
        /// nothing and an empty PackViewModel is returned.
        /// </summary>
        public PackViewModel GetPackForCurrentProject(Guid userId, double requiredCapacity, double minCapacity, int numberOfCompressors, int numberOfModels)
        {
            // The user is loaded only for its Units, which every capacity conversion below needs.
            var user = _userRepository.GetUserDetails(userId);
            var project = GetCurrentProject(userId);

            List<PackViewModel> potentialPacks = new List<PackViewModel>();
            foreach (var refrigerant in project.SelectedRefrigerants)
            {
                //calculate best match pack for each selected refrigerant
                potentialPacks.Add(GetPackForProject(project, refrigerant, requiredCapacity, minCapacity, numberOfCompressors, numberOfModels, user.Units));
            }
            // Example: packs of 40, 55 and 70 with 50 required give 55, the smallest that is large
            // enough. With 80 required none qualify and the fallback below returns 70.
            PackViewModel correctCapacityPack =
                potentialPacks.Where(p => p.TotalPackageCapacity >= requiredCapacity).OrderBy(p => p.TotalPackageCapacity).FirstOrDefault(); //there may all be too small, so pick biggest in that case

            if (correctCapacityPack == null)
            {
                if (potentialPacks.Count > 0)
                    correctCapacityPack = potentialPacks.OrderByDescending(p => p.TotalPackageCapacity).FirstOrDefault();
                else
                    correctCapacityPack = new PackViewModel();
            }

            return correctCapacityPack;
        }

        /// <summary>
        /// Only NumberInPack, matched by Index, is taken from the incoming pack. Everything else
        /// comes from a freshly built pack.
        /// </summary>
        public PackViewModel AdjustPackForCurrentProject(Guid userId, PackViewModel pack, double requiredCapacity)
        {
            var user = _userRepository.GetUserDetails(userId);
            var project = GetCurrentProject(userId);

            //remove models with 0 NumberInPack
            PackViewModel adjustedPack = GetPackForCurrentProject(userId, 0, 0, 0, 0);
            // Passing zeros makes PackParametersAreValid fail, so no suggestion runs and every
            // model keeps the NumberInPack of zero set in GetPackBaseModelsForProject. This gives
            // an empty pack to fill with the user's counts.
            adjustedPack.IsCustomPack = true; //hide 'select pack' section
            adjustedPack.IsValidPack = true;
            adjustedPack.RequiredCapacity = requiredCapacity; //combined adjusted models cap may exceed specified
            // Models with a zero count keep the rebuilt zero. An Index missing from the rebuilt
            // pack is ignored, and the break stops at the first match.
            foreach (PackCompressorViewModel c in pack.Models)
            {
                if (c.NumberInPack > 0)
                    foreach (PackCompressorViewModel availableC in adjustedPack.Models)
                    {
                        if (c.Index == availableC.Index)
                        {
                            availableC.NumberInPack = c.NumberInPack;
                            break;
                        }
                    }
            }
            // The incoming object is replaced, so the caller's pack is not the one returned.
            pack = adjustedPack;
            pack.RequiredCapacity = requiredCapacity;
            pack.DisplaySpeedType = SpeedType.SpeedTypeHz;

            //displaySpeedType should show as Hz, unless base model has been selected
            if (project.BaseModelIndex.HasValue)
            {
                BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                pack.DisplaySpeedType = (baseModel != null && baseModel.IsSynchronous()) ? SpeedType.SpeedTypeRpm : SpeedType.SpeedTypeHz;
            }

            // Recalculation runs only when the summed pack capacity differs from the requirement.
            if (pack.TotalPackageCapacity != requiredCapacity)
            {
                Compressor c = null;
                // A separate OpConditions object is built from the project's conditions, and the
                // required-capacity fields are set on that object.
                OpConditions oc = new OpConditions(project.OperatingConditions);
                //calc required capacity per variable model
                oc.RequiredCapacity = UnitConversions.ConvertToSI(requiredCapacity - pack.ModelsInPack.Where(m => !m.IsVariableSpeed && !m.IsDigital).ToList().Sum(m => m.NumberInPack * m.Capacity), Params.Capacity, user.Units);
                if (pack.ModelsInPack.Exists(m => m.IsVariableSpeed || m.IsDigital)) oc.RequiredCapacity = oc.RequiredCapacity / pack.ModelsInPack.Where(m => m.IsVariableSpeed || m.IsDigital).ToList().Sum(m => m.NumberInPack);
                oc.matchRequirement = true;

                // Each variable-speed row is recalculated from its compressor at the shared
                // per-unit requirement. Speed, load, capacity, power and condensing pressure are
                // overwritten, and heating capacity is used when CapRequirementType is 2.
                foreach (PackCompressorViewModel m in pack.Models.Where(m => m.IsVariableSpeed).ToList())
                {
                    c = (Compressor)_selectData.GetBaseModelByIndex(m.Index, ProductGroup.Compressors);
                    c.calculate(oc, ProductClass.Compressor, true);
                    m.SpeedHz = c.RequiredHzSpeed.KRound(Params.InverterSpeed);
                    m.SpeedRPM = ((double)c.RequiredRpmSpeed).KRound(Params.InverterSpeed);
                    m.PercentLoad = c.requiredLoading;
                    m.Capacity = UnitConversions.ConvertFromSI(
                        project.CapRequirementType == 2 ? c.getValue(Params.HeatingCapacity) : c.getValue(Params.Capacity), Params.Capacity, user.Units).KRound(Params.Capacity);
                    m.PowerInput = UnitConversions.ConvertFromSI(c.getValue(Params.Power), Params.Power, user.Units).KRound(Params.Power);
                    m.CondPressure = UnitConversions.ConvertFromSI(c.getValue(Params.CondPressure), Params.CondPressure, user.Units).KRound(Params.CondPressure);
                    double speedMin_temp, speedMax_temp;
                    // Judging by the conversions below, the range comes back in RPM for
                    // synchronous models and in Hz otherwise. It is converted to match
                    // DisplaySpeedType.
                    c.getSpeedRange(oc.EvaporatingTemperature, oc.CondensingTemperature, oc.pressDis, oc.SuctionGasReturnTemperature, oc.Superheat, out speedMin_temp, out speedMax_temp);

                    if (pack.DisplaySpeedType == SpeedType.SpeedTypeRpm)
                    {
                        m.ValidRange = c.IsSynchronous() ?
                        $"{speedMin_temp} - {speedMax_temp}" :
                        $"{UnitConversions.ConvertHzToRpm(speedMin_temp, c.powerSupply.frequency, c.NominalSpeed).ToRoundedDouble()} - {UnitConversions.ConvertHzToRpm(speedMax_temp, c.powerSupply.frequency, c.NominalSpeed).ToRoundedDouble()}";
                    }
                    else
                    {
                        // In Hz display, synchronous ranges go RPM to Hz and then to drive
                        // frequency using the pole pairs. Non-synchronous ranges are only rounded.
                        m.ValidRange = c.IsSynchronous() ?
                            $"{UnitConversions.DisplayHzAsDriveFreq(UnitConversions.ConvertRpmToHz(speedMin_temp, c.powerSupply.frequency, c.NominalSpeed), true, c.PolePairs).ToRoundedDouble()} " +
                            $"- {UnitConversions.DisplayHzAsDriveFreq(UnitConversions.ConvertRpmToHz(speedMax_temp, c.powerSupply.frequency, c.NominalSpeed), true, c.PolePairs).ToRoundedDouble()}" :
                            $"{speedMin_temp.ToRoundedDouble()} - {speedMax_temp.ToRoundedDouble()}";
                    }
                }

                // Digital rows get capacity, power and load from the same calculation, but no
                // speed or range fields.
                foreach (PackCompressorViewModel m in pack.Models.Where(m => m.IsDigital).ToList())
                {
                    c = (Compressor)_selectData.GetBaseModelByIndex(m.Index, ProductGroup.Compressors);
                    c.calculate(oc, ProductClass.Compressor, true);
                    m.Capacity = UnitConversions.ConvertFromSI(
                        project.CapRequirementType == 2 ? c.getValue(Params.HeatingCapacity) : c.getValue(Params.Capacity), Params.Capacity, user.Units).KRound(Params.Capacity);
                    m.PowerInput = UnitConversions.ConvertFromSI(c.getValue(Params.Power), Params.Power, user.Units).KRound(Params.Power);
                    m.PercentLoad = c.requiredLoading;
                }
            }
            return pack;
        }

        /// <summary>
        /// Candidates come from every selected refrigerant, so callers filter by refrigerant
        /// themselves. The list is ordered by primary capacity, ascending.
        /// </summary>
        private List<BaseModel> GetPackBaseModelsForProject(ProjectModel project)
        {
            List<BaseModel> potentialModels = new List<BaseModel>();
            foreach (Refrigerant r in project.SelectedRefrigerants)
            {
                potentialModels.AddRange(_selectData.GetCompressors(r, project.PowerSupply, project.AvailableCompressorFamilies, project.ModelFilter));
            }
            // Capacities are read as condensing-unit values when the project view is condensing
            // units, otherwise as compressor values.
            ProductClass productClass = (project.View == ProductGroup.CondensingUnits) ? ProductClass.CondUnit : ProductClass.Compressor;

            foreach (var model in potentialModels)
            {
                // Counts are reset so that rows built afterwards show only counts set by the
                // following SuggestPack call.
                model.SuggestedPackNumber = 0;
            }

            //order by capacity ascending, disallow non variable models without capacity
            potentialModels = potentialModels.Where(m => m.getPrimaryValue(productClass, Params.Capacity) > 0 || m.isVariableSpeed()).OrderBy(m => m.getPrimaryValue(productClass, Params.Capacity)).ToList();
            return potentialModels;
        }

        /// <summary>
        /// Capacities are checked in SI, as GetPackForProject passes converted values. Both
        /// capacities must be in 0–5000, numberOfModels in 1–3 and numberOfCompressors in 1–99,
        /// with the bounds allowed.
        /// </summary>
        private bool PackParametersAreValid(double requiredCapacity, double minCapacity, int numberOfCompressors, int numberOfModels)
        {
            if (requiredCapacity < 0 || requiredCapacity > 5000 || minCapacity < 0 || minCapacity > 5000
                || numberOfModels < 1 || numberOfModels > 3 || numberOfCompressors < 1 || numberOfCompressors > 99)
                return false;
            return true;
        }

        /// <summary>
        /// Builds the pack for one refrigerant. Rows cover the candidates of every selected
        /// refrigerant, but only this refrigerant's models can receive suggested counts.
        /// </summary>
        private PackViewModel GetPackForProject(ProjectModel project, Refrigerant refrigerant, double requiredCapacity, double minCapacity, int numberOfCompressors, int numberOfModels, MeasurementUnits units)
        {
            PackViewModel pack = new PackViewModel();
            List<BaseModel> allPackModels = GetPackBaseModelsForProject(project);
            OpConditions oc = project.OperatingConditions;
            ProductClass productClass = (project.View == ProductGroup.CondensingUnits) ? ProductClass.CondUnit : ProductClass.Compressor;
            // The unit label falls back to "kW".
            pack.CapacityUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");
            double requiredCapacitySI = UnitConversions.ConvertToSI(requiredCapacity, Params.Capacity, units);
            double minCapacitySI = UnitConversions.ConvertToSI(minCapacity, Params.Capacity, units);

            //displaySpeedType should show as RPM for synchronous models, Hz otherwise
            BaseModel baseModel = null;
            bool useRpm = false;
            pack.DisplaySpeedType = SpeedType.SpeedTypeHz;
            if (project.BaseModelIndex.HasValue)
            {
                baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                if (baseModel != null)
                {
                    // Synchronous or scroll base models set UseRPM on every row. A non-synchronous
                    // model in family 22 is excluded, and DisplaySpeedType becomes RPM only for
                    // synchronous ones.
                    if (baseModel.IsSynchronous() || baseModel.family.Section == FamilySection.ScrollCompressors)
                    {
                        useRpm = true;
                        if (baseModel.family.index == 22 && !baseModel.IsSynchronous())
                            useRpm = false;
                        pack.DisplaySpeedType = (baseModel.IsSynchronous()) ? SpeedType.SpeedTypeRpm : SpeedType.SpeedTypeHz;
                    }
                }
            }

            // With invalid parameters no counts are suggested and IsValidPack is not set to true,
            // but the rows are still built.
            if (PackParametersAreValid(requiredCapacitySI, minCapacitySI, numberOfCompressors, numberOfModels))
            {
                List<BaseModel> relevantBaseModels = allPackModels.Where(m => m.refrigerant.index == refrigerant.index).ToList();
                // SuggestPack receives a filtered list. The rows below read SuggestedPackNumber
                // from allPackModels, so suggestions reach them only through the model objects
                // both lists share.
                Pack.SuggestPack(ref relevantBaseModels,requiredCapacitySI, minCapacitySI, numberOfModels, numberOfCompressors, oc, productClass);
                pack.IsValidPack = true;
            }

            foreach (BaseModel m in allPackModels)
            {
                // Values are converted from SI into the user's units and rounded per parameter.
                // Capacity is the heating capacity when CapRequirementType is 2.
                PackCompressorViewModel newModel = new PackCompressorViewModel
                {
                    Index = m.index,
                    Name = m.modelName,
                    Capacity = UnitConversions.ConvertFromSI(
                        project.CapRequirementType == 2 ? m.getValue(Params.HeatingCapacity) : m.getValue(Params.Capacity), Params.Capacity, units).KRound(Params.Capacity),
                    PowerInput = UnitConversions.ConvertFromSI(m.getValue(Params.Power), Params.Power, units).KRound(Params.Power),
                    CondPressure = UnitConversions.ConvertFromSI(m.getValue(Params.CondPressure), Params.CondPressure, units).KRound(Params.CondPressure),
                    
                    NumberInPack = m.SuggestedPackNumber,
                    PolePairs = m.PolePairs,
                    SpeedHz = m.RequiredHzSpeed.KRound(Params.InverterSpeed),
                    SpeedRPM = ((double)m.RequiredRpmSpeed).KRound(Params.InverterSpeed),
                    UseRPM = useRpm,
                    PercentLoad = m.requiredLoading,
                    IsEvi = m.isEVI(),
                    IsTranscritical = m.isTL(),
                    IsDigital = m.isDigital(),
                    IsVariableSpeed = m.isVariableSpeed(),
                    RestrictionCode = (int)m.getRestriction(),
                    IsOfficialModel = m.isOfficialModel(),
                    IsSynchronous = m.IsSynchronous(),
                    IsNewCoolMT = m.IsNewCoolMediumTemp,
                    IsNewCoolLT = m.IsBoosterCycleCompatible,
                    Refrigerant = GetViewModelForRefrigerant(m.refrigerant),
                    VoltageAndPhase = $"{m.getVNom()} V / {m.powerSupply?.phases ?? 0}~",
                    PowerSupplyIndex = m.powerSupply.index,
                    FamilySection = (int)m.family.Section
                };

                if (m.isVariableSpeed())
                {
                    double speedMin;
                    double speedMax;
                    m.getSpeedRange(oc.EvaporatingTemperature, oc.CondensingTemperature, oc.pressDis, oc.SuctionGasReturnTemperature, oc.Superheat, out speedMin, out speedMax);
                    // A variable-speed model whose speed range is not positive at both ends is
                    // left out of pack.Models entirely.
                    if (speedMin > 0 && speedMax > 0)
                    {
                        if (pack.DisplaySpeedType == SpeedType.SpeedTypeRpm)
                        {
                            newModel.ValidRange = m.IsSynchronous() ?
                            $"{speedMin} - {speedMax}" :
                            $"{UnitConversions.ConvertHzToRpm(speedMin, m.powerSupply.frequency, m.NominalSpeed).ToRoundedDouble()} - {UnitConversions.ConvertHzToRpm(speedMax, m.powerSupply.frequency, m.NominalSpeed).ToRoundedDouble()}";
                        }
                        else
                        {
                            newModel.ValidRange = m.IsSynchronous() ?
                                $"{UnitConversions.DisplayHzAsDriveFreq(UnitConversions.ConvertRpmToHz(speedMin, m.powerSupply.frequency, m.NominalSpeed), true, m.PolePairs).ToRoundedDouble()} " +
                                $"- {UnitConversions.DisplayHzAsDriveFreq(UnitConversions.ConvertRpmToHz(speedMax, m.powerSupply.frequency, m.NominalSpeed), true, m.PolePairs).ToRoundedDouble()}" :
                                $"{speedMin.ToRoundedDouble()} - {speedMax.ToRoundedDouble()}";

                        }
                        pack.Models.Add(newModel);
                    }
                }
                else
                {
                    // Fixed-speed models have no speed range, so an empty string is shown.
                    newModel.ValidRange = "";
                    pack.Models.Add(newModel);
                }
            }

            pack.RequiredCapacity = requiredCapacity;
            pack.MinimumCapacity = minCapacity;
            // With more than one model the upper limit for the minimum capacity comes from
            // UnitConversions in SI. Otherwise it is 5000.
            pack.MinimumCapacityMax = pack.TotalNumberOfModels > 1 ? UnitConversions.PackMinimumCapacityMax(MeasurementUnits.SI) : 5000;

            return pack;
        }

        /// <summary>
        /// Uses the project's own operating conditions. With no current project an empty collection
        /// is returned.
        /// </summary>
        public EnvelopeCollectionViewModel GetEnvelopesForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);

            return project != null ? GetEnvelopesForProject(project, project.OperatingConditions, false) : new EnvelopeCollectionViewModel();
        }

        /// <summary>
        /// Needed so envelope data can be created for standard operating conditions AHRI, EN12900, R744 
        /// </summary>
        public EnvelopeCollectionViewModel GetDataSheetEnvelopesForCurrentProject(Guid userId, StandardCondition cond)
        {
            ProjectModel project = GetCurrentProject(userId);

            if (project != null)
            {
                // These conditions are overridden by a preset below for AHRI or EN12900. Custom
                // and CustomStdEnv keep the project's values apart from the two flags.
                OpConditions opConds = project.OperatingConditions;
                opConds.advanced = false; //must be false so that custom m.PercentLoaded value is used
                opConds.useAll = true;
                if (cond == StandardCondition.AHRI)
                {
                    _projectManager.SetOpCondsToPreset(ref opConds, OpCondsPresetManager.AhriMedTempPresets, MeasurementUnits.SI);
                }
                else if (cond == StandardCondition.EN12900)
                {
                    // Under EN12900, CO2 refrigerants take the R744 medium-temperature preset and
                    // all others the EN preset. All presets are applied in SI.
                    if (project.Refrigerant.isCO2)
                    {
                        //this is for CO2 family so do not place in ProjectManager
                        _projectManager.SetOpCondsToPreset(ref opConds, OpCondsPresetManager.R744MedTempPresets, MeasurementUnits.SI);
                    }
                    else
                    {
                        _projectManager.SetOpCondsToPreset(ref opConds, OpCondsPresetManager.EnMedTempPresets, MeasurementUnits.SI);
                    }
                }
                
                if (cond != StandardCondition.Custom && cond != StandardCondition.CustomStdEnv)
                {//due to sqlite select not returning correct results for 'non-Hz' speeds ie. 1800 rpm, force Hz / 100% loading for standard conds //99999 percentLoaded breaks sqlite!!!!!
                    opConds.SpeedHz = 50;
                    opConds.percentLoaded = 100;
                }

                // The final argument is true only for CustomStdEnv.
                return GetEnvelopesForProject(project, opConds, cond == StandardCondition.CustomStdEnv);
            }
            return new EnvelopeCollectionViewModel();

        }
    }
}

/*
 * Builds display view models from selection data: suggested compressor packs, operating-envelope
 * charts with their axes, project details, custom families, custom condensing units, custom tables
 * and location names. For envelope charts, the public entry points load the current project,
 * optionally reset its operating conditions to a standard preset, and pass them to
 * GetEnvelopesForProject. That method calculates the model, finds the plotted point, collects
 * solid, dashed and hatched envelopes and their extents, and then calls GenerateAxes to turn those
 * extents into tick arrays. All methods read the shared _selectData, _customData, _projectManager
 * and _userRepository members and the DecimalSeparator value. The envelope code also sets speed
 * and loading on the base model it fetches before calculating it.
 */
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region Pack

        /// <summary>
        /// Get a view model for the pack data for this project
        /// </summary>
        PackViewModel GetPackForProject(ProjectModel project, Refrigerant refrigerant, double requiredCapacity, double minCapacity, int numberOfCompressors, int numberOfModels, MeasurementUnits units)
        {

            // Every model from GetPackBaseModelsForProject is listed in the result, whether or not
            // the parameters are valid. The pack suggestion only runs on the ones matching the
            // refrigerant.
            PackViewModel viewModel = new PackViewModel();

            var packModels = GetPackBaseModelsForProject(project);
            var opCond = project.OperatingConditions;
            // The product class passed to the suggestion follows the project's view: condensing
            // units use CondUnit and every other view uses Compressor.
            var productClass = project.View == ProductGroup.CondensingUnits ? ProductClass.CondUnit : ProductClass.Compressor;

            viewModel.CapacityUnit = UnitConversions.GetUnitForParam(Params.Capacity, units);

            // Validation and suggestion work on SI values. The view model keeps the caller's
            // original values, which are assigned further down.
            double capacityInSI = UnitConversions.ConvertToSI(requiredCapacity, Params.Capacity, units);
            double minimumCapacityInSI = UnitConversions.ConvertToSI(minCapacity, Params.Capacity, units);

            // When the parameters fail validation no suggestion is made and IsValidPack is not set
            // here, but the model list below is still filled.
            if (PackParametersAreValid(capacityInSI, minimumCapacityInSI, numberOfCompressors, numberOfModels))
            {
                // The refrigerant filter matches on index, and ToList gives SuggestPack its own
                // list to take by ref.
                var filteredPack = packModels.Where(m => m.refrigerant.index == refrigerant.index).ToList();

                Pack.SuggestPack(ref filteredPack, capacityInSI, minimumCapacityInSI, numberOfModels, numberOfCompressors, opCond, productClass);

                viewModel.IsValidPack = true;
            }

            // This loop reads SuggestedPackNumber and the speeds from every model in packModels,
            // including those that the refrigerant filter above left out.
            foreach (BaseModel model in packModels)
            {
                // Each numeric value is converted from SI into the caller's units and then rounded
                // for its parameter. Capacity comes from HeatingCapacity when CapRequirementType
                // is 2 and from Capacity otherwise. A missing power supply gives phase count 0 and
                // PowerSupplyIndex 0. For example, a nominal voltage of 400 with 3 phases formats
                // as "400 V / 3~".
                var newModel = new PackCompressorViewModel
                {
                    Index = model.index,
                    Name = model.modelName,
                    Capacity = Rounding.KRound(UnitConversions.ConvertFromSI(project.CapRequirementType == 2 ? model.getValue(Params.HeatingCapacity) : model.getValue(Params.Capacity), Params.Capacity, units), Params.Capacity),
                    PowerInput = Rounding.KRound(UnitConversions.ConvertFromSI(model.getValue(Params.Power), Params.Power, units), Params.Power),
                    CondPressure = Rounding.KRound(UnitConversions.ConvertFromSI(model.getValue(Params.CondPressure), Params.CondPressure, units), Params.CondPressure),
                    NumberInPack = model.SuggestedPackNumber,
                    PolePairs = model.PolePairs,
                    SpeedHz = Rounding.KRound(model.RequiredHzSpeed, Params.InverterSpeed),
                    SpeedRPM = Rounding.KRound(model.RequiredRpmSpeed, Params.InverterSpeed),
                    IsEvi = model.isEVI(),
                    IsTranscritical = model.isTL(),
                    IsDigital = model.isDigital(),
                    IsVariableSpeed = model.isVariableSpeed(),
                    RestrictionCode = (int)model.getRestriction(),
                    IsOfficialModel = model.isOfficialModel(),
                    IsSynchronous = model.IsSynchronous(),
                    Refrigerant = GetViewModelForRefrigerant(model.refrigerant),
                    VoltageAndPhase = string.Format("{0} V / {1}~", model.getVNom(), (model.powerSupply != null ? model.powerSupply.phases : 0)),
                    PowerSupplyIndex = model.powerSupply != null ? model.powerSupply.index : 0,
                };

                viewModel.Models.Add(newModel);
            }

            viewModel.RequiredCapacity = requiredCapacity;
            viewModel.MinimumCapacity = minCapacity;
            // With more than one model, the maximum comes from the helper in the caller's units.
            // Otherwise it is the fixed 5000, which is not converted.
            viewModel.MinimumCapacityMax = viewModel.TotalNumberOfModels > 1 ? UnitConversions.PackMinimumCapacityMax(units) : 5000;

            return viewModel;
        }

        #endregion
        
        #region Envelopes

        /// <summary>
        /// Uses the project's stored operating conditions unchanged and does not limit the result
        /// to standard envelopes. A null project gives an empty collection with no axes.
        /// </summary>
        public EnvelopeCollectionViewModel GetEnvelopesForCurrentProject(Guid userId)
        {
            //
            // Fetch the model first missus !
            //
            ProjectModel project = GetCurrentProject(userId);

            if (project != null)
            {
                return GetEnvelopesForProject(project, project.OperatingConditions, false);
            }
            else
            {
                //
                // Just return an empty view model instead
                //
                return new EnvelopeCollectionViewModel();
            }
        }

        /// <summary>
        /// Builds the envelope chart for a data sheet under the requested standard condition. A
        /// null project gives an empty collection.
        /// </summary>
        public EnvelopeCollectionViewModel GetDataSheetEnvelopesForCurrentProject(Guid userId, StandardCondition cond)
        {
            //
            // Fetch the model first missus !
            //
            ProjectModel project = GetCurrentProject(userId);

            if (project != null)
            {
                // The standard settings below are written into the OpConditions taken from the
                // project before it goes to GetEnvelopesForProject.
                OpConditions opCond = project.OperatingConditions;

                // With advanced off, GetEnvelopesForProject does not shift the plotted point by
                // dlpd and slpd.
                opCond.advanced = false;
                opCond.useAll = true;

                // AHRI always uses the AHRI medium-temperature presets. EN12900 uses the R744
                // presets for a CO2 refrigerant and the EN presets otherwise. Both preset sets are
                // applied in SI units. Custom and CustomStdEnv keep the project's own conditions.
                if (cond == StandardCondition.AHRI)
                {
                    _projectManager.SetOpCondsToPreset(ref opCond, OpCondsPresetManager.AhriMedTempPresets, MeasurementUnits.SI);
                }
                else if (cond == StandardCondition.EN12900)
                {
                    if(project.Refrigerant.isCO2)
                    {
                        _projectManager.SetOpCondsToPreset(ref opCond, OpCondsPresetManager.R744MedTempPresets, MeasurementUnits.SI);
                    }
                    else
                    {
                        _projectManager.SetOpCondsToPreset(ref opCond, OpCondsPresetManager.EnMedTempPresets, MeasurementUnits.SI);
                    }
                }

                // Every condition other than the two custom ones is forced to 50 Hz and 100
                // percent load, so the preset conditions are plotted at that speed and load.
                if (cond != StandardCondition.Custom && cond != StandardCondition.CustomStdEnv)
                {
                    opCond.SpeedHz = 50;
                    opCond.percentLoaded = 100;
                }

                // Only CustomStdEnv limits the chart to standard envelopes. AHRI and EN12900 still
                // include OEM and ENG envelopes.
                return GetEnvelopesForProject(project, opCond, cond == StandardCondition.CustomStdEnv);
            }
            else
            {
                //
                // Just return an empty view model instead
                //
                return new EnvelopeCollectionViewModel();
            }
        }

        /// <summary>
        /// Fills the envelope collection for the project's base model under the given conditions.
        /// If the base model cannot be found, the result is an empty collection without axes. If
        /// the compressor is null, the axes are still generated from the collection's unset
        /// extents. When useStandardEnvelopesOnly is true, OEM and ENG envelopes are left out both
        /// from drawing and from the axis extents.
        /// </summary>
        EnvelopeCollectionViewModel GetEnvelopesForProject(ProjectModel project, OpConditions opCons, bool useStandardEnvelopesOnly)
        {
            EnvelopeCollectionViewModel viewModel = new EnvelopeCollectionViewModel();

            double evapTemp = opCons.EvaporatingTemperature;
            double condTemp = opCons.CondensingTemperature;
            // When true, the condensing axis holds pressures rather than temperatures.
            // GenerateAxes then also builds a secondary axis.
            bool condIsBar = false;

            // Speed and loading are set on the base model before the compressor is fetched and
            // before either calculation runs.
            BaseModel m = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (m != null)
            {
                m.RequiredHzSpeed = opCons.SpeedHz;
                m.requiredLoading = opCons.percentLoaded;

                Compressor c = _selectData.BaseModelCompressor(m, project.View);

                if (c != null)
                {
                    //
                    // Re-hydrate the envelope limits in case these values were affected by the AHRI calculations
                    // 
                    bool hasEnvelopeLimits = c.getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond);

                    // For CO2, when the envelope's upper condensing limit exceeds the
                    // refrigerant's critical pressure, the plotted condensing value becomes the
                    // condensing pressure and the axis is marked as pressure.
                    if (hasEnvelopeLimits && project.Refrigerant.isCO2)
                    {
                        if (maxCond > project.Refrigerant.critPress)
                        {
                            condTemp = opCons.CondensingPressure;
                            condIsBar = true;
                        }
                    }

                    //
                    //Set loading to 99 to prevent the VS range being trimmed
                    //
                    int loading = c.isDigital() ? opCons.percentLoaded : 99;

                    //
                    // If this is a CU the receiver may have affected the conditions   
                    //
                    bool hasMaxPressureLine = false;
                    double maxPressureLineValue = 0;

                    // Condensing units, other than those flagged isHlr, are recalculated as units,
                    // and the plotted condensing value may be replaced. All other models go
                    // through the compressor calculation in the else branch.
                    if (project.View == ProductGroup.CondensingUnits && !m.isHlr)
                    {
                        CondensingUnit cu = (CondensingUnit)m;
                        cu.calculate(opCons, ProductClass.CondUnit);

                        // For a CO2 unit the condensing value becomes the discharge absolute
                        // pressure. condIsBar keeps whatever the critical-pressure check above
                        // set. With unit performance data the plot uses ambient temperature
                        // instead, and the axis is not pressure.
                        if (cu.CUType == CuType.CO2)
                        {
                            hasMaxPressureLine = false;

                            //
                            //Set cond to Condensing Pressure
                            //
                            condTemp = cu.getValue(Params.DischAbsPressure);

                            if (cu.hasUnitPerf)
                            {
                                condTemp = opCons.ambient;
                                condIsBar = false;
                                viewModel.CondIsAmb = true;
                            }
                        }
                        else
                        {
                            // A non-CO2 unit plots its calculated condensing temperature, or the
                            // ambient temperature when it has unit performance data.
                            condTemp = cu.getValue(Params.CondTemp);

                            if (cu.hasUnitPerf)
                            {
                                condTemp = opCons.ambient;
                                viewModel.CondIsAmb = true;
                                hasMaxPressureLine = false;
                            }
                            else if (cu.absoluteMaxPressure > 0)
                            {
                                // The line is shown only when it falls within the compressor's
                                // condensing limits. For example, limits of 20 to 60 with
                                // MaxPressureAsTemp 55 show it, while 65 hides it, but the value
                                // is still stored.
                                hasMaxPressureLine = cu.MaxPressureAsTemp <= maxCond && cu.MaxPressureAsTemp >= minCond;
                                maxPressureLineValue = cu.MaxPressureAsTemp;
                            }
                        }
                    }
                    else
                    {
                        m.RequiredHzSpeed = opCons.SpeedHz;
                        m.requiredLoading = opCons.percentLoaded;

                        m.calculate(opCons, ProductClass.Compressor);
                    }

                    Refrigerant refrigerant = c.refrigerant;

                    // Mid-point temperatures are converted to dew temperatures when the glide does
                    // not print as "N" and the protocol is MidPoint. The evaporating conversion
                    // runs first because it needs the mid-point condensing value, which is
                    // replaced on the next step.
                    if (refrigerant != null && refrigerant.glide.ToString() != "N" && opCons.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint)
                    {
                        //
                        // The SST will equal 0 Deg C in this case - but this just means that at that point on the DGT, the temperature will be 0C which is correct
                        //
                        evapTemp = refrigerant.DewTempFromMidTemp(evapTemp, condTemp, opCons.Subcooling);

                        //
                        // The SDT will equal 45 Deg + (Glide/3)
                        //
                        condTemp = refrigerant.DewTempFromMidTemp(condTemp);
                    }

                    // The collection stores the plotted point. The inside tests further down still
                    // use the local condTemp and evapTemp.
                    viewModel.Cond = condTemp;
                    viewModel.Evap = evapTemp;

                    // In advanced mode only the displayed point moves: condensing is raised by
                    // dlpd and evaporating is lowered by slpd. The triangle tests further down use
                    // these shifted values, while the inside tests use the unshifted ones.
                    if (opCons.advanced)
                    {
                        viewModel.Cond += opCons.dlpd;
                        viewModel.Evap -= opCons.slpd;
                    }

                    viewModel.CondIsBar = condIsBar;

                    viewModel.HasMaxPressureLine = hasMaxPressureLine;
                    viewModel.MaxPressureLineValue = maxPressureLineValue;

                    // A max power line is shown only for a header control value of 5 or 21 with at
                    // least one envMin point. Its position is the evaporating value of the first
                    // envMin point.
                    if (c.data.maxPowLine != null && (c.data.maxPowLine.header.control == 5 || c.data.maxPowLine.header.control == 21))
                    {
                        if (c.data.maxPowLine.envMin.Count > 0)
                        {
                            viewModel.MaxPowerLineValue = c.data.maxPowLine.envMin[0].evap;
                            viewModel.HasMaxPowerLine = true;
                        }
                    }

                    // Envelopes for the chosen loading are taken in header index order. A digital
                    // compressor uses the requested loading, and every other compressor uses 99.
                    foreach (var env in c.EnvelopeList(loading).OrderBy(e => e.header.index).ToList())
                    {
                        if (!useStandardEnvelopesOnly || (!env.isOEM && !env.isForENG))
                        {
                            //
                            // If the envelope is a VS envelope, is not on max freq cover and has at least 1 env and 1 envMax point...
                            // ... and is a derated envelope ... Add it as a dashed envelope view if not
                            if (env.isVS() && !env.isMaximal(m.RequiredHzSpeed) && env.envMin.Count > 1 && env.envMax.Count > 0)
                            {
                                // A variable-speed envelope that is not maximal at the required
                                // speed also gets a grey dashed outline of its full shape, drawn
                                // from its own points.
                                viewModel.DashedEnvelopes.Add(GetViewModelForMaximalEnvelope(env, m.RequiredHzSpeed));
                            }

                            //
                            // Handle VS envelopes
                            //
                            Envelope freqEnv = env.getSpeedEnvelope(m.RequiredHzSpeed);

                            //
                            // If the envelope for the required speed has at least 2 envMin points and 1 envMax point ...
                            // ... Add it as a solid envelope view
                            if(freqEnv != null && freqEnv.envMin.Count > 1 && freqEnv.envMax.Count > 0)
                            {
                                // The whole envelope is passed, and GetViewModelForEnvelope picks
                                // the speed envelope again. The point counts as inside when any
                                // solid envelope contains it, tested against the whole envelope.
                                viewModel.Envelopes.Add(GetViewModelForEnvelope(env, m.RequiredHzSpeed));

                                if ((env.inside(condTemp, evapTemp, refrigerant.glide)) == Selection.InEnvelope)
                                {
                                    viewModel.ConditionsInsideEnvelope = true;
                                }
                            }
                        }
                    }

                    //
                    // Add any hatched envelopes - they are added to a separate list so we can have them drawn on top of the standard envelopes
                    // Order is important !!
                    //
                    var hatchedEnvs = new List<Envelope>();

                    // The loading envelopes for 33, 50, 66 and 100 start the hatched list. They
                    // are not drawn, but they count in the control 43 check and the axis extents
                    // below. Overlays are added after them in a fixed order.
                    hatchedEnvs.AddRange(c.EnvelopeList(33));
                    hatchedEnvs.AddRange(c.EnvelopeList(50));
                    hatchedEnvs.AddRange(c.EnvelopeList(66));
                    hatchedEnvs.AddRange(c.EnvelopeList(100));

                    // The maximum superheat overlay is blue and always ignores its envMax line.
                    // Its position in hatchedEnvs lets it take part in the controlled-discharge
                    // check that follows.
                    var maximumSuperheatEnv = c.data.MaximumSuperheatEnvelope;

                    if (maximumSuperheatEnv != null && refrigerant != null)
                    {
                        var msvm = GetViewModelForEnvelope(maximumSuperheatEnv, m.RequiredHzSpeed);

                        msvm.FillHatched = true;
                        msvm.IgnoreEnvMax = true;
                        msvm.MainColour = Color.Blue;
                        msvm.EvapColour = Color.Blue;
                        msvm.ColourForTopAndBottomLines = Color.Blue;

                        viewModel.HatchedEnvelopes.Add(msvm);

                        if (!viewModel.ConditionsInsideEnvelope)
                        {
                            // The point also counts as inside when it lies within this envelope or
                            // within its triangle. The triangle test uses the shifted display
                            // point.
                            if (maximumSuperheatEnv.inside(condTemp, evapTemp, refrigerant.glide) == Selection.InEnvelope || maximumSuperheatEnv.isInTriangle(viewModel.Cond, viewModel.Evap, refrigerant.glide))
                            {
                                viewModel.ConditionsInsideEnvelope = true;
                            }
                        }

                        hatchedEnvs.Add(maximumSuperheatEnv);
                    }

                    var cdEnvelope = c.data.ControlledDischargeEnvelope;

                    if (cdEnvelope != null && refrigerant != null)
                    {
                        bool cdEnvCanBeDrawn = true;

                        // For header control 43, the controlled-discharge envelope is drawn only
                        // if every envelope collected so far is maximal at the compressor's
                        // RequiredHzSpeed. An empty list allows drawing.
                        if (cdEnvelope.header.control == 43)
                        {
                            foreach (Envelope e in hatchedEnvs)
                            {
                                if (!e.isMaximal(c.RequiredHzSpeed))
                                {
                                    cdEnvCanBeDrawn = false;
                                    break;
                                }
                            }
                        }

                        if (cdEnvCanBeDrawn)
                        {
                            var cdvm = GetViewModelForEnvelope(cdEnvelope, m.RequiredHzSpeed);

                            cdvm.FillHatched = true;
                            cdvm.IgnoreEnvMax = cdvm.IsFormingTriangle(); //True if it's a Triangle - in which case the max line needs ignoring
                            cdvm.MainColour = Color.Red;
                            cdvm.EvapColour = Color.Red;
                            cdvm.ColourForTopAndBottomLines = Color.Red;

                            viewModel.HatchedEnvelopes.Add(cdvm);

                            if (!viewModel.ConditionsInsideEnvelope)
                            {
                                if (cdEnvelope.inside(condTemp, evapTemp, refrigerant.glide) == Selection.InEnvelope || cdEnvelope.isInTriangle(viewModel.Cond, viewModel.Evap, refrigerant.glide))
                                {
                                    viewModel.ConditionsInsideEnvelope = true;
                                }
                            }

                            // The envelope is added to hatchedEnvs only when drawn, so a hidden
                            // one does not widen the axes.
                            hatchedEnvs.Add(cdEnvelope);
                        }
                    }

                    var workingLimitEnvelope = c.data.WorkingLimitEnvelope;

                    // The working limit overlay is orange and is added whenever it exists and the
                    // refrigerant is known. It uses the same inside and triangle tests as the
                    // overlays above.
                    if (workingLimitEnvelope != null && refrigerant != null)
                    {
                        var cdvm = GetViewModelForEnvelope(workingLimitEnvelope, m.RequiredHzSpeed);

                        cdvm.FillHatched = true;
                        cdvm.IgnoreEnvMax = cdvm.IsFormingTriangle(); //True if it's a Triangle - in which case the max line needs ignoring
                        cdvm.MainColour = Color.Orange;
                        cdvm.EvapColour = Color.Orange;
                        cdvm.ColourForTopAndBottomLines = Color.Orange;

                        viewModel.HatchedEnvelopes.Add(cdvm);

                        if (!viewModel.ConditionsInsideEnvelope)
                        {
                            if (workingLimitEnvelope.inside(condTemp, evapTemp, refrigerant.glide) == Selection.InEnvelope || workingLimitEnvelope.isInTriangle(viewModel.Cond, viewModel.Evap, refrigerant.glide))
                            {
                                viewModel.ConditionsInsideEnvelope = true;
                            }
                        }

                        hatchedEnvs.Add(workingLimitEnvelope);
                    }

                    // In standard-only mode the minima restart from double.MaxValue, so they come
                    // only from the points of non-OEM, non-ENG hatched envelopes. The maxima keep
                    // the compressor's limits. With no qualifying points, both minima stay at
                    // double.MaxValue.
                    if (useStandardEnvelopesOnly)
                    {
                        minEvap = double.MaxValue;
                        minCond = double.MaxValue;
                    }

                    // Axis extents grow over the hatched list only. envMax points can raise or
                    // lower every extent, while envMin points can only lower the minima. Points
                    // from the solid envelopes are not included.
                    foreach (var env in hatchedEnvs)
                    {
                        if (!useStandardEnvelopesOnly || (!env.isOEM && !env.isForENG))
                        {
                            foreach (var point in env.envMax)
                            {
                                if (point.cond > maxCond)
                                {
                                    maxCond = point.cond;
                                }

                                if (point.evap > maxEvap)
                                {
                                    maxEvap = point.evap;
                                }

                                if (point.cond < minCond)
                                {
                                    minCond = point.cond;
                                }

                                if (point.evap < minEvap)
                                {
                                    minEvap = point.evap;
                                }
                            }

                            foreach (var point in env.envMin)
                            {
                                if (point.cond < minCond)
                                {
                                    minCond = point.cond;
                                }

                                if (point.evap < minEvap)
                                {
                                    minEvap = point.evap;
                                }
                            }
                        }
                    }

                    viewModel.CondMin = minCond;
                    viewModel.CondMax = maxCond;
                    viewModel.EvapMax = maxEvap;
                    viewModel.EvapMin = minEvap;
                }

                // Axes are built from the base model's refrigerant, which is needed only when the
                // condensing axis is pressure.
                GenerateAxes(viewModel, m.refrigerant);

                viewModel.DecimalSeparator = DecimalSeparator;
            }

            return viewModel;
        }

        /// <summary>
        /// Builds the tick arrays: a condensing axis in steps of 10, an evaporating axis in steps
        /// of 5, and, for pressure plots, a secondary axis computed from the primary ticks. Each
        /// bound lies strictly outside its extent.
        /// </summary>
        void GenerateAxes(EnvelopeCollectionViewModel viewModel, Refrigerant refrigerant)
        {
            //
            // Work out the axis
            //
            int condMin = (int)Math.Round(viewModel.CondMin - 1);
            // Integer division truncates toward zero, so the loop corrects negative and exact
            // values. For example, CondMin -12.3 rounds to -13, truncates to -10, then steps down
            // to -20. CondMin 20 gives 19, then 10.
            condMin = (condMin / 10) * 10;

            while (condMin >= viewModel.CondMin)
            {
                condMin -= 10;
            }

            int condMax = (int)Math.Round(viewModel.CondMax + 1);
            // For example, CondMax 58.2 rounds to 59 and becomes 60. The loop only adds a step if
            // the result is still not above the maximum.
            condMax = ((condMax / 10) + 1) * 10;

            while (condMax <= viewModel.CondMax)
            {
                condMax += 10;
            }

            int evapMin = (int)Math.Round(viewModel.EvapMin - 1);
            // For example, EvapMin -32.4 rounds to -33, truncates to -30, and the negative
            // adjustment gives -35. EvapMin 7 gives 6, then 5.
            evapMin = (evapMin / 5) * 5;

            if (evapMin < 0)
            {
                evapMin -= 5;
            }

            while (evapMin >= viewModel.EvapMin)
            {
                evapMin -= 5;
            }

            int evapMax = (int)Math.Round(viewModel.EvapMax + 1);
            // For example, EvapMax 12.6 rounds to 14 and becomes 15.
            evapMax = ((evapMax / 5) + 1) * 5;

            while (evapMax <= viewModel.EvapMax)
            {
                evapMax += 5;
            }

            var xAxis = new List<int>();
            // For example, bounds -35 and 15 give 11 ticks, both ends included.
            for (int i = evapMin; i <= evapMax; i += 5)
            {
                xAxis.Add(i);
            }

            viewModel.XAxis = xAxis.ToArray();

            var yAxis = new List<int>();
            for (int i = condMin; i <= condMax; i += 10)
            {
                yAxis.Add(i);
            }

            viewModel.YAxis = yAxis.ToArray();

            // Only primary ticks at or below the critical pressure get a secondary value. Because
            // the ticks ascend, the values match the leading YAxis entries index for index, and
            // the array may be shorter.
            if (viewModel.CondIsBar)
            {
                var secYAxis = new List<double>();

                for (int i = 0; i < viewModel.YAxis.Length; i++)
                {
                    if (viewModel.YAxis[i] <= refrigerant.critPress)
                    {
                        secYAxis.Add(refrigerant.p1_t_D(viewModel.YAxis[i]));
                    }
                }

                viewModel.SecondaryYAxis = secYAxis.ToArray();
            }
        }

        //
        // Convert an envelope to a viewmodel equivalent
        //
        EnvelopeViewModel GetViewModelForEnvelope(Envelope envelope, double requiredHzSpeed)
        {
            // Converts the envelope for the required speed into plot points, with evaporating as X
            // and condensing as Y.
            var viewModel = new EnvelopeViewModel
            {
                EnvelopeIndex = envelope.header.index,
            };

            // A variable-speed envelope starts light grey. It only gets full colours if its speed
            // envelope passes the point-count test below. An envelope that is not variable-speed
            // and fails the test keeps the view model's default colours.
            if (envelope.isVS())
            {
                viewModel.ColourForTopAndBottomLines = Color.LightGray;
                viewModel.EvapColour = Color.LightGray;
                viewModel.MainColour = Color.LightGray;
            }

            //
            // Get the envelope for the Hz that we are after
            //
            var envelopeForFreq = envelope.getSpeedEnvelope(requiredHzSpeed);

            if (envelopeForFreq.envMin.Count > 1 && envelopeForFreq.envMax.Count > 0)
            {
                // The main colour cycles through EnvelopeColours by envelope number. For example,
                // number 8 selects entry 2.
                viewModel.MainColour = EnvelopeColours[envelopeForFreq.number % 6];
                viewModel.ColourForTopAndBottomLines = Color.Black;
                viewModel.EvapColour = Color.Blue;
            }

            foreach (var minPoint in envelopeForFreq.envMin)
            {
                viewModel.EnvMin.Add(new PointF((float)minPoint.evap, (float)minPoint.cond));
            }

            foreach (var maxPoint in envelopeForFreq.envMax)
            {
                viewModel.EnvMax.Add(new PointF((float)maxPoint.evap, (float)maxPoint.cond));
            }

            viewModel.DrawDashed = false;

            return viewModel;
        }

        EnvelopeViewModel GetViewModelForMaximalEnvelope(Envelope envelope, double requiredHzSpeed)
        {
            // Draws the envelope's own points in grey as a dashed outline, without selecting a
            // speed envelope.
            var viewModel = new EnvelopeViewModel()
            {
                EnvelopeIndex = envelope.header.index,
                ColourForTopAndBottomLines = Color.Gray,
                EvapColour = Color.Gray,
                MainColour = Color.Gray,
            };

            foreach (var minPoint in envelope.envMin)
            {
                viewModel.EnvMin.Add(new PointF((float)minPoint.evap, (float)minPoint.cond));
            }

            foreach (var maxPoint in envelope.envMax)
            {
                viewModel.EnvMax.Add(new PointF((float)maxPoint.evap, (float)maxPoint.cond));
            }

            viewModel.DrawDashed = true;

            return viewModel;
        }

        #endregion

        #region Project Details

        /// <summary>
        /// Retrieve all details for the current project
        /// </summary>
        public ProjectDetailsViewModel GetProjectDetailsForCurrentProject(Guid userId)
        {
            // Returns empty details when there is no current project.
            ProjectModel project = GetCurrentProject(userId);

            ProjectDetailsViewModel projectDetails = new ProjectDetailsViewModel();

            if (project == null)
            {
                return projectDetails;
            }

            // Copies matching properties from the project. A null project gives an empty details
            // model above.
            projectDetails.InjectFrom(project);

            // A country longer than two characters is converted to its two-letter code from an
            // English name. Values of two characters or fewer are kept as they are.
            if (projectDetails.Country != null && projectDetails.Country.Length > 2)
            {
                projectDetails.Country = LegacyConversions.GetTwoLetterISOCountryCodeFromEnglishName(projectDetails.Country);
            }

            // The current project ID is the project's LastSaveId.
            projectDetails.CurrentProjectId = project.LastSaveId;
            projectDetails.CurrentProjectName = project.Title;

            return projectDetails;
        }

        #endregion

        #region Get Custom Family

        /// <summary>
        /// Retrieve the requested custom family
        /// </summary>
        /// <param name="userId">The ID of the user requesting the custom family</param>
        /// <param name="customFamilyId">The ID of the family required</param>
        /// <returns></returns>
        public CustomFamilyViewModel GetCustomFamily(Guid userId, Guid customFamilyId)
        {
            //
            // Fetch the model first missus !
            //
            CustomFamilyModel customFamily = _customData.GetCustomFamily(userId, customFamilyId);

            // An unknown family ID gives an empty view model rather than null.
            CustomFamilyViewModel viewModel = new CustomFamilyViewModel();

            if (customFamily != null)
            {
                viewModel = GetViewModelForCustomFamily(customFamily);
            }

            return viewModel;
        }

        /// <summary>
        /// Get all custom families for the user
        /// </summary>
        /// <param name="userId">User requesting the family</param>
        /// <returns></returns>
        List<CustomFamilyModel> GetCustomFamilyModelsForUser(Guid userId)
        {

            // Without a custom data source the result is an empty list.
            if (_customData != null)
            {
                return _customData.GetCustomFamiliesForUser(userId);
            }
            else
            {
                return new List<CustomFamilyModel>();
            }
        }

        /// <summary>
        /// Get all custom families for the user and return them in a ViewModel ready for display
        /// </summary>
        /// <param name="userId">User requesting the family</param>
        public List<CustomFamilyViewModel> GetCustomFamiliesForUser(Guid userId)
        {
            List<CustomFamilyModel> customFamilies = GetCustomFamilyModelsForUser(userId);
            List<CustomFamilyViewModel> viewModel = new List<CustomFamilyViewModel>();

            // Null entries are skipped.
            foreach (CustomFamilyModel cf in customFamilies)
            {
                if (cf != null)
                {
                    viewModel.Add(GetViewModelForCustomFamily(cf));
                }
            }

            return viewModel;
        }

        #endregion

        #region Select Custom Condensing Unit

        /// <summary>
        /// Get all custom categories for the user and return them in a ViewModel ready for display
        /// </summary>
        /// <param name="userId">User requesting the family</param>
        public List<CustomCondensingUnitViewModel> GetCustomCondensingUnitsForUser(Guid userId)
        {
            // Each non-null unit is paired with its compressor and family looked up by index. Any
            // name that cannot be found is shown as "??".
            List<CustomCondensingUnitModel> customCategories = _customData.GetCustomCondensingUnitsForUser(userId);

            List<CustomCondensingUnitViewModel> viewModel = new List<CustomCondensingUnitViewModel>();

            foreach (CustomCondensingUnitModel cf in customCategories)
            {
                if (cf != null)
                {
                    CustomCondensingUnitViewModel model = new CustomCondensingUnitViewModel(cf, DecimalSeparator);

                    var compressor = _selectData.GetCompressorByIndex(cf.CompressorId);
                    var family = _selectData.GetFamilyByIndex(cf.FamilyId);

                    model.CompressorName = compressor?.modelName ?? "??";
                    model.RefrigerantName = compressor?.refrigerant?.name ?? "??";
                    model.FamilyName = family?.name ?? "??";

                    viewModel.Add(model);
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Create a view model for the custom family requested
        /// </summary>
        /// <param name="customFamily">Model to retrieve the view for</param>
        /// <returns></returns>
        CustomFamilyViewModel GetViewModelForCustomFamily(CustomFamilyModel customFamily)
        {
            // Base models are looked up in the Compressors group. Indexes that are not found are
            // skipped.
            var viewModel = new CustomFamilyViewModel();

            viewModel.ID = customFamily.ID;
            viewModel.UserId = customFamily.UserId;
            viewModel.Name = customFamily.Name;

            foreach (int m in customFamily.BaseModelIndexes)
            {
                BaseModel model = _selectData.GetBaseModelByIndex(m, ProductGroup.Compressors);

                if (model != null)
                {
                    viewModel.AddModel(GetViewModelForBaseModel(model));
                }
            }

            return viewModel;
        }

        #endregion

        #region Custom Tables

        /// <summary>
        /// Get the details of a custom table, given its ID
        /// </summary>
        public CustomTableViewModel GetCustomTable(Guid userId, Guid customTableId)
        {
            // A table that is not found is returned as a view model whose ID is Guid.Empty.
            CustomTableModel customTable = _customData.GetCustomTable(userId, customTableId);

            CustomTableViewModel viewModel = new CustomTableViewModel();

            if (customTable != null)
            {
                viewModel = GetViewModelForCustomTable(customTable);
            }
            else
            {
                viewModel.ID = Guid.Empty; // indicates none
            }

            return viewModel;
        }

        /// <summary>
        /// Get all custom tables for the user
        /// </summary>
        /// <param name="userId">User requesting the table</param>
        List<CustomTableModel> GetCustomTableModelsForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitView)
        {

            // This overload asks only for tables matching the units and the condensing-unit flag.
            // The overload below returns all of the user's tables.
            if (_customData != null)
            {
                return _customData.GetCustomTablesForUser(userId, units, isCondensingUnitView);
            }
            else
            {
                return new List<CustomTableModel>();
            }
        }

        /// <summary>
        /// Get all custom tables for the user
        /// </summary>
        /// <param name="userId">User requesting the table</param>
        List<CustomTableModel> GetCustomTableModelsForUser(Guid userId)
        {

            if (_customData != null)
            {
                return _customData.GetCustomTablesForUser(userId);
            }
            else
            {
                return new List<CustomTableModel>();
            }
        }

        /// <summary>
        /// Get all Custom Tables for the user and return them in a ViewModel ready for display, together with the current selected table's GUID (or Guid.Empty for no selection)
        /// </summary>
        /// <param name="userId">User requesting the family</param>
        public CustomTablesViewModel GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            // Lists the user's tables for the given units and table kind, and marks the stored
            // selection only if that table is still in the list.
            CustomTablesViewModel viewModel = new CustomTablesViewModel();

            ProjectModel project = GetCurrentProject(userId);
            List<CustomTableModel> customTables = GetCustomTableModelsForUser(userId, units, isCondensingUnitTable);

            List<CustomTableViewModel> customTableVMs = new List<CustomTableViewModel>();

            UserDetailsViewModel userDetailsVM = _userRepository.GetUserDetails(userId);
            Guid selectedTableId = Guid.Empty;

            if (userDetailsVM != null)
            {
                // The Components view never has a selected table. With no current project the
                // stored selection is still used.
                if (project == null || project.View != ProductGroup.Components)
                {
                    //
                    // Get the correct table ID for the project's world size                    
                    //
                    selectedTableId = userDetailsVM.GetSelectedTableId(units, isCondensingUnitTable);
                }
            }

            // finished records whether the stored selected ID matched a listed table. Without a
            // match, the selection is reset to Guid.Empty.
            bool finished = false;

            foreach (CustomTableModel ct in customTables)
            {
                if (ct != null)
                {
                    customTableVMs.Add(GetViewModelForCustomTable(ct));

                    //
                    // Check the chosen table is still there (it may have been deleted) and if it is, set the VM
                    //
                    if (ct.ID == selectedTableId)
                    {
                        viewModel.SelectedTableID = selectedTableId;
                        finished = true;
                    }
                }
            }

            if (!finished)
            {
                //
                // No valid selection.. 
                //
                viewModel.SelectedTableID = Guid.Empty;
            }

            viewModel.CustomTables = customTableVMs;

            return viewModel;
        }

        /// <summary>
        /// Get all Custom Tables for the user and return them in a ViewModel ready for display, together with the current selected table's GUID (or Guid.Empty for no selection)
        /// </summary>
        /// <param name="userId">User requesting the family</param>
        public CustomTablesViewModel GetAllCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            // Same selection logic as GetCustomTablesForUser, but it lists every table the user
            // has. The stored selection is still looked up by units and table kind.
            CustomTablesViewModel viewModel = new CustomTablesViewModel();

            ProjectModel project = GetCurrentProject(userId);
            List<CustomTableModel> customTables = GetCustomTableModelsForUser(userId);

            List<CustomTableViewModel> customTableVMs = new List<CustomTableViewModel>();

            UserDetailsViewModel userDetailsVM = _userRepository.GetUserDetails(userId);
            Guid selectedTableId = Guid.Empty;

            if (userDetailsVM != null)
            {
                // The Components view never has a selection. With no current project the stored
                // selection is used.
                if (project == null || project.View != ProductGroup.Components)
                {
                    //
                    // Get the correct table ID for the project's world size                    
                    //
                    selectedTableId = userDetailsVM.GetSelectedTableId(units, isCondensingUnitTable);
                }
            }

            bool finished = false;

            foreach (CustomTableModel ct in customTables)
            {
                if (ct != null)
                {
                    customTableVMs.Add(GetViewModelForCustomTable(ct));

                    //
                    // Check the chosen table is still there (it may have been deleted) and if it is, set the VM
                    //
                    if (ct.ID == selectedTableId)
                    {
                        viewModel.SelectedTableID = selectedTableId;
                        finished = true;
                    }
                }
            }

            if (!finished)
            {
                //
                // No valid selection.. 
                //
                viewModel.SelectedTableID = Guid.Empty;
            }

            viewModel.CustomTables = customTableVMs;

            return viewModel;
        }

        /// <summary>
        /// Returns location names in record order, and duplicates are kept.
        /// </summary>
        public List<string> GetAvailableLocations()
        {
            List<string> locations = new List<string>();

            foreach (var record in _selectData.DayNightRecords)
            {
                locations.Add(record.Name);
            }

            return locations;
        }

        public string GetLocationTranslationKey(string locationName)
        {
            //world-cold-chain
            if (!string.IsNullOrEmpty(locationName) && locationName.Length > 4)
            {
                // IndexOf finds the first dash. For example, "ab-North Sea" gives
                // "[key.binlocation-NorthSea]". Null, empty or short names, names without a dash,
                // and names with a dash at index 0 or 1 are returned unchanged.
                int lastDash = locationName.IndexOf("-");
                if (lastDash > 1)
                {
                    return "[key.binlocation-" + locationName.Substring(lastDash + 1,
                        locationName.Length - (lastDash + 1)).Replace(" ", "") + "]";
                }
            }
            return locationName;
        }

        CustomTableViewModel GetViewModelForCustomTable(CustomTableModel customTable)
        {
            // Copies each table property straight across, with no unit conversion.
            var viewModel = new CustomTableViewModel()
            {
                ID = customTable.ID,
                UserId = customTable.UserId,

                ColumnHeaders = customTable.ColumnHeaders,

                RowEnd = customTable.RowEnd,
                RowIncrement = customTable.RowIncrement,
                RowStart = customTable.RowStart,

                CustomColumnCount = customTable.CustomColumnCount,
                CustomRowCount = customTable.CustomRowCount,

                ColumnEnd = customTable.ColumnEnd,
                ColumnIncrement = customTable.ColumnIncrement,
                ColumnStart = customTable.ColumnStart,

                IsCustom = customTable.IsCustom,

                RowHeaders = customTable.RowHeaders,

                Name = customTable.Name,

                Units = customTable.Units,

                IsCondensingUnitTable = customTable.IsCondensingUnitTable,
            };

            return viewModel;
        }

        #endregion

    }
}

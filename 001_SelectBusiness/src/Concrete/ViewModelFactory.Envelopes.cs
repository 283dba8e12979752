using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectBusiness.Models;
using Omu.ValueInjecter;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region Private methods

        /// <summary>
        /// Returns an empty EnvelopeCollectionViewModel with no axes when the base model index does
        /// not resolve. When useStandardEnvelopesOnly is set, OEM and ENG envelopes are left out of
        /// the main drawn list, out of the controlled discharge overlay and out of the axis limits.
        /// </summary>
        private EnvelopeCollectionViewModel GetEnvelopesForProject(ProjectModel project, OpConditions opCons, bool useStandardEnvelopesOnly)
        {
            EnvelopeCollectionViewModel viewModel = new EnvelopeCollectionViewModel();
            // evap and cond start as the requested saturation temperatures. Depending on the
            // product, cond is later replaced by a pressure, a value calculated for the unit, or
            // the ambient.
            double evap = opCons.EvaporatingTemperature; 
            double cond = opCons.CondensingTemperature;
            bool usingPressures = false;

            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (baseModel != null)
            {
                // Speed and loading are set on the base model before any calculation, so calculate
                // and the later getSpeedEnvelope(baseModel.RequiredHzSpeed) calls see the
                // requested speed.
                baseModel.RequiredHzSpeed = opCons.SpeedHz;
                baseModel.requiredLoading = opCons.percentLoaded;
                Compressor compressor = _selectData.BaseModelCompressor(baseModel, project.View);
                if (compressor != null)
                {
                    // getEnvelopeLimits fills, by position, the values later written out as
                    // EvapMin (temper2), EvapMax (temper1), CondMin (press2) and CondMax (press1).
                    // They are the starting bounds that the envelope points widen further down.
                    double temper1 = 0, temper2 = 0, press1 = 0, press2 = 0;
                    if (compressor.getEnvelopeLimits(out temper2, out temper1, out press2, out press1))
                    {
                        // For CO2, the code treats the condensing axis as pressure when the upper
                        // condensing limit exceeds the critical pressure. The plotted point then
                        // switches to the condensing pressure, and usingPressures later sets
                        // CondIsBar.
                        if (project.Refrigerant.isCO2 && press1 > project.Refrigerant.critPress)
                        {
                            cond = opCons.CondensingPressure;
                            usingPressures = true;
                        }
                    }


                    // Digital compressors choose their envelope list by the requested load
                    // percentage; every other compressor uses the list for control 99.
                    int control = compressor.isDigital() ? opCons.percentLoaded : 99;
                    bool hasPmax = false;
                    double pmaxTemp = 0;
                    // Condensing units that are not HLR are calculated as a unit, so the plotted
                    // condensing value comes from the unit result, or from the ambient when
                    // hasUnitPerf is set. HLR models and plain compressors take the else branch.
                    if (project.View == ProductGroup.CondensingUnits && !baseModel.isHlr)
                    {
                        CondensingUnit unit = (CondensingUnit)baseModel;
                        unit.calculate(opCons, ProductClass.CondUnit);
                        if (unit.CUType == CuType.CO2)
                        {
                            hasPmax = false;
                            // Booster-cycle compatible CO2 units plot the condensing temperature;
                            // the others plot the absolute discharge pressure.
                            cond = unit.IsBoosterCycleCompatible ? unit.getValue(Params.CondTemp) : unit.getValue(Params.DischAbsPressure);
                            // With hasUnitPerf the vertical value becomes the ambient.
                            // usingPressures is therefore cleared so no pressure axis is built,
                            // and CondIsAmb tells the view what cond holds.
                            if (unit.hasUnitPerf)
                            {
                                cond = opCons.ambient;
                                usingPressures = false;
                                viewModel.CondIsAmb = true;
                            }
                        }
                        else
                        {
                            cond = unit.getValue(Params.CondTemp);
                            if (unit.hasUnitPerf)
                            {
                                cond = opCons.ambient;
                                viewModel.CondIsAmb = true;
                                hasPmax = false;
                            }
                            else if (unit.absoluteMaxPressure > 0)
                            {
                                // The maximum pressure line is shown only when its temperature
                                // equivalent lies between the condensing limits press2 and press1.
                                // For example, with limits of 20 to 60, a value of 55 shows the
                                // line and 65 hides it. pmaxTemp is stored either way.
                                hasPmax = unit.MaxPressureAsTemp <= press1 && unit.MaxPressureAsTemp >= press2;
                                pmaxTemp = unit.MaxPressureAsTemp;
                            }
                        }
                    }
                    else
                    {
                        // Compressors and HLR models are calculated as compressors, with speed and
                        // loading set again right before the call.
                        baseModel.RequiredHzSpeed = opCons.SpeedHz;
                        baseModel.requiredLoading = opCons.percentLoaded;
                        baseModel.calculate(opCons, ProductClass.Compressor);
                    }
                    // The refrigerant used from here on comes from the compressor, while the CO2
                    // check above read the project's refrigerant.
                    Refrigerant refrigerant = compressor.refrigerant;

                    if (refrigerant != null && refrigerant.glide.ToString() != "N" && opCons.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint)
                    {
                        //evap is mid-point, need to convert back to dew
                        evap = refrigerant.DewTempFromMidTemp(evap, cond, opCons.Subcooling);
                        // cond is converted after evap because the evap conversion takes the still
                        // mid-point cond as an input; swapping these two lines would feed it the
                        // dew value instead.
                        cond = refrigerant.DewTempFromMidTemp(cond);
                    }

                    viewModel.Cond = cond;
                    viewModel.Evap = evap;

                    // Only the plotted point is offset: dlpd is added to Cond and slpd is
                    // subtracted from Evap. The local cond and evap passed to inside() below keep
                    // their unoffset values, while the isInTriangle checks read the offset
                    // viewModel values.
                    if (opCons.advanced)
                    {
                        viewModel.Cond += opCons.dlpd;
                        viewModel.Evap -= opCons.slpd;
                    }
                    // CondIsBar follows usingPressures; GenerateAxes reads it to decide whether to
                    // build the secondary axis.
                    viewModel.CondIsBar = usingPressures;
                    viewModel.HasMaxPressureLine = hasPmax;
                    viewModel.MaxPressureLineValue = pmaxTemp;

                    // A max power line is shown only for a maxPowLine whose header control is 5 or
                    // 21 and which has at least one envMin point. The first point's evaporating
                    // value becomes the line position.
                    if (compressor.data.maxPowLine != null)
                    {
                        if (compressor.data.maxPowLine.header.control == 5 || compressor.data.maxPowLine.header.control == 21)
                        {
                            if (compressor.data.maxPowLine.envMin.Count > 0)
                            {
                                viewModel.MaxPowerLineValue = compressor.data.maxPowLine.envMin[0].evap;
                                viewModel.HasMaxPowerLine = true;
                            }
                        }
                    }

                    // Envelopes are visited in header.index order, so they are drawn in that
                    // order. An envelope needs at least two envMin points and one envMax point at
                    // the required speed to be drawn or tested. Any envelope whose point test
                    // returns NoError marks the conditions as inside, and later envelopes never
                    // clear that flag.
                    foreach (Envelope env in compressor.EnvelopeList(control).OrderBy(e => e.header.index).ToList())
                    {
                        if (useStandardEnvelopesOnly && (env.isOEM || env.isForENG))
                            continue;
                        
                        // A variable-speed envelope that is not maximal at the required speed also
                        // gets a grey dashed outline, built from env itself rather than from its
                        // speed envelope.
                        if (env.isVS() && !env.isMaximal(baseModel.RequiredHzSpeed) && env.envMin.Count > 1 && env.envMax.Count > 0)
                            viewModel.DashedEnvelopes.Add(GetViewModelForMaximalEnvelope(env, baseModel.RequiredHzSpeed));

                        Envelope SpeedEnv = env.getSpeedEnvelope(baseModel.RequiredHzSpeed);
                        if (SpeedEnv != null && SpeedEnv.envMin.Count > 1 && SpeedEnv.envMax.Count > 0)
                        {
                            // GetViewModelForEnvelope receives env, not SpeedEnv, and derives the
                            // speed envelope again for the same speed.
                            viewModel.Envelopes.Add(GetViewModelForEnvelope(env, baseModel.RequiredHzSpeed));

                            if (env.inside(cond, evap, refrigerant.glide) == ErrorCode.NoError)
                            {
                                viewModel.ConditionsInsideEnvelope = true;
                            }
                        }
                    }

                    // The axis limits are widened over the envelope lists for controls 33, 50, 66
                    // and 100, regardless of the control chosen above. Each hatched envelope below
                    // is appended to this list as it is processed.
                    List<Envelope> envelopesToUseForMaxMinCalcs = new List<Envelope>();

                    envelopesToUseForMaxMinCalcs.AddRange(compressor.EnvelopeList(33));
                    envelopesToUseForMaxMinCalcs.AddRange(compressor.EnvelopeList(50));
                    envelopesToUseForMaxMinCalcs.AddRange(compressor.EnvelopeList(66));
                    envelopesToUseForMaxMinCalcs.AddRange(compressor.EnvelopeList(100));

                    // The maximum superheat, controlled discharge and working limit envelopes are
                    // each drawn hatched in their own colour (blue, red, orange). Each one is
                    // added to the axis-limit list, and each can set ConditionsInsideEnvelope
                    // through inside() or isInTriangle(). Only this superheat envelope always
                    // ignores envMax.
                    if (compressor.data.MaximumSuperheatEnvelope != null && refrigerant != null )
                    {
                        EnvelopeViewModel vm = GetViewModelForEnvelope(compressor.data.MaximumSuperheatEnvelope, baseModel.RequiredHzSpeed);
                        vm.FillHatched = true;
                        vm.IgnoreEnvMax = true;
                        vm.MainColour = Color.Blue;
                        vm.EvapColour = Color.Blue;
                        vm.ColourForTopAndBottomLines = Color.Blue;
                        viewModel.HatchedEnvelopes.Add(vm);

                        // The check runs only while nothing earlier has matched, so once any
                        // envelope contains the point, the remaining inside and triangle tests are
                        // skipped.
                        if(!viewModel.ConditionsInsideEnvelope)
                        {
                            if (compressor.data.MaximumSuperheatEnvelope.inside(cond, evap, refrigerant.glide) == ErrorCode.NoError || compressor.data.MaximumSuperheatEnvelope.isInTriangle(viewModel.Cond, viewModel.Evap, refrigerant.glide))
                            {
                                viewModel.ConditionsInsideEnvelope = true;
                            }
                        }

                        envelopesToUseForMaxMinCalcs.Add(compressor.data.MaximumSuperheatEnvelope);
                    }

                    // The controlled discharge envelope is left out when it is OEM and only
                    // standard envelopes are requested. When its header control is 43, it is also
                    // left out if it has no speed envelope at compressor.RequiredHzSpeed, which is
                    // the compressor's speed rather than the base model's.
                    if (compressor.data.ControlledDischargeEnvelope != null && refrigerant != null  && !(compressor.data.ControlledDischargeEnvelope.isOEM & useStandardEnvelopesOnly))
                    {
                        bool skipThisEnv = false;
                        if (compressor.data.ControlledDischargeEnvelope.header.control == 43)
                        {
                            if (compressor.data.ControlledDischargeEnvelope.getSpeedEnvelope(compressor.RequiredHzSpeed) == null)
                            {
                                skipThisEnv = true;
                            }
                        }
                        if (skipThisEnv == false)
                        {
                            EnvelopeViewModel vm = GetViewModelForEnvelope(compressor.data.ControlledDischargeEnvelope, baseModel.RequiredHzSpeed);
                            vm.FillHatched = true;
                            // envMax is ignored here only when the envelope forms a triangle.
                            vm.IgnoreEnvMax = vm.IsFormingTriangle();
                            vm.MainColour = Color.Red;
                            vm.EvapColour = Color.Red;
                            vm.ColourForTopAndBottomLines = Color.Red;
                            viewModel.HatchedEnvelopes.Add(vm);

                            if (!viewModel.ConditionsInsideEnvelope)
                            {
                                if (compressor.data.ControlledDischargeEnvelope.inside(cond, evap, refrigerant.glide) == ErrorCode.NoError || compressor.data.ControlledDischargeEnvelope.isInTriangle(viewModel.Cond, viewModel.Evap, refrigerant.glide))
                                {
                                    viewModel.ConditionsInsideEnvelope = true;
                                }
                            }

                            envelopesToUseForMaxMinCalcs.Add(compressor.data.ControlledDischargeEnvelope);
                        }
                    }

                    if (compressor.data.WorkingLimitEnvelope != null && refrigerant != null)
                    {
                        EnvelopeViewModel vm = GetViewModelForEnvelope(compressor.data.WorkingLimitEnvelope, baseModel.RequiredHzSpeed);
                        vm.FillHatched = true;
                        vm.IgnoreEnvMax = vm.IsFormingTriangle();
                        vm.MainColour = Color.Orange;
                        vm.EvapColour = Color.Orange;
                        vm.ColourForTopAndBottomLines = Color.Orange;
                        viewModel.HatchedEnvelopes.Add(vm);

                        if (!viewModel.ConditionsInsideEnvelope)
                        {
                            if (compressor.data.WorkingLimitEnvelope.inside(cond, evap, refrigerant.glide) == ErrorCode.NoError || compressor.data.WorkingLimitEnvelope.isInTriangle(viewModel.Cond, viewModel.Evap, refrigerant.glide))
                            {
                                viewModel.ConditionsInsideEnvelope = true;
                            }
                        }

                        envelopesToUseForMaxMinCalcs.Add(compressor.data.WorkingLimitEnvelope);
                    }

                    if (useStandardEnvelopesOnly)
                    {
                        //The below envelope limt calcs don't account for the above envelopes if useStandardEnvelopesOnly is on. If we simply exclude OEM and ENG envelopes from the calculations then
                        //other envelopes will limit the axes, e.g. max pressure envelopes, so we reset the env limits and only include the E-Static published dashed env limits.
                        temper2 = double.MaxValue;
                        // Only the minimum bounds are reset; press1 and temper1 still start from
                        // the getEnvelopeLimits maxima.
                        press2 = double.MaxValue;
                    }

                    // envMax points can move all four bounds, while envMin points only lower the
                    // minimums. Example: starting from press2 20, press1 60, temper2 -30 and
                    // temper1 10, an envMax point (evap 12, cond 65) raises press1 to 65 and
                    // temper1 to 12. An envMin point (evap -35, cond 18) then lowers temper2 to
                    // -35 and press2 to 18.
                    foreach (Envelope env in envelopesToUseForMaxMinCalcs)
                    {
                        if (useStandardEnvelopesOnly && (env.isOEM || env.isForENG))
                            continue;

                        foreach (EnvPoint envMax in env.envMax)
                        {
                            if (envMax.cond > press1)
                                press1 = envMax.cond;
                            if (envMax.evap > temper1)
                                temper1 = envMax.evap;
                            if (envMax.cond < press2)
                                press2 = envMax.cond;
                            if (envMax.evap < temper2)
                                temper2 = envMax.evap;
                        }
                        foreach (EnvPoint envMin in env.envMin)
                        {
                            if (envMin.cond < press2)
                                press2 = envMin.cond;
                            if (envMin.evap < temper2)
                                temper2 = envMin.evap;
                        }
                    }

                    viewModel.CondMin = press2;
                    viewModel.CondMax = press1;
                    viewModel.EvapMax = temper1;
                    viewModel.EvapMin = temper2;
                }

                // Axes are generated whenever the base model exists, even if no compressor was
                // found and the limits were never filled. The secondary axis uses the base model's
                // refrigerant.
                GenerateAxes(viewModel, baseModel.refrigerant);
                viewModel.DecimalSeparator = DecimalSeparator;
            }
            return viewModel;
        }

        /// <summary>
        /// Rounds the data range outward onto tick grids of 10 on the condensing axis and 5 on the
        /// evaporating axis. The loops push a bound one more step whenever it would touch or fall
        /// inside the data range, so there is always a gap at both ends.
        /// </summary>
        private void GenerateAxes(EnvelopeCollectionViewModel viewModel, Refrigerant refrigerant)
        {
            //Calculate vertical axis bounds.
            int minCond = (int)Math.Round(viewModel.CondMin - 1);
            // Integer division truncates toward zero, which rounds positive values down to a
            // multiple of 10; the loop then steps down until the bound is strictly below CondMin.
            // Example: CondMin 23.4 gives Round(22.4) = 22, then 20, which is kept. For CondMin
            // -12, Round(-13) = -13 becomes -10, which is not below -12, so the loop gives -20.
            minCond = (minCond / 10) * 10;
            while (minCond >= viewModel.CondMin)
                minCond -= 10;
            int maxCond = (int)Math.Round(viewModel.CondMax + 1);
            // Moves up to the next multiple of 10 and then makes sure the bound is strictly above
            // CondMax. Example: CondMax 57.2 gives Round(58.2) = 58, then (5 + 1) * 10 = 60.
            maxCond = (maxCond / 10 + 1) * 10;
            while (maxCond <= viewModel.CondMax)
                maxCond += 10;

            //Calculate horizontal axis bounds.
            int minEvap = (int)Math.Round(viewModel.EvapMin - 1);
            // Truncating division moves negative values up toward zero, so negative results take
            // one extra step of 5 down. Example: EvapMin -32.3 gives Round(-33.3) = -33, then -30,
            // then -35, which is already below -32.3. An exact negative multiple such as -30 also
            // ends at -35.
            minEvap = (minEvap) / 5 * 5;
            if (minEvap < 0) 
                minEvap -= 5;
            while (minEvap >= viewModel.EvapMin)
                minEvap -= 5;
            int maxEvap = (int)Math.Round(viewModel.EvapMax + 1);
            // Example: EvapMax 7.6 gives Round(8.6) = 9, then (1 + 1) * 5 = 10.
            maxEvap = (maxEvap / 5 + 1) * 5;
            while (maxEvap <= viewModel.EvapMax)
                maxEvap += 5;

            //Generate axes.
            List<int> xAxis = new List<int>();
            // With the examples above, the horizontal axis runs from -35 to 10 in steps of 5 (10
            // ticks) and the vertical axis from 20 to 60 in steps of 10 (5 ticks). Both ends are
            // included.
            for (int i = minEvap; i <= maxEvap; i += 5)
                xAxis.Add(i);
            viewModel.XAxis = xAxis.ToArray();

            List<int> yAxis = new List<int>();
            for (int i = minCond; i <= maxCond; i += 10)
                yAxis.Add(i);
            viewModel.YAxis = yAxis.ToArray();

            // For a pressure axis, each tick at or below the refrigerant's critical pressure is
            // mapped through p1_t_D and ticks above it are dropped. SecondaryYAxis can therefore
            // be shorter than YAxis, and its entries line up with the lowest ticks.
            if (viewModel.CondIsBar)
            {
                List<double> secondaryYAxis = new List<double>();
                for (int i = 0; i < viewModel.YAxis.Length; i++)
                {
                    if (viewModel.YAxis[i] <= refrigerant.critPress)
                        secondaryYAxis.Add(refrigerant.p1_t_D(viewModel.YAxis[i]));
                }
                viewModel.SecondaryYAxis = secondaryYAxis.ToArray();
            }
        }

        /// <summary>
        /// Builds the solid view model for an envelope at the given speed. SpeedEnv is read without
        /// a null check, so getSpeedEnvelope must return an envelope for that speed. Variable-speed
        /// envelopes start light grey. Points are stored as (evap, cond) pairs cast to float.
        /// </summary>
        private EnvelopeViewModel GetViewModelForEnvelope(Envelope envelope, double requiredHzSpeed)
        {
            EnvelopeViewModel viewModel = new EnvelopeViewModel();

            viewModel.EnvelopeIndex = envelope.header.index;

            if (envelope.isVS())
            {
                viewModel.ColourForTopAndBottomLines = Color.LightGray;
                viewModel.EvapColour = Color.LightGray;
                viewModel.MainColour = Color.LightGray;
            }

            Envelope SpeedEnv = envelope.getSpeedEnvelope(requiredHzSpeed);
            // This uses the same point-count rule as the caller's filter. A qualifying envelope
            // takes its main colour from EnvelopeColours by its number modulo 6, plus black top
            // and bottom lines and a blue evaporating line; otherwise the light grey or default
            // colours remain.
            if (SpeedEnv.envMin.Count > 1 && SpeedEnv.envMax.Count > 0)
                viewModel.MainColour = EnvelopeColours[SpeedEnv.number % 6];

            if (SpeedEnv.envMin.Count > 1 && SpeedEnv.envMax.Count > 0)
            {
                viewModel.ColourForTopAndBottomLines = Color.Black;
                viewModel.EvapColour = Color.Blue;
            }
            foreach (EnvPoint point in SpeedEnv.envMin)
            {
                viewModel.EnvMin.Add(new PointF((float)point.evap, (float)point.cond));
            }
            foreach (EnvPoint point in SpeedEnv.envMax)
            {
                viewModel.EnvMax.Add(new PointF((float)point.evap, (float)point.cond));
            }

            viewModel.DrawDashed = false;

            return viewModel;
        }

        /// <summary>
        /// Draws the envelope's own envMin and envMax points, not its speed slice, as a grey dashed
        /// outline. It is used for variable-speed envelopes that are not maximal at the required
        /// speed.
        /// </summary>
        private EnvelopeViewModel GetViewModelForMaximalEnvelope(Envelope envelope, double requiredHzSpeed)
        {
            EnvelopeViewModel viewModel = new EnvelopeViewModel();

            viewModel.EnvelopeIndex = envelope.header.index;

            viewModel.ColourForTopAndBottomLines = Color.Gray;
            viewModel.EvapColour = Color.Gray;
            viewModel.MainColour = Color.Gray;

            foreach (EnvPoint point in envelope.envMin)
            {
                viewModel.EnvMin.Add(new PointF((float)point.evap, (float)point.cond));
            }
            foreach (EnvPoint point in envelope.envMax)
            {
                viewModel.EnvMax.Add(new PointF((float)point.evap, (float)point.cond));
            }

            viewModel.DrawDashed = true;

            return viewModel;
        }
        #endregion

        #region public methods

        //Project Configuration
        public ProjectDetailsViewModel GetProjectDetailsForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);

            ProjectDetailsViewModel viewModel = new ProjectDetailsViewModel();
            // InjectFrom copies the project's matching properties. A country longer than two
            // characters is treated as an English name and converted to its two-letter ISO code;
            // values of two characters or fewer pass through unchanged.
            viewModel.InjectFrom(project);
            if (viewModel.Country != null && viewModel.Country.Length > 2)
            {
                viewModel.Country = LegacyConversions.GetTwoLetterISOCountryCodeFromEnglishName(viewModel.Country);
            }
            // The project's last save id serves as the current project id.
            viewModel.CurrentProjectId = project.LastSaveId;
            viewModel.CurrentProjectName = project.Title;
            return viewModel;
        }

        //Custom Family
        public CustomFamilyViewModel GetCustomFamily(Guid userId, Guid customFamilyId)
        {
            CustomFamilyModel customFamily = _customData.GetCustomFamily(userId, customFamilyId);
            CustomFamilyViewModel viewModel = new CustomFamilyViewModel();
            // A family that is not found leaves the empty CustomFamilyViewModel in place instead
            // of returning null.
            if (customFamily != null)
                viewModel = GetViewModelForCustomFamily(customFamily);
            return viewModel;
        }

        private List<CustomFamilyModel> GetCustomFamilyModelsForUser(Guid userId)
        {
            // Without a custom data source the user has no custom families.
            if (_customData != null)
            {
                return _customData.GetCustomFamiliesForUser(userId);
            }
            else
            {
                return new List<CustomFamilyModel>();
            }
        }
        public List<CustomFamilyViewModel> GetCustomFamiliesForUser(Guid userId)
        {
            List<CustomFamilyModel> customFamilies = GetCustomFamilyModelsForUser(userId);
            List<CustomFamilyViewModel> viewModels = new List<CustomFamilyViewModel>();
            foreach (CustomFamilyModel customFamily in customFamilies)
            {
                // Null entries from the data source are skipped.
                if (customFamily != null)
                    viewModels.Add(GetViewModelForCustomFamily(customFamily));
            }
            return viewModels;
        }

        public List<CustomCondensingUnitViewModel> GetCustomCondensingUnitsForUser(Guid userId)
        {
            List<CustomCondensingUnitModel> customCondensingUnits = _customData.GetCustomCondensingUnitsForUser(userId);
            List<CustomCondensingUnitViewModel> viewModels = new List<CustomCondensingUnitViewModel>();
            foreach (CustomCondensingUnitModel customCondensingUnit in customCondensingUnits)
            {
                if (customCondensingUnit != null)
                {
                    CustomCondensingUnitViewModel viewModel = new CustomCondensingUnitViewModel(customCondensingUnit, DecimalSeparator);

                    Compressor compressor = _selectData.GetCompressorByIndex(customCondensingUnit.CompressorId);
                    Family family = _selectData.GetFamilyByIndex(customCondensingUnit.FamilyId);

                    // A compressor, refrigerant or family id that does not resolve shows "??"
                    // instead of failing, so the unit is still listed.
                    viewModel.CompressorName = compressor?.modelName ?? "??";
                    viewModel.RefrigerantName = compressor?.refrigerant?.name ?? "??";
                    viewModel.FamilyName = family?.name ?? "??";

                    viewModels.Add(viewModel);
                }
            }
            return viewModels;
        }

        private CustomFamilyViewModel GetViewModelForCustomFamily(CustomFamilyModel customFamily)
        {
            CustomFamilyViewModel viewModel = new CustomFamilyViewModel();
            viewModel.ID = customFamily.ID;
            viewModel.UserId = customFamily.UserId;
            viewModel.Name = customFamily.Name;
            foreach (int index in customFamily.BaseModelIndexes)
            {
                // Each index is looked up in the Compressors group regardless of the project view;
                // indexes that do not resolve are dropped without notice.
                BaseModel baseModel = _selectData.GetBaseModelByIndex(index, ProductGroup.Compressors);
                if (baseModel != null)
                {
                    viewModel.AddModel(GetViewModelForBaseModel(baseModel));
                }
            }
            return viewModel;
        }

        // Custom Tables
        public CustomTableViewModel GetCustomTable(Guid userId, Guid customTableId)
        {
            CustomTableModel customTable = _customData.GetCustomTable(userId, customTableId);
            CustomTableViewModel viewModel = new CustomTableViewModel();
            if (customTable != null)
            {
                viewModel = GetViewModelForCustomTable(customTable);
            }
            else
            {
                // A table that is not found gives a new view model whose ID is Guid.Empty.
                viewModel.ID = Guid.Empty;
            }
            return viewModel;
        }

        /// <summary>
        /// This overload returns only tables matching the units and the condensing-unit flag; the
        /// overload below returns all of the user's tables.
        /// </summary>
        private List<CustomTableModel> GetCustomTableModelsForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitView)
        {
            if (_customData != null)
            {
                return _customData.GetCustomTablesForUser(userId, units, isCondensingUnitView);
            }
            else
            {
                return new List<CustomTableModel>();
            }
        }

        private List<CustomTableModel> GetCustomTableModelsForUser(Guid userId)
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
        public CustomTablesViewModel GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            CustomTablesViewModel viewModel = new CustomTablesViewModel();
            ProjectModel project = GetCurrentProject(userId);
            List<CustomTableModel> customTables = GetCustomTableModelsForUser(userId, units, isCondensingUnitTable);
            List<CustomTableViewModel> customTableViewModels = new List<CustomTableViewModel>();
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            Guid selectedTableId = Guid.Empty;

            // The user's remembered table for these units and table type is looked up only when
            // user details exist and the view is not Components.
            if (userDetails != null && project.View != ProductGroup.Components)
            {
                selectedTableId = userDetails.GetSelectedTableId(units, isCondensingUnitTable);
            }

            bool setSelectedTableId = false;
            foreach (CustomTableModel customTable in customTables)
            {
                if (customTable != null)
                {
                    customTableViewModels.Add(GetViewModelForCustomTable(customTable));

                    // SelectedTableID is set only when the remembered table is among the returned
                    // tables; otherwise it ends as Guid.Empty.
                    if (customTable.ID == selectedTableId)
                    {
                        viewModel.SelectedTableID = selectedTableId;
                        setSelectedTableId = true;
                    }
                }
            }

            if (setSelectedTableId == false)
                viewModel.SelectedTableID = Guid.Empty;

            viewModel.CustomTables = customTableViewModels;
            return viewModel;
        }
        /// <summary>
        /// Follows the same selection rules as GetCustomTablesForUser, but the list holds every
        /// table the user has, regardless of units or type. The selected id is still looked up for
        /// the given units and flag.
        /// </summary>
        public CustomTablesViewModel GetAllCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            CustomTablesViewModel viewModel = new CustomTablesViewModel();
            ProjectModel project = GetCurrentProject(userId);
            List<CustomTableModel> customTables = GetCustomTableModelsForUser(userId);
            List<CustomTableViewModel> customTableViewModels = new List<CustomTableViewModel>();
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            Guid selectedTableId = Guid.Empty;

            if (userDetails != null && project.View != ProductGroup.Components)
            {
                selectedTableId = userDetails.GetSelectedTableId(units, isCondensingUnitTable);
            }

            bool setSelectedTableId = false;
            foreach (CustomTableModel customTable in customTables)
            {
                if (customTable != null)
                {
                    customTableViewModels.Add(GetViewModelForCustomTable(customTable));

                    if (customTable.ID == selectedTableId)
                    {
                        viewModel.SelectedTableID = selectedTableId;
                        setSelectedTableId = true;
                    }
                }
            }

            if (setSelectedTableId == false)
                viewModel.SelectedTableID = Guid.Empty;

            viewModel.CustomTables = customTableViewModels;
            return viewModel;
        }

        public List<string> GetAvailableLocations()
        {
            List<string> locations = new List<string>();
            // Names are returned in the order of DayNightRecords.
            foreach (DayNightRecord dayNightRecord in _selectData.DayNightRecords)
            {
                locations.Add(dayNightRecord.Name);
            }
            return locations;
        }

        public string GetLocationTranslationKey(string locationName)
        {
            // Names of five or more characters whose first hyphen is at index 2 or later become a
            // translation key built from the text after that hyphen with spaces removed, e.g.
            // "XY-Some Town" gives "[key.binlocation-SomeTown]". Null, shorter names and names
            // without such a hyphen are returned unchanged.
            if (!string.IsNullOrEmpty(locationName) && locationName.Length > 4)
            {
                int index = locationName.IndexOf("-");
                if (index > 1)
                {
                    return "[key.binlocation-" + locationName.Substring(index + 1, locationName.Length - (index + 1)).Replace(" ", "") + "]";
                }
            }
            return locationName;
        }

        private CustomTableViewModel GetViewModelForCustomTable(CustomTableModel customTable)
        {
            // Field-by-field copy: a property added to CustomTableModel or CustomTableViewModel is
            // not carried over unless it is also listed here.
            CustomTableViewModel viewModel = new CustomTableViewModel() {
                            ID = customTable.ID, UserId = customTable.UserId, ColumnHeaders = customTable.ColumnHeaders, RowEnd = customTable.RowEnd,
                RowIncrement = customTable.RowIncrement, RowStart=customTable.RowStart, CustomColumnCount = customTable.CustomColumnCount, 
                CustomRowCount = customTable.CustomRowCount, ColumnEnd = customTable.ColumnEnd, ColumnIncrement = customTable.ColumnIncrement, ColumnStart = customTable.ColumnStart, 
                IsCustom = customTable.IsCustom, RowHeaders = customTable.RowHeaders, Name = customTable.Name, Units = customTable.Units, IsCondensingUnitTable = customTable.IsCondensingUnitTable};

            return viewModel;
        }

        
       // Run Cost Page
        public DayNightViewModel GetTemperatureDataForCurrentProject(Guid userId, RunningCostPeriod timePeriod, double condOverAmbient, double minCondensing, double comparisonMinCondensing)
        {
            ProjectModel project = GetCurrentProject(userId);
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            // Condensing units that are not HLR, or whose base model does not resolve, use the
            // unit's own calculated condensing temperature per bin and ignore condOverAmbient.
            // Everything else adds condOverAmbient to each bin temperature.
            if (project.View == ProductGroup.CondensingUnits)
            {
                if (baseModel == null || !baseModel.isHlr)
                {
                    return GetTemperatureDataForCondensingUnit(project, timePeriod, minCondensing, comparisonMinCondensing);
                }
            }
            return GetTemperatureDataForCompressor(project.Location, timePeriod, condOverAmbient, minCondensing, comparisonMinCondensing);
        }

        private DayNightViewModel GetTemperatureDataForCompressor(string location, RunningCostPeriod timePeriod, double condOverAmbient, double minCondensing, double comparisonMinCondensing)
        {
            DayNightViewModel viewModel = new DayNightViewModel();
            DayNightRecord dayNightRecord = _selectData.GetDayNightRecordByLocationName(location);

            // An unknown location falls back to the first record; with no records at all, the view
            // model stays empty.
            if (dayNightRecord == null && _selectData.DayNightRecords.Count > 0)
            {
                dayNightRecord = _selectData.DayNightRecords[0];
            }

            if (dayNightRecord != null)
            {
                viewModel.LocationName = dayNightRecord.Name;
                // IsBins is true when the record's Tag is 0.
                viewModel.IsBins = dayNightRecord.Tag == 0;

                // Twelve bins are read, so Days, Nights and Temperatures must each hold at least
                // twelve entries. Bins with no hours in the chosen period are skipped, and a
                // period other than Day or Night yields no intervals.
                for (int i = 0; i < 12; i++)
                {
                    if ((timePeriod == RunningCostPeriod.Day && dayNightRecord.Days[i] > 0) || (timePeriod == RunningCostPeriod.Night && dayNightRecord.Nights[i] > 0))
                    {
                        TemperatureIntervalViewModel ti = new TemperatureIntervalViewModel();
                        ti.TemperatureInterval = dayNightRecord.Temperatures[i];
                        ti.NumberOfHours = timePeriod == RunningCostPeriod.Day ? dayNightRecord.Days[i] : dayNightRecord.Nights[i];

                        // Both condensing values start from the same ambient offset but clamp to
                        // different minimums. Example: a bin of 5 with condOverAmbient 10 gives
                        // 15. With minCondensing 20, CondTemp becomes 20; with
                        // comparisonMinCondensing 10, ComparisonCondTemp stays 15.
                        ti.CondTemp = ti.TemperatureInterval + condOverAmbient;
                        if (ti.CondTemp < minCondensing)
                        {
                            ti.CondTemp = minCondensing;
                        }

                        ti.ComparisonCondTemp = ti.TemperatureInterval + condOverAmbient;
                        if (ti.ComparisonCondTemp < comparisonMinCondensing)
                        {
                            ti.ComparisonCondTemp = comparisonMinCondensing;
                        }

                        viewModel.TemperatureIntervals.Add(ti);
                    }
                }
            }

            return viewModel;
        }
        private DayNightViewModel GetTemperatureDataForCondensingUnit(ProjectModel project, RunningCostPeriod timePeriod, double minCondensing, double comparisonMinCondensing)
        {
            DayNightViewModel viewModel = new DayNightViewModel();
            // A null CondensingUnitIndex becomes 0 through GetValueOrDefault, and a unit that does
            // not resolve leaves the view model empty.
            CondensingUnit unit = (CondensingUnit)_selectData.GetCondensingUnitByIndex(project.CondensingUnitIndex.GetValueOrDefault());
            if (unit != null)
            {
                DayNightRecord dayNightRecord = _selectData.GetDayNightRecordByLocationName(project.Location);

                if (dayNightRecord == null && _selectData.DayNightRecords.Count > 0)
                {
                    dayNightRecord = _selectData.DayNightRecords[0];
                }

                if (dayNightRecord != null)
                {
                    viewModel.LocationName = dayNightRecord.Name;
                    viewModel.IsBins = dayNightRecord.Tag == 0;

                    for (int i = 0; i < 12; i++)
                    {
                        if ((timePeriod == RunningCostPeriod.Day && dayNightRecord.Days[i] > 0) || (timePeriod == RunningCostPeriod.Night && dayNightRecord.Nights[i] > 0))
                        {
                            // The project's operating conditions take each bin's ambient.
                            // calculateCycle runs before unit.calculate so the unit is calculated
                            // on the updated cycle, and CondTemp is then read from that result.
                            OpConditions conditions = project.OperatingConditions;
                            conditions.ambient = dayNightRecord.Temperatures[i];
                            conditions.calculateCycle(unit.refrigerant);
                            unit.calculate(conditions, ProductClass.CondUnit, false, true);
                            TemperatureIntervalViewModel ti = new TemperatureIntervalViewModel();
                            ti.TemperatureInterval = dayNightRecord.Temperatures[i];
                            ti.NumberOfHours = timePeriod == RunningCostPeriod.Day ? dayNightRecord.Days[i] : dayNightRecord.Nights[i];
                            ti.CondTemp = unit.getValue(Params.CondTemp);
                            if (ti.CondTemp < minCondensing)
                            {
                                ti.CondTemp = minCondensing;
                            }
                            // The comparison value comes from the same unit result; only the clamp
                            // minimum differs.
                            ti.ComparisonCondTemp = unit.getValue(Params.CondTemp);
                            if (ti.ComparisonCondTemp < comparisonMinCondensing)
                            {
                                ti.ComparisonCondTemp = comparisonMinCondensing;
                            }
                            viewModel.TemperatureIntervals.Add(ti);
                        }
                    }
                }
            }
            return viewModel;
        }
        public AnnualRunningCostViewModel GetAnnualRunningCostDetailsForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage)
        {
            // Both running cost entry points resolve the current project for the user and pass
            // every other argument through unchanged.
            return GetAnnualRunningCostDetailsForProject(GetCurrentProject(userId), condAboveAmbient, minCond, load, nightLoadPercentage);
        }
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage, double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            return GetAnnualRunningCostComparisonForProject(GetCurrentProject(userId), condAboveAmbient, minCond, load, nightLoadPercentage, evapTemp, subcooling, comparisonModel);
        }

        #endregion
    }
}

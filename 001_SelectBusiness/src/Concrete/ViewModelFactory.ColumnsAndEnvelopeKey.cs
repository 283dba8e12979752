/*
 * Builds the column choices for a product selection list and the legend data for an
 * operating-envelope chart, both from the technical headers and base models held in _selectData.
 * Column keys are either a Params value or a string made of "TECH" plus a header index or a fixed
 * name, so the same key can appear in a column group and in the available-column list. The two
 * public envelope methods load the user's current project and may replace its operating conditions
 * with a standard preset. They then hand off to GetEnvelopeKeyForProject. That method resolves the
 * base model and compressor, chooses the value for the condensing axis, converts glide
 * temperatures, collects the key entries and records whether the operating point lies inside any
 * envelope.
 */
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
        /// Returns pairs of column keys joined under a shared second key. For compressors, each of
        /// the five ColumnName2 keys is shared by three ColumnName1 keys. For condensing units,
        /// each of five is shared by two, plus two EcoDesigner pairs. Any other view gets an empty
        /// list. Order is kept as added.
        /// </summary>
        private List<SLColumnGroup> GetSelectionListColumnGroup(ProductGroup view)
        {
            List<SLColumnGroup> columnGroups = new List<SLColumnGroup>();
            if (view == ProductGroup.Compressors)
            {
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7454", ColumnName2 = "TECH" + "10704", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7460", ColumnName2 = "TECH" + "10704", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7457", ColumnName2 = "TECH" + "10704", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7453", ColumnName2 = "TECH" + "10698", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7459", ColumnName2 = "TECH" + "10698", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7456", ColumnName2 = "TECH" + "10698", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7455", ColumnName2 = "TECH" + "10710", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7458", ColumnName2 = "TECH" + "10710", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7461", ColumnName2 = "TECH" + "10710", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7536", ColumnName2 = "TECH" + "10719", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7538", ColumnName2 = "TECH" + "10719", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "7537", ColumnName2 = "TECH" + "10719", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10692", ColumnName2 = "TECH" + "10722", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10695", ColumnName2 = "TECH" + "10722", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10689", ColumnName2 = "TECH" + "10722", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
            }
            else if (view == ProductGroup.CondensingUnits)
            {
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10746", ColumnName2 = "TECH" + "10761", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10731", ColumnName2 = "TECH" + "10761", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10743", ColumnName2 = "TECH" + "10758", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10728", ColumnName2 = "TECH" + "10758", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10749", ColumnName2 = "TECH" + "10764", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10734", ColumnName2 = "TECH" + "10764", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10752", ColumnName2 = "TECH" + "10767", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10737", ColumnName2 = "TECH" + "10767", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10755", ColumnName2 = "TECH" + "10770", GroupType = SLColumnGroup.ColumnGroupType.SoundData });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "10740", ColumnName2 = "TECH" + "10770", GroupType = SLColumnGroup.ColumnGroupType.SoundData });

                // These keys concatenate to the same strings that GetAvailableSelectionListColumns
                // adds for condensing units, such as "TECHSEPR_COP_LT", so a grouped column can
                // only pair columns that are offered there.
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "SEPR_COP_LT", ColumnName2 = "TECH" + "SEPR_COP_TEMPREF", GroupType = SLColumnGroup.ColumnGroupType.EcoDesigner });
                columnGroups.Add(new SLColumnGroup() { ColumnName1 = "TECH" + "SEPR_COP_MT", ColumnName2 = "TECH" + "SEPR_COP_TEMPREF", GroupType = SLColumnGroup.ColumnGroupType.EcoDesigner });
            }
            return columnGroups;
        }

        private SelectionListColumn[] GetDefaultSelectionListColumns()
        {
            // Gives the six columns shown before the user picks any. Each is built from its Params
            // value alone, in the order listed.
            return (new List<Params> { Params.Capacity, Params.Power, Params.COP, Params.Current, Params.MassFlow, Params.Displacement })
                .Select(columnParam => { return new SelectionListColumn(columnParam); }).ToArray();
        }

        /// <summary>
        /// Returns true for exactly seven charge parameters. These are the same seven that
        /// GetAvailableSelectionListColumns offers only in the condensing-unit view.
        /// </summary>
        private bool IsSystemChargeColumn(Params param)
        {
            return param == Params.ZXUnitMaxCharge || param == Params.ZXUnitMinCharge
                || param == Params.LiquidLineCharge || param == Params.SuctionLineCharge || param == Params.EvaporatorCharge
                || param == Params.TotalSystemChargeMax || param == Params.TotalSystemChargeMin;
        }

        /// <summary>
        /// Chooses the first column by precedence: transcritical wins over solenoid. For example,
        /// isTranscrit=true with isSolenoid=true gives only MassFlow, because the solenoid flag
        /// still suppresses LoadRatio. With both flags false the result is Capacity then LoadRatio.
        /// </summary>
        private SelectionListColumn[] GetSelectionListColumnsForComponents(bool isTranscrit, bool isSolenoid)
        {
            List<Params> parameters = new List<Params>();
            if (isTranscrit)
            {
                parameters.Add(Params.MassFlow);
            }
            else if (isSolenoid)
            {
                parameters.Add(Params.PressureDiff);
            }
            else
            {
                parameters.Add(Params.Capacity);
            }
            if (!isSolenoid)
            {
                parameters.Add(Params.LoadRatio);
            }
            return parameters.Select(columnParam => { return new SelectionListColumn(columnParam); }).ToArray();
        }

        /// <summary>
        /// Extends the view-only list with extra TECH columns. Because the Components reset happens
        /// inside the other overload, the mechanical columns appended here for Components survive
        /// it.
        /// </summary>
        private List<SelectionListColumn> GetAvailableSelectionListColumns(ProductGroup view, BaseModel baseModel)
        {
            List<SelectionListColumn> availableColumns = GetAvailableSelectionListColumns(view);

            // Extra unit columns are offered only to condensing units whose base model is
            // booster-cycle compatible or flagged IsNewCoolMediumTemp. A null baseModel adds
            // nothing.
            if (view == ProductGroup.CondensingUnits && ((baseModel != null && baseModel.IsBoosterCycleCompatible) || (baseModel != null && baseModel.IsNewCoolMediumTemp)))
            {
                // Each header becomes one column whose category follows its type. Headers of any
                // other type are skipped.
                foreach (TechHeader techheader in _selectData.TechnicalData)
                {
                    if (techheader.Type == TechType.TubeDiameter)
                    {
                        availableColumns.Add(new SelectionListColumn("TECH" + techheader.Index.ToString(), SelectionListColumn.ColumnCategory.TubeDiameterData));
                    }
                    else if (techheader.Type == TechType.DesignPressure)
                    {
                        availableColumns.Add(new SelectionListColumn("TECH" + techheader.Index.ToString(), SelectionListColumn.ColumnCategory.DesignPressureUnitData));
                    }
                    else if (techheader.Type == TechType.MinRequiredSystem)
                    {
                        availableColumns.Add(new SelectionListColumn("TECH" + techheader.Index.ToString(), SelectionListColumn.ColumnCategory.MinRequiredSystemData));
                    }
                }
            }
            if (view == ProductGroup.Components)
            {
                // Only mechanical headers marked with UsedBy 'V' are offered for components.
                foreach (TechHeader techheader in _selectData.TechnicalData.Where(t => t.UsedBy == 'V' && t.Type == TechType.MechanicalData).ToList())
                {
                    availableColumns.Add(new SelectionListColumn("TECH" + techheader.Index.ToString(), SelectionListColumn.ColumnCategory.MechanicalData));
                }
            }
            return availableColumns;
        }

        /// <summary>
        /// Builds the column list for a view. HideColumn always comes first, then common
        /// performance parameters, view-specific parameters, and TECH columns from matching
        /// headers.
        /// </summary>
        private List<SelectionListColumn> GetAvailableSelectionListColumns(ProductGroup view)
        {
            List<SelectionListColumn> availableColumns = new List<SelectionListColumn>();


            // HideColumn sits at the head of every list, including the rebuilt Components list
            // below.
            availableColumns.Add(new SelectionListColumn(Params.HideColumn));
            List<Params> parameters = new List<Params>() { Params.Capacity, Params.Power, Params.COP, Params.Current,
                Params.MassFlow, Params.Displacement, Params.HeatingCapacity, Params.HeatingCOP };
            if (view == ProductGroup.Compressors)
            {
                parameters.Add(Params.IsenEfficiency);
                parameters.Add(Params.SubcoolerCapacity);
                parameters.Add(Params.InjectionMassFlow);
                parameters.Add(Params.DischargeMassFlow);

                parameters.Add(Params.TsiDew);
                parameters.Add(Params.TsiBubble);
                parameters.Add(Params.LiquidTemp);
                parameters.Add(Params.FlashTankTemp);
                parameters.Add(Params.MinCoolingCapacity);
                parameters.Add(Params.MaxCoolingCapacity);
            }
            else if (view == ProductGroup.CondensingUnits)
            {
                parameters.Add(Params.CondTemp);
                parameters.Add(Params.ZXUnitMinCharge);
                parameters.Add(Params.ZXUnitMaxCharge);
                parameters.Add(Params.LiquidLineCharge);
                parameters.Add(Params.SuctionLineCharge);
                parameters.Add(Params.EvaporatorCharge);
                parameters.Add(Params.TotalSystemChargeMin);
                parameters.Add(Params.TotalSystemChargeMax);
                parameters.Add(Params.MinCoolingCapacity);
                parameters.Add(Params.MaxCoolingCapacity);

                parameters.Add(Params.DischargeMassFlow);
            }
            
            // Parameter columns are added before any TECH column, so they appear first in the
            // chooser.
            availableColumns.AddRange(parameters.Select(columnParam => { return new SelectionListColumn(columnParam); }).ToArray());

            foreach (TechHeader techheader in _selectData.TechnicalData)
            {
                // A header is used only if its UsedBy code matches the view ('U' for condensing
                // units, 'C' for compressors) and it holds mechanical or electrical data. For
                // Components this test never passes.
                if (((techheader.UsedBy == 'U' && view == ProductGroup.CondensingUnits)
                    || (techheader.UsedBy == 'C' && view == ProductGroup.Compressors))
                    && (techheader.Type == TechType.MechanicalData || techheader.Type == TechType.ElectricalData))
                {
                    availableColumns.Add(new SelectionListColumn("TECH" + techheader.Index.ToString(),
                        (techheader.Type == TechType.MechanicalData ? SelectionListColumn.ColumnCategory.MechanicalData :
                        SelectionListColumn.ColumnCategory.ElectricalData)));
                }
            }
            if (view == ProductGroup.CondensingUnits)
            {
                availableColumns.Add(new SelectionListColumn("TECHSEPR_COP_LT", SelectionListColumn.ColumnCategory.MechanicalData));
                availableColumns.Add(new SelectionListColumn("TECHSEPR_COP_MT", SelectionListColumn.ColumnCategory.MechanicalData));
                availableColumns.Add(new SelectionListColumn("TECHSEPR_COP_TEMPREF", SelectionListColumn.ColumnCategory.MechanicalData));
            }
            // Compressors and condensing units both get the speed and frequency range columns.
            // Components would lose them anyway at the reset below.
            if (view != ProductGroup.Components)
            {
                availableColumns.Add(new SelectionListColumn("TECHValidDriveFrequencyRange", SelectionListColumn.ColumnCategory.Performance));
                availableColumns.Add(new SelectionListColumn("TECHValidCompressorSpeedRange", SelectionListColumn.ColumnCategory.Performance));
            }
            if (view == ProductGroup.Components)
            {
                // Everything added above is discarded for Components, and a fixed list of six
                // parameters and eight TECH keys is put in its place.
                availableColumns.Clear();
                availableColumns.Add(new SelectionListColumn(Params.HideColumn));
                availableColumns.Add(new SelectionListColumn(Params.LoadRatio));
                availableColumns.Add(new SelectionListColumn(Params.Capacity));
                availableColumns.Add(new SelectionListColumn(Params.MassFlow));
                availableColumns.Add(new SelectionListColumn(Params.MinCoolingCapacity));
                availableColumns.Add(new SelectionListColumn(Params.PressureDiff));

                availableColumns.Add(new SelectionListColumn("TECHOrifice"));
                availableColumns.Add(new SelectionListColumn("TECH" + "12567"));
                availableColumns.Add(new SelectionListColumn("TECH" + "12569"));
                availableColumns.Add(new SelectionListColumn("TECH" + "12955"));
                availableColumns.Add(new SelectionListColumn("TECHApplication"));
                availableColumns.Add(new SelectionListColumn("TECHTempRange"));
                availableColumns.Add(new SelectionListColumn("TECH" + "5562"));
                availableColumns.Add(new SelectionListColumn("TECH" + "5636"));
            }

            return availableColumns;
        }


        /// <summary>
        /// Uses the project's own operating conditions with all envelopes allowed. Without a
        /// current project, an empty view model is returned.
        /// </summary>
        public EnvelopeKeyViewModel GetEnvelopeKeyForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            if (project != null)
            {
                return GetEnvelopeKeyForProject(project, project.OperatingConditions, false);
            }
            return new EnvelopeKeyViewModel();
        }

        /// <summary>
        /// Builds the key for a data sheet at a chosen standard condition. It starts from the
        /// project's conditions and overwrites them with preset values before handing off.
        /// </summary>
        public EnvelopeKeyViewModel GetDataSheetEnvelopeKeyForCurrentProject(Guid userId, StandardCondition cond)
        {
            ProjectModel project = GetCurrentProject(userId);
            if (project != null)
            {
                OpConditions opCons = project.OperatingConditions;
                if (cond == StandardCondition.AHRI)
                {
                    // AHRI always uses the medium-temperature AHRI preset. For EN12900 the preset
                    // depends on whether the project refrigerant is CO2. Presets are applied in SI
                    // units.
                    _projectManager.SetOpCondsToPreset(ref opCons, OpCondsPresetManager.AhriMedTempPresets, MeasurementUnits.SI);
                }
                else if (cond == StandardCondition.EN12900)
                {
                    if (project.Refrigerant.isCO2)
                    {
                        _projectManager.SetOpCondsToPreset(ref opCons, OpCondsPresetManager.R744MedTempPresets, MeasurementUnits.SI);
                    }
                    else
                    {
                        _projectManager.SetOpCondsToPreset(ref opCons, OpCondsPresetManager.EnMedTempPresets, MeasurementUnits.SI);
                    }
                }
                // Every condition other than the two custom ones fixes the point at 50 Hz and 100
                // percent load. This covers AHRI, EN12900 and any other value.
                if (cond != StandardCondition.Custom && cond != StandardCondition.CustomStdEnv)
                {
                    opCons.SpeedHz = 50;
                    opCons.percentLoaded = 100;
                }
                // Forcing dew point here means the mid-point glide conversion in
                // GetEnvelopeKeyForProject never runs for data-sheet keys.
                opCons.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;

                // Only CustomStdEnv restricts the key to standard envelopes. There, OEM and ENG
                // envelopes are left out.
                return GetEnvelopeKeyForProject(project, opCons, cond == StandardCondition.CustomStdEnv);
            }
            return new EnvelopeKeyViewModel();
        }


        /// <summary>
        /// Fills the key model for one project and one set of conditions. The Evap and Cond it
        /// settles on are the point tested against each envelope. A missing base model leaves only
        /// the axis values and product class set.
        /// </summary>
        private EnvelopeKeyViewModel GetEnvelopeKeyForProject(ProjectModel project, OpConditions opCons, bool useStandardEnvelopesOnly)
        {
            EnvelopeKeyViewModel model = new EnvelopeKeyViewModel();
            // Components have no envelope chart, so they get an empty model.
            if (project.View == ProductGroup.Components)
            {
                return model;
            }
            model.Evap = opCons.EvaporatingTemperature;
            // The condensing axis starts as temperature, as in the envelope chart; transcritical CO2
            // envelopes and condensing units override it below.
            model.Cond = opCons.CondensingTemperature;
            switch (project.View)
            {
                case ProductGroup.CondensingUnits:
                    model.ProductClass = ProductClass.CondUnit;
                    break;
                case ProductGroup.Compressors:
                    model.ProductClass = ProductClass.Compressor;
                    break;
                case ProductGroup.Components:
                    model.ProductClass = ProductClass.Component;
                    break;
            }
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (baseModel != null)
            {
                // The required speed and load are stored on the base model itself. The envelope
                // loop below reads baseModel.RequiredHzSpeed to choose speed envelopes and maximal
                // lines.
                baseModel.RequiredHzSpeed = opCons.SpeedHz;
                baseModel.requiredLoading = opCons.percentLoaded;

                Compressor comp = _selectData.BaseModelCompressor(baseModel, project.View);
                model.CompressorName = comp.modelName + " (" + comp.refrigerant.name + ")";

                // The out values arrive as maxEvap, minCond, maxCond, minEvap. minEvap and maxCond
                // are reused for the condensing-unit max-pressure line test below.
                if (comp.getEnvelopeLimits(out double maxEvap, out double minCond, out double maxCond, out double minEvap))
                {
                    // For a CO2 refrigerant, when minEvap exceeds the critical pressure the key is
                    // marked transcritical. The condensing axis then switches from temperature to
                    // condensing pressure.
                    if (project.Refrigerant?.isCO2 == true && minEvap > project.Refrigerant.critPress)
                    {
                        model.IsTranscrit = true;
                        model.Cond = opCons.CondensingPressure;
                    }
                }
                // A digital compressor asks for envelopes at the requested load. Every other
                // compressor always passes 99.
                int load = comp.isDigital() ? opCons.percentLoaded : 99;

                model.IsUnitEnv = false;
                model.IsEnvForVS = false;
                if (project.View == ProductGroup.CondensingUnits)
                {
                    CondensingUnit cndUnit = (CondensingUnit)baseModel;
                    // calculate must run before getValue, because CondTemp is read from the result
                    // of that calculation.
                    cndUnit.calculate(opCons, ProductClass.CondUnit);
                    model.Cond = cndUnit.getValue(Params.CondTemp);
                    if (cndUnit.hasUnitPerf)
                    {
                        model.IsUnitEnv = true;
                        // Unit-performance envelopes are plotted against ambient temperature.
                        // IsUnitEnv also stops the glide conversion further down.
                        model.Cond = opCons.ambient;
                        model.HasMaxPressureLine = false;
                    }
                    else
                    {
                        if (cndUnit.CUType == CuType.CO2)
                        {
                            // A booster-compatible CO2 unit keeps the condensing temperature.
                            // Other CO2 units use the calculated discharge absolute pressure.
                            model.Cond = cndUnit.IsBoosterCycleCompatible ? opCons.CondensingTemperature :
                                cndUnit.getValue(Params.DischAbsPressure);
                            // The max-pressure line is drawn only when MaxPressureAsTemp lies
                            // between maxCond and minEvap. For example, with maxCond 40, minEvap
                            // 60 and MaxPressureAsTemp 50, it is shown.
                            model.HasMaxPressureLine = cndUnit.MaxPressureAsTemp <= minEvap && cndUnit.MaxPressureAsTemp >= maxCond;
                        }
                        else
                        {
                            model.HasMaxPressureLine = cndUnit.MaxPressureAsTemp <= minEvap && cndUnit.MaxPressureAsTemp >= maxCond;
                        }
                    }
                    // CO2 units and models whose name starts with "ZX" are labelled with the
                    // unit's name and refrigerant instead of the compressor's.
                    if (cndUnit.CUType == CuType.CO2 || cndUnit.modelName.StartsWith("ZX"))
                    {
                        model.CompressorName = cndUnit.modelName + " (" + cndUnit.refrigerant.name + ")";
                    }
                }

                Refrigerant db = comp.refrigerant;

                // Mid-point conditions for a gliding refrigerant are converted to dew
                // temperatures. Evap is converted first, using the still-unconverted Cond and the
                // subcooling. Swapping these two lines would feed a dew value into the Evap
                // conversion.
                if (db != null && !model.IsUnitEnv && db.glide.ToString() != "N" && opCons.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint)
                {
                    model.Evap = db.DewTempFromMidTemp(model.Evap, model.Cond, opCons.Subcooling);
                    model.Cond = db.DewTempFromMidTemp(model.Cond);
                }

                if (comp.data.maxPowLine != null)
                {
                    // The power-limit key is shown only for control codes 5 and 21 and needs at
                    // least one boundary point. Its text uses the first point's evaporating
                    // temperature, rounded by "N0". For example, control 5 with evap -12.4 gives
                    // "[key.VoltageLimit_ControlCode5] -12°C".
                    if (comp.data.maxPowLine.header.control == 5 || comp.data.maxPowLine.header.control == 21)
                    {
                        if (comp.data.maxPowLine.envMin.Count > 0)
                        {
                            model.HasMaxPowerLine = true;
                            model.MaxPowerLineKey = $"[key.VoltageLimit_ControlCode{comp.data.maxPowLine.header.control}] {comp.data.maxPowLine.envMin[0].evap.ToString("N0")}°C";
                        }
                    }
                }


                System.Drawing.Color[] colors = EnvelopePenColours();
                foreach (Envelope iEnv in comp.EnvelopeList(load))
                {
                    // When only standard envelopes are wanted, OEM and ENG envelopes neither add a
                    // key nor count toward ConditionsInsideEnvelope.
                    if (useStandardEnvelopesOnly && (iEnv.isOEM || iEnv.isForENG))
                    {
                        continue;
                    }
                    // Only envelopes with both a minimum and a maximum boundary are considered at
                    // all.
                    if (iEnv.envMin.Count > 0 && iEnv.envMax.Count > 0)
                    {
                        // A variable envelope is replaced by its envelope at the required speed.
                        // If that yields null, the envelope adds no key and no inside test, though
                        // the VS flags below are already set.
                        Envelope keyEnv = iEnv is VariableEnvelope ? iEnv.getSpeedEnvelope(baseModel.RequiredHzSpeed) : iEnv;

                        // This flag is overwritten on each qualifying envelope, so the last one in
                        // EnvelopeList decides it.
                        model.IsEnvForVS = iEnv.isVS();
                        // Every variable-speed envelope turns on the maximal key. It becomes
                        // dashed when the required speed is not maximal, and once dashed it stays
                        // dashed for later envelopes.
                        if (iEnv.isVS() && iEnv.isMaximal(baseModel.RequiredHzSpeed))
                        {
                            model.HasMaximalKey = true;
                        }
                        if (iEnv.isVS() && !iEnv.isMaximal(baseModel.RequiredHzSpeed))
                        {
                            model.HasMaximalKey = true;
                            model.MaximalKeyIsDashed = true;
                        }

                        if (keyEnv != null)
                        {
                            // A key entry needs more than one minimum point. An envelope with a
                            // single minimum point can still set ConditionsInsideEnvelope below.
                            if (iEnv.envMin.Count > 1 && iEnv.envMax.Count > 0)
                            {
                                model.EnvelopeKeys.Add(new EnvelopeKeyItemViewModel()
                                {
                                    KeyName = keyEnv.EnvelopeName,
                                    KeyColour = colors[keyEnv.number % 6],
                                    EnvelopeIndex = keyEnv.header.index,
                                });
                            }
                            // ConditionsInsideEnvelope is only ever set to true, so one matching
                            // envelope is enough.
                            if (iEnv.inside(model.Cond, model.Evap, db.glide) == ErrorCode.NoError)
                            {
                                model.ConditionsInsideEnvelope = true;
                            }
                        }
                    }
                }

                // The three special envelopes that follow are appended after the regular keys,
                // with fixed colours and cross hatching. Each requires a specific control code (7,
                // 27 or 43, and 17) and at least one minimum point. Each is checked only when no
                // earlier envelope already contains the point, and it also accepts a point that
                // isInTriangle reports.
                if (comp.data.MaximumSuperheatEnvelope != null && db != null && comp.data.MaximumSuperheatEnvelope.header.control == 7)
                {
                    if (comp.data.MaximumSuperheatEnvelope.envMin.Count > 0)
                    {
                        model.EnvelopeKeys.Add(new EnvelopeKeyItemViewModel()
                        {
                            KeyName = comp.data.MaximumSuperheatEnvelope.EnvelopeName,
                            KeyColour = System.Drawing.Color.Blue,
                            EnvelopeIndex = comp.data.MaximumSuperheatEnvelope.header.index,
                            IsCrossHatched = true
                        });

                        if (!model.ConditionsInsideEnvelope)
                        {
                            if (comp.data.MaximumSuperheatEnvelope.inside(model.Cond, model.Evap, db.glide) == ErrorCode.NoError
                                || comp.data.MaximumSuperheatEnvelope.isInTriangle(model.Cond, model.Evap, db.glide))
                            {
                                model.ConditionsInsideEnvelope = true;
                            }
                        }
                    }
                }
                if (comp.data.ControlledDischargeEnvelope != null && db != null)
                {
                    if (comp.data.ControlledDischargeEnvelope.header.control == 27 || comp.data.ControlledDischargeEnvelope.header.control == 43)
                    {
                        if (comp.data.ControlledDischargeEnvelope.envMin.Count > 0)
                        {
                            // Among the special envelopes, only the controlled-discharge one
                            // honours useStandardEnvelopesOnly, by skipping it when it is OEM.
                            if (!(comp.data.ControlledDischargeEnvelope.isOEM && useStandardEnvelopesOnly))
                            {
                                model.EnvelopeKeys.Add(new EnvelopeKeyItemViewModel()
                                {
                                    KeyName = comp.data.ControlledDischargeEnvelope.EnvelopeName,
                                    KeyColour = System.Drawing.Color.Red,
                                    EnvelopeIndex = comp.data.ControlledDischargeEnvelope.header.index,
                                    IsCrossHatched = true
                                });

                                if (!model.ConditionsInsideEnvelope)
                                {
                                    if (comp.data.ControlledDischargeEnvelope.inside(model.Cond, model.Evap, db.glide) == ErrorCode.NoError ||
                                        comp.data.ControlledDischargeEnvelope.isInTriangle(model.Cond, model.Evap, db.glide))
                                    {
                                        model.ConditionsInsideEnvelope = true;
                                    }
                                }
                            }
                        }
                    }
                }
                if (comp.data.WorkingLimitEnvelope != null && db != null && comp.data.WorkingLimitEnvelope.header.control == 17)
                {
                    if (comp.data.WorkingLimitEnvelope.envMin.Count > 0)
                    {
                        model.EnvelopeKeys.Add(new EnvelopeKeyItemViewModel()
                        {
                            KeyName = comp.data.WorkingLimitEnvelope.EnvelopeName,
                            KeyColour = System.Drawing.Color.Orange,
                            EnvelopeIndex = comp.data.WorkingLimitEnvelope.header.index,
                            IsCrossHatched = true
                        });

                        if (!model.ConditionsInsideEnvelope)
                        {
                            if (comp.data.WorkingLimitEnvelope.inside(model.Cond, model.Evap, db.glide) == ErrorCode.NoError
                                || comp.data.WorkingLimitEnvelope.isInTriangle(model.Cond, model.Evap, db.glide))
                            {
                                model.ConditionsInsideEnvelope = true;
                            }
                        }
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// Gives six pen colours, matching the modulo 6 used when colouring regular envelope keys.
        /// </summary>
        private System.Drawing.Color[] EnvelopePenColours()
        {
            return new System.Drawing.Color[] {
                System.Drawing.Color.Violet,
                System.Drawing.Color.Orange,
                System.Drawing.Color.Brown,
                System.Drawing.Color.LightCoral,
                System.Drawing.Color.Green,
                System.Drawing.Color.Aqua
            };
        }
    }
}

/*
 * Builds view models for conditions settings, base models, families, documentation links and
 * compressor packs, as one part of the ViewModelFactory partial class. Conditions data starts in a
 * project's OpConditions, which can be reset to AHRI or EN12900 standard values and recalculated.
 * It is then converted from SI into a ConditionsSettingsViewModel, and base-model and refrigerant
 * helpers fill in further parts of that view model. GetViewModelForBaseModel is the shared mapper
 * behind the public GetBaseModel overloads and the conditions code, and it calls GetAppRange and
 * the one-argument GetDocumentationURL. The pack methods build one pack per selected refrigerant
 * and pick the best fit for the required capacity.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using SelectConfiguration;

using SelectBusiness.Models;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;
using SelectBusiness.CapacityCalculation;
using SelectBusiness.CapacityCalculation.DataTransferObjects;
using SelectBusiness.ViewModels.Families;

namespace SelectBusiness.Concrete {
    public partial class ViewModelFactory : IViewModelFactory {
        #region Methods

        /// <summary>
        /// Overwrites fields of the caller's OpConditions with fixed preset values. The values
        /// depend on the standard (AHRI or EN12900), on whether the refrigerant is CO2, and on the
        /// leading digit of the base model's standard condition code. Digits other than 1, 2 and 4,
        /// and any other StandardCondition value, leave opConditions untouched. Under AHRI, CO2
        /// ignores the digit entirely. The preset values are SI figures, and the caller
        /// recalculates the cycle afterwards.
        /// </summary>
        private void SetOpCondsToStandardConditions(ref OpConditions opConditions, int stdCond, StandardCondition cond, bool isCO2)
        {
            // only the leading digit of the standard condition code is relevant
            stdCond = int.Parse(stdCond.ToString().Substring(0, 1));

            if (cond == StandardCondition.AHRI)
            {
                if (isCO2)
                {
                    // The AHRI CO2 preset fixes subcooling and superheat, with both the
                    // liquid-temperature and suction-gas-return modes switched off.
                    opConditions.useLiq = false;
                    opConditions.useSGR = false;
                    opConditions.Subcooling = 8.333333333333334;
                    opConditions.Superheat = 11.11111111111111;
                }
                else
                {
                    switch (stdCond)
                    {
                        // Digit 1 rates on a fixed suction gas return temperature rather than on
                        // superheat, so useSGR is turned on and subcooling is zeroed.
                        case 1:
                            opConditions.useLiq = false;
                            opConditions.useSGR = true;
                            opConditions.Subcooling = 0;
                            opConditions.SuctionGasReturnTemperature = 18.333333333333332;
                            break;
                        // Digits 2 and 4 share one preset, which is the same subcooling and
                        // superheat pair the AHRI CO2 branch uses.
                        case 2:
                        case 4:
                            opConditions.useLiq = false;
                            opConditions.useSGR = false;
                            opConditions.Subcooling = 8.333333333333334;
                            opConditions.Superheat = 11.11111111111111;
                            break;
                    }
                }
            }
            else if (cond == StandardCondition.EN12900)
            {
                if (isCO2)
                {
                    //CO2 conditions
                    switch (stdCond)
                    {
                        case 1:
                            opConditions.useLiq = false;
                            opConditions.useSGR = false;
                            opConditions.Subcooling = 0;
                            opConditions.Superheat = 10;
                            break;
                        case 2:
                        case 4:
                            // For CO2 digits 2 and 4, useLiq is switched on and the gas-cooler
                            // outlet temperature is taken from CoolGasTemperature. Superheat is
                            // fixed at 10 and subcooling at 0.
                            opConditions.useLiq = true;
                            opConditions.useSGR = false;
                            opConditions.CoolGasTemperature = 35;
                            opConditions.Superheat = 10;
                            opConditions.Subcooling = 0;
                            break;
                    }
                }
                else
                {
                    //everything else - RT conditions
                    switch (stdCond)
                    { 
                        // The EN12900 non-CO2 presets mirror the AHRI ones in shape. Digit 1 uses
                        // a suction gas return temperature of 20, and digits 2 and 4 use zero
                        // subcooling with a superheat of 10.
                        case 1:
                            opConditions.useLiq = false;
                            opConditions.useSGR = true;
                            opConditions.Subcooling = 0;
                            opConditions.SuctionGasReturnTemperature = 20;
                            break;
                        case 2:
                        case 4:
                            opConditions.useLiq = false;
                            opConditions.useSGR = false;
                            opConditions.Subcooling = 0;
                            opConditions.Superheat = 10;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the conditions block for a data sheet. It starts from the project's own settings
        /// and replaces its operating conditions with the standard preset for the given
        /// StandardCondition. A null project returns an empty, default view model. Steps run in a
        /// fixed order: preset, then calculateCycle, then copy. Copying before the recalculation
        /// would show derived values such as pressures that do not match the preset temperatures.
        /// </summary>
        private ConditionsSettingsViewModel GetDataSheetConditionsSettingsForProject(ProjectModel project, StandardCondition cond, MeasurementUnits units)
        {
            ConditionsSettingsViewModel viewModel = new ConditionsSettingsViewModel();

            if (project != null)
            {
                // The base model is looked up only to supply its standard condition code and its
                // refrigerant. Both are dereferenced below without a null check.
                BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                // The project settings are read in SI here. The fields that come from operating
                // conditions are then overwritten in the requested units by
                // SetConditionsSettingsFromOpConds.
                viewModel = GetConditionsSettingsForProject(project, MeasurementUnits.SI);

                OpConditions opConditions = project.GetCurrentOperationConditions();

                // Turning advanced off and useAll on makes the copy below set UsefulSuperheat
                // equal to the preset Superheat value.
                opConditions.advanced = false;
                opConditions.useAll = true;
                this.SetOpCondsToStandardConditions(ref opConditions, baseModel.stdCond, cond, project.Refrigerant.isCO2);

                // calculate to re-calculate all values
                opConditions.calculateCycle(baseModel.refrigerant);

                // all that should be necessary to set up
                SetConditionsSettingsFromOpConds(ref viewModel, opConditions, units);

                // A missing electricity cost becomes 0.
                viewModel.DayElectricityCost = project.DayElectricityCost ?? 0;
                viewModel.NightElectricityCost = project.NightElectricityCost ?? 0;

                // For the non-custom standards, speed and load are forced to 50 Hz and 100
                // percent. For Custom and CustomStdEnv, the values from
                // GetConditionsSettingsForProject are kept.
                if (cond != StandardCondition.Custom && cond != StandardCondition.CustomStdEnv)
                {
                    viewModel.SpeedHz = 50;
                    viewModel.PercentLoaded = 100;
                }

                // Unit labels follow the requested units, with the SI label passed as the third
                // argument.
                viewModel.TemperatureUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "&deg;C");
                viewModel.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
                viewModel.PressureUnit = UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar");
                viewModel.CapacityUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");
            }

            return viewModel;
        }

        /// <summary>
        /// Copies an OpConditions into the view model field by field, converting each physical
        /// value from SI into the given units. It writes through the ref parameter, so the caller's
        /// instance is filled in place. The three advanced line values are copied without
        /// conversion.
        /// </summary>
        private void SetConditionsSettingsFromOpConds(ref ConditionsSettingsViewModel viewModel, OpConditions opConditions, MeasurementUnits units)
        {
            viewModel.Ambient = UnitConversions.ConvertFromSI(opConditions.ambient, Params.Temperature, units);
            viewModel.SystemPressureDrop = UnitConversions.ConvertFromSI(opConditions.obbemexPD, Params.PressureDiff, units);
            viewModel.SystemCoolingCapacity = UnitConversions.ConvertFromSI(opConditions.SystemCoolingCapacity, Params.Capacity, units);

            // Condensing and evaporating pressures are both converted with the EvapPressure
            // parameter, as are the suction and discharge pressures further down.
            viewModel.CondensingPressure = UnitConversions.ConvertFromSI(opConditions.CondensingPressure, Params.EvapPressure, units);
            viewModel.CondensingTemp = UnitConversions.ConvertFromSI(opConditions.CondensingTemperature, Params.Temperature, units);
            viewModel.CondIsTemp = opConditions.useCondTemp;
            viewModel.CoolGasTemp = UnitConversions.ConvertFromSI(opConditions.CoolGasTemperature, Params.Temperature, units);
            viewModel.EvapIsTemp = opConditions.useEvapTemp;
            viewModel.EvaporatingPressure = UnitConversions.ConvertFromSI(opConditions.EvaporatingPressure, Params.EvapPressure, units);
            viewModel.EvaporatingTemp = UnitConversions.ConvertFromSI(opConditions.EvaporatingTemperature, Params.Temperature, units);
            viewModel.LiquidTemp = UnitConversions.ConvertFromSI(opConditions.LiquidTemperature, Params.Temperature, units);
            viewModel.SGR = UnitConversions.ConvertFromSI(opConditions.SuctionGasReturnTemperature, Params.Temperature, units);
            viewModel.Subcooling = UnitConversions.ConvertFromSI(opConditions.Subcooling, Params.TempDiff, units);
            viewModel.Superheat = UnitConversions.ConvertFromSI(opConditions.Superheat, Params.TempDiff, units);
            viewModel.UseLiq = opConditions.useLiq;
            viewModel.UseSgr = opConditions.useSGR;
            viewModel.UseUsefulSuperheat = opConditions.useAll;

            // F808 - fix for the new useful superheat interation
            // when you quickselect the user may not have selected a different US rating
            // which means the UsefulSuperheat field will be null
            // to fix this we use the superheat preset
            if (opConditions.useAll)
            {
                // With useAll set, UsefulSuperheat takes the already converted Superheat, so no
                // second conversion is needed. If Superheat is null, 0 is used.
                viewModel.UsefulSuperheat = viewModel.Superheat ?? 0;
            }
            else
            {
                // Otherwise the separate useful superheat value in opConditions is converted on
                // its own.
                viewModel.UsefulSuperheat = UnitConversions.ConvertFromSI(opConditions.UsefulSuperheat, Params.TempDiff, units);
            }

            // advanced options
            viewModel.SystemView = opConditions.advanced;
            // Pressure drops and the liquid line heat gain are taken as stored, not passed through
            // UnitConversions.
            viewModel.SuctionLinePd = opConditions.slpd;
            viewModel.DischargeLinePd = opConditions.dlpd;
            viewModel.LiquidLineTempRise = opConditions.heatgain;

            // Calculated fields - these match what the legacy database did and they are needed for the output page
            viewModel.SuctionPressure = UnitConversions.ConvertFromSI(opConditions.pressSuc, Params.EvapPressure, units);
            // These derived values exist only after a cycle calculation.
            // GetDataSheetConditionsSettingsForProject runs calculateCycle before calling this
            // method.
            viewModel.DischargePressure = UnitConversions.ConvertFromSI(opConditions.pressDis, Params.EvapPressure, units);
            viewModel.EvapCapacityMT = UnitConversions.ConvertFromSI(opConditions.EvapCapacityMT, Params.Capacity, units);
            viewModel.EvapCapacityLT = UnitConversions.ConvertFromSI(opConditions.EvapCapacityLT, Params.Capacity, units);
            viewModel.InputFlashTankTemp = UnitConversions.ConvertFromSI(opConditions.FlashTankTemp, Params.Temperature, units);
            viewModel.EvapTempMT = UnitConversions.ConvertFromSI(opConditions.EvapTempMT, Params.Temperature, units);
            viewModel.EvapTempLT = UnitConversions.ConvertFromSI(opConditions.EvapTempLT, Params.Temperature, units);
        }

        /// <summary>
        /// Fills in the base-model part of the conditions view model: names, indexes, speed
        /// rounding, mussel-mode flag, certification-preset availability, and whether the current
        /// operating conditions lie inside the compressor's certification envelope. If the base
        /// model or its compressor cannot be found, OpCondsInAsercomEnvelope stays false. The
        /// useMidPointForGlide argument is not read here.
        /// </summary>
        private void SetConditionsSettingsFromBaseModel(ref ConditionsSettingsViewModel viewModel, BaseModel baseModel, bool useMidPointForGlide, OpConditions opConditions)
        {
            // Set false first so that every early exit leaves a definite answer.
            viewModel.OpCondsInAsercomEnvelope = false;
            // GetViewModelForBaseModel copes with null and returns an empty view model, so
            // BaseModel is never null after this line.
            viewModel.BaseModel = this.GetViewModelForBaseModel(baseModel);

            if (baseModel != null)
            {
                viewModel.BaseModelName = baseModel.modelName;
                // Speeds are rounded with the inverter-speed rule after the mapper has copied them
                // from the model.
                viewModel.BaseModel.SpeedHz = Rounding.KRound(viewModel.BaseModel.SpeedHz, Params.InverterSpeed);
                viewModel.BaseModel.SpeedRPM = Rounding.KRound(viewModel.BaseModel.SpeedRPM, Params.InverterSpeed);

                // The product group passed to BaseModelCompressor depends on the model type. A
                // condensing unit is resolved as a unit so that its built-in compressor is
                // returned.
                ProductGroup group = ProductGroup.Compressors;
                if (baseModel is CondensingUnit)
                {
                    group = ProductGroup.CondensingUnits;
                }

                Compressor compressor = _selectData.BaseModelCompressor(baseModel, group);

                if (baseModel is CondensingUnit)
                {
                    viewModel.CondensingUnitIndex = ((CondensingUnit)baseModel).index;
                    viewModel.CondensingUnitName = ((CondensingUnit)baseModel).modelName;
                }

                if (compressor != null)
                {
                    viewModel.MusselAutoModeAvailable = compressor.IsMusselType;
                    viewModel.CompressorIndex = compressor.index;
                    viewModel.CompressorName = compressor.modelName;

                    if (baseModel is CondensingUnit)
                    {
                        // For a unit, the preset is available if the unit is certified and its
                        // compressor has an envelope for the current percent loaded. For a bare
                        // compressor, both the model and the compressor must report isCert.
                        viewModel.AsercomPresetAvailable = baseModel.isCert() && compressor.GetAsercomEnvelope(opConditions.percentLoaded) != null;
                    }
                    else
                    {
                        viewModel.AsercomPresetAvailable = baseModel.isCert() && compressor.isCert();
                    }

                    // The envelope is chosen by percentLoaded, so the same compressor can be
                    // checked against different envelopes at different loads.
                    Envelope envelope = compressor.GetAsercomEnvelope(opConditions.percentLoaded);

                    if (baseModel is CondensingUnit cu)
                    {
                        cu.getValue(Params.CondTemp);
                    }
                    else
                    {
                        double condTemp = opConditions.CondensingTemperature;
                    }

                    // A null envelope leads to false inside OpCondsInAsercomEnvelope.
                    viewModel.OpCondsInAsercomEnvelope = this.OpCondsInAsercomEnvelope(envelope, baseModel, opConditions);
                }
            }
        }

        /// <summary>
        /// Checks an operating point against the envelope using the evaporating temperature and the
        /// refrigerant glide. It returns true only when inside reports ErrorCode.NoError. A null
        /// envelope or a null model gives false.
        /// </summary>
        private bool OpCondsInAsercomEnvelope(Envelope asercomEnvelope, BaseModel baseModel, OpConditions opConditions)
        {
            if (asercomEnvelope != null && baseModel != null)
            {
                // For transcritical operation, the condensing side is checked by pressure rather
                // than by temperature.
                if (opConditions.isTranscrit(baseModel.refrigerant))
                {
                    //our asercom dll for transcrits does not do the above
                    //It is only compliant with env for discrits right now - revisit this later
                    double condPressure = baseModel is CondensingUnit ? ((CondensingUnit)baseModel).getValue(Params.CondPressure) : opConditions.CondensingPressure;
                    // For a condensing unit, the condensing value comes from the unit's own
                    // getValue rather than from the requested operating conditions.
                    return asercomEnvelope.inside(condPressure, opConditions.EvaporatingTemperature, baseModel.refrigerant.glide) == ErrorCode.NoError;
                }
                else
                {
                    // In the subcritical case, the unit's own condensing temperature is used for
                    // condensing units, and the requested one for bare compressors.
                    double condTemp = baseModel is CondensingUnit ? ((CondensingUnit)baseModel).getValue(Params.CondTemp) : opConditions.CondensingTemperature;
                    return asercomEnvelope.inside(condTemp, opConditions.EvaporatingTemperature, baseModel.refrigerant.glide) == ErrorCode.NoError;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces PrimaryRefrigerant with a new RefrigerantViewModel built from the given
        /// refrigerant. The refrigerant must not be null.
        /// </summary>
        private void SetConditionsSettingsFromRefrigerant(ref ConditionsSettingsViewModel viewModel, Refrigerant refrigerant)
        {
            viewModel.PrimaryRefrigerant = new RefrigerantViewModel();
            viewModel.PrimaryRefrigerant.Index = refrigerant.index;
            viewModel.PrimaryRefrigerant.Name = refrigerant.name;
            viewModel.PrimaryRefrigerant.IsCO2 = refrigerant.isCO2;
            // A refrigerant counts as gliding unless its glide value prints as "N".
            viewModel.PrimaryRefrigerant.IsGlide = refrigerant.glide.ToString() != "N";
            viewModel.PrimaryRefrigerant.CritPress = refrigerant.critPress;
            viewModel.PrimaryRefrigerant.CritTemp = refrigerant.critTemp;
            // The label text is kept as a literal token, followed by the library version and
            // revision separated by " / ".
            viewModel.PrimaryRefrigerant.VersionInfo = "[key.AserepVersion]: " + refrigerant.LibVersionNumber + " / " + refrigerant.Revision;
            viewModel.PrimaryRefrigerant.UseDewForGlide = refrigerant.useDewForGlide;
            viewModel.PrimaryRefrigerant.GWP = refrigerant.GWP;
            viewModel.PrimaryRefrigerant.Classification = refrigerant.classification;
            viewModel.PrimaryRefrigerant.SortOrder = refrigerant.SortOrder;
        }

        /// <summary>
        /// Maps every family in _selectData.Families, in their stored order, to a FamilyViewModel
        /// in AllFamilies. It marks compressor families with SetIndex 10 as HLR.
        /// </summary>
        public FamilyOptionsViewModel GetFamilyOptions()
        {
            FamilyOptionsViewModel viewModel = new FamilyOptionsViewModel();

            foreach (Family family in _selectData.Families)
            {
                FamilyViewModel addFamily = new FamilyViewModel();
                addFamily.Index = family.index;
                addFamily.Name = family.name;
                addFamily.CategoryType = family.CategoryType;
                addFamily.Group = family.Group;
                addFamily.FamilyKind = family.FamilyKind;
                addFamily.FamilySection = family.Section;
                addFamily.SetIndex = family.SetIndex;
                addFamily.IsUniqueSelection = family.IsUniqueSelection;
                addFamily.AllowSelectionWithinGroup = family.AllowSelectionWithinGroup;

                // HLR semis
                if (family.FamilyKind == FamilyKind.Compressor && family.SetIndex == 10)
                {
                    addFamily.IsHlr = true;
                }

                viewModel.AllFamilies.Add(addFamily);
            }

            return viewModel;
        }

        /// <summary>
        /// Returns the stored base model as it is, without running a calculation.
        /// </summary>
        public BaseModelViewModel GetBaseModel(int index, ProductGroup productGroup)
        {
            return this.GetViewModelForBaseModel(_selectData.GetBaseModelByIndex(index, productGroup));
        }

        /// <summary>
        /// Like the two-argument overload, but it first runs the model's calculation against the
        /// current project's operating conditions. The calculation is skipped when the project is
        /// in manual selection. The project must exist, because it is dereferenced without a check.
        /// </summary>
        public BaseModelViewModel GetBaseModel(int index, ProductGroup productGroup, Guid userId)
        {
            var project = _projectRepository.GetCurrentProject(userId);
            var baseModel = _selectData.GetBaseModelByIndex(index, productGroup);

            if (!project.ManualSelection)
            {
                baseModel.calculate(project.OperatingConditions, this.GetProductClass(productGroup));
            }

            return this.GetViewModelForBaseModel(baseModel);
        }

        /// <summary>
        /// Turns a numeric application-range code into a short label. The codes map as 4 to AC, 8
        /// to HP, 1 to LT, and 2, 3, 6 and 9 to MT. Any other code, such as 5 or 7, gives an empty
        /// string.
        /// </summary>
        private string GetAppRange(int appRange)
        {
            string ar = string.Empty;

            switch (appRange)
            {
                case 4:
                    ar = "AC";
                    break;
                case 8:
                    ar = "HP";
                    break;
                case 1:
                    ar = "LT";
                    break;
                case 2:
                case 3:
                case 6:
                case 9:
                    ar = "MT";
                    break;
            }

            return ar;
        }

        /// <summary>
        /// Builds the documentation link from configuration. Language "zh" selects the Chinese Asia
        /// setting, and any other language selects the Asia setting. The "{ProductFamily}"
        /// placeholder is then replaced with the model's DocumentationKey.
        /// </summary>
        private string GetDocumentationURL(BaseModel baseModel)
        {
            string url = Config.GetSetting("DocumentationBaseUrl");
            var lang = SelectedLanguage;

            if (lang == "zh")
            {
                url = Config.GetSetting("DocumentationBaseUrlAsiaChinese");
            }
            else
            {
                url = Config.GetSetting("DocumentationBaseUrlAsia");
            }

            url = url.Replace("{ProductFamily}", baseModel.DocumentationKey);

            return url;
        }

        /// <summary>
        /// Builds a documentation link from a configuration key chosen by family category. It
        /// appends product index, product kind (c for compressors, u for units), application range
        /// and model name as query parameters. Families of type Competitor or Other always get an
        /// empty string, even when a key was chosen above.
        /// </summary>
        private string GetDocumentationURL(BaseModel baseModel, string appRange)
        {
            string documentationUrl = string.Empty;
            string prod = string.Empty;

            if (baseModel is Compressor)
            {
                prod = "c";

                // Make the documentation link based on the product category, not the app range
                switch (baseModel.family.CategoryValue)
                {
                    // scroll
                    case 1:
                        documentationUrl = "DocumentationLinkScrollAc";
                        break;
                    case 2:
                        documentationUrl = "DocumentationLinkScrollRef";
                        break;
                    case 3:
                        documentationUrl = "DocumentationLinkScrollHeating";
                        break;
                    // others
                    case 8:
                        documentationUrl = "DocumentationLinkOthers";
                        break;
                    // competitors
                    case 9:
                        documentationUrl = "DocumentationLinkCompetitors";
                        break;
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                        documentationUrl = "DocumentationLinkSemiHermetic";
                        break;
                }
            }
            if (baseModel is CondensingUnit)
            {
                prod = "u";

                switch (baseModel.family.CategoryValue)
                {
                    // eazy cool
                    case 11:
                        //EazyCool ZX.6 should use a different link - F853
                        //EazyCool ZX.4 should use a different link - F907
                        if (baseModel.family.index == 30 || baseModel.family.index == 33)
                        {
                            documentationUrl = "DocumentationLinkUnitsOutdoorEazyCoolZX";
                        }
                        else
                        {
                            documentationUrl = "DocumentationLinkUnitsOutdoorEazyCoolOM";
                        }
                        break;
                    // moved "CO2" to the old blr - eazycool is only 11 and 12
                    case 12:
                        if (baseModel.family.index != 30 && baseModel.family.index != 33)
                        {
                            documentationUrl = "DocumentationLinkUnitsOutdoorEazyCoolOM";
                        }
                        break;
                    //scroll
                    case 1:
                        documentationUrl = "DocumentationLinkUnitsIndoorScroll";
                        break;
                    //semis
                    case 21:
                        documentationUrl = "DocumentationLinkUnitsIndoorSemis";
                        break;
                    // hlr
                    case 102:
                        documentationUrl = "DocumentationLinkUnitsHLR";
                        break;      
                }
            }

            // do not show a link for competitors and others
            if (baseModel.family.CategoryType == CategoryType.Competitor || baseModel.family.CategoryType == CategoryType.Other)
            {
                return string.Empty;
            }

            // assemble up the url
            return string.Format("{0}&prodid={1}&prod={2}&ar={3}&title={4}", Config.GetSetting(documentationUrl), baseModel.index, prod, appRange, baseModel.modelName);
        }

        /// <summary>
        /// Central mapper from a domain BaseModel to BaseModelViewModel. A null model gives a
        /// default view model. Compressor, CondensingUnit and Component each add their own fields,
        /// and the common fields are filled after the type-specific blocks. Unit flags such as
        /// variable speed and EVI are read from the unit's built-in compressor.
        /// </summary>
        private BaseModelViewModel GetViewModelForBaseModel(BaseModel baseModel)
        {
            BaseModelViewModel viewModel = new BaseModelViewModel();

            if (baseModel != null)
            {
                viewModel.Name = baseModel.modelName;
                viewModel.Index = baseModel.index;
                viewModel.Brand = baseModel.family.brand.ToString();
                viewModel.FamilyId = baseModel.family.index;
                viewModel.BaseModelFamilyType = baseModel.family.CategoryType;

                if (baseModel is Compressor)
                {
                    Compressor comp = (Compressor)baseModel;
                    viewModel.FamilyType = comp.family.CategoryType.ToString();
                    viewModel.IsDigital = comp.isDigital();
                    viewModel.IsVariableSpeed = comp.isVariableSpeed();
                    viewModel.IsVapourInjection = comp.isEVI();
                    viewModel.ApplicationRange = this.GetAppRange(comp.appRange);
                    viewModel.IsOfficialModel = comp.isOfficialModel();
                    viewModel.RestrictionCode = (int)comp.getRestriction();
                    viewModel.IsMusselCompressor = comp.IsMusselType;
                    viewModel.IsTL = comp.isTL();
                    viewModel.IsSynchronous = comp.IsSynchronous();
                    viewModel.IsHeatingCompressor = comp.isHeating();
                    viewModel.IsBigStreamModel = comp.isBigStream();
                    // Only capacity control methods method1 and method2 count as using 20
                    // coefficients.
                    viewModel.IsUsing20Coefficients = comp.capacityControl() == CapControlMethod.method1 || comp.capacityControl() == CapControlMethod.method2;
                    viewModel.SpeedHz = comp.RequiredHzSpeed;
                    viewModel.SpeedRPM = comp.RequiredRpmSpeed;
                }

                if (baseModel is CondensingUnit)
                {
                    CondensingUnit cu = (CondensingUnit)baseModel;
                    viewModel.ApplicationRange = this.GetAppRange(cu.comp.appRange);
                    viewModel.FamilyType = string.Empty;
                    viewModel.IsDigital = false;
                    viewModel.IsVariableSpeed = cu.comp.isVariableSpeed();
                    viewModel.IsVapourInjection = cu.comp.isEVI();
                    // Any SeprStatus above zero counts as ERP compliant.
                    viewModel.IsErpCompliant = cu.SeprStatus > 0;
                    viewModel.IsCo2Unit = cu.CUType == CuType.CO2;
                    viewModel.IsOfficialModel = cu.isOfficialModel();
                    viewModel.RestrictionCode = (int)cu.getRestriction();
                    viewModel.IsMusselUnit = cu.IsMusselType;
                    viewModel.IsTL = cu.isTL();
                    viewModel.IsSynchronous = cu.IsSynchronous();
                    viewModel.IsBigStreamModel = cu.comp.isBigStream();
                    viewModel.SpeedHz = cu.RequiredHzSpeed;
                    viewModel.SpeedRPM = cu.RequiredRpmSpeed;

                    if (cu.IsCustom)
                    {
                        // A custom unit's name carries its rate to 3 decimals and its fan power to
                        // 1 decimal, in the form "Name [1.234;0.5]" using the current decimal
                        // separator.
                        viewModel.Name = cu.modelName + " [" + cu.rate.ToRoundedString(3, DecimalSeparator) + ";" + cu.Fan.Power().ToRoundedString(1, DecimalSeparator) + "]";
                        // The motor codes are copied onto the model before the MotorCodes check
                        // below, so a custom unit shows its compressor's power supply name.
                        baseModel.MotorCodes = cu.comp.MotorCodes;
                    }
                }

                if (baseModel is Component)
                {
                    Component comp = (Component)baseModel;
                    viewModel.FamilyType = comp.family.CategoryType.ToString();
                    viewModel.ApplicationRange = this.GetAppRange(comp.appRange);
                    viewModel.IsOfficialModel = comp.isOfficialModel();

                    viewModel.IsOMLevelWater = comp.family.SubCategoryType == SubCategoryType.LevelWater;

                    viewModel.IsCo2ElectroPWM = comp.IsCo2ElectroPWM;
                }

                viewModel.IsCert = baseModel.isCert();
                viewModel.IsHLR = baseModel.isHlr;
                viewModel.DocumentationURL = GetDocumentationURL(baseModel);
                viewModel.SparePartsKey = baseModel.SparePartsKey;

                // HlrSemiIndoor are bot in the semi category
                viewModel.IsSemi = (baseModel.family.CategoryValue >= 10 && baseModel.family.CategoryValue <= 19);
                if (baseModel.refrigerant != null)
                {
                    viewModel.Refrigerant = this.GetViewModelForRefrigerant(baseModel.refrigerant);
                }
                // Power supply name and voltage text are set only when at least one motor code
                // exists, and the first code supplies the description.
                if (baseModel.MotorCodes.Count > 0)
                {
                    viewModel.PowerSupplyName = baseModel.MotorCodes.First().description;
                    viewModel.VoltageAndPhase = string.Format("{0} V / {1}~", baseModel.getVNom(), baseModel.powerSupply.phases);
                }
                // A missing power supply gives index 0.
                viewModel.PowerSupplyIndex = (int?)baseModel.powerSupply?.index ?? 0;
                viewModel.IsInverter = baseModel.isInverter();
                viewModel.IsCustom = baseModel.IsCustom;
                viewModel.IsEvi = baseModel.isEVI();
            }

            return viewModel;
        }

        public FamilySettingsViewModel GetFamilySettingsForCurrentProject(Guid userId)
        {
            return this.GetFamilySettingsForProject(this.GetCurrentProject(userId));
        }

        public BaseModelViewModel GetSelectedBaseModelForCurrentProject(Guid userId)
        {
            return this.GetSelectedBaseModelForProject(this.GetCurrentProject(userId));
        }

        /// <summary>
        /// A project without a selected base model asks for index 0.
        /// </summary>
        private BaseModelViewModel GetSelectedBaseModelForProject(ProjectModel project)
        {
            return this.GetBaseModel(project.BaseModelIndex ?? 0, project.View);
        }

        /// <summary>
        /// Copies the project's family selection, custom-family settings, legacy visibility flags
        /// and display structure into a new FamilySettingsViewModel.
        /// </summary>
        private FamilySettingsViewModel GetFamilySettingsForProject(ProjectModel project)
        {
            FamilySettingsViewModel viewModel = new FamilySettingsViewModel();

            viewModel.View = project.View;
            viewModel.LegacyFields = new ProjectLegacyFields();
            viewModel.LegacyFields.SetFamilyVisibility(project.LegacyFields);

            foreach (Family family in project.Families)
            {
                viewModel.SelectedFamilyIndexes.Add(family.index);
            }

            viewModel.ShowCustomFamilies = project.ShowCustomFamilies;
            viewModel.SelectedCustomFamilyIndexes = project.GetCustomFamilyIndexes();
            viewModel.Structure = new FamilyDisplayViewModel(project.GetFamilyDisplay());

            return viewModel;
        }

        /// <summary>
        /// Builds one pack per selected refrigerant, using the user's units, and returns the
        /// smallest pack that still meets the required capacity. For example, with packs of 40, 55
        /// and 70 and a requirement of 50, the 55 pack is returned. With a requirement of 80
        /// nothing qualifies, so the largest pack, 70, is returned. With no refrigerants selected,
        /// an empty PackViewModel comes back.
        /// </summary>
        public PackViewModel GetPackForCurrentProject(Guid userId, double requiredCapacity, double minCapacity, int numberOfCompressors, int numberOfModels)
        {
            UserDetailsViewModel user = _userRepository.GetUserDetails(userId);

            ProjectModel project = this.GetCurrentProject(userId);
            List<PackViewModel> packs = new List<PackViewModel>();

            foreach (Refrigerant refrigerant in project.SelectedRefrigerants)
            {
                packs.Add(this.GetPackForProject(project, refrigerant, requiredCapacity, minCapacity, numberOfCompressors, numberOfModels, user.Units));
            }

            PackViewModel pack = packs.Where<PackViewModel>(p => p.TotalPackageCapacity >= requiredCapacity).OrderBy(p => p.TotalPackageCapacity).FirstOrDefault();
            if (pack == null)
            {
                if (packs.Count > 0)
                {
                    pack = packs.OrderByDescending(p => p.TotalPackageCapacity).FirstOrDefault();
                }
                else
                {
                    // we didn't find any compressors - send back an 'empty' viewmodel
                    pack = new PackViewModel();
                }
            }
            return pack;
        }

        /// <summary>
        /// Collects candidate models for every selected refrigerant, using the project's power
        /// supply, available families and model filter. It resets each model's SuggestedPackNumber
        /// to 0. It keeps only models with a positive primary capacity and sorts them by that
        /// capacity in ascending order.
        /// </summary>
        private List<BaseModel> GetPackBaseModelsForProject(ProjectModel project)
        {
            List<BaseModel> compressors = new List<BaseModel>();

            // get base models which matches basic requirements (e.g. refrigerant, power supply)
            foreach (Refrigerant refrigerant in project.SelectedRefrigerants)
            {
                compressors.AddRange(_selectData.GetCompressors(refrigerant, project.PowerSupply, project.AvailableCompressorFamilies, project.ModelFilter));
            }

            // Capacity is read as a condensing-unit value when the project view is condensing
            // units, and as a compressor value otherwise.
            ProductClass productClass = (project.View == ProductGroup.CondensingUnits) ? ProductClass.CondensingUnits : ProductClass.Compressors;
            foreach (BaseModel baseModel in compressors)
            {
                baseModel.SuggestedPackNumber = 0;
            }

            compressors = compressors.Where(m => m.getPrimaryValue(productClass, Params.Capacity) > 0).OrderBy(m => m.getPrimaryValue(productClass, Params.Capacity)).ToList();

            return compressors;
        }

        /// <summary>
        /// Bounds for the pack request, all inclusive: both capacities from 0 to 5000, 1 to 3
        /// models, and 1 to 99 compressors. For example, numberOfModels 4 or a minCapacity of -1
        /// returns false.
        /// </summary>
        private bool PackParametersAreValid(double requiredCapacity, double minCapacity, int numberOfCompressors, int numberOfModels)
        {
            if (requiredCapacity < 0 || requiredCapacity > 5000 ||
                minCapacity < 0 || minCapacity > 5000 ||
                numberOfModels < 1 || numberOfModels > 3 ||
                numberOfCompressors < 1 || numberOfCompressors > 99)
            {
                return false;
            }

            return true;
        }

        #endregion

    }
}

/*
 * Builds display view models from refrigerant property calls and operating conditions. The outputs
 * are a two-sided property table, diagram settings taken from a full cycle calculation, a sorted
 * currency list, the default export parameter list, and fixed operating conditions for polynomial
 * export. Every displayed number goes through the same chain: ConvertFromSI into the user's units,
 * KRound for the parameter, then ToRoundedDouble(2). The methods read data through the _selectData
 * and _userRepository fields of this partial class and keep no state of their own between calls.
 * Only the diagram method depends on call order: it must run the cycle calculation before it reads
 * any results.
 */
using System.Collections.Generic;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System.Linq;
using SelectBusiness.Models;
using Omu.ValueInjecter;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region Supporting Methods

        /// <summary>
        /// Fills HighSideProperties and LowSideProperties with label, value and unit rows for one
        /// set of operating conditions. Refrigerant property functions are called with SI
        /// temperatures and pressures taken from opConds. The caller's flags choose which rows
        /// appear and which label the discharge pressure gets. If opConds is null, the view model
        /// is returned exactly as its constructor left it.
        /// </summary>
        private RefrigerantDetailsViewModel GetRefrigerantDetailsForOpConds(Refrigerant refrigerant, OpConditions opConds,
            bool useMidPointForGlide, MeasurementUnits units, bool autoMode,
            bool isEvi, bool isBoosterCycleCompatible)
        {
            var retViewModel = new RefrigerantDetailsViewModel();

            if (opConds != null)
            {
                // Any glide value other than "N" counts as a gliding refrigerant, including an
                // empty value.
                var isGlide = refrigerant.glide.ToString() != "N";

                retViewModel.RefrigerantName = refrigerant.name;
                retViewModel.IsGlide = isGlide;
                // Mid-point handling only applies to gliding refrigerants. For a non-glide
                // refrigerant, useMidPointForGlide has no effect and IsMidPoint stays false.
                retViewModel.IsMidPoint = isGlide && useMidPointForGlide;
                // By default the high-side dew point equals the given condensing temperature. In
                // mid-point mode, that temperature is not the dew point, so the dew point is
                // worked out again from the condensing pressure.
                var dewPointCondSI = opConds.CondensingTemperature;
                if (retViewModel.IsMidPoint)
                {
                    dewPointCondSI = refrigerant.p1_t_D(opConds.CondensingPressure);
                }

                // For CO2 at or above the critical pressure there is no condensing temperature or
                // dew/bubble point. The high side instead shows discharge pressure, gas-cooler
                // outlet temperature and enthalpy. At exactly the critical pressure, this branch
                // is taken.
                if (refrigerant.isCO2 && opConds.CondensingPressure >= refrigerant.critPress)
                {
                    // Both branches show the same value; autoMode only changes the label key.
                    if (autoMode)
                    {
                        retViewModel.HighSideProperties.Add(
                            new RefrigerantDetailsItemViewModel("DischargePressureForOptimizedCOP",
                                UnitConversions.ConvertFromSI(opConds.CondensingPressure, Params.DischAbsPressure, units).KRound(Params.DischAbsPressure).ToRoundedDouble(2),
                                UnitConversions.GetUnitForParam(Params.DischAbsPressure, units, "bar")));
                    }
                    else
                    {
                        retViewModel.HighSideProperties.Add(
                            new RefrigerantDetailsItemViewModel("DischargePressure",
                                UnitConversions.ConvertFromSI(opConds.CondensingPressure, Params.DischAbsPressure, units).KRound(Params.DischAbsPressure).ToRoundedDouble(2),
                                UnitConversions.GetUnitForParam(Params.DischAbsPressure, units, "bar")));
                    }

                    retViewModel.HighSideProperties.Add(
                        new RefrigerantDetailsItemViewModel("CoolGasTemperature",
                            UnitConversions.ConvertFromSI(opConds.CoolGasTemperature, Params.CoolGasTemp, units).KRound(Params.CoolGasTemp).ToRoundedDouble(2),
                            UnitConversions.GetUnitForParam(Params.CoolGasTemp, units, "&#176;C")));
                    // Enthalpy is evaluated at the cool gas temperature and the supercritical
                    // condensing pressure.
                    retViewModel.HighSideProperties.Add(
                        new RefrigerantDetailsItemViewModel("CoolGasEnthalpy",
                            UnitConversions.ConvertFromSI(refrigerant.p1_h_V(opConds.CoolGasTemperature, opConds.CondensingPressure), Params.EnergyMass, units).KRound(Params.EnergyMass).ToRoundedDouble(2),
                            UnitConversions.GetUnitForParam(Params.EnergyMass, units, "kJ/kg")));
                }
                else
                {
                    // Subcritical or non-CO2 case. It lists condensing temperature and pressure,
                    // dew and bubble points, and saturated vapour properties at the dew point.
                    retViewModel.HighSideProperties.Add(
                        new RefrigerantDetailsItemViewModel("CondensingTemperature",
                            UnitConversions.ConvertFromSI(opConds.CondensingTemperature, Params.CondTemp, units).KRound(Params.CondTemp).ToRoundedDouble(2),
                            UnitConversions.GetUnitForParam(Params.CondTemp, units, "&#176;C")));
                    retViewModel.HighSideProperties.Add(
                        new RefrigerantDetailsItemViewModel("CondensingPressure",
                            UnitConversions.ConvertFromSI(opConds.CondensingPressure, Params.CondPressure, units).KRound(Params.CondPressure).ToRoundedDouble(2),
                            UnitConversions.GetUnitForParam(Params.CondPressure, units, "bar")));
                    retViewModel.HighSideProperties.Add(
                        new RefrigerantDetailsItemViewModel("DewPoint",
                            UnitConversions.ConvertFromSI(dewPointCondSI, Params.TsiDew, units).KRound(Params.TsiDew).ToRoundedDouble(2),
                            UnitConversions.GetUnitForParam(Params.TsiDew, units, "&#176;C")));
                    // The bubble point is always computed from pressure, whatever the mid-point
                    // setting.
                    retViewModel.HighSideProperties.Add(
                        new RefrigerantDetailsItemViewModel("BubblePoint",
                            UnitConversions.ConvertFromSI(refrigerant.p1_t_B(opConds.CondensingPressure), Params.TsiBubble, units).KRound(Params.TsiBubble).ToRoundedDouble(2),
                            UnitConversions.GetUnitForParam(Params.TsiBubble, units, "&#176;C")));
                    // Both saturated vapour properties use dewPointCondSI, so in mid-point mode
                    // they follow the recomputed dew point rather than the entered temperature.
                    retViewModel.HighSideProperties.Add(
                        new RefrigerantDetailsItemViewModel("SatVapourEnthalpy",
                            UnitConversions.ConvertFromSI(refrigerant.p1_h_V(dewPointCondSI, opConds.CondensingPressure), Params.EnergyMass, units).KRound(Params.EnergyMass).ToRoundedDouble(2),
                            UnitConversions.GetUnitForParam(Params.EnergyMass, units, "kJ/kg")));
                    // The specific volume is multiplied by 1000 before conversion, to match the
                    // dm³/kg label passed as the default unit. The same scaling is used on the low
                    // side.
                    retViewModel.HighSideProperties.Add(
                        new RefrigerantDetailsItemViewModel("SpecificSatVapourVol",
                                UnitConversions.ConvertFromSI(refrigerant.p1_v_V(dewPointCondSI, opConds.CondensingPressure) * 1000,
                                    Params.VolumeMass,
                                    units).KRound(Params.VolumeMass).ToRoundedDouble(2),
                            UnitConversions.GetUnitForParam(Params.VolumeMass, units, "dm³/kg")));
                    // Either flag adds the liquid temperature and liquid enthalpy rows. These two
                    // rows are not shown in the transcritical CO2 branch.
                    if (isEvi | isBoosterCycleCompatible)
                    {
                        retViewModel.HighSideProperties.Add(
                            new RefrigerantDetailsItemViewModel("LiquidTemperature",
                                UnitConversions.ConvertFromSI(opConds.LiquidTemperature, Params.LiquidTemp, units).KRound(Params.LiquidTemp).ToRoundedDouble(2),
                                UnitConversions.GetUnitForParam(Params.LiquidTemp, units, "&#176;C")));
                        retViewModel.HighSideProperties.Add(
                            new RefrigerantDetailsItemViewModel("LiquidEnthalpy",
                                UnitConversions.ConvertFromSI(refrigerant.p1_h_L(opConds.LiquidTemperature, opConds.CondensingPressure), Params.EnergyMass, units).KRound(Params.EnergyMass).ToRoundedDouble(2),
                                UnitConversions.GetUnitForParam(Params.EnergyMass, units, "kJ/kg")));
                    }

                }

                // This mirrors the high-side dew point logic, using the evaporating pressure in
                // mid-point mode.
                var dewPointEvapSI = opConds.EvaporatingTemperature;
                if (retViewModel.IsMidPoint)
                {
                    dewPointEvapSI = refrigerant.p1_t_D(opConds.EvaporatingPressure);
                }

                // The low-side rows are added in every case where opConds is not null, including
                // transcritical CO2.
                retViewModel.LowSideProperties.Add(
                    new RefrigerantDetailsItemViewModel("EvaporatingTemperature",
                        UnitConversions.ConvertFromSI(opConds.EvaporatingTemperature, Params.Temperature, units).KRound(Params.Temperature).ToRoundedDouble(2),
                        UnitConversions.GetUnitForParam(Params.Temperature, units, "&#176;C")));
                retViewModel.LowSideProperties.Add(
                    new RefrigerantDetailsItemViewModel("EvaporatingPressure",
                        UnitConversions.ConvertFromSI(opConds.EvaporatingPressure, Params.EvapPressure, units).KRound(Params.EvapPressure).ToRoundedDouble(2),
                        UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar")));
                retViewModel.LowSideProperties.Add(
                    new RefrigerantDetailsItemViewModel("DewPoint",
                        UnitConversions.ConvertFromSI(dewPointEvapSI, Params.TsiDew, units).KRound(Params.TsiDew).ToRoundedDouble(2),
                        UnitConversions.GetUnitForParam(Params.TsiDew, units, "&#176;C")));
                retViewModel.LowSideProperties.Add(
                    new RefrigerantDetailsItemViewModel("BubblePoint",
                        UnitConversions.ConvertFromSI(refrigerant.p1_t_B(opConds.EvaporatingPressure), Params.TsiBubble, units).KRound(Params.TsiBubble).ToRoundedDouble(2),
                        UnitConversions.GetUnitForParam(Params.TsiBubble, units, "&#176;C")));
                // Specific volume and enthalpy below are taken at the suction gas return
                // temperature and evaporating pressure, not at the dew point. This row shows that
                // temperature so the user can see which temperature the two values refer to.
                retViewModel.LowSideProperties.Add(
                    new RefrigerantDetailsItemViewModel("WithVapourAt",
                        UnitConversions.ConvertFromSI(opConds.SuctionGasReturnTemperature, Params.Temperature, units).KRound(Params.Temperature).ToRoundedDouble(2),
                        UnitConversions.GetUnitForParam(Params.Temperature, units, "&#176;C")));
                retViewModel.LowSideProperties.Add(
                    new RefrigerantDetailsItemViewModel("SpecificVolume",
                            UnitConversions.ConvertFromSI(
                                    refrigerant.p1_v_V(opConds.SuctionGasReturnTemperature,
                                        opConds.EvaporatingPressure) * 1000, Params.VolumeMass,
                                    units).KRound(Params.VolumeMass).ToRoundedDouble(2),
                            UnitConversions.GetUnitForParam(Params.VolumeMass, units, "dm³/kg")));
                retViewModel.LowSideProperties.Add(
                    new RefrigerantDetailsItemViewModel("Enthalpy",
                        UnitConversions.ConvertFromSI(refrigerant.p1_h_V(opConds.SuctionGasReturnTemperature, opConds.EvaporatingPressure), Params.EnergyMass, units).KRound(Params.EnergyMass).ToRoundedDouble(2),
                        UnitConversions.GetUnitForParam(Params.EnergyMass, units, "kJ/kg")));
            }

            return retViewModel;
        }

        /// <summary>
        /// Works out the state points shown on the system diagram. The system's temperatures are
        /// converted into SI operating conditions, the cycle and the base model are calculated, and
        /// the values are read back in the user's units. An empty view model is returned unless the
        /// base model is found, the project view is Compressors, and the user details load.
        /// </summary>
        private DiagramSettingsViewModel GetDiagramSettingsForProject(ProjectModel project, ISystemDiagramViewModel system)
        {
            var diagramSettingsViewModel = new DiagramSettingsViewModel();
            // A null UserId becomes the default value (0) before the lookup. A missing user makes
            // userModel null, and the calculation is skipped.
            var userModel = _userRepository.GetUserDetails(project.UserId.GetValueOrDefault());
            var baseModelSi = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (baseModelSi != null && project.View == ProductGroup.Compressors && userModel != null)
            {
                // The project's current conditions are overwritten with the diagram inputs from
                // system. Each system value is in the user's units, so it is converted to SI
                // first. Temperature differences use TempDiff so that no offset is applied.
                var opCondsForDiagram = project.GetCurrentOperationConditions();
                // The advanced flag is set as the opposite of the booster cycle flag.
                opCondsForDiagram.advanced = !opCondsForDiagram.useBoosterCycle;
                opCondsForDiagram.SuctionGasReturnTemperature = UnitConversions.ConvertToSI((double)system.SuctionGasReturn, Params.Temperature, userModel.Units);
                opCondsForDiagram.LiquidTemperature = UnitConversions.ConvertToSI((double)system.LiquidTemperature, Params.Temperature, userModel.Units);
                opCondsForDiagram.EvaporatingTemperature = UnitConversions.ConvertToSI((double)system.EvaporatingTemperature, Params.Temperature, userModel.Units);
                opCondsForDiagram.CondensingTemperature = UnitConversions.ConvertToSI((double)system.CondensingTemperature, Params.Temperature, userModel.Units);
                // These flags make the calculation use the explicit suction return, liquid,
                // condensing and evaporating temperatures that were just set, with useAll switched
                // off.
                opCondsForDiagram.useSGR = true;
                opCondsForDiagram.useLiq = true;
                opCondsForDiagram.useCondTemp = true;
                opCondsForDiagram.useEvapTemp = true;
                opCondsForDiagram.UsefulSuperheat = UnitConversions.ConvertToSI((double)system.UsefulSuperheat, Params.TempDiff, userModel.Units);
                opCondsForDiagram.useAll = false;
                // Suction and discharge line pressure drops, and the EVI liquid line temperature
                // rise, are given as temperature differences.
                opCondsForDiagram.slpd = UnitConversions.ConvertToSI((double)system.SuctionLinePd, Params.TempDiff, userModel.Units);
                opCondsForDiagram.dlpd = UnitConversions.ConvertToSI((double)system.DischargeLinePd, Params.TempDiff, userModel.Units);
                opCondsForDiagram.heatgain = UnitConversions.ConvertToSI((double)system.EviLiquidLineTempRise, Params.TempDiff, userModel.Units);

                // The order matters: calculateCycle runs on the conditions first, then the base
                // model is calculated with them. Every value read below is taken after both calls,
                // from baseModelSi.getValue or from fields of opCondsForDiagram such as HXsh,
                // pressSuc and pressDis.
                opCondsForDiagram.calculateCycle(baseModelSi.refrigerant);
                baseModelSi.calculate(opCondsForDiagram, ProductClass.Compressor);

                // The outlet vapour temperature is the intermediate dew point plus the heat
                // exchanger superheat, both in SI, converted as one temperature.
                diagramSettingsViewModel.OutletVapourTemperature =
                    UnitConversions.ConvertFromSI(baseModelSi.getValue(Params.TsiDew) + opCondsForDiagram.HXsh, Params.Temperature, userModel.Units)
                        .KRound(Params.Temperature)
                        .ToRoundedDouble(2);
                diagramSettingsViewModel.IntermediateDewPointSuctionTemp =
                    UnitConversions.ConvertFromSI(baseModelSi.getValue(Params.TsiDew), Params.Temperature, userModel.Units)
                        .KRound(Params.Temperature)
                        .ToRoundedDouble(2);
                diagramSettingsViewModel.IntermediateSuctionPressure =
                    UnitConversions.ConvertFromSI(baseModelSi.getValue(Params.IntermediatePressure), Params.EvapPressure, userModel.Units)
                        .KRound(Params.EvapPressure)
                        .ToRoundedDouble(2);
                diagramSettingsViewModel.HeatExchangerOutletLiquidTemp =
                    UnitConversions.ConvertFromSI(baseModelSi.getValue(Params.LiquidTemp), Params.Temperature, userModel.Units)
                        .KRound(Params.Temperature)
                        .ToRoundedDouble(2);
                // This is the default flash tank temperature from the model result. It is replaced
                // later when the booster cycle is in use.
                diagramSettingsViewModel.DiagramFlashTankTemp =
                    UnitConversions.ConvertFromSI(baseModelSi.getValue(Params.FlashTankTemp, 0d), Params.FlashTankTemp, userModel.Units)
                        .KRound(Params.FlashTankTemp)
                        .ToRoundedDouble(2);
                // The flash tank pressure is the dew pressure at the model's TsiDew, using the
                // project's refrigerant rather than the base model's. It may be replaced by the
                // absolute flash tank pressure further down.
                diagramSettingsViewModel.DiagramFlashTankPressure =
                    UnitConversions.ConvertFromSI(project.Refrigerant.p1_p_D(baseModelSi.getValue(Params.TsiDew, 0d)), Params.EvapPressure, userModel.Units)
                        .KRound(Params.EvapPressure)
                        .ToRoundedDouble(2);
                // The valve inlet liquid temperature is the heat exchanger outlet liquid
                // temperature plus the heatgain set from EviLiquidLineTempRise.
                diagramSettingsViewModel.ValveInletLiquidTemp =
                    UnitConversions.ConvertFromSI(baseModelSi.getValue(Params.LiquidTemp) + opCondsForDiagram.heatgain, Params.Temperature, userModel.Units)
                        .KRound(Params.Temperature)
                        .ToRoundedDouble(2);
                diagramSettingsViewModel.SuctionPressure =
                    UnitConversions.ConvertFromSI(opCondsForDiagram.pressSuc, Params.EvapPressure, userModel.Units)
                        .KRound(Params.EvapPressure)
                        .ToRoundedDouble(2);
                // Discharge pressure is converted with the same parameter as suction pressure.
                diagramSettingsViewModel.DischargePressure =
                    UnitConversions.ConvertFromSI(opCondsForDiagram.pressDis, Params.EvapPressure, userModel.Units)
                        .KRound(Params.EvapPressure)
                        .ToRoundedDouble(2);

                // With the booster cycle, the flash tank temperature comes directly from the
                // operating conditions instead of the model, and no KRound step is applied.
                // Subcooling and useful superheat are shown only in this case.
                if (opCondsForDiagram.useBoosterCycle)
                {
                    diagramSettingsViewModel.DiagramFlashTankTemp =
                        UnitConversions.ConvertFromSI(opCondsForDiagram.FlashTankTemp, Params.Temperature, userModel.Units)
                            .ToRoundedDouble(2);
                    diagramSettingsViewModel.Subcooling =
                        UnitConversions.ConvertFromSI(opCondsForDiagram.Subcooling, Params.TempDiff, userModel.Units)
                            .ToRoundedDouble(2);
                    diagramSettingsViewModel.UsefulSuperheat =
                        UnitConversions.ConvertFromSI(opCondsForDiagram.UsefulSuperheat, Params.TempDiff, userModel.Units)
                            .ToRoundedDouble(2);
                }

                // The last override of the flash tank pressure. It uses the absolute pressure from
                // the operating conditions, and only for IsNewCoolMediumTemp models when
                // EviSetupFilterIndex is 0.
                if (baseModelSi.IsNewCoolMediumTemp && project.EviSetupFilterIndex == 0)
                {
                    diagramSettingsViewModel.DiagramFlashTankPressure =
                        UnitConversions.ConvertFromSI(opCondsForDiagram.FlashTankAbsPressure, Params.EvapPressure, userModel.Units)
                            .KRound(Params.EvapPressure)
                            .ToRoundedDouble(2);
                }
            }

            return diagramSettingsViewModel;
        }
        #endregion

        /// <summary>
        /// Each currency row supplies its first two columns to the CurrencyViewModel constructor.
        /// The list is then sorted by ThreeLetterISO.
        /// </summary>
        public List<CurrencyViewModel> GetAvailableCurrencies()
        {
            var tmpCurrList = new List<CurrencyViewModel>();
            foreach (var currDataRow in _selectData.GetCurrencyData())
            {
                tmpCurrList.Add(new CurrencyViewModel(currDataRow[0], currDataRow[1]));
            }

            // Order by alphabetical order to ensure correct display order
            return tmpCurrList.OrderBy(v => v.ThreeLetterISO).ToList();
        }

        /// <summary>
        /// Builds the default set of export columns. It starts with one capacity parameter, adds
        /// power, COP, current and mass flow, then adds model-specific parameters. Each entry
        /// carries the enum name as DisplayName and the project's unit for it.
        /// </summary>
        protected List<ParamViewModel> GetDefaultExportParamsForProject(ProjectModel project)
        {
            var formattedList = new List<ParamViewModel>();
            var baseModelSi = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            var opCons = project.GetCurrentOperationConditions();
            var paramsList = new List<Params>();

            // Heating capacity replaces cooling capacity only when matchRequirement is true and
            // CapRequirementType is 2. Every other combination exports Capacity.
            if (opCons.matchRequirement == true && project.CapRequirementType == 2)
            {
                paramsList.Add(Params.HeatingCapacity);
            }
            else
            {
                paramsList.Add(Params.Capacity);
            }

            paramsList.Add(Params.Power);
            paramsList.Add(Params.COP);
            paramsList.Add(Params.Current);
            paramsList.Add(Params.MassFlow);

            // A speed column is added only for variable-speed models with matchRequirement true.
            // Synchronous models get RpmSpeed; all others get InverterSpeed. If the base model is
            // not found, no model-specific column is added.
            if (baseModelSi != null && baseModelSi.isVariableSpeed() && opCons.matchRequirement == true)
            {
                if (baseModelSi.IsSynchronous())
                {
                    paramsList.Add(Params.RpmSpeed);
                }
                else
                {
                    paramsList.Add(Params.InverterSpeed);
                }
            }

            if (baseModelSi != null && project.View == ProductGroup.CondensingUnits)
            {
                // Flash tank pressure is added only when the project view is CondensingUnits and
                // the model really is a booster-cycle compatible CondensingUnit.
                if (baseModelSi is CondensingUnit condensingUnitForParams && condensingUnitForParams.IsBoosterCycleCompatible)
                {
                    paramsList.Add(Params.FlashTankPressure);
                }
            }

            foreach (var tmp in paramsList)
            {
                var viewModelParam = new ParamViewModel()
                {
                    DisplayName = tmp.ToString(),
                    Unit = _selectData.GetUnitForParam(tmp, project),
                    ActualParam = tmp
                };

                formattedList.Add(viewModelParam);
            }

            return formattedList;
        }

        /// <summary>
        /// Sets fixed superheat, subcooling and suction return values for a standard condition
        /// code, and picks which of them the calculation uses. The passed object is changed in
        /// place and the same reference is returned. Codes fall into three groups; any other code
        /// returns opCons unchanged.
        /// </summary>
        protected OpConditions GetOpCondsForPolynomialsExport(OpConditions opCons, int standardCondition, bool isAhri, bool isCO2)
        {
            switch (standardCondition)
            {
                // Codes 1, 10 and 11. Liquid temperature is not used and subcooling ends at 0. CO2
                // is given a superheat with useSGR off. Other refrigerants are given a suction gas
                // return temperature with useSGR on. The AHRI flag chooses between the two fixed
                // values in each pair.
                case 1:
                case 10:
                case 11:
                    opCons.useLiq = false;
                    if (isAhri)
                    {
                        if (isCO2)
                        {
                            opCons.useSGR = false;
                            opCons.Superheat = 18.333333333333332;
                        }
                        else
                        {
                            opCons.useSGR = true;
                            opCons.SuctionGasReturnTemperature = 18.333333333333332;
                        }
                    }
                    else
                    {
                        if (isCO2)
                        {
                            opCons.useSGR = false;
                            opCons.Superheat = 10;
                        }
                        else
                        {
                            opCons.SuctionGasReturnTemperature = 20;
                            opCons.useSGR = true;
                        }
                    }

                    opCons.Subcooling = 0;
                    break;
                // Codes 2, 4, 20, 21, 40 and 41. Both suction gas return and liquid temperature
                // are switched off, so only superheat and subcooling apply.
                case 2:
                case 4:
                case 20:
                case 21:
                case 40:
                case 41:
                    opCons.useSGR = false;
                    opCons.useLiq = false;
                    // With AHRI, the superheat is the same for CO2 and other refrigerants. Only
                    // non-CO2 refrigerants get a non-zero subcooling.
                    if (isAhri)
                    {
                        if (isCO2)
                        {
                            opCons.Subcooling = 0;
                            opCons.Superheat = 11.11111111111111;
                        }
                        else
                        {
                            opCons.Subcooling = 8.333333333333334;
                            opCons.Superheat = 11.11111111111111;
                        } 
                    }
                    else
                    {
                        // Without AHRI, CO2 also gets a fixed cool gas temperature. Subcooling is
                        // 0 for both refrigerant kinds.
                        if (isCO2)
                        {
                            opCons.CoolGasTemperature = 35;
                            opCons.Superheat = 10;
                        }
                        else
                        {
                            opCons.Superheat = 10;
                        }
                        opCons.Subcooling = 0;
                    }
                    break;

                // Codes 5, 50 and 51. The superheat depends only on the AHRI flag, not on isCO2.
                // Subcooling is 0, and both suction gas return and liquid temperature are switched
                // off.
                case 5:
                case 50:
                case 51:
                    if (isAhri)
                    {
                        opCons.Superheat = 5.555555555555555;
                    }
                    else
                    {
                        opCons.Superheat = 5;
                    }

                    opCons.Subcooling = 0;
                    opCons.useSGR = false;
                    opCons.useLiq = false;
                    break;
            }

            return opCons;
        }
    }
}

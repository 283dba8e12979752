/*
 * Estimates refrigerant charge per system part from given volumes and refrigerant densities. The
 * constructor stores the unit's fixed volumes and its minimal charge. calculate then takes line
 * sizes, evaporator data and temperatures from an OpConditions and fills one charge field per
 * part, each computed as volume times density divided by 1000. The getters only return or sum
 * those fields, so the computed parts read 0 until calculate has run and repeat the last results
 * afterwards.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// System charge calculation for condensing or booster units.
    /// </summary>
    public class SystemCharge
    {
        /// <summary>
        /// Free condenser liquid volume fraction.
        /// </summary>
        const double CONDMASSFRACTION = 0.25;
        /// <summary>
        /// Conversion factor from cm3/m to kg/m
        /// </summary>
        const int FACTORCONVERSION = 1000;
        /// <summary>
        /// Receiver filling level factor.
        /// </summary>
        const double RECEIVERMINFILL = 0.2;

        double minimalCharge;
        double freeVolLPS;
        double freeVolHPS;
        double liquidLineVol;
        double condenserVol;
        double condensingLineVol;
        double receiverVol;
        double liquidLineCharge;
        double suctionLineCharge;
        double evaporatorCharge;
        double freeVolLPSCharge;
        double freeVolHPSCharge;
        double condenserVaporCharge;
        double condensingLineCharge;
        double receiverMaxCharge;
        double unitLiquidLineCharge;
        double condenserLiquidCharge;

        /// <summary>
        /// liquidLine is the unit's own liquid line volume, kept apart from the field liquid line
        /// that calculate takes from opConds.
        /// </summary>
        public SystemCharge(double minCharge,
            double freeVolLPS, double freeVolHPS, double condenserVol,
            double condensingLineVol, double liquidLine, double receiveVol)
        {
            minimalCharge = minCharge;
            this.freeVolLPS = freeVolLPS;
            this.freeVolHPS = freeVolHPS;
            liquidLineVol = liquidLine;
            this.condenserVol = condenserVol;
            this.condensingLineVol = condensingLineVol;
            receiverVol = receiveVol;
        }

        /// <summary>
        /// Each density is the inverse of one of the refrigerant's specific-volume functions.
        /// Liquid and vapour are taken at the condensing temperature, vapour at the suction gas
        /// return temperature and evaporating pressure, and two evaporator densities at the
        /// evaporating temperature.
        /// </summary>
        public void calculate(OpConditions opConds, Refrigerant refrig)
        {
            //get from refrigerant
            double rhoFliq_T = 1.0 / refrig.p1_v(opConds.CondensingTemperature, refrig.p1_p_B(opConds.CondensingTemperature));
            double rhoFGas_T = 1.0 / refrig.p1_v_V(opConds.CondensingTemperature, refrig.p1_p_D(opConds.CondensingTemperature));
            double rhoFGas_satSuc = 1.0 / refrig.p1_v_V(opConds.SuctionGasReturnTemperature, opConds.EvaporatingPressure);

            double satVapDensity = 1.0 / refrig.p1_v(opConds.EvaporatingTemperature, refrig.p1_p_B(opConds.EvaporatingTemperature));
            double superheatVapDensity = 1.0 / refrig.p1_v_V(opConds.EvaporatingTemperature + 1.0e-2, opConds.EvaporatingPressure); //Superheated me is < 1e-2

            // Pipe volume from diameter and length: the diameter is divided by 1000 and halved to
            // give a radius, and area times length is scaled back by 1000. A diameter of 10 and a
            // length of 5 give π·0.005²·5·1000 ≈ 0.393.
            double testLL = Math.PI * Math.Pow(opConds.liquidLineDiameter / FACTORCONVERSION / 2, 2) * opConds.liquidLineLength * FACTORCONVERSION;
            double testSL = Math.PI * Math.Pow(opConds.suctionLineDiameter / FACTORCONVERSION / 2, 2) * opConds.suctionLineLength * FACTORCONVERSION;

            liquidLineCharge = testLL * rhoFliq_T / FACTORCONVERSION;
            // The suction line is counted as vapour at suction gas return conditions, while the
            // liquid line counts as liquid at the condensing temperature.
            suctionLineCharge = testSL * rhoFGas_satSuc / FACTORCONVERSION;
            // evaporatorFillingLevel is the share counted at the saturated density, with the rest
            // at the superheated density; a level of 0.3 weights them 0.3 and 0.7.
            evaporatorCharge = opConds.evaporatorInnerVol * superheatVapDensity * (1 - opConds.evaporatorFillingLevel) / FACTORCONVERSION +
                opConds.evaporatorInnerVol * satVapDensity * opConds.evaporatorFillingLevel / FACTORCONVERSION;
            freeVolLPSCharge = freeVolLPS * rhoFGas_satSuc / FACTORCONVERSION;
            freeVolHPSCharge = freeVolHPS * rhoFGas_T / FACTORCONVERSION;
            // CONDMASSFRACTION splits the condenser, counting 25% of its volume as liquid and 75%
            // as vapour at the condensing temperature.
            condenserVaporCharge = condenserVol * rhoFGas_T * (1 - CONDMASSFRACTION) / FACTORCONVERSION;
            condenserLiquidCharge = rhoFliq_T * condenserVol * CONDMASSFRACTION / FACTORCONVERSION;
            condensingLineCharge = condensingLineVol * rhoFliq_T / FACTORCONVERSION;
            // Receiver maximum is 80% of its volume as liquid plus RECEIVERMINFILL (20%) as
            // vapour, so the two shares cover the whole volume.
            receiverMaxCharge = receiverVol * rhoFliq_T * 0.8 / FACTORCONVERSION +
                        receiverVol * RECEIVERMINFILL * rhoFGas_T / FACTORCONVERSION;
            unitLiquidLineCharge = liquidLineVol * rhoFliq_T / FACTORCONVERSION;
        }

        /// <summary>
        /// Unit-side maximum made of the free volumes, condenser, condensing line, receiver at
        /// maximum fill and the unit's own liquid line.
        /// </summary>
        public double GetZXUnitMaximalCharge()
        {
            return freeVolLPSCharge + freeVolHPSCharge + condenserVaporCharge + condenserLiquidCharge +
                condensingLineCharge + receiverMaxCharge + unitLiquidLineCharge;
        }

        public double GetZXUnitMinimalCharge()
        {
            return minimalCharge;
        }

        public double GetLiquidLineCharge()
        {
            return liquidLineCharge;
        }
        public double GetSuctionLineCharge()
        {
            return suctionLineCharge;
        }
        public double GetEvaporatorCharge()
        {
            return evaporatorCharge;
        }
        public double GetTotalSystemMaximalCharge()
        {
            return GetZXUnitMaximalCharge() + liquidLineCharge + suctionLineCharge + evaporatorCharge;
        }
        /// <summary>
        /// Uses the constructor's minimal charge for the unit part but the same computed field
        /// parts as the maximum total.
        /// </summary>
        public double GetTotalSystemMinimalCharge()
        {
            return GetZXUnitMinimalCharge() + liquidLineCharge + suctionLineCharge + evaporatorCharge;
        }
    }
}

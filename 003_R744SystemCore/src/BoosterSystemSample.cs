/*
 * Fills a booster-system input set with fixed sample operating values (LT and MT evaporating
 * temperatures, capacities, superheats, receiver and gas-cooler pressures, desuperheating) and
 * constructs a BoosterSystem from them with the caller's refrigerant.
 */
using SelectBusiness.SelectObjects;
using SelectBusiness;

namespace R744SystemCore
{
    public class BoosterSystemSample
    {
        /// <summary>
        /// One input object per sample instance; each init call overwrites the same object with
        /// these values before handing it to the BoosterSystem constructor.
        /// </summary>
        BoosterSystem.InputParameters param = new BoosterSystem.InputParameters();
        public void init(Refrigerant r)
        {
            param.LT_EvaporatingTemperature = -35;
            param.LT_RequiredEvapCapacity = 20;
            param.LT_EvaporatorSuperHeat = 3;
            param.LT_SuctionSuperHeat = 0;
            param.LT_HXSubCooling = 0;
            param.MT_EvaporatingTemperature = -5;
            param.ReceiverAbsPresssure = 40;
            param.DeSuperHeating = 20;
            param.MT_RequiredEvapCapacity = 30;
            param.MT_EvaporatorSuperHeat = 5;
            param.MT_SuctionSuperHeat = 0;
            param.GasCoolerOrCondensingPressure = 90;
            param.CoolGasOrLiquidTemperature = 35;
            param.HeatRecovery = 0;

            BoosterSystem booster = new BoosterSystem( r, param);
        } 
    }
}

/*
 * Enumerates six system line variables, numbered explicitly from 1 upward.
 */
namespace SelectDesktop.Tools
{
    public enum SystemVariables
    {
        SuctionLinePd = 1,
        DischargeLinePd = 2,
        LiquidTemperature = 3,
        UsefulSuperheat = 4,
        SuctionGasReturn = 5,
        EviLiquidLineTempRise = 6
    }
}

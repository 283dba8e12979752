namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Interface for system diagram view models. Defines common properties
    /// for calculation inputs.
    /// </summary>
    public interface ISystemDiagramViewModel
    {
        /// <summary>
        /// Pd values are the line pressure drops, used along with the temperatures as calculation
        /// inputs.
        /// </summary>
        decimal DischargeLinePd { get; set; }
        decimal SuctionLinePd { get; set; }
        decimal UsefulSuperheat { get; set; }
        decimal CondensingTemperature { get; set; }
        decimal EvaporatingTemperature { get; set; }
        decimal LiquidTemperature { get; set; }
        decimal SuctionGasReturn { get; set; }
        /// <summary>
        /// Temperature rise in the EVI liquid line, used together with the other system inputs.
        /// </summary>
        decimal EviLiquidLineTempRise { get; set; }
    }
}

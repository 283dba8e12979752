/*
 * Carries a diagram's operating conditions as plain doubles. These are pressures, temperatures,
 * subcooling and superheat, grouped in the Operating Conditions region. Every value defaults to 0
 * until set.
 */
namespace SelectBusiness.ViewModels {
  public class DiagramSettingsViewModel: ViewModelBase {
    #region Operating Conditions

    public double OutletVapourTemperature { get; set; }
    public double IntermediateDewPointSuctionTemp { get; set; }
    public double IntermediateSuctionPressure { get; set; }
    public double HeatExchangerOutletLiquidTemp { get; set; }
    public double DiagramFlashTankTemp { get; set; }
    public double DiagramFlashTankPressure { get; set; }
    public double ValveInletLiquidTemp { get; set; }
    public double DischargePressure { get; set; }
    public double SuctionPressure { get; set; }
    public double Subcooling { get; set; }
    public double UsefulSuperheat { get; set; }

    #endregion Operating Conditions


  }
}

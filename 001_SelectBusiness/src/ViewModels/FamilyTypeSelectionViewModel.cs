/*
 * Flags for the kind of family type that has been chosen, such as suction duty, heat reclaim,
 * filter drier or solenoid.
 */
namespace SelectBusiness.ViewModels
{
 public class FamilyTypeSelectionViewModel
 {
  public bool IsSuctionDuty { get; set; }
  public bool IsLiquidHeadPressureDuty { get; set; }
  public bool IsHotGasBypass { get; set; }
  public bool IsHotGasBypassRegulator { get; set; }
  public bool IsHeatReclaim { get; set; }
  public bool IsOilManagement { get; set; }
  public bool IsLiquidLineFilterDrier { get; set; }
  public bool IsSuctionLineFilterDrier { get; set; }
  /// <summary>
  /// Derived and read-only: true if either filter drier flag is set.
  /// </summary>
  public bool IsFilterDrier { get { return IsSuctionLineFilterDrier || IsLiquidLineFilterDrier; } }
  public bool IsLiquidLineSolenoid { get; set; }
  public bool IsHotGasSolenoid { get; set; }
  public bool IsSuctionLineSolenoid { get; set; }
  /// <summary>
  /// Derived and read-only: true if any of the three solenoid flags is set, which is why the
  /// individual flags must be set rather than this one.
  /// </summary>
  public bool IsSolenoid { get { return IsLiquidLineSolenoid || IsHotGasSolenoid || IsSuctionLineSolenoid; } }
  public bool IsSuctionAccumulator { get; set; }
  public bool IsOilSeparator { get; set; }
  public bool IsObbemexLiquidInjection { get; set; }
  public bool IsEvapBypassRegulator { get; set; }

 }
}

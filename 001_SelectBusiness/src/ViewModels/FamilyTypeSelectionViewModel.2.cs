/*
 * Boolean flags describing a component family type, split into duty, filter drier, solenoid and
 * other component kinds.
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
        /// True if either filter-drier flag is set. It has no setter, so set the suction or liquid
        /// line flag instead.
        /// </summary>
        public bool IsFilterDrier => IsSuctionLineFilterDrier || IsLiquidLineFilterDrier;

        public bool IsLiquidLineSolenoid { get; set; }
        public bool IsHotGasSolenoid { get; set; }
        public bool IsSuctionLineSolenoid { get; set; }

        /// <summary>
        /// Combines the three solenoid flags the same way and likewise cannot be set directly.
        /// </summary>
        public bool IsSolenoid => IsLiquidLineSolenoid || IsHotGasSolenoid || IsSuctionLineSolenoid;
        public bool IsSuctionAccumulator { get; set; }
        public bool IsOilSeparator { get; set; }
        public bool IsObbemexLiquidInjection { get; set; }
        public bool IsEvapBypassRegulator { get; set; }
    }
}

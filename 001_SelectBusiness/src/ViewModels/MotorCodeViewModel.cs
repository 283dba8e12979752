/*
 * Holds one motor code entry as a set of strings plus an index. The constructor starts every
 * string empty and sets Index to -1 instead of the default 0, so an unfilled entry never reads as
 * index 0.
 */
namespace SelectBusiness.ViewModels
{
    public class MotorCodeViewModel : ViewModelBase
    {
        public MotorCodeViewModel()
        {
            Index = -1;
            MotorCode = string.Empty;
            PowerSupply = string.Empty;
            NominalVoltage = string.Empty;
            StartConnection = string.Empty;
            DolConnection = string.Empty;
            AmpsFactor = string.Empty;
        }

        public int Index { get; set; }
        public string MotorCode { get; set; }
        public string PowerSupply { get; set; }
        public string NominalVoltage { get; set; }
        public string StartConnection { get; set; }
        public string DolConnection { get; set; }
        public string AmpsFactor { get; set; }
    }
}

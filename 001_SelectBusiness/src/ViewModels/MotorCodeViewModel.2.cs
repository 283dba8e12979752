/*
 * Holds motor code details as display strings. The constructor sets every string to empty and
 * Index to -1, so an unfilled entry shows blanks rather than null and has no index until one is
 * assigned.
 */
namespace SelectBusiness.ViewModels
{
    public class MotorCodeViewModel : ViewModelBase
    {
        public int Index { get; set; }
        public string MotorCode { get; set; }
        public string PowerSupply { get; set; }
        public string NominalVoltage { get; set; }
        public string StartConnection { get; set; }
        public string DolConnection { get; set; }
        public string AmpsFactor { get; set; }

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
    }
}

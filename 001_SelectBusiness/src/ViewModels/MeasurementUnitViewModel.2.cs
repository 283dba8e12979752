/*
 * Pairs a display name with the MeasurementUnits value it selects.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class MeasurementUnitViewModel : ViewModelBase
    {
        public string DisplayName { get; set; }
        public MeasurementUnits Units { get; set; }
    }
}

/*
 * Holds a power-supply name with its index. The parameterless constructor uses an empty name and
 * -1, a value that can never be a valid list position. The other constructor stores both arguments
 * as given.
 */
namespace SelectBusiness.ViewModels
{
    public class PowerSupplyViewModel : ViewModelBase
    {
        #region Properties
        public string Name { get; set; }
        public int Index { get; set; }
        #endregion

        #region Constructors
        public PowerSupplyViewModel()
        {
            Name = string.Empty;
            Index = -1;
        }

        public PowerSupplyViewModel(string _name, int _index)
        {
            Name = _name;
            Index = _index;
        }
        #endregion
    }
}

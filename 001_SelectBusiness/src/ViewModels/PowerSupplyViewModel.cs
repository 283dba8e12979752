/*
 * Pairs a name with an index. The parameterless constructor uses an empty name and -1, and the
 * other stores both arguments as given.
 */
namespace SelectBusiness.ViewModels
{
    public class PowerSupplyViewModel : ViewModelBase
    {
        public PowerSupplyViewModel()
        {
            Name = string.Empty;
            Index = -1;
        }

        public PowerSupplyViewModel(string _name, int _index)
        {
            this.Name = _name;
            this.Index = _index;
        }

        public string Name { get; set; }
        public int Index { get; set; }
    }
}

/*
 * Pairs a display key with an integer filter value; the constructor stores name as Key.
 */
namespace SelectBusiness.ViewModels
{
    public class ValveFilterItemViewModel
    {
        public string Key { get; set; }

        public int Value { get; set; }

        public ValveFilterItemViewModel(string name, int value)
        {
            Key = name;
            Value = value;
        }
    }
}

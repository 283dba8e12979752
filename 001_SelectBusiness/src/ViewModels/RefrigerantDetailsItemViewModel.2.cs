/*
 * Holds one titled refrigerant property value with its unit, all three supplied through the only
 * constructor. There is no parameterless form, so every instance must be given a title, value and
 * unit.
 */
namespace SelectBusiness.ViewModels
{
    public class RefrigerantDetailsItemViewModel : ViewModelBase
    {
        #region Properties
        public string Title { get; set; }
        public double Value { get; set; }
        public string Unit { get; set; }
        #endregion

        #region Constructor
        public RefrigerantDetailsItemViewModel(string title, double value, string unit)
        {
            Title = title;
            Value = value;
            Unit = unit;
        } 
        #endregion
    }
}

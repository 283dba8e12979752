/*
 * Carries one titled refrigerant property with its numeric value and unit. The only constructor
 * requires all three, so there is no parameterless form.
 */
namespace SelectBusiness.ViewModels
{
    public class RefrigerantDetailsItemViewModel : ViewModelBase
    {
        public string Title { get; set; }
        public double Value { get; set; }
        public string Unit { get; set; }

        public RefrigerantDetailsItemViewModel(string title, double value, string unit)
        {
            this.Title = title;
            this.Value = value;
            this.Unit = unit;
        }
    }
}

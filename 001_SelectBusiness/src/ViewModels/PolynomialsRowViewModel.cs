/*
 * One titled row of ten coefficients. The constructor allocates ten zeros, and Unit starts null.
 */
namespace SelectBusiness.ViewModels
{
    public class PolynomialsRowViewModel : ViewModelBase
    {
        public PolynomialsRowViewModel()
        {
            Title = string.Empty;
            Coefficients = new double[10];
        }

        public string Title { get; set; }
        public double[] Coefficients { get; set; }
        public string Unit { get; set; }
    }
}

/*
 * Holds one titled row of polynomial coefficients with its unit. The constructor makes ten
 * zero-filled coefficient slots and an empty title, and leaves Unit null.
 */
namespace SelectBusiness.ViewModels
{
    public class PolynomialsRowViewModel : ViewModelBase
    {
        #region Properties
        public string Title { get; set; }
        public double[] Coefficients { get; set; }
        public string Unit { get; set; }
        #endregion

        #region Constructor
        public PolynomialsRowViewModel()
        {
            Title = string.Empty;
            Coefficients = new double[10];
        }
        #endregion
    }
}

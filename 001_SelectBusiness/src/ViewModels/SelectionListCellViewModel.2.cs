/*
 * Holds one selection-list cell as display text, an underlying value and a text colour name. The
 * parameterless constructor leaves TextColour null, while the two-argument one uses "Default".
 */
namespace SelectBusiness.ViewModels
{
    public class SelectionListCellViewModel : ViewModelBase
    {
        #region Properties
        public string DisplayValue { get; set; }
        public object Value { get; set; }
        public string TextColour { get; set; }
        #endregion

        #region Constructor
        public SelectionListCellViewModel()
        {
            DisplayValue = string.Empty;
        }

        public SelectionListCellViewModel(string displayValue, object value)
        {
            DisplayValue = displayValue;
            Value = value;
            TextColour = "Default";
        }

        public SelectionListCellViewModel(string displayValue, object value, string textColour)
        {
            DisplayValue = displayValue;
            Value = value;

            // Any colour starting with "TechData" is replaced by "Default", so "TechDataRed"
            // becomes "Default" while "Red" is kept. A null colour throws.
            if (textColour.StartsWith("TechData"))
                TextColour = "Default";
            else
                TextColour = textColour;
        }

        #endregion
    }
}

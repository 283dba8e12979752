/*
 * Represents one selection-list cell: the text shown, the underlying value, and a colour name.
 */
using System;

namespace SelectBusiness.ViewModels
{
    public class SelectionListCellViewModel : ViewModelBase
    {
        public string DisplayValue { get; set; }
        public object Value { get; set; }
        public string TextColour { get; set; }
        /// <summary>
        /// The parameterless form leaves TextColour null. The two-argument form below sets it to
        /// "Default".
        /// </summary>
        public SelectionListCellViewModel()
        {
            this.DisplayValue = string.Empty;
        }

        public SelectionListCellViewModel(string displayValue, object value)
        {
            this.DisplayValue = displayValue;
            this.Value = value;
            this.TextColour = "Default";
        }
        /// <summary>
        /// Any colour name starting with TechData is replaced by Default; for example, TechDataRed
        /// becomes Default. A null textColour throws on StartsWith.
        /// </summary>
        public SelectionListCellViewModel(string displayValue, object value, string textColour)
        {
            this.DisplayValue = displayValue;
            this.Value = value;
            if (textColour.StartsWith("TechData"))
            {
                this.TextColour = "Default";
            }
            else
            {
                this.TextColour = textColour;
            }
        }
    }
}

/*
 * Holds a named technical value as display text, with an optional description whose presence turns
 * on HasToolTip. The four-argument constructor reformats the value with a given decimal separator.
 * It works either from a supplied number or from the string itself.
 */
using System;
using System.Linq;

namespace SelectBusiness.ViewModels
{
    public class TechItemViewModel
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Desc { get; set; }

        public bool HasToolTip
        {
            get
            {
                return !string.IsNullOrEmpty(Desc);
            }
        }

        public TechItemViewModel(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public TechItemViewModel(string name, string value, string desc)
        {
            this.Name = name;
            this.Value = value;
            this.Desc = desc;
        }

        public TechItemViewModel(string name, string value, decimal numericValue, string decimalSeparator)
        {
            this.Name = name;

            // A numericValue of exactly 0 falls through to the string paths, so a real zero is
            // shown from the value string.
            if (numericValue != 0) //Only use this method if the numericValue is being given, not just the string.
            {
                int decNumber = 0;
                // Keeps the string's count of decimals. For 12.345 the last dot is at index 2, so
                // 6 - 3 gives 3 places; with no dot the count stays 0.
                if (value.Contains("."))
                {
                    decNumber = value.Length - (value.LastIndexOf(".") + 1);
                }
                this.Value = numericValue.ToRoundedString(decNumber, decimalSeparator);
            }
            else if (value.HasDecimalValue() && !string.IsNullOrEmpty(decimalSeparator))
            {
                // Every dot becomes the first character of decimalSeparator; for example, 1.5 with
                // "," becomes 1,5.
                this.Value = value.Replace('.', decimalSeparator.ToCharArray()[0]);
            }
            else
            {
                this.Value = value;
            }
        }
    }
}

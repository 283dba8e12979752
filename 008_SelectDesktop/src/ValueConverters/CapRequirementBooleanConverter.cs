/*
 * Converts between a capacity requirement and a boolean: Convert is true when the value equals the
 * requirement type whose number is held in TrueReqType, and ConvertBack turns a checked or
 * unchecked state back into Cooling or Heating.
 */
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace SelectDesktop.ValueConverters
{
    public class CapRequirementBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Number of the CapacityRequirementType that counts as true; it is cast to the enum for
        /// each comparison, so Convert and ConvertBack must agree on it.
        /// </summary>
        public int TrueReqType { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Equality is against one type only, so every other requirement value converts to
            // false.
            return ((CapacityRequirementType)value == (CapacityRequirementType)TrueReqType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool? val = (bool?)value;
            if (val.HasValue)
            {
                // Only Cooling and Heating are handled: false gives the other one of the pair. Null
                // or any other TrueReqType gives Cooling.
                if ((CapacityRequirementType)TrueReqType == CapacityRequirementType.Cooling)
                {
                    return val.GetValueOrDefault() ? CapacityRequirementType.Cooling : CapacityRequirementType.Heating;
                }
                else if ((CapacityRequirementType)TrueReqType == CapacityRequirementType.Heating)
                {
                    return val.GetValueOrDefault() ? CapacityRequirementType.Heating : CapacityRequirementType.Cooling;
                }
            }
            return CapacityRequirementType.Cooling;
        }
    }
}

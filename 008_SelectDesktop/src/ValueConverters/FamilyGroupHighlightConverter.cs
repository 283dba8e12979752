/*
 * Returns true when any item in a bound collection of family view models, standard or custom, is
 * selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;

namespace SelectDesktop.ValueConverters
{
    public class FamilyGroupHighlightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IEnumerable<IFamilyViewModel>)
            {
                // Checked first, so a collection fitting both interfaces is read as standard
                // families; an empty list gives false.
                return (value as IEnumerable<IFamilyViewModel>).Any(f => f.IsSelected);
            }
            else if (value is IEnumerable<ICustomFamilyViewModel>)
            {
                return (value as IEnumerable<ICustomFamilyViewModel>).Any(f => f.IsSelected);
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back yields a new, empty collection.
            return new System.Collections.ObjectModel.ObservableCollection<FamilyViewModel>();
        }
    }
}

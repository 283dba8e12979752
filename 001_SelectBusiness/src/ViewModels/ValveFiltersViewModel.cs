/*
 * Builds fixed option lists for five valve filters. Each list starts with an Any entry of value 0,
 * followed by numbered entries 1 to n. The key of each numbered entry is a placeholder ending in
 * its number.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class ValveFiltersViewModel
    {
        public List<ValveFilterItemViewModel> SystemOfUnits { get; set; }

        public List<ValveFilterItemViewModel> ConnectionType { get; set; }

        public List<ValveFilterItemViewModel> MOPFlag { get; set; }

        public List<ValveFilterItemViewModel> EqualizerLineType { get; set; }

        public List<ValveFilterItemViewModel> ValveType { get; set; }

        /// <summary>
        /// The base() call adds nothing beyond object construction.
        /// </summary>
        public ValveFiltersViewModel() : base()
        {
            SystemOfUnits = new List<ValveFilterItemViewModel>();
            ConnectionType = new List<ValveFilterItemViewModel>();
            MOPFlag = new List<ValveFilterItemViewModel>();
            EqualizerLineType = new List<ValveFilterItemViewModel>();
            ValveType = new List<ValveFilterItemViewModel>();

            SystemOfUnits.Add(new ValveFilterItemViewModel("[key.SystemOfUnitsFilter_Any]", 0));
            // The loop bound sets how many options a filter has; here values 1 and 2 give three
            // entries with Any.
            for (int i = 1; i <= 2; i++)
            {
                SystemOfUnits.Add(new ValveFilterItemViewModel($"[key.SystemOfUnitsFilter_{i}]", i));
            }

            ConnectionType.Add(new ValveFilterItemViewModel("[key.ConnectionTypeFilter_Any]", 0));
            // Five connection types give six entries; for example, value 3 gets the key
            // [key.ConnectionTypeFilter_3].
            for (int i = 1; i <= 5; i++)
            {
                ConnectionType.Add(new ValveFilterItemViewModel($"[key.ConnectionTypeFilter_{i}]", i));
            }

            MOPFlag.Add(new ValveFilterItemViewModel("[key.MOPFlagFilter_Any]", 0));
            for (int i = 1; i <= 2; i++)
            {
                MOPFlag.Add(new ValveFilterItemViewModel($"[key.MOPFlagFilter_{i}]", i));
            }

            EqualizerLineType.Add(new ValveFilterItemViewModel("[key.EqualizerLineTypeFilter_Any]", 0));
            // The equalizer line and valve type filters each get three numbered options, making
            // four entries with Any.
            for (int i = 1; i <= 3; i++)
            {
                EqualizerLineType.Add(new ValveFilterItemViewModel($"[key.EqualizerLineTypeFilter_{i}]", i));
            }

            ValveType.Add(new ValveFilterItemViewModel("[key.ValveTypeFilter_Any]", 0));
            for (int i = 1; i <= 3; i++)
            {
                ValveType.Add(new ValveFilterItemViewModel($"[key.ValveTypeFilter_{i}]", i));
            }
        }
    }
}

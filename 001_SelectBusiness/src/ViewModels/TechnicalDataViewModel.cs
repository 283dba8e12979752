/*
 * Gathers a product's technical data for display as separate lists of TechItemViewModel entries,
 * plus flags and header text. The valve-assembly flags are true only when View is Components and
 * the matching list has entries.
 */
using SelectBusiness.SelectObjects;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class TechnicalDataViewModel : ViewModelBase
    {
        public ProductGroup View { get; set; }

        public string ModelName { get; set; }

        public bool IsBigStreamVSModel { get; set; } = false;

        public bool IsNewCoolUnitModel { get; set; } = false;

        public string ElectricalDataHeader { get; set; }

        public bool IsComponentView => View == ProductGroup.Components;

        public List<TechItemViewModel> MechanicalData { get; set; }

        public List<TechItemViewModel> ElectricalData { get; set; }

        public List<TechItemViewModel> TubeDiameterData { get; set; }

        public List<TechItemViewModel> DesignPressureData { get; set; }

        public List<TechItemViewModel> MinRequiredSystemData { get; set; }

        public List<TechItemViewModel> ObbemexAssemblyData { get; set; }

        public List<TechItemViewModel> MOPOptions { get; set; }

        public List<TechItemViewModel> TemperatureRanges { get; set; }

        public List<TechItemViewModel> MaxBulbTemps { get; set; }

        public List<TechItemViewModel> Controllers { get; set; }

        /// <summary>
        /// Each Show flag reads Count directly, so it needs the list to be non-null, as the
        /// constructor guarantees.
        /// </summary>
        public bool ShowMOPOptions => IsComponentView && MOPOptions.Count > 0;
        public bool ShowTempRanges => IsComponentView && TemperatureRanges.Count > 0;
        public bool ShowMaxBulbTemp => IsComponentView && MaxBulbTemps.Count > 0;
        /// <summary>
        /// Example: a component view with one MOP option and no ranges or bulb temps gives true.
        /// </summary>
        public bool ShowValveAssemblyData => ShowMOPOptions || ShowTempRanges || ShowMaxBulbTemp;

        /// <summary>
        /// Every list starts empty and both strings start as empty text, so the Show properties and
        /// views need no null checks. View keeps the enum's default value.
        /// </summary>
        public TechnicalDataViewModel()
        {
            ModelName = string.Empty;
            MechanicalData = new List<TechItemViewModel>();
            ElectricalData = new List<TechItemViewModel>();
            TubeDiameterData = new List<TechItemViewModel>();
            DesignPressureData = new List<TechItemViewModel>();
            MinRequiredSystemData = new List<TechItemViewModel>();
            ObbemexAssemblyData = new List<TechItemViewModel>();
            MOPOptions = new List<TechItemViewModel>();
            TemperatureRanges = new List<TechItemViewModel>();
            MaxBulbTemps = new List<TechItemViewModel>();
            Controllers = new List<TechItemViewModel>();
            ElectricalDataHeader = string.Empty;
        }
    }
}

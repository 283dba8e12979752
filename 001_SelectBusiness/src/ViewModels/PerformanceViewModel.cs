/*
 * Gathers what is shown for one performance result: product class, unit and compressor names,
 * point flags, and several lists of name and value rows for separate sections. The constructor
 * starts every list empty and SpecifiedPoint as an empty string. The names, SparePartsKey,
 * DocumentationUrl, OverviewTextKey and PhotoRealismDrawing start null. HasLtSepr and HasMtSepr
 * count the entries in their lists at each read, so they follow later additions without being set
 * by hand.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class PerformanceViewModel : ViewModelBase
    {
        public PerformanceViewModel()
        {
            // The constructor does not assign CondensingUnitName or CompressorName, so they start
            // null, while SpecifiedPoint starts empty.
            SpecifiedPoint = string.Empty;
            CuHeader = new List<PerformanceDataViewModel>();
            PerformanceData = new List<PerformanceDataViewModel>();
            VapourInjectionData = new List<PerformanceDataViewModel>();
            SystemChargeData = new List<PerformanceDataViewModel>();
            SeprLtData = new List<PerformanceDataViewModel>();
            SeprMtData = new List<PerformanceDataViewModel>();
        }

        public ProductClass ProductClass { get; set; }
        public string CondensingUnitName{ get; set; }
        public string CompressorName { get; set; }
        public bool IsHlr { get; set; }
        public bool IsMidPoint { get; set; }
        public string SpecifiedPoint { get; set; }
        public List<PerformanceDataViewModel> CuHeader { get; set; }
        public List<PerformanceDataViewModel> PerformanceData { get; set; }
        public List<PerformanceDataViewModel> VapourInjectionData { get; set; }
        public List<PerformanceDataViewModel> SeprLtData { get; set; }
        public List<PerformanceDataViewModel> SeprMtData { get; set; }
        public List<PerformanceDataViewModel> SystemChargeData { get; set; }
        public bool HasLtSepr => SeprLtData.Count > 0;
        public bool HasMtSepr => SeprMtData.Count > 0;
        /// <summary>
        /// System charge data needs at least one entry to count, as does
        /// each SEPR list.
        /// </summary>
        public bool HasSystemChargeData => SystemChargeData.Count > 0;
        public string SparePartsKey { get; set; }
        public string DocumentationUrl { get; set; }
        public DrawingViewModel PhotoRealismDrawing { get; set; }
        public string OverviewTextKey { get; set; }
    }
}

/*
 * Gathers everything shown for one performance result: names, flags, and lists of name/value rows
 * for the header, main data, vapour injection and the two SEPR sets. The constructor creates all
 * five lists empty and sets SpecifiedPoint to an empty string. The names, keys, DocumentationUrl
 * and PhotoRealismDrawing start null and must be set by whoever fills the view.
 */
using SelectBusiness.SelectObjects;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class PerformanceViewModel : ViewModelBase
    {
        #region Properties
        public ProductClass ProductClass { get; set; }
        public string CondensingUnitName { get; set; }
        public string CompressorName { get; set; }

        public bool IsHlr { get; set; }
        public bool IsMidPoint { get; set; }

        public string SpecifiedPoint { get; set; }

        public List<PerformanceDataViewModel> CuHeader { get; set; }
        public List<PerformanceDataViewModel> PerformanceData { get; set; }
        public List<PerformanceDataViewModel> VapourInjectionData { get; set; }

        public List<PerformanceDataViewModel> SeprLtData { get; set; }
        public List<PerformanceDataViewModel> SeprMtData { get; set; }

        public string SparePartsKey { get; set; }
        public string DocumentationUrl { get; set; }

        public bool HasLtSepr { get { return false; } }
        public bool HasMtSepr { get { return false; } }

        public DrawingViewModel PhotoRealismDrawing { get; set; }
        public string OverviewTextKey { get; set; }
        #endregion

        #region Constructor
        public PerformanceViewModel()
        {
            SpecifiedPoint = string.Empty;

            CuHeader = new List<PerformanceDataViewModel>();
            PerformanceData = new List<PerformanceDataViewModel>();

            VapourInjectionData = new List<PerformanceDataViewModel>();
            SeprLtData = new List<PerformanceDataViewModel>();
            SeprMtData = new List<PerformanceDataViewModel>();
        }
        #endregion
    }
}

/*
 * Describes one candidate model in a selection list. It covers the model's identity and family
 * category, feature flags, error or warning state, operating values such as loading and speed,
 * load-ratio points, and restriction. Cell data sits in three lists for row text, decimal sort
 * keys and permanence flags. Nothing here keeps their lengths in step, so code that reads them by
 * position must add to all three.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class SelectionListItemViewModel : ViewModelBase
    {
        public int BaseModelIndex { get; set; }
        public bool IsCompressor { get; set; }
        public bool IsValve { get; set; }
        public bool IsElectroValve { get; set; }

        public bool IsFatalError { get; set; }
        public string BaseModelName { get; set; }
        public CategoryType BaseModelFamilyType { get; set; }
        public string CompressorName { get; set; }
        public string FamilyNameKey { get; set; }
        public string RefrigerantName { get; set; }

        public bool IsDigital { get; set; }
        public bool IsInverter { get; set; }
        public bool IsVariableSpeed { get; set; }
        public bool IsHLR { get; set; }
        public bool IsOfficialModel { get; set; }
        public bool IsCustom { get; set; }
        public bool IsSynchronous { get; set; }
        public bool IsMussel { get; set; }
        public bool IsTandemCompressor { get; set; }

        public string ErrorCode { get; set; }

        public double Loading { get; set; }
        public double DriveFreq { get; set; }
        public double SpeedHz { get; set; }
        public double SpeedRPM { get; set; }
        public string VoltageAndPhase { get; set; }

        public double LoadRatio { get; set; }
        public double LoadRatioMaxPoint { get; set; }
        public double LoadRatioMinPoint { get; set; }
        public double LoadRatioOrangePoint { get; set; }
        /// <summary>
        /// RestrictionType is not set in the constructor, so it keeps the enum's zero value.
        /// </summary>
        public bool HasRestriction { get; set; }
        public RestrictionType RestrictionType { get; set; }

        public List<string> RowData { get; set; }
        public List<decimal> RowSortData { get; set; }
        public List<bool> RowDataIsPermanent { get; set; }

        public bool IsWarning { get; set; }

        /// <summary>
        /// BaseModelIndex starts at -1, not 0, so an unset item is not mistaken for index 0. The
        /// family type starts as Other, strings start empty and the three row lists start empty.
        /// </summary>
        public SelectionListItemViewModel()
        {
            BaseModelIndex = -1;
            BaseModelName = string.Empty;
            BaseModelFamilyType = CategoryType.Other;
            CompressorName = string.Empty;
            RefrigerantName = string.Empty;
            FamilyNameKey = string.Empty;
            ErrorCode = string.Empty;
            RowData = new List<string>();
            RowSortData = new List<decimal>();
            RowDataIsPermanent = new List<bool>();
        }

        /// <summary>
        /// Plain equality on the family type, so a freshly built item answers true only for
        /// CategoryType.Other.
        /// </summary>
        public bool Is(CategoryType categoryType)
        {
            return BaseModelFamilyType == categoryType;
        }
    }
}

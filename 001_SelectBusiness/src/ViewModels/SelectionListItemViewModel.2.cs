/*
 * Represents one row in the selection list. The identity fields name the base model, compressor,
 * family and refrigerant, and the technical fields cover flags, speed, load ratios and restriction
 * state. The row contents sit in three lists: display text, decimal sort keys and a per-cell
 * permanence flag. The constructor sets BaseModelIndex to -1, the family type to
 * CategoryType.Other and the identifying strings to empty, and creates all three lists empty.
 * Nothing here keeps the three lists the same length, so whoever fills them decides how their
 * entries line up.
 */
using SelectBusiness.SelectObjects;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class SelectionListItemViewModel : ViewModelBase
    {
        #region Properties
        #region Identification
        public int BaseModelIndex { get; set; }

        public bool IsCompressor { get; set; }
        public bool IsValve { get; set; }
        public bool IsElectroValve { get; set; }

        public string BaseModelName { get; set; }
        public CategoryType BaseModelFamilyType { get; set; }
        public string CompressorName { get; set; }

        public string FamilyNameKey { get; set; }
        public string RefrigerantName { get; set; }
        #endregion

        #region Errors
        public bool IsFatalError { get; set; }
        #endregion

        #region Technical Data
        public bool IsDigital { get; set; }
        public bool IsInverter { get; set; }
        public bool IsVariableSpeed { get; set; }
        public bool IsHLR { get; set; }
        public bool IsOfficialModel { get; set; }
        public bool IsCustom { get; set; }
        public bool IsSynchronous { get; set; }
        public bool IsMussel { get; set; }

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

        public bool HasRestriction { get; set; }
        public RestrictionType RestrictionType { get; set; }
        #endregion

        public List<string> RowData { get; set; }
        public List<decimal> RowSortData { get; set; }
        public List<bool> RowDataIsPermanent { get; set; }

        public bool IsWarning { get; set; }
        #endregion

        #region Constructor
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
        #endregion

        /// <summary>
        /// Compares only BaseModelFamilyType, so a new row reports true for CategoryType.Other
        /// until a family type is assigned.
        /// </summary>
        public bool Is(CategoryType categoryType) { return BaseModelFamilyType == categoryType; }
    }
}

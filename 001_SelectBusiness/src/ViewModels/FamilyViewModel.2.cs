/*
 * Describes one selectable family and builds its title and tooltip localisation keys from Index
 * and FamilyKind.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class FamilyViewModel : ViewModelBase 
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public FamilyGroup Group { get; set; }
        public CategoryType CategoryType { get; set; }
        public FamilyKind FamilyKind { get; set; }
        public FamilySection FamilySection { get; set; }
        public int SetIndex { get; set; }
        public bool IsUniqueSelection { get; set; }
        public bool AllowSelectionWithinGroup { get; set; }
        public bool IsHlr { get; set; }

        public FamilyViewModel()
        {
            Name = string.Empty;
        }


        /// <summary>
        /// Index is offset by kind: condensing units subtract 1000, components subtract 2000, and
        /// every other kind uses Index as is. Example: a component with Index 2005 gives
        /// [key.FamilyNameValve_5], and a compressor with Index 12 gives [key.FamilyNameComp_12].
        /// </summary>
        public string TitleKey
        {
            get
            {
                if (FamilyKind == FamilyKind.CondensingUnit)
                {
                    return $"[key.FamilyNameUnit_{Index - 1000}]";
                }

                return FamilyKind == FamilyKind.Component ? $"[key.FamilyNameValve_{Index - 2000}]" : $"[key.FamilyNameComp_{Index}]";
            }
        }

        /// <summary>
        /// Uses the same offsets as TitleKey, but the tooltip key is returned without the bracketed
        /// key wrapper.
        /// </summary>
        public string ToolTipKey
        {
            get
            {
                if (FamilyKind == FamilyKind.CondensingUnit)
                {
                    return $"FamilyNameUnitTooltip_{Index - 1000}";
                }

                return FamilyKind == FamilyKind.Component ? $"FamilyNameValveTooltip_{Index - 2000}" : $"FamilyNameCompTooltip_{Index}";
            }
        }
    }
}

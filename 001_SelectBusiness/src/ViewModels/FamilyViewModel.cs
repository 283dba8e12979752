/*
 * Describes one product family and builds its translation keys from Index and FamilyKind.
 */
using System;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels {
 public class FamilyViewModel : ViewModelBase {
  public int Index { get; set; }
  public String Name { get; set; }
  public FamilyGroup Group { get; set; }
  public CategoryType CategoryType { get; set; }
  public FamilyKind FamilyKind { get; set; }
  public FamilySection FamilySection { get; set; }
  public int SetIndex { get; set; }
  public bool IsUniqueSelection { get; set; }
  public bool AllowSelectionWithinGroup { get; set; }
  public bool IsHlr { get; set; }

  public FamilyViewModel() : base() {
   Name = String.Empty;
  }

  public String TitleKey {
    get {
      // Condensing units subtract 1000 from Index and components subtract 2000, while all other
      // kinds use Index as is. For example, unit 1005 gives [key.FamilyNameUnit_5] and component
      // 2012 gives [key.FamilyNameValve_12].
      if (FamilyKind == FamilyKind.CondensingUnit) {
        return String.Format("[key.FamilyNameUnit_{0}]", Index - 1000);
      }
      if (FamilyKind == FamilyKind.Component) {
        return String.Format("[key.FamilyNameValve_{0}]", Index - 2000);
      }
      return String.Format("[key.FamilyNameComp_{0}]", Index);
    }
  }

  /// <summary>
  /// Uses the same index offsets as TitleKey, but returns a bare name without the brackets or the
  /// key. prefix.
  /// </summary>
  public String ToolTipKey {
    get {
      if (FamilyKind == FamilyKind.CondensingUnit) {
        return String.Format("FamilyNameUnitTooltip_{0}", Index - 1000);
      }
      if (FamilyKind == FamilyKind.Component) {
        return String.Format("FamilyNameValveTooltip_{0}", Index - 2000);
      }
      return String.Format("FamilyNameCompTooltip_{0}", Index);
    }
  }
 }
}

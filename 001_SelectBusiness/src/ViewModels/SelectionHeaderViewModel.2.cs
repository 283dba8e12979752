/*
 * Carries the header state for a selection view: refrigerant and voltage text, the product group,
 * the current base model with optional previous and next indexes, the tab id and preset flags.
 * Only BaseModelName and DisplayTabId start empty; the other strings start null.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class SelectionHeaderViewModel : ViewModelBase
    {
        #region Properties
        public string RefrigerantName { get; set; }
        public string VoltageAndPhase { get; set; }

        public ProductGroup View { get; set; }

        public int? BaseModelIndex { get; set; }
        public string BaseModelName { get; set; }

        public bool ValidForAsercomPreset { get; set; }

        public int? PreviousIndex { get; set; }
        public int? NextIndex { get; set; }

        public string DisplayTabId { get; set; }

        public bool OpCondsInAsercomEnvelope { get; set; }
        public bool AsercomPresetAvailable { get; set; }
        #endregion

        #region Constructor
        public SelectionHeaderViewModel()
        {
            BaseModelName = string.Empty;
            DisplayTabId = string.Empty;
        }
        #endregion
    }
}

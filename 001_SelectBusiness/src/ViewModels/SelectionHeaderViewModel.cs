/*
 * Holds the header state of a selection view. This covers the refrigerant and supply labels, the
 * product group shown, the current base model, and nullable previous and next indexes. It also
 * carries flags about Asercom presets.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class SelectionHeaderViewModel : ViewModelBase
    {
        public string RefrigerantName { get; set; }
        public string VoltageAndPhase { get; set; }
        public ProductGroup View { get; set; }

        public int? BaseModelIndex { get; set; }
        public string BaseModelName { get; set; }
        public bool ValidForAsercomPreset { get; set; }

        public int? PreviousIndex { get; set; }
        public int? NextIndex { get; set; }

        public string DisplayTabId { get; set; }

        /// <summary>
        /// Only BaseModelName and DisplayTabId are initialised. RefrigerantName and VoltageAndPhase
        /// stay null.
        /// </summary>
        public SelectionHeaderViewModel()
        {
            this.BaseModelName = string.Empty;
            DisplayTabId = string.Empty;
        }

        public bool OpCondsInAsercomEnvelope { get; set; }
        public bool AsercomPresetAvailable { get; set; }
    }
}

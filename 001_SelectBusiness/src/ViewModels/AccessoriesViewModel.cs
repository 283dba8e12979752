/*
 * Holds the data for an accessories view of one model: its product group, model name, a
 * spare-parts link with an availability flag, and lists of included and optional accessory items.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class AccessoriesViewModel : ViewModelBase
    {
        public ProductGroup View { get; set; }
        public string ModelName { get; set; }

        public bool SparePartsUrlAvailable { get; set; }
        public string SparePartsUrl { get; set; }

        public List<TechItemViewModel> AccessoriesIncluded { get; set; }
        public List<TechItemViewModel> AccessoriesOptional { get; set; }

        /// <summary>
        /// Starts with empty lists and strings and the link flagged unavailable; View is left
        /// unset.
        /// </summary>
        public AccessoriesViewModel()
        {
            ModelName = string.Empty;
            AccessoriesIncluded = new List<TechItemViewModel>();
            AccessoriesOptional = new List<TechItemViewModel>();
            SparePartsUrlAvailable = false;
            SparePartsUrl = string.Empty;
        }
    }
}

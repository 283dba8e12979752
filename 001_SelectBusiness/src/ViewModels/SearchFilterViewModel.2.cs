/*
 * Extends SearchFilter with a constructor that copies only the Index of each refrigerant and power
 * supply into the filter's index lists. It also adds a check for whether the filter selects
 * everything.
 */
using SelectBusiness.SelectObjects;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.ViewModels
{
    public class SearchFilterViewModel : SearchFilter
    {
        #region Constructor
        public SearchFilterViewModel() { }

        public SearchFilterViewModel(List<RefrigerantViewModel> refList, List<PowerSupplyViewModel> psList)
        {
            RefrigerantIndexes = refList.Select(x => x.Index).ToList();
            PowerSupplyIndexes = psList.Select(x => x.Index).ToList();
        } 
        #endregion

        #region Methods
        public bool IsOnFullSearchMode(int refCountToCompare, int psCountToCompare)
        {
            // The && chain stops when IsAdvanceSearchMode is false, so DisplayedSearchKey is only
            // read in advanced mode and must then be non-null. The lists are compared by count
            // only: indexes [1, 2] match a count of 2, whichever indexes they are.
            return IsAdvanceSearchMode &&
                (
                    DisplayedSearchKey.Equals("*") &&
                    RefrigerantIndexes.Count == refCountToCompare &&
                    PowerSupplyIndexes.Count == psCountToCompare &&
                    IncludeAC && IncludeRefMT && IncludeRefLT && IncludeRefLTBooster && IncludeHeating &&
                    IncludePistons && IncludeScrolls && IncludeIndoor && IncludeOutdoor && IncludeOtherTech &&
                    IncludeStandardModel && IncludeDigital && IncludeVariableSpeed && IncludeVapourInjection
                );
        } 
        #endregion
    }
}

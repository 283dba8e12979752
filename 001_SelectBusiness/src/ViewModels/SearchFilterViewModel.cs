/*
 * Extends SearchFilter with a constructor that seeds the refrigerant and power-supply index lists
 * from view-model lists. It also adds a test of whether the filter is in its widest state.
 * IsOnFullSearchMode holds only when advance mode is on, the search key is "*", every include flag
 * is true, and both index lists have the counts the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class SearchFilterViewModel : SearchFilter
    {
        public SearchFilterViewModel()
            : base()
        {}

        /// <summary>
        /// Copies only each item's Index, and a null list makes Select throw. All other filter
        /// fields keep what SearchFilter's parameterless constructor gives them, which runs
        /// implicitly here.
        /// </summary>
        public SearchFilterViewModel(List<RefrigerantViewModel> refList, List<PowerSupplyViewModel> psList)
        {
            RefrigerantIndexes = refList.Select(x => x.Index).ToList();
            PowerSupplyIndexes = psList.Select(x => x.Index).ToList();
        }

        public bool IsOnFullSearchMode(int refCountToCompare, int psCountToCompare)
        {
            // Only list sizes are compared, not which indexes are present. For example, 12
            // refrigerant indexes against refCountToCompare 12 passes that check. A null
            // DisplayedSearchKey throws on Equals.
            return IsAdvanceSearchMode == true &&
                   DisplayedSearchKey.Equals("*") &&
                   RefrigerantIndexes.Count == refCountToCompare &&
                   PowerSupplyIndexes.Count == psCountToCompare &&
                   IncludeAC == true &&
                   IncludeRefMT == true &&
                   IncludeRefLT == true &&
                   IncludeRefLTBooster == true &&
                   IncludeHeating == true &&
                   IncludePistons == true &&
                   IncludeScrolls == true &&
                   IncludeIndoor == true &&
                   IncludeOutdoor == true &&
                   IncludeOtherTech == true &&
                   IncludeStandardModel == true &&
                   IncludeDigital == true &&
                   IncludeVariableSpeed == true &&
                   IncludeVapourInjection == true;
        }
    }
}

/*
 * A serializable set of search criteria: a text key, lists of refrigerant and power-supply
 * indexes, and include flags for applications, model types, installation sites and compressor
 * technologies. Derived strings give the key for display and for matching, and give the selected
 * indexes as text.
 */
namespace SelectBusiness.SelectObjects
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SearchFilter
    {
            /// <summary>
            /// Every include flag starts true except IncludeLiquidReceiver; IsAdvanceSearchMode
            /// stays false and SearchKey stays null.
            /// </summary>
            public SearchFilter() {
                RefrigerantIndexes = new List<int>();
                PowerSupplyIndexes = new List<int>();
            IncludeAC = IncludeRefLTBooster = IncludeRefMT = IncludeRefLT = IncludeHeating = true;
            IncludeStandardModel = IncludeDigital = IncludeVariableSpeed = true;
            IncludeIndoor = IncludeOutdoor = true;
            IncludeScrolls = IncludePistons = IncludeVapourInjection = IncludeOtherTech = true;
            IncludeLiquidReceiver=false;
        }

        public string SearchKey { get; set; }

        /// <summary>
        /// Shows "*" when no key is set.
        /// </summary>
        public string DisplayedSearchKey {
            get { return string.IsNullOrEmpty(this.SearchKey) ? "*" : this.SearchKey; }
        }

        public List<int> RefrigerantIndexes { get; set; }

        public List<int> PowerSupplyIndexes { get; set; }

        public string CleanedSearchKey {
            get { return CleanSearchKey(SearchKey); }
        }

        /// <summary>
        /// Null, empty and "*" all become "."; any other key is returned unchanged.
        /// </summary>
        public static string CleanSearchKey(string key) {
            if (string.IsNullOrEmpty(key)) {
                return ".";
            }

            if (key.Equals("*")) {
                return ".";
            }

            return key;
        }

        public string SelectedRefrigerantIndexes
        {
            // Comma-joined without spaces, so indexes 3 and 7 give "3,7"; an empty list gives an
            // empty string.
            get { return this.RefrigerantIndexes.Count > 0 ? string.Join(",", this.RefrigerantIndexes) : ""; }
        }

        public string SelectedPowerSupplyIndexes
        {
            get
            {
                return this.PowerSupplyIndexes.Count > 0 ? string.Join(",", this.PowerSupplyIndexes) : "";
            }
        }

        public bool IsAdvanceSearchMode { get; set; }

        public bool IncludeAC { get; set; }

        public bool IncludeRefMT { get; set; }

        public bool IncludeRefLT { get; set; }

        public bool IncludeRefLTBooster { get; set; }

        public bool IncludeHeating { get; set; }

        public bool IncludeLiquidReceiver { get; set; }

        public bool IncludePistons { get; set; }

        public bool IncludeScrolls { get; set; }

        public bool IncludeIndoor { get; set; }

        public bool IncludeOutdoor { get; set; }

        public bool IncludeOtherTech { get; set; }

        public bool IncludeStandardModel { get; set; }

        public bool IncludeDigital { get; set; }

        public bool IncludeVariableSpeed { get; set; }

        public bool IncludeVapourInjection { get; set; }
    }
}

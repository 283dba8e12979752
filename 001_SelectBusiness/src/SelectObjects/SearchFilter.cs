/*
 * Holds the settings for a filtered compressor search: a free-text key, refrigerant and
 * power-supply index lists, and a set of include flags. The constructor starts with empty lists,
 * and every flag set there is true except IncludeLiquidReceiver; IsAdvanceSearchMode is not set
 * there, so it starts false. The key is read in two forms: for display, where a blank key shows as
 * "*", and cleaned, where a blank key or "*" becomes ".". The index lists are read back as
 * comma-separated strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Describes the settings for a filtered search for compressors
    /// </summary>
    [Serializable()]
    public class SearchFilter
    {
        public string SearchKey { get; set; }
        public SearchFilter()
        {
            RefrigerantIndexes = new List<int>();
            PowerSupplyIndexes = new List<int>();
            
            // First Basic Settings
            this.IncludeAC = this.IncludeRefMT = this.IncludeRefLT = this.IncludeRefLTBooster = this.IncludeHeating = true;
            this.IncludePistons = this.IncludeScrolls = this.IncludeIndoor = this.IncludeOutdoor = this.IncludeOtherTech = true;
            this.IncludeStandardModel = this.IncludeDigital = this.IncludeVariableSpeed = this.IncludeVapourInjection = true;
            this.IncludeLiquidReceiver = false;
        }

        /// <summary>
        /// A null or empty key is shown as "*", while any other key is returned unchanged.
        /// </summary>
        public string DisplayedSearchKey { 
            get 
            {
                if (string.IsNullOrEmpty(SearchKey))
                {
                    return "*";
                }
                return SearchKey;
            } 
        }

        public List<int> RefrigerantIndexes { get; set; }

        public List<int> PowerSupplyIndexes { get; set; }

        public string CleanedSearchKey
        {
            get
            {
                return CleanSearchKey(SearchKey);
                
            }
        }

        /// <summary>
        /// Only an exact "*" is replaced, so keys such as "**" or " " pass through unchanged; a
        /// null or empty key also gives ".".
        /// </summary>
        public static string CleanSearchKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return ".";
            }
            if (key.Equals("*"))
            { 
                return "."; 
            }
            return key;
        }

        /// <summary>
        /// Joins with commas and no spaces, so indexes 3 and 7 give "3,7"; an empty list gives ""
        /// rather than null.
        /// </summary>
        public string SelectedRefrigerantIndexes
        {
            get
            {
                if (RefrigerantIndexes.Count > 0)
                {
                    return string.Join(",", RefrigerantIndexes);
                }
                return "";
            }
        }


        /// <summary>
        /// Built the same way as SelectedRefrigerantIndexes, so an empty list gives "".
        /// </summary>
        public string SelectedPowerSupplyIndexes
        {
            get
            {
                if (PowerSupplyIndexes.Count > 0)
                {
                    return string.Join(",", PowerSupplyIndexes);
                }
                return "";
            }
        }

        /// <summary>
        /// Not set in the constructor, so this stays false until the caller sets it.
        /// </summary>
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

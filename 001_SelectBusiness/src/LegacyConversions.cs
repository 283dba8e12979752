using Microsoft.Win32;
using SelectBusiness.Resources;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness
{
    public static class LegacyConversions
    {
        #region CikinFilters

        /// <summary>
        /// Gets the two letter ISO country code from the english name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static string GetTwoLetterISOCountryCodeFromEnglishName(string name)
        {
            // The data is requested on every call. An unknown name gives null, and a null name
            // throws from ContainsKey.
            Dictionary<string, string> countryData = ResourceReader.GetLegacyCountryData();

            return countryData.ContainsKey(name) ? countryData[name] : null;
        }

        #endregion
    }
}

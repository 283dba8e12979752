using System.Linq;
using System.Xml.Serialization;
using SelectBusiness.Resources;

namespace SelectBusiness
{
    /// <summary>
    /// Used to convert from old Select8 Assignment items to new values
    /// </summary>
    public static class LegacyConversions
    {
        public static string GetTwoLetterISOCountryCodeFromEnglishName(string name)
        {
            var data = ResourceReader.GetLegacyCountryData();
            // Returns null when the English name is not a key in the legacy country data.
            if (data.ContainsKey(name))
            {
                return data[name];
            }

            return null;
        }
    }
}

using SelectBusiness.ViewModels;
using System.Collections.Generic;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Raw translation data: one key-to-text dictionary per language.
    /// </summary>
    public interface ILanguageDataProvider
    {
        /// <summary>
        /// Gets language data
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        Dictionary<string, string> GetLanguageData(string language);

        /// <summary>
        /// Gets available language in tables
        /// </summary>
        List<LanguageViewModel> GetAvailableLanguages();
    }

}

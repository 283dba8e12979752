/*
 * Supplies a language's text as a string-to-string dictionary and lists the available languages.
 */
namespace SelectBusiness.Abstract
{
    using System.Collections.Generic;

    using SelectBusiness.ViewModels;

    public interface ILanguageDataProvider
    {
        Dictionary<string, string> GetLanguageData(string language);

        List<LanguageViewModel> GetAvailableLanguages();
    }
}

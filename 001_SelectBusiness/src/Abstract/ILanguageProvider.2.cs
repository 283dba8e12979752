/*
 * Holds the current language and locale, registers ILanguageChangedEventListener objects and
 * translates words or text for a language given on each call. It also declares ReloadLanguageData
 * and an overload with a forCSV flag.
 */
namespace SelectBusiness.Abstract
{
    using System.Collections.Generic;

    using SelectBusiness.ViewModels;

    public interface ILanguageProvider
    {
        string CurrentLanguage { get; set; }

        string CurrentLocale { get; }

        void AddListener(ILanguageChangedEventListener listener);

        void RemoveListener(ILanguageChangedEventListener listener);

        string GetTranslatedWord(string language, string key);

        string GetTranslatedText(string language, string text);

        string GetTranslatedText(string language, string text, bool forCSV);

        List<LanguageViewModel> GetAvailableLanguages();

        void ReloadLanguageData();
    }
}

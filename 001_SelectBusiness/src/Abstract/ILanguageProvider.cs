using SelectBusiness.ViewModels;
using System.Collections.Generic;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Translation front end. CurrentLanguage can be set, while CurrentLocale is read-only.
    /// Translation calls take the language explicitly instead of reading CurrentLanguage.
    /// GetTranslatedWord looks up a key, while GetTranslatedText takes text, with an overload for
    /// CSV output. Listeners added here receive InformLanguageChanged, and ReloadLanguageData and
    /// GetAvailableLanguages cover both tables.
    /// </summary>
    public interface ILanguageProvider
    {
        /// <summary>
        /// Gets or sets the language.
        /// e.g.: <![CDATA[", "zh-CN", "en", "de", etc.]]>
        /// For manual, default or en-US, set to "" or "eng"
        /// </summary>
        string CurrentLanguage { get; set; }

        /// <summary>
        /// Gets the locale.
        /// e.g.: <![CDATA["en-US", "zh-CN", "en", "de", "hr-HR", etc.]]>
        /// </summary>
        string CurrentLocale { get; }

        /// <summary>
        /// Add a listener to the language event.
        /// </summary>
        /// <param name="listener">The listener.</param>
        void AddListener(ILanguageChangedEventListener listener);

        /// <summary>
        /// Remove a listener to the language event.
        /// </summary>
        /// <param name="listener">The listener.</param>
        void RemoveListener(ILanguageChangedEventListener listener);

        /// <summary>
        /// Gets the translated word.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <param name="key">The key.</param>
        string GetTranslatedWord(string language, string key);

        /// <summary>
        /// Gets the translated text.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <param name="text">The text.</param>
        string GetTranslatedText(string language, string text);

        /// <summary>
        /// Gets the translated text.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <param name="text">The text.</param>
        /// <param name="forCSV">The for CSV.</param>
        string GetTranslatedText(string language, string text, bool forCSV);

        /// <summary>
        /// Gets the available languages in both tables.
        /// </summary>
        List<LanguageViewModel> GetAvailableLanguages();

        /// <summary>
        /// Reloads the language data for both tables.
        /// </summary>
        void ReloadLanguageData();
    }
}

/*
 * Keeps one shared LanguageProvider that caches the word list of the current language, loaded
 * through an ILanguageDataProvider. Every translation call first sets CurrentLanguage, which
 * reloads the list only when the language differs and, except on the very first set, tells weakly
 * held listeners about the change. Text translation replaces each [key.X] token with the word for
 * X, and a key with no entry translates to itself. Because the instance is shared, a call with
 * another language switches the language for every caller.
 */
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// A singleton to manage 'Labels' stuff.
    ///
    /// It can load the actual label data from various storage types.
    /// It knows how to replace [key.*] strings with the correct entry in the loaded labels
    /// The [key.*] entries are a consistent format throughout the UI.
    /// </summary>
    public class LanguageProvider: ILanguageProvider
    {
        #region static things

        private static LanguageProvider _instance;

        /// <summary>
        /// Only the provider passed on the first call is used; later arguments are ignored.
        /// </summary>
        public static LanguageProvider GetInstance(ILanguageDataProvider languageDataProvider)
        {
            if (_instance == null)
            {
                _instance = new LanguageProvider(languageDataProvider);
            }
            return _instance;
        }

        #endregion

        private Dictionary<string, string> _wordList;
        private string _language;
        private ILanguageDataProvider _languageDataProvider;
        /// <summary>
        /// Weak references let listeners be garbage collected without unregistering; dead entries
        /// are pruned when listeners are notified.
        /// </summary>
        private readonly List<WeakReference> _listeners;

        public string CurrentLanguage
        {
            get
            {
                return _language;
            }
            set
            {
                if (_language != value)
                {
                    // The first assignment from null only loads data and raises no change
                    // notification.
                    var firstTime = _language == null;

                    _language = value;
                    _wordList = _languageDataProvider.GetLanguageData(_language);

                    // if not first time, then this is a change
                    if (!firstTime)
                    {
                        OnLanguageChanged();
                    }
                }
            }
        }

        public LanguageProvider(ILanguageDataProvider languageDataProvider)
        {
            _listeners = new List<WeakReference>();
            _languageDataProvider = languageDataProvider;
        }

        /// <summary>
        /// Returns the key itself when the current word list has no entry for it.
        /// </summary>
        public string GetTranslatedWord(string language, string key)
        {
            CurrentLanguage = language;
            if (_wordList.ContainsKey(key))
            {
                return _wordList[key];
            }
            return key;
        }

        public string GetTranslatedText(string language, string text)
        {
            return GetTranslatedText(language, text, false);
        }

        public string GetTranslatedText(string language, string text, bool forCSV)
        {
            CurrentLanguage = language;
            if (text != null)
            {
                // Matches "[key." up to the next "]", e.g. [key.Save] yields the word Save.
                var regex1 = new Regex(@"\[key\.[^\]]*\]");
                foreach (var match in regex1.Matches(text))
                {
                    var key = match.ToString();
                    var word = key.Replace("[key.", "").Replace("]", "");
                    word = GetTranslatedWord(language, word);

                    if (word != null)
                    {
                        // For CSV output a translation containing a comma is wrapped in quotes so
                        // it stays one field.
                        if (word.IndexOf(",") > -1 & forCSV)
                            text = text.Replace(key, "\"" + word + "\"");
                        else
                            text = text.Replace(key, word);
                    }
                }
            }
            return text;
        }
        // pass through
        public List<LanguageViewModel> GetAvailableLanguages()
        {
            return _languageDataProvider.GetAvailableLanguages();
        }

        public string CurrentLocale
        {
            get
            {
                // A missing Locale entry returns the text Locale, so the en-GB fallback only
                // applies when the entry exists but is blank.
                var currentLocale = GetTranslatedWord(CurrentLanguage, "Locale");
                if (string.IsNullOrWhiteSpace(currentLocale)) currentLocale = "en-GB";
                return currentLocale;
            }
        }


        #region  ILabellableContent implementation

        public void AddListener(ILanguageChangedEventListener listener)
        {
            var weakRef = new WeakReference(listener, true);
            _listeners.Add(weakRef);
        }

        public void RemoveListener(ILanguageChangedEventListener listener)
        {
            // Iterates over a copy so entries can be removed during the loop; every entry pointing
            // at this listener is removed.
            foreach (var wr in _listeners.ToArray())
            {
                if (wr.Target == listener)
                {
                    _listeners.Remove(wr);
                }
            }
        }

        private void OnLanguageChanged()
        {
            // A copy is walked so listeners can add or remove themselves from inside
            // InformLanguageChanged.
            foreach (var wr in _listeners.ToArray())
            {
                var listener = (ILanguageChangedEventListener)wr.Target;
                if (listener == null)
                {
                    _listeners.Remove(wr);
                }
                else
                {
                    listener.InformLanguageChanged();
                }
            }
        }

        /// <summary>
        /// Always notifies listeners, unlike setting CurrentLanguage, and reloads the same
        /// language, picking up changed data.
        /// </summary>
        public void ReloadLanguageData()
        {
            _wordList = _languageDataProvider.GetLanguageData(_language);
            OnLanguageChanged();
        }

        #endregion
    }
}

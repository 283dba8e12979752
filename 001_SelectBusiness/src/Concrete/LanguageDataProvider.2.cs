/*
 * Finds the directory holding language data and passes requests for a language's dictionary or the
 * list of available languages to base-class methods. Instance and GetInstance share one static
 * instance, so whichever is called first fixes the path. A later GetInstance call returns that
 * instance and ignores its argument.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;
using SelectConfiguration;

namespace SelectBusiness.Concrete
{
    public class LanguageDataProvider : LanguageDataProviderBase, ILanguageDataProvider
    {
        #region ILanguageDataProvider
        public static ILanguageDataProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LanguageDataProvider();
                }
                return _instance;
            }
        }

        public static ILanguageDataProvider GetInstance(string languagePath)
        {
            if (_instance == null)
            {
                _instance = new LanguageDataProvider(languagePath);
            }
            return _instance;
        }

        public LanguageDataProvider()
        {
            // Only the exact lowercase string "true" enables updates. With updates, the files live
            // under local application data; otherwise they live under the application's base
            // directory.
            string allowUpdates = Config.GetSetting("AllowUpdates");
            bool isUpdatesAllowed = allowUpdates == "true";

            string languageDir = isUpdatesAllowed ? Config.GetSetting("LanguagePath") : Config.GetSetting("LanguageInstallPath");
            string localAppFolderPath = isUpdatesAllowed ? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) : AppDomain.CurrentDomain.BaseDirectory;

            //Append any sub configuration required
            if (Config.BuildConfiguration != BuildVersion.None)
            {
                // Appends the build configuration name as a subfolder with a trailing backslash.
                // This also makes languageDir non-blank, so the fallback below applies only when
                // no build configuration is set and the setting is blank.
                languageDir = $"{languageDir}{Config.BuildConfiguration.ToString()}\\";
            }

            if (!string.IsNullOrWhiteSpace(languageDir))
            {
                // The two parts are joined directly, without adding a separator.
                LanguagePath = localAppFolderPath + languageDir;
            }
            else
            {
                LanguagePath = AppDomain.CurrentDomain.BaseDirectory + "\\Languages\\";
            }
        }

        /// <summary>
        /// Uses the given path as is, without reading any settings.
        /// </summary>
        public LanguageDataProvider(string languagePath)
        {
            LanguagePath = languagePath;
        }
        public Dictionary<string, string> GetLanguageData(string language)
        {
            return GetLanguageDataFromLanguagePath(language);
        }

        public List<LanguageViewModel> GetAvailableLanguages()
        {
            return GetAvailableLanguagesFromFiles();
        }

        #endregion ILanguageDataProvider

        //Private Members
        private static LanguageDataProvider _instance;
    }
}

/*
 * Locates the folder of language files and hands lookups to the LanguageDataProviderBase methods
 * that read from LanguagePath. A single shared instance is created lazily by whichever accessor is
 * called first.
 */
using System;
using System.Collections.Generic;

using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
	public class LanguageDataProvider : LanguageDataProviderBase, ILanguageDataProvider
	{
		/// <summary>
		/// First creation wins: once set, Instance and GetInstance both return this object, and a
		/// later languagePath is ignored.
		/// </summary>
		static LanguageDataProvider _instance;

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

		/// <summary>
		/// When AllowUpdates is "true", the LanguagePath setting is resolved under local
		/// application data; otherwise LanguageInstallPath is resolved under the application base
		/// directory.
		/// </summary>
		public LanguageDataProvider()
		{
            bool isDeploymentUpdatable = SelectConfiguration.Config.GetSetting("AllowUpdates") == "true";
            string languagePath = isDeploymentUpdatable ? SelectConfiguration.Config.GetSetting("LanguagePath"): SelectConfiguration.Config.GetSetting("LanguageInstallPath");
            string folderPath = isDeploymentUpdatable ? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) : AppDomain.CurrentDomain.BaseDirectory;

            // Any build other than MVC5Select gets its name and a backslash appended, so its path
            // is never blank. The Languages fallback is therefore reachable only for MVC5Select.
            if(SelectConfiguration.Config.BuildConfiguration != SelectConfiguration.BuildVersion.MVC5Select)
            {
				languagePath = languagePath + SelectConfiguration.Config.BuildConfiguration.ToString() + "\\";
			}

            if (!string.IsNullOrWhiteSpace(languagePath))
            {
                LanguagePath = folderPath + languagePath;
            }
            else
            {
                LanguagePath = AppDomain.CurrentDomain.BaseDirectory + "\\Languages\\";
            }
        }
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
    }
}

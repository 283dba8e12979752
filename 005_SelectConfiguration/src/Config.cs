/*
 * Reads appSettings values through ConfigurationManager and exposes them as strings, doubles and
 * case-insensitive "true" flags, beside fixed build and download values. Every setting lookup goes
 * through the private three-argument GetSetting, which turns read errors into an empty string and
 * uses a default only when the stored value is null or empty.
 */
using System;
using System.Configuration;
using System.Reflection;

namespace SelectConfiguration {
	public static class Config {
		public static string ConnectionString() { return Config.GetSetting("ConnectionString"); }


		public const string APPLICATION_ROOT = "ROOT";

		public static BuildVersion BuildConfiguration {
			get {
								// Fixed at CUSTOMER; no setting is read.
								return BuildVersion.CUSTOMER;
			}
		}
		public static DataPatchOption BuildSource { get; set; }

		


		public static Version AssemblyVersion() {
			return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
		}


		public static string GetSetting(string settingName) {
			return GetSetting(settingName, null, false);
		}
		public static string GetSetting(string settingName, string defaultValue) {
			return GetSetting(settingName, defaultValue, false);
		}
		public static double GetSettingAsDouble(string settingName) {
			double value = 0;
			// Absent or unparsable values, such as "abc", give 0, which can't be told apart from a
			// stored zero.
			if (double.TryParse(GetSetting(settingName), out value)) return value;
			return 0;
		}
		private static string GetSetting(string settingName, string defaultValue, bool createIfNotExists) {
			string setting = "";

			try {
				setting = ConfigurationManager.AppSettings[settingName];
			}
			catch {
				setting = "";
			}

			// A missing key leaves setting null; without a non-empty default that null is
			// returned, which is why the flag properties use ?.
			if (string.IsNullOrEmpty(setting) && !string.IsNullOrEmpty(defaultValue)) {
				setting = defaultValue;

				if (createIfNotExists) {
					var config = ConfigurationManager
						.OpenExeConfiguration(ConfigurationUserLevel.None);
					config.AppSettings.Settings.Add(settingName, defaultValue);
					config.Save();
					// Reloads the section so later AppSettings reads see the added key.
					ConfigurationManager.RefreshSection("appSettings");
				}
			}
			return setting;
		}



		public static bool AllFamiliesAvailable {
			get {
				return GetSetting("AllFamiliesAvailable")?.ToLower() == "true";
			}
		}
		public static bool ShowModelsFromCollapsedGroups {
			get {
				return GetSetting("ShowModelsFromCollapsedGroups")?.ToLower() == "true";
			}
		}

		public static bool DebugLoggingEnabled {
			get {
				return GetSetting("DebugLoggingEnabled")?.ToLower() == "true";
			}
		}

		public static int DownloadChunkSize {
			get {
				return 2000000;
			}
		}

		public static int DownloadChunkInterval {
			get {
				return  1000;
			}
		}

		public static int DownloadImageInterval {
			get {
				return 1;
			}
		}
	}
}

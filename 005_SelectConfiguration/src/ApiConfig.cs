/*
 * Answers API setting lookups from fixed values; unknown names get an empty string rather than
 * null.
 */
namespace SelectConfiguration {
	public static class ApiConfig {

		public static string GetApiSetting(string settingName) {
			if (settingName == "AllowUpdates") {
				return "false";
			} else if (settingName == "AppDataPath" || settingName == "AppDataInstallPath") {
				return Config.APPLICATION_ROOT;
			}

			return string.Empty;
		}
	}
}

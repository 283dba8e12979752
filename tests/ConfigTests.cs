/*
 * Checks that Config reads named settings and the connection string from the test configuration,
 * returning null or the caller's fallback for unknown names and 0 for non-numeric doubles.
 */
using SelectConfiguration;
using Xunit;

namespace Select.Tests {
	public class ConfigTests {
		[Fact]
		public void SettingsComeFromTheAppConfig() {
			Assert.Equal(@"Languages\", Config.GetSetting("LanguagePath"));
			Assert.Equal(2.5, Config.GetSettingAsDouble("TestDouble"));
			Assert.StartsWith("Data Source=localhost", Config.ConnectionString());
			Assert.Null(Config.GetSetting("NoSuchSetting"));
			Assert.Equal("fallback", Config.GetSetting("NoSuchSetting", "fallback"));
			Assert.Equal(0, Config.GetSettingAsDouble("LanguagePath"));
		}
	}
}

/*
 * Checks the unit systems offered and the effect of switching a user to imperial units, then the
 * language list, translation and fallback through the shared LanguageTranslator. Every test that
 * changes the user's units or the current language puts back SI or "en" in finally, so other tests
 * start from the same state.
 */
using System.Globalization;
using System.Linq;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests.Desktop {
	/// <summary>
	/// The units and language choices (MainViewModel.SetupMeasurementUnits / SetMeasurementUnits,
	/// SetupLanguages / SelectedLanguage); the language files are 008's Languages/CUSTOMER/*.csv.
	/// </summary>
	[Collection("Desktop")]
	public class UnitsAndLanguageJobTests {
		private readonly DesktopWiring _w;
		public UnitsAndLanguageJobTests(DesktopWiring w) { _w = w; }

		[Fact]
		public void ImperialUnitsShowTheSameConditionsAndCapacityInTheirUnits() {
			var s = R134aProject.Compressor(_w, "ZB-X045");
			double evaporating = (double)s.EvaporatingTemperature;
			double capacity = double.Parse(s.SelectedBaseModel.DataItem1.DisplayValue, CultureInfo.InvariantCulture);
			// The units must be offered in exactly this order.
			Assert.Equal(new[] { MeasurementUnits.SI, MeasurementUnits.Imperial, MeasurementUnits.KCal }, _w.ViewModelFactory.GetAvailableUnits().Select(u => u.Units).ToArray());
			try {
				_w.UserDetails.Units = MeasurementUnits.Imperial;
				_w.UserManager.SaveUserDetails(_w.UserDetails, _w.UserId);
				// The user's units are saved first. SetupConditionsAndFamilies then reloads the
				// displayed values in the new units.
				s.SetupConditionsAndFamilies();

				// For example, -10 °C becomes -10 * 9 / 5 + 32 = 14 °F.
				Assert.Equal(evaporating * 9 / 5 + 32, (double)s.EvaporatingTemperature, 1);
				Assert.Contains("F", s.Conditions.TemperatureUnit);
				Assert.Equal(capacity * 3.41214, double.Parse(s.SelectedBaseModel.DataItem1.DisplayValue, CultureInfo.InvariantCulture), 0.05);
			} finally {
				_w.UserDetails.Units = MeasurementUnits.SI;
				_w.UserManager.SaveUserDetails(_w.UserDetails, _w.UserId);
			}
		}

		[Fact]
		public void LanguagesAreTheLanguageFilesAndTranslateTheTexts() {
			var translator = _w.LanguageTranslator;
			var languages = translator.GetAvailableLanguages().OrderBy(l => l.Code).ToList();
			Assert.Equal(new[] { "de", "en" }, languages.Select(l => l.Code));
			// The display name is the title-cased native name of the "de" culture.
			Assert.Equal(new CultureInfo("de").TextInfo.ToTitleCase(new CultureInfo("de").NativeName), languages[0].DisplayName);
			try {
				translator.CurrentLanguage = "de";

				// Every placeholder in the text is replaced, and the separator between them is
				// kept.
				Assert.Equal("Kälteleistung: Leistungsaufnahme", translator.GetTranslatedText("de", "[key.Capacity]: [key.Power]"));
				Assert.Equal("de-DE", translator.CurrentLocale);
			} finally {
				translator.CurrentLanguage = "en";
			}
		}

		[Fact]
		public void TranslationFallsBackAndQuotesCommasForCsv() {
			var translator = _w.LanguageTranslator;
			try {
				// a regional code takes its language's file, an unknown language the English one
				Assert.Equal("Kälteleistung", translator.GetTranslatedWord("de-AT", "Capacity"));
				Assert.Equal("Power input", translator.GetTranslatedWord("fr", "PowerInput"));
				// a key the file lacks stays the key
				Assert.Equal("NoSuchKey", translator.GetTranslatedText("en", "[key.NoSuchKey]"));
				// With the flag set, a translation that contains a comma is wrapped in double
				// quotes so it stays one CSV field. Without the flag it is left bare.
				Assert.Equal("\"Verflüssigungssatz, außen\",UB-X045", translator.GetTranslatedText("de", "[key.CondensingUnit],UB-X045", true));
				Assert.Equal("Verflüssigungssatz, außen,UB-X045", translator.GetTranslatedText("de", "[key.CondensingUnit],UB-X045"));
			} finally {
				translator.CurrentLanguage = "en";
			}
		}
	}
}

/*
 * Checks the annual running cost of a condensing unit project, month by month, against the climate
 * record and the unit's data. Most tests select UB-X045 through R134aProject.Unit and then call
 * RunningCost. That requests the details with a 5 K condensing offset and a 25 °C floor, a day
 * load in kW and a night load as a percentage of it. Tests that change stored state (custom loads
 * of a location, the user's measurement units) restore it in finally blocks, so later tests on the
 * same wiring see the defaults.
 */
using System;
using System.Globalization;
using System.Linq;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using Xunit;

namespace Select.Tests.Desktop {
	/// <summary>
	/// The annual running cost calculator (MainViewModel.SetupAnnualRunningCost and its comparison,
	/// custom loads, locations, currencies and the CSV export), in the condensing unit view where it
	/// is offered.
	/// </summary>
	[Collection("Desktop")]
	public class RunningCostJobTests {
		private readonly DesktopWiring _w;
		public RunningCostJobTests(DesktopWiring w) { _w = w; }

		/// <summary>
		/// A day load of 5 kW at 60 % gives the 3 kW night load that the night assertions below
		/// use.
		/// </summary>
		private AnnualRunningCostViewModel RunningCost(double dayLoad, double nightLoadPercentage) {
			// MainViewModel's condensing offset above ambient (5 K) and minimum condensing (25 °C)
			return _w.ViewModelFactory.GetAnnualRunningCostDetailsForCurrentProject(_w.UserId, 5, 25, dayLoad, nightLoadPercentage);
		}

		[Fact]
		public void EachMonthOfTheLocationIsPricedFromTheUnit() {
			var s = R134aProject.Unit(_w, "UB-X045");
			var climate = _w.DataManager.GetDayNightRecordByLocationName(s.Location);
			// The unit's data row supplies the rate used to derive the condensing temperature.
			var unit = _w.DataManager.CondensingUnits.Single(u => u.modelName == "UB-X045");

			var cost = RunningCost(5, 60);

			// A 5 kW load fits the unit in every month, so no error is raised.
			Assert.False(cost.IsError);
			// Months follow the order of the climate record, with the same ambients and day hours.
			Assert.Equal(climate.Temperatures, cost.Details.Select(d => d.AmbientTemperature));
			Assert.Equal(climate.Days, cost.Details.Select(d => d.DayHours));
			foreach (var month in cost.Details) {
				// the unit's condenser rejects the heat at its rating above ambient, never below 25 °C
				Assert.Equal(Math.Max(25, month.AmbientTemperature + month.HeatRejection / unit.rate), month.CondensingTemperature, 0.2);
				// Capacity-hours are the day load times the day hours, exact to six places.
				Assert.Equal(5.0 * month.DayHours, month.DayCapacityHours, 6);
				// Input energy scales the power by the share of capacity the load needs. For
				// example, power 2, capacity 8, 10 hours at 5 kW gives 2 × 10 × 5 / 8 = 12.5 kWh,
				// checked within 1 %.
				Assert.Equal(month.Power * month.DayHours * 5 / month.Capacity, month.DayInputKWH, month.DayInputKWH * 0.01);
				Assert.Equal(month.Power * month.NightHours * 3 / month.Capacity, month.NightInputKWH, month.NightInputKWH * 0.01);
			}
			// The seventh month must give less capacity than the first for the climate data used
			// here.
			Assert.True(cost.Details[6].Capacity < cost.Details[0].Capacity);
			// With no tariff set, the cost string must equal day plus night kWh within 0.01.
			Assert.Equal(cost.TotalColumn.DayInputKWH + cost.TotalColumn.NightInputKWH, double.Parse(cost.AnnualRunningCost, CultureInfo.InvariantCulture), 0.01);
		}

		[Fact]
		public void MonthsWhoseLoadExceedsTheCapacityAreMarked() {
			R134aProject.Unit(_w, "UB-X045");

			// A 5.6 kW load is chosen to exceed the unit's capacity in some months but not all.
			var cost = RunningCost(5.6, 60);

			var shortMonths = cost.Details.Where(d => d.Capacity < 5.6).Select(d => d.Header).ToList();
			Assert.NotEmpty(shortMonths);
			// The flagged months must be exactly those below the load, in the same order, each
			// marked "LowCapacity"; the overall flag follows.
			Assert.Equal(shortMonths, cost.Details.Where(d => d.IsError).Select(d => d.Header));
			Assert.All(cost.Details.Where(d => d.IsError), d => Assert.Equal("LowCapacity", d.Error));
			Assert.True(cost.IsError);
		}

		[Fact]
		public void ComparisonAtAHigherEvaporatingTemperatureGivesMoreCapacity() {
			var s = R134aProject.Unit(_w, "UB-X045");
			// The comparison uses UB-X045 itself, so the raised evaporating temperature is the
			// only difference.
			var model = _w.ViewModelFactory.GetAlternateVersionsOfModel("UB-X045", s.SelectedBaseModel.BaseModel.PowerSupplyIndex, s.View).Single();

			var cost = RunningCost(5, 60);
			// Repeats the offset, floor and loads of RunningCost, with the evaporating temperature
			// 5 K above the project's.
			var comparison = _w.ViewModelFactory.GetAnnualRunningCostComparisonForCurrentProject(_w.UserId, 5, 25, 5, 60, (double)s.EvaporatingTemperature + 5, 0, model);

			Assert.Equal(cost.Details.Count, comparison.Details.Count);
			Assert.All(cost.Details.Zip(comparison.Details, (a, b) => b.Capacity - a.Capacity), more => Assert.True(more > 0));
		}

		[Fact]
		public void LocationChoosesTheClimate() {
			var s = R134aProject.Unit(_w, "UB-X045");
			var locations = _w.ViewModelFactory.GetAvailableLocations();
			// The offered locations are the climate record names, in the same order.
			Assert.Equal(_w.DataManager.DayNightRecords.Select(r => r.Name), locations);
			var central = RunningCost(5, 60);

			// Single requires exactly one location besides the project's in this data.
			var other = locations.Single(l => l != s.Location);
			s.Location = other;
			// StatusUpdate carries the property change into the project's conditions, which the
			// cost calculation reads.
			s.StatusUpdate();

			Assert.Equal(other, s.Conditions.Location);
			var cost = RunningCost(5, 60);
			Assert.Equal(_w.DataManager.GetDayNightRecordByLocationName(other).Temperatures, cost.Details.Select(d => d.AmbientTemperature));
			// The other climate must cost more day energy than the central one.
			Assert.True(cost.TotalColumn.DayInputKWH > central.TotalColumn.DayInputKWH);
		}

		[Fact]
		public void CurrencyAndTariffsPriceTheInput() {
			var s = R134aProject.Unit(_w, "UB-X045");
			var pound = _w.ViewModelFactory.GetAvailableCurrencies().Single(c => c.ThreeLetterISO == "GBP");

			s.SelectedCurrency = pound;
			s.DayElectricityCost = 0.30m;
			s.NightElectricityCost = 0.10m;
			// The currency and both tariffs are pushed into the conditions in one StatusUpdate.
			s.StatusUpdate();

			Assert.Equal("GBP", s.Conditions.Currency);
			var cost = RunningCost(5, 60);
			Assert.Equal(pound.Symbol, cost.CurrencySymbol);
			// Day kWh are priced at 0.30 and night kWh at 0.10. For example, 1000 and 500 kWh give
			// 300 + 50 = 350.
			Assert.Equal(0.30 * cost.TotalColumn.DayInputKWH + 0.10 * cost.TotalColumn.NightInputKWH, double.Parse(cost.AnnualRunningCost, CultureInfo.InvariantCulture), 0.01);
		}

		[Fact]
		public void CustomLoadsReplaceTheDayLoadOfTheirMonth() {
			var s = R134aProject.Unit(_w, "UB-X045");
			// Custom loads are stored per location, so the finally block deletes them even if an
			// assertion fails.
			try {
				// SetupCustomLoads, the user's edit of July, UpdateCustomLoads, SetupAnnualRunningCost
				var loads = _w.ViewModelFactory.GetCustomLoadsForCurrentProject(_w.UserId, 5, 60);
				Assert.Equal(_w.DataManager.GetDayNightRecordByLocationName(s.Location).Temperatures, loads.Intervals.Select(i => i.Ambient));
				// Only the seventh interval changes; the sixth stays at the seeded 5 kW as a
				// control.
				loads.Intervals[6].DayLoad = 3;
				_w.CustomDataManager.UpdateCustomLoads(loads);
				// Reloading from the store shows that UpdateCustomLoads persisted the edit.
				var intervals = _w.ViewModelFactory.GetCustomLoadsForCurrentProject(_w.UserId, 5, 60).Intervals;

				// This overload takes the intervals in place of a flat day load and night
				// percentage.
				var cost = _w.ViewModelFactory.GetAnnualRunningCostDetailsForCurrentProject(_w.UserId, 5, 25, intervals.ToArray());

				Assert.Equal(3m, intervals[6].DayLoad);
				Assert.Equal(3.0 * cost.Details[6].DayHours, cost.Details[6].DayCapacityHours, 6);
				Assert.Equal(5.0 * cost.Details[5].DayHours, cost.Details[5].DayCapacityHours, 6);
				// Only a non-null bitmap is checked for the diagram.
				Assert.NotNull(_w.AnnualRunningCostBitmapGenerator.GenerateCustomLoadsDiagram(_w.UserId, 250, 145, System.Drawing.Color.White, new System.Drawing.Font("Arial", 10), 5, 60, RunningCostPeriod.Day));
			} finally {
				_w.CustomDataManager.DeleteCustomLoadsForLocation(_w.UserId, s.Location);
			}
		}

		[Fact]
		public void CsvExportTotalsEachRow() {
			var s = R134aProject.Unit(_w, "UB-X045");
			var cost = RunningCost(5, 60);

			var csv = _w.SpreadsheetGenerator(s.Conditions.CSVFormat).GenerateAnnualRunningCostReportCsv(cost, null, _w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId),
				_w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0", _w.UserDetails.Units);

			// One line for day and one for night capacity-hours are expected, in that order.
			var capacityHours = csv.Split('\n').Where(l => l.StartsWith("\"[key.CapacityHours]")).ToList();
			Assert.Equal(2, capacityHours.Count);
			// Lines come from splitting on '\n', so a trailing '\r' is trimmed before the total,
			// written with no decimals, is matched.
			Assert.EndsWith("," + cost.TotalColumn.DayCapacityHours.ToString("0", CultureInfo.InvariantCulture), capacityHours[0].TrimEnd('\r'));
			Assert.EndsWith("," + cost.TotalColumn.NightCapacityHours.ToString("0", CultureInfo.InvariantCulture), capacityHours[1].TrimEnd('\r'));

			// a variable speed model's requirement, shown in Imperial units, is reported in kW
			var v = _w.NewProject();
			v.SelectFamilies(69, 81);
			v.Select("ZOD-X060");
			// The requirement is read while the user is still in SI, so the value is in kW.
			double requirement = _w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId).Requirement.Value;
			try {
				_w.UserDetails.Units = MeasurementUnits.Imperial;
				_w.UserManager.SaveUserDetails(_w.UserDetails, _w.UserId);
				// The same cost is exported, but the conditions now come from the new project and
				// the units are Imperial.
				csv = _w.SpreadsheetGenerator(s.Conditions.CSVFormat).GenerateAnnualRunningCostReportCsv(cost, null, _w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId),
					_w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0", _w.UserDetails.Units);
			} finally {
				// Units go back to SI and are saved even if the export throws.
				_w.UserDetails.Units = MeasurementUnits.SI;
				_w.UserManager.SaveUserDetails(_w.UserDetails, _w.UserId);
			}
			// The requirement is written with two decimals and "kW" despite the Imperial setting.
			Assert.Contains("[key.Requirement],\"" + requirement.ToString("0.00", CultureInfo.InvariantCulture) + " kW\"", csv);
		}
	}
}

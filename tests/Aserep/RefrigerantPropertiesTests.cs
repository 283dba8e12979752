using System;
using System.IO;
using SelectBusiness.SelectObjects;
using SelectConfiguration;
using Xunit;

namespace Select.Tests {
	public class RefrigerantPropertiesTests {
		// as SelectData: load the library from the data folder, then initialise
		static void LoadFromDataFolder() {
			string data = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "007_FileReader", "Data", "CUSTOMER")) + @"\";
			Assert.NotEqual(0, Aserep.Load(data));
			Refrigerant.initialise(data);
		}

		[Fact]
		public void PropertiesComeThroughTheLibraryAsTheDataLoaderSetsItUp() {
			// as SelectData: load and initialise, then build each refrigerant
			LoadFromDataFolder();
			var co2 = new Refrigerant("R744", 1.3, 1, 'N', 1);
			var r134a = new Refrigerant("R134a", 1.1, 2, 'N', 2);

			Assert.InRange(co2.critTemp, 30.5, 31.5);
			Assert.InRange(co2.critPress, 72.0, 75.5);
			double p = co2.p1_p_D(-10);
			Assert.InRange(p, 25.2, 27.8);
			Assert.InRange(co2.p1_p_D(0), 33.2, 36.6);
			Assert.InRange(co2.p1_h_V(-10, p) - co2.p1_h_L(-10, p), 230.0, 290.0);
			Assert.Equal(-10.0, co2.p1_t_D(p), 3);
			Assert.InRange(r134a.p1_p_D(0), 2.78, 3.08);
			Assert.Equal(40.0, r134a.p1_t_D(r134a.p1_p_D(40)), 3);
			Assert.False(co2.cumerror || r134a.cumerror);
		}

		[Fact]
		public void SecantSearchesReturnTheStartTemperatureWhenItAlreadyMatches() {
			LoadFromDataFolder();
			var r134a = new Refrigerant("R134a", 1.1, 2, 'N', 2);
			// each search's second start point is 0.1 K off saturation; a target taken there matches at once
			double p = r134a.p1_p_D(40), tD = r134a.p1_t_D(p), tB = r134a.p1_t_B(p);
			Assert.Equal(tD + 0.1, r134a.p1_t_vH(p, r134a.p1_h_V(tD + 0.1, p)), 6);
			Assert.Equal(tD + 0.1, r134a.p1_dfentha(p, 0, r134a.p1_h_V(tD + 0.1, p)), 6);
			Assert.Equal(tB - 0.1, r134a.p1_t_liqH(p, r134a.p1_h_L(tB - 0.1, p)), 6);
			Assert.Equal(tD + 0.1, r134a.p1_disotrop(tD + 0.1, 0, p, p, out _), 6);
		}
	}
}

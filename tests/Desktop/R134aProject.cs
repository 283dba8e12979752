using System;
using System.IO;
using System.Linq;
using SelectBusiness.SelectObjects;

namespace Select.Tests.Desktop {
	/// <summary>
	/// A new project as the user sets it up on the main window for the shipped R134a products: tick
	/// R134a, choose the view and a family, press a temperature preset (MainViewModel.SetToPreset),
	/// click a row of the selection list.
	/// </summary>
	internal static class R134aProject {
		public static DesktopSettings Open(DesktopWiring w, ProductGroup view, int family, DefaultOperatingConditions preset, string model) {
			// CustomDataFileRepository writes under CustomDataPath but does not make the folder
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + SelectConfiguration.Config.GetSetting("CustomDataPath"));
			var s = w.NewProject();
			foreach (var refrigerant in s.RefrigerantList) refrigerant.IsSelected = refrigerant.Name == "R134a";
			s.StatusUpdate();
			s.SetView(view);
			s.SelectFamilies(family);
			w.ProjectManager.UpdateCurrentProject(s, w.UserId, w.UserDetails.Units);
			w.ProjectManager.SetOpCondsToPreset(preset, w.UserId, w.UserDetails.Units);
			s.SetupConditionsAndFamilies();
			if (model != null) s.Select(model);
			return s;
		}

		public static DesktopSettings Unit(DesktopWiring w, string model) {
			return Open(w, ProductGroup.CondensingUnits, 1011, DefaultOperatingConditions.CuMediumTemp, model);
		}

		/// <summary>The compressor's capacity at its EN 12900 rating (10 K superheat, no subcooling; stdCond 2 in the data).</summary>
		public static double RatedCapacity(DesktopWiring w, string model, double evaporating, double condensing) {
			var compressor = w.DataManager.GetCompressorsByName(model).Single();
			var conditions = new OpConditions {
				useEvapTemp = true, useCondTemp = true, EvaporatingTemperature = evaporating, CondensingTemperature = condensing,
				Superheat = 10, Subcooling = 0, useSGR = false, useLiq = false, percentLoaded = 100
			};
			conditions.calculateCycle(compressor.refrigerant);
			compressor.calculate(conditions, ProductClass.Compressor);
			return compressor.getValue(Params.Capacity);
		}

		public static DesktopSettings Compressor(DesktopWiring w, string model) {
			return Open(w, ProductGroup.Compressors, 10, DefaultOperatingConditions.EnMediumTemp, model);
		}
	}
}

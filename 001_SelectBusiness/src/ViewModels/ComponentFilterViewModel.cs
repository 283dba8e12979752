/*
 * Holds the option lists and current selections for filtering components by manufacturer, group
 * and compressor model.
 */
namespace SelectBusiness.ViewModels
{
	public class ComponentFilterViewModel
	{
		public string[] Manufacturers { get; set; }
		public string SelectedManufacturer { get; set; }

		public string[] Groups { get; set; }
		public string SelectedGroup { get; set; }

		public string[] CompressorModels { get; set; }
		public string SelectedCompModel { get; set; }

		#region Constructor

		/// <summary>
		/// Empty arrays instead of null let views enumerate the lists before they are filled.
		/// </summary>
		public ComponentFilterViewModel()
		{
			Manufacturers = new string[] { };
			Groups = new string[] { };
			CompressorModels = new string[] { };
		}

		#endregion Constructor
	}
}

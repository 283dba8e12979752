using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
	/// <summary>
	/// Both accessory lists and the model name start non-null, so a view can list them without null
	/// checks.
	/// </summary>
	public class AccessoriesViewModel : ViewModelBase
	{
		public SelectObjects.ProductGroup View { get; set; }

		/// <summary>
		/// Gets or sets the name of the model.
		/// </summary>
		/// <value>The name of the model.</value>
		public string ModelName { get; set; }

		public List<TechItemViewModel> AccessoriesIncluded { get; set; }
		public List<TechItemViewModel> AccessoriesOptional { get; set; }

		public AccessoriesViewModel()
		{
			ModelName = string.Empty;
			AccessoriesIncluded = new List<TechItemViewModel>();
			AccessoriesOptional = new List<TechItemViewModel>();
		}
	}
}

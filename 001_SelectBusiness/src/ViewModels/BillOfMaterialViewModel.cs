/*
 * Bill of materials display data as a three-level tree: the view model holds tables by category,
 * and each table holds items with PCN, type and description. Visibility passes upward: a non-empty
 * item list makes its table visible, and the whole bill is visible only when it is available and
 * at least one table is visible.
 */
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.ViewModels
{
	public class BillOfMaterialViewModel
	{
		public bool IsAvailable { get; set; }

		public List<BillOfMaterialTableViewModel> Tables { get; set; }

		public bool IsVisible
		{
			get
			{
				// The null-conditional yields null when Tables is null, and comparing with true
				// turns that into false.
				return IsAvailable && Tables?.Any(t => t.IsVisible) == true;
			}
		}

		public BillOfMaterialViewModel()
		{
			Tables = new List<BillOfMaterialTableViewModel>();
		}
	}

	public class BillOfMaterialTableViewModel
	{
		public BOMCategory Category { get; set; }

		public string Name { get; set; }

		public List<BillOfMaterialItemViewModel> Items { get; set; }

		public bool IsVisible
		{
			get
			{
				return Items?.Count > 0;
			}
		}

		public bool ShowDescription
		{
			// Orifice tables hide the description column; every other category shows it.
			get { return Category != BOMCategory.Orifice; }
		}

		public BillOfMaterialTableViewModel()
		{
			Items = new List<BillOfMaterialItemViewModel>();
		}
	}

	public class BillOfMaterialItemViewModel
	{
		public string PCN { get; set; }

		public string Type { get; set; }

		public string Description { get; set; }

		public BillOfMaterialItemViewModel(string pcn, string type, string description)
		{
			this.PCN = pcn;
			this.Type = type;
			this.Description = description;
		}
	}
}

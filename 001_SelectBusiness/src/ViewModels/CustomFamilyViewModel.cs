using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.ViewModels
{
	/// <summary>
	/// A user's named family of base models. The list is private, so models only enter through
	/// AddModel, which keeps them unique.
	/// </summary>
	public class CustomFamilyViewModel : ViewModelBase
	{
		List<BaseModelViewModel> _models;

		public Guid ID { get; set; }

		public Guid UserId { get; set; }

		public string Name { get; set; }

		public IEnumerable<BaseModelViewModel> AllModels
		{
			get { return _models; }
		}

		public CustomFamilyViewModel()
		{
			_models = new List<BaseModelViewModel>();
		}

		/// <summary>
		/// This method adds BaseModelViewModel to the collection
		/// </summary>
		/// <param name="model">Model to add.</param>
		public void AddModel(BaseModelViewModel model)
		{
			// Duplicates, as judged by Contains and so by Equals, are skipped silently.
			if (!_models.Contains(model))
			{
				_models.Add(model);
			}
		}

		/// <summary>
		/// This method removes a Model from the list.
		/// </summary>
		/// <param name="model">Model to remove.</param>
		public void RemoveModel(BaseModelViewModel model)
		{
			if (_models.Contains(model))
			{
				_models.Remove(model);
			}
		}

		public bool ContainsModelWithIndex(int index)
		{
			// Matches on Index alone, so two different models with the same index count as one
			// here.
			return _models.Any(model => model.Index == index);
		}

		/// <summary>
		/// Returns the models matching the given refrigerant and power supply, ordered by name.
		/// </summary>
		/// <param name="refrigerantIndex">Index of the refrigerant.</param>
		/// <param name="powerSupplyIndex">Index of the power supply.</param>
		/// <returns>Matching models ordered by name.</returns>
		public List<BaseModelViewModel> DisplayModels(int refrigerantIndex, int powerSupplyIndex)
		{
			// Every stored model needs a non-null Refrigerant, or the filter throws. If nothing
			// matches, the result is an empty list.
			return _models.Where(m => m.Refrigerant.Index == refrigerantIndex && m.PowerSupplyIndex == powerSupplyIndex).OrderBy(m => m.Name).ToList();
		}
	}
}

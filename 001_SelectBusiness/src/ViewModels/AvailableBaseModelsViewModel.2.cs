/*
 * Carries a list of base models, starting empty, plus whether a refrigerant is auto-selected and
 * its id.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
	public class AvailableBaseModelsViewModel
	{
		public List<BaseModelViewModel> Models { get; set; }
		public bool AutoSelectRefrigerant { get; set; }
		public int AutoSelectRefId { get; set; }

		public AvailableBaseModelsViewModel()
		{
      Models = new List<BaseModelViewModel>();
		}
	}
}

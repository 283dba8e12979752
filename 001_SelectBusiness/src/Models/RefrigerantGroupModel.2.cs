using SelectBusiness.Helpers;
using SelectBusiness.Models;
using SelectBusiness.OutputWrappers;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
	/// <summary>
	/// Collects some information about a single refrigerant. Used only for pack selection results list correctly grouping all pack-options
	/// </summary>
	public class RefrigerantGroupModel
	{
		#region Members

		/// <summary>
		/// Only classification is held; no refrigerant index or name is kept here.
		/// </summary>
		public string Classification { get; set; }

		#endregion
	}
}

using System.Linq;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models.Families
{
	/// <summary>
	/// A selectable group inside a family section, matched to saved visibility by its numeric
	/// FamilyGroup value.
	/// </summary>
	public class FamilyGroupModel
	{
		#region Constructors

		public FamilyGroupModel(FamilyGroup familyGroup, string displayName)
		{
			this.Group = familyGroup;
			this.DisplayName = displayName;
		}

		/// <summary>
		/// Create a Family Group Model from the template. This will help decouple families from their visibility so new family values in upgrades won't break family names.
		/// </summary>
		/// <param name="template"></param>
		public FamilyGroupModel(Abstract.Families.IFamilyGroup template)
		{
			this.Group = template.FamilyGroup;
			this.DisplayName = template.DisplayName;
			this.IsShown = template.IsShown;
		}
		#endregion

		public FamilyGroup Group { get; set; }
		public string DisplayName { get; set; }
		public bool IsShown { get; set; }
	}
}

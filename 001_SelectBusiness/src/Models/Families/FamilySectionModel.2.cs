using SelectBusiness.SelectObjects;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelectBusiness.Abstract.Families;

namespace SelectBusiness.Models.Families
{
	/// <summary>
	/// A family section with its groups; its ToString is the persisted visibility format parsed by
	/// FamilyDisplayModel.
	/// </summary>
	public class FamilySectionModel
	{
		#region Constructors

		public FamilySectionModel(FamilySection section, string displayName)
		{
			this.Section = section;
			this.DisplayName = displayName;
			this.Groups = new List<FamilyGroupModel>();
		}

		/// <summary>
		/// Create a Family Model out of a template, this will help decouple families from their visibility so new family values in upgrades won't break family names.
		/// </summary>
		/// <param name="template"></param>
		public FamilySectionModel(IFamilySection template)
		{
			this.Section = template.Section;
			this.DisplayName = template.DisplayName;
			this.IsShown = template.IsShown;
			this.ModifyForAsiaVersion = template.ModifyForAsiaVersion;
			// Groups are new copies, so changes here leave the template's groups untouched.
			this.Groups = template.Groups.Select(g => new FamilyGroupModel(g)).ToList();
		}
		#endregion

		#region Properties

		public FamilySection Section { get; set; }
		public string DisplayName { get; set; }
		public List<FamilyGroupModel> Groups { get; set; }

		public bool IsShown { get; set; }

		public bool ModifyForAsiaVersion { get; set; }
		#endregion

		#region Methods

		/// <summary>
		/// Returns a string.
		/// {section#:isSectionShown[categorytype1#:isCate1Shown|categorytype2:isCat2Shown|]}
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append("{");
			sb.Append((int)this.Section);
			sb.Append(":");
			// bool renders as "True" or "False"; parsing compares case-insensitively.
			sb.Append(this.IsShown);
			sb.Append("[");
			foreach (var grp in this.Groups)
			{
				sb.Append((int)grp.Group);
				sb.Append(":");
				sb.Append(grp.IsShown);
				// Every group is followed by a pipe, including the last, e.g.
				// "{2:True[4:True|6:False|]}".
				sb.Append("|");
			}
			sb.Append("]}");
			return sb.ToString();
		}
		#endregion
	}
}

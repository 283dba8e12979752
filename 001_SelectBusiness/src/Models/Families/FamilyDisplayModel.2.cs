using SelectBusiness.Abstract.Families;
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SelectBusiness.Models.Families
{
	/// <summary>
	/// Holds the family sections and groups the user can show or hide, and converts their
	/// visibility to and from the saved string.
	/// </summary>
	public class FamilyDisplayModel
	{
		#region Constructors

		public FamilyDisplayModel()
		{
			this.CommonConstructor();
		}

		/// <summary>
		/// Create a FamilyDisplayModel from the given argument data.
		/// <param name="compressorGroupVisibility">group visibility identifying string from the compressor assemblies</param>
		/// <param name="unitGroupVisibility">group visibility identifying string from the compressor unit assemblies</param>
		/// <param name="componentGroupVisibility">group visibility identifying string from the compressor component assemblies</param>
		/// </summary>
		public FamilyDisplayModel(string compressorGroupVisibility, string unitGroupVisibility, string componentGroupVisibility)
		{
			// The default structure must exist before the setters run, since parsing only updates
			// sections and groups already present.
			this.CommonConstructor();
			this.CompressorGroupVisibility = compressorGroupVisibility;
			this.CondensingUnitGroupVisibility = unitGroupVisibility;
			this.ComponentGroupVisibility = componentGroupVisibility;
		}


		/// <summary>
		/// Create a Family Display Model from the template. This will help decouple families from their visibility so new family values in upgrades won't break family names.
		/// </summary>
		/// <param name="template"></param>
		public FamilyDisplayModel(IFamilyDisplay template)
		{
			// This constructor skips the default structure and copies only the template's
			// sections.
			this.CompressorSections = template.CompressorSections.Select(s => new FamilySectionModel(s)).ToList();
			this.CondensingUnitSections = template.CondensingUnitSections.Select(s => new FamilySectionModel(s)).ToList();
			this.ComponentSections = template.ComponentSections.Select(s => new FamilySectionModel(s)).ToList();
		}
		#endregion

		#region Properties
		public List<FamilySectionModel> CompressorSections { get; set; }

		public List<FamilySectionModel> CondensingUnitSections { get; set; }

		public List<FamilySectionModel> ComponentSections { get; set; } 
		#endregion
		#region Methods

		/// <summary>
		/// Sections and groups start hidden, as IsShown defaults to false, until a saved string
		/// sets them.
		/// </summary>
		private void CommonConstructor()
		{
			this.CompressorSections = new List<FamilySectionModel>();
			this.CondensingUnitSections = new List<FamilySectionModel>();
			this.ComponentSections = new List<FamilySectionModel>();
			this.SetupFamilyStructure();
		}

		/// <summary>
		/// Creates the specific family/group structure for every model class.
		/// </summary>
		private void SetupFamilyStructure()
		{
			this.SetupCompressorFamilies();
			this.SetupCondensingUnitFamilies();
			this.SetupComponentFamilies();
		}

		/// <summary>
		/// Set up all compressor families and groups
		/// </summary>
		private void SetupCompressorFamilies()
		{
			// Scroll Section
			var scroll = new FamilySectionModel(FamilySection.ScrollCompressors, Resources.Language.Scroll);
			scroll.Groups.Add(new FamilyGroupModel(FamilyGroup.AirCon, Resources.Language.AirConditioning));
			scroll.Groups.Add(new FamilyGroupModel(FamilyGroup.Refrigeration, Resources.Language.Refrigeration));
			scroll.Groups.Add(new FamilyGroupModel(FamilyGroup.Heating, Resources.Language.Heating));
			CompressorSections.Add(scroll);

			// Semi-Hermetic Section
			var semiHermetic = new FamilySectionModel(FamilySection.SemiHermeticCompressors, Resources.Language.Reciprocating);
			// Sections and groups are serialized in list order, so reordering changes saved
			// strings but not parsing, which matches by number.
			semiHermetic.ModifyForAsiaVersion = true;
			semiHermetic.Groups.Add(new FamilyGroupModel(FamilyGroup.Stream, Resources.Language.ValrerixSemis));
			semiHermetic.Groups.Add(new FamilyGroupModel(FamilyGroup.Valrerix, Resources.Language.Valrerix));
			semiHermetic.Groups.Add(new FamilyGroupModel(FamilyGroup.ServiceCompressor, Resources.Language.CompForService));
			semiHermetic.Groups.Add(new FamilyGroupModel(FamilyGroup.PreviousGen, Resources.Language.PreviousModels));
			semiHermetic.Groups.Add(new FamilyGroupModel(FamilyGroup.Hermetic, Resources.Language.Hermetic));
			CompressorSections.Add(semiHermetic);
		}

		/// <summary>
		/// Set up all condensing unit families and groups
		/// </summary>
		private void SetupCondensingUnitFamilies()
		{
			// Easycool Outdoor
			var outdoor = new FamilySectionModel(FamilySection.EasyCoolCondensingUnits, Resources.Language.EasyCool);
			outdoor.ModifyForAsiaVersion = true;
			outdoor.Groups.Add(new FamilyGroupModel(FamilyGroup.ScrollCDU, Resources.Language.Outdoor));
			CondensingUnitSections.Add(outdoor);

			// Easycool Indoor/Outdoor
			var indoorOutdoor = new FamilySectionModel(FamilySection.ScrollCondensingUnits, Resources.Language.Scroll);
			indoorOutdoor.ModifyForAsiaVersion = true;
			// Indoor appears in two condensing unit sections; each section parses its own groups,
			// so they stay independent.
			indoorOutdoor.Groups.Add(new FamilyGroupModel(FamilyGroup.Indoor, Resources.Language.Units_ScrollIndoorOutdoor));
			indoorOutdoor.Groups.Add(new FamilyGroupModel(FamilyGroup.Other, Resources.Language.Others));
			CondensingUnitSections.Add(indoorOutdoor);

			// SemiHermetic Condensing Unit Indoor
			var indoor = new FamilySectionModel(FamilySection.SemiHermeticCondensingUnits, Resources.Language.SemiHermetic);
			indoor.ModifyForAsiaVersion = true;
			indoor.Groups.Add(new FamilyGroupModel(FamilyGroup.Indoor, Resources.Language.Indoor));
			CondensingUnitSections.Add(indoor);
		}

		/// <summary>
		/// Set up all component families and groups
		/// </summary>
		private void SetupComponentFamilies()
		{
			// OBBEMEX Controls
			var obbemex = new FamilySectionModel(FamilySection.ObbemexControls, Resources.Language.ObbemexControls);
			obbemex.Groups.Add(new FamilyGroupModel(FamilyGroup.ObbemexTXV, Resources.Language.Obbemex_TXV_TakeApart));
			obbemex.Groups.Add(new FamilyGroupModel(FamilyGroup.ObbemexTXVHermetic, Resources.Language.Obbemex_TXV_Hermetic));
			obbemex.ModifyForAsiaVersion = true;
			ComponentSections.Add(obbemex);
		}
		
		/// <summary>
		/// Collects the string to save in the database.
		/// </summary>
		private string GetGroupVisibilityForSectionList(List<FamilySectionModel> sections)
		{
			// Concatenates each section's ToString, e.g. "{0:True[1:False|]}{1:True[]}".
			var sb = new StringBuilder();
			foreach (var section in sections)
			{
				sb.Append(section);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Takes the given string and updates all group visibility variables in the list.
		/// </summary>
		private void SetSectionVisibilityForSectionList(List<FamilySectionModel> sections, string familyVisibility)
		{
			// Starts with "{" then the section number, a colon, then if the section is shown 
			// next is "[" followed by the category type number and colon, then the visibility
			// followed by pipes "[" and "}"
			// "{0:True[1:False|2:True|]}{1:True[1:False|2:True|]}"
			string[] sectionSplit = familyVisibility.Split(new string[] { "{", "}" }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string sectionString in sectionSplit)
			{
				string[] bracketSplit = sectionString.Split(new string[] { "[", "]" }, StringSplitOptions.RemoveEmptyEntries);
				// An empty pair of braces yields no parts and is skipped.
				if (bracketSplit.Length == 0) { continue; }
				string[] colonSplit = bracketSplit[0].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);

				FamilySectionModel family = null;
				// A section header without exactly one colon leaves the section unresolved, so its
				// groups are ignored too.
				if (colonSplit.Length == 2)
				{
					int sectionValue;
					if (int.TryParse(colonSplit[0], out sectionValue))
					{
						family = sections.FirstOrDefault(s => (int)s.Section == sectionValue);
					}

					if (family != null)
					{
						// If the saved value matches the word "true" that we've initialized IsShown to then set this group to show
						family.IsShown = colonSplit[1].ToLower() == true.ToString().ToLower();
					}
				}

				if (family != null && bracketSplit.Length >= 2)
				{
					// For each group string split and set visibility
					for (int i = 1; i < bracketSplit.Length; i++)
					{
						// Text after a closing bracket is parsed as more groups of the same
						// section.
						SetGroupVisibility(family.Groups, bracketSplit[i]);
					}
				}
			}
		}

		/// <summary>
		/// Set the visibility of the group in this list that matches the given string.
		/// </summary>
		/// <param name="groups"></param>
		/// <param name="groupString"></param>
		private void SetGroupVisibility(List<FamilyGroupModel> groups, string groupString)
		{
			// Groups are separated by pipes (|) and then have the category type number, a colon, and then the visibility.
			string[] groupSplit = groupString.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string groupSubString in groupSplit)
			{
				string[] colonSplit = groupSubString.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
				// Malformed entries such as "5" or "a:b:c" are skipped without changing
				// visibility.
				if (colonSplit.Length != 2) { continue; }
				int categoryType;
				if (!int.TryParse(colonSplit[0], out categoryType)) { continue; }

				var group = groups.FirstOrDefault(g => (int)g.Group == categoryType);
				if (group != null)
				{
					// If the saved value matches the word "true" that we've initialized IsShown to then set this group to show
					group.IsShown = colonSplit[1].ToLower() == true.ToString().ToLower();
				}
			}
		}
		#endregion

		/// <summary>
		/// Reading serializes the current state; writing only updates matching entries and never
		/// adds sections.
		/// </summary>
		public string CompressorGroupVisibility
		{
			get
			{
				return this.GetGroupVisibilityForSectionList(this.CompressorSections);
			}
			set
			{
				this.SetSectionVisibilityForSectionList(this.CompressorSections, value);
			}
		}
		public string CondensingUnitGroupVisibility
		{
			get
			{
				return this.GetGroupVisibilityForSectionList(this.CondensingUnitSections);
			}
			set
			{
				this.SetSectionVisibilityForSectionList(this.CondensingUnitSections, value);
			}
		}
		public string ComponentGroupVisibility
		{
			get
			{
				return this.GetGroupVisibilityForSectionList(this.ComponentSections);
			}
			set
			{
				this.SetSectionVisibilityForSectionList(this.ComponentSections, value);
			}
		}
	}
}

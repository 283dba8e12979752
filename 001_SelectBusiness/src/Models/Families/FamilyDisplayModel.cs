/*
 * Holds a family catalogue as three lists of sections, where each section holds groups and every
 * section and group carries an IsShown flag. The parameterless constructor builds a fixed
 * catalogue with every flag false. The string constructor builds the same catalogue and then
 * applies three visibility strings, while the template constructor copies an IFamilyDisplay
 * instead. Each *GroupVisibility property turns one list's flags into text by joining each
 * section's ToString, and on set parses that text back. A string read from one model can therefore
 * be written into another that has the same section and group ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelectBusiness.Abstract.Families;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models.Families
{
    public class FamilyDisplayModel
    {
        public List<FamilySectionModel> CompressorSections { get; set; }
        public List<FamilySectionModel> CondensingUnitSections { get; set; }
        public List<FamilySectionModel> ComponentSections { get; set; }

        /// <summary>
        /// Get and set share one format, one chunk per section such as {3:True[1:False|2:True|]}.
        /// The setter changes only the flags named in the text; all other flags keep their values.
        /// </summary>
        public string CompressorGroupVisibility 
        {
            get { return GetGroupVisibilityForSectionList(CompressorSections); }
            set { SetSectionVisibilityForSectionList(CompressorSections, value); }
        }
        public string CondensingUnitGroupVisibility
        {
            get { return GetGroupVisibilityForSectionList(CondensingUnitSections); }
            set { SetSectionVisibilityForSectionList(CondensingUnitSections, value); }
        }
        public string ComponentGroupVisibility
        {
            get { return GetGroupVisibilityForSectionList(ComponentSections); }
            set { SetSectionVisibilityForSectionList(ComponentSections, value); }
        }

        public FamilyDisplayModel()
        {
            CommonConstructor();
        }

        /// <summary>
        /// The strings are applied after CommonConstructor because the setters can only set flags
        /// on sections and groups that already exist in the lists.
        /// </summary>
        public FamilyDisplayModel(string compressorGroupVisibility, string unitGroupVisibility, string componentGroupVisibility)
        {
            CommonConstructor();

            CompressorGroupVisibility = compressorGroupVisibility;
            CondensingUnitGroupVisibility = unitGroupVisibility;
            ComponentGroupVisibility = componentGroupVisibility;
        }

        /// <summary>
        /// Every section and group is copied into a new model object, so later flag changes do not
        /// alter the template's objects.
        /// </summary>
        public FamilyDisplayModel(IFamilyDisplay template)
        {
            CompressorSections = template.CompressorSections.Select(s => new FamilySectionModel(s)).ToList();
            CondensingUnitSections = template.CondensingUnitSections.Select(s => new FamilySectionModel(s)).ToList();
            ComponentSections = template.ComponentSections.Select(s => new FamilySectionModel(s)).ToList();
        }

        private void CommonConstructor()
        {
            CompressorSections = new List<FamilySectionModel>();
            CondensingUnitSections = new List<FamilySectionModel>();
            ComponentSections = new List<FamilySectionModel>();

            SetupFamilyStructure();
        }
        
        /// <summary>
        /// List order decides the order in which the visibility getters write the sections.
        /// </summary>
        private void SetupFamilyStructure()
        {
            SetupCompressorFamilies();
            SetupCondensingUnitFamilies();
            SetupComponentFamilies();
        }

        private void SetupCompressorFamilies()
        {
            // Display names are stored exactly as given, brackets included. The same name may
            // appear in several sections, but the parser matches sections and groups by enum
            // value, never by name.
            var ScrollCompressorSection = new FamilySectionModel(FamilySection.ScrollCompressors, "[key.Scroll]");
            ScrollCompressorSection.Groups.Add(new FamilyGroupModel(FamilyGroup.AirCon, "[key.AirConditioning]"));
            ScrollCompressorSection.Groups.Add(new FamilyGroupModel(FamilyGroup.Refrigeration, "[key.Refrigeration]"));
            ScrollCompressorSection.Groups.Add(new FamilyGroupModel(FamilyGroup.Heating, "[key.Heating]"));
            CompressorSections.Add(ScrollCompressorSection);

            var SemiHermeticCompressorSection = new FamilySectionModel(FamilySection.SemiHermeticCompressors, "[key.SemiHermetic]");
            SemiHermeticCompressorSection.Groups.Add(new FamilyGroupModel(FamilyGroup.Stream, "[key.ValrerixSemis]"));
            SemiHermeticCompressorSection.Groups.Add(new FamilyGroupModel(FamilyGroup.PreviousGen, "[key.PreviousModels]"));
            CompressorSections.Add(SemiHermeticCompressorSection);
        }

        private void SetupCondensingUnitFamilies()
        {
            var EasyCoolCondensingUnitSection = new FamilySectionModel(FamilySection.EasyCoolCondensingUnits, "[key.EasyCool]");
            EasyCoolCondensingUnitSection.Groups.Add(new FamilyGroupModel(FamilyGroup.Indoor, "[key.Indoor]"));
            EasyCoolCondensingUnitSection.Groups.Add(new FamilyGroupModel(FamilyGroup.Outdoor, "[key.Outdoor]"));
            CondensingUnitSections.Add(EasyCoolCondensingUnitSection);

            var ScrollCondensingUnitSection = new FamilySectionModel(FamilySection.ScrollCondensingUnits, "[key.Scroll]");
            ScrollCondensingUnitSection.Groups.Add(new FamilyGroupModel(FamilyGroup.Indoor, "[key.Indoor]"));
            ScrollCondensingUnitSection.Groups.Add(new FamilyGroupModel(FamilyGroup.HLR, "[key.HLRDigitalReceiverUnit]"));
            ScrollCondensingUnitSection.Groups.Add(new FamilyGroupModel(FamilyGroup.Other, "[key.Others]"));
            CondensingUnitSections.Add(ScrollCondensingUnitSection);

            var SemiHermeticCondensingUnitSection = new FamilySectionModel(FamilySection.SemiHermeticCondensingUnits, "[key.SemiHermetic]");
            SemiHermeticCondensingUnitSection.Groups.Add(new FamilyGroupModel(FamilyGroup.Indoor, "[key.Indoor]"));
            SemiHermeticCondensingUnitSection.Groups.Add(new FamilyGroupModel(FamilyGroup.Outdoor, "[key.Outdoor]"));
            CondensingUnitSections.Add(SemiHermeticCondensingUnitSection);
        }
        private void SetupComponentFamilies()
        {
            // The component list holds a single section with eighteen groups.
            var ObbemexSection = new FamilySectionModel(FamilySection.ObbemexControls, "[key.ObbemexControls]");
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.ObbemexTXV, "[key.Obbemex_TXV_TakeApart]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.ObbemexTXVHermetic, "[key.Obbemex_TXV_Hermetic]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.ObbemexLiquidInjection, "[key.Obbemex_LiquidInjection]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.ObbemexElectroExpansion, "[key.Obbemex_EEV]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.SuctionDuty, "[key.SuctionDuty]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.LiquidHeadPressureDuty, "[key.LiquidAndHeadPressureDuty]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.HotGasBypass, "[key.HotGasBypass]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.HotGasBypassRegulator, "[key.HotGasBypassRegulator]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.ObbemexHPV, "[key.ObbemexHPV]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.ObbemexBPV, "[key.ObbemexBPV]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.OilManagement, "[key.OilManagement]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.LiquidLineFilterDrier, "[key.LiquidLineFilterDrier]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.SuctionLineFilterDrier, "[key.SuctionLineFilterDrier]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.LiquidLineSolenoid, "[key.LiquidLineSolenoid]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.HotGasSolenoid, "[key.HotGasSolenoid]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.SuctionLineSolenoid, "[key.SuctionLineSolenoid]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.EvapBypassRegulator, "[key.EvapBypassRegulator]"));
            ObbemexSection.Groups.Add(new FamilyGroupModel(FamilyGroup.ObbemexMisc, "[key.Miscellaneous]"));
            ComponentSections.Add(ObbemexSection);
        }

        /// <summary>
        /// An empty list gives an empty string; a null list throws on the foreach.
        /// </summary>
        private string GetGroupVisibilityForSectionList(List<FamilySectionModel> sections)
        {
            var s = new StringBuilder();
            foreach(var section in sections)
            {
                s.Append(section);
            }
            return s.ToString();
        }

        private void SetSectionVisibilityForSectionList(List<FamilySectionModel> sections, string familyVisibility)
        {
            // For "{3:True[1:False|2:True|]}", splitting on braces gives "3:True[1:False|2:True|".
            // Splitting that on brackets gives "3:True" and "1:False|2:True|", so the first piece
            // names the section and the rest list its groups. A null string throws on Split.
            foreach (var section in familyVisibility.Split(new string[] { "{", "}" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var sectionComponents = section.Split(new string[] { "[", "]" }, StringSplitOptions.RemoveEmptyEntries);
                if (sectionComponents.Length == 0)
                {
                    continue; //either empty, or nothing to set
                }
                var sectionString = sectionComponents[0];
                var sectionParts = sectionString.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                FamilySectionModel familySection = null;
                // The section piece must split into exactly two parts, a number that matches a
                // section's enum value and a flag. Anything else leaves familySection null, so
                // both the section and its groups are skipped.
                if (sectionParts.Length == 2)
                {
                    int sectionValue;
                    if (int.TryParse(sectionParts[0], out sectionValue))
                    {
                        familySection = sections.FirstOrDefault(s => (int)s.Section == sectionValue);
                    }
                    if (familySection != null)
                    {
                        // Only "true", in any letter case, sets IsShown; any other text clears it.
                        familySection.IsShown = (sectionParts[1].ToLower() == true.ToString().ToLower());
                    }
                }

                // A section with no group piece only has its own flag set.
                if (familySection == null || sectionComponents.Length < 2)
                {
                    continue;
                }

                // Every bracket piece after the first is read as a group list for the same
                // section.
                for (int i = 1; i < sectionComponents.Length; i++)
                {
                    SetGroupVisibility(familySection.Groups, sectionComponents[i]);
                }
            }
        }

        /// <summary>
        /// Splits a list such as "1:False|2:True|" on "|" and then each entry on ":". Entries
        /// without exactly two parts, or whose id does not parse, are skipped.
        /// </summary>
        private void SetGroupVisibility(List<FamilyGroupModel> groups, string groupString)
        {
            foreach(var group in groupString.Split(new string[] {"|"}, StringSplitOptions.RemoveEmptyEntries))
            {
                var groupParts = group.Split(new string[] {":"}, StringSplitOptions.RemoveEmptyEntries);
                if (groupParts.Length != 2)
                {
                    continue;
                }

                int categoryType;
                if(int.TryParse(groupParts[0], out categoryType))
                {
                    // Ids are looked up only among this section's groups, so the same group id in
                    // different sections never clashes. An id with no match is ignored.
                    FamilyGroupModel familyGroup = groups.FirstOrDefault(g => (int)g.Group == categoryType);
                    if(familyGroup != null)
                    {
                        // As with sections, only "true" in any case sets the flag and anything
                        // else clears it.
                        familyGroup.IsShown = (groupParts[1].ToLower() == true.ToString().ToLower());
                    }
                }
            }
        }
    }
}

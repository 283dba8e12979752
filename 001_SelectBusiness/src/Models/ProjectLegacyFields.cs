/*
 * Keeps forty independent boolean visibility flags covering product families, condensing unit
 * types, unit kinds and accessories. Clone takes a copy of the whole set. SetFamilyVisibility
 * brings this object in line with a template: it copies 35 flags straight across and sets the
 * remaining five group flags to true whatever the template holds.
 */
using System;

namespace SelectBusiness.Models
{
    /// <summary>
    /// Implements ICloneable so a copy of the flag set can be taken and changed without touching
    /// the source.
    /// </summary>
    public class ProjectLegacyFields : ICloneable
    {
        /// <summary>
        /// The parameterless constructor leaves every flag false, the bool default, until a caller
        /// or SetFamilyVisibility sets them.
        /// </summary>
        public ProjectLegacyFields()
        {
        }

        /// <summary>
        /// All members are plain bool auto-properties with no validation or links between them;
        /// each one is read and written on its own.
        /// </summary>
        public bool ShowScrolls { get; set; }
        public bool ShowSemiHermetics { get; set; }
        public bool ShowScrollAirCon { get; set; }
        public bool ShowScrollRefrigeration { get; set; }
        public bool ShowScrollHeating { get; set; }
        public bool ShowScrollCompetitors { get; set; }
        public bool ShowScrollOthers { get; set; }
        public bool ShowSemiHermeticStream { get; set; }
        public bool ShowSemiHermeticValrerix { get; set; }
        public bool ShowSemiHermeticSC { get; set; }
        public bool ShowSemiHermeticPreviousGen { get; set; }
        public bool ShowSemiHermeticCompetitors { get; set; }
        public bool ShowSemiHermeticOthers { get; set; }
        public bool ShowCondensingUnitScroll { get; set; }
        public bool ShowCondensingUnitEasyCool { get; set; }
        public bool ShowCondensingUnitDWM { get; set; }
        public bool ShowUnitScrollIndoor { get; set; }
        public bool ShowUnitScrollHLR { get; set; }
        public bool ShowUnitScrollOther { get; set; }
        public bool ShowUnitEazyCoolIndoor { get; set; }
        public bool ShowUnitEazyCoolOutdoor { get; set; }
        public bool ShowUnitEazyCoolOutdoorNetwork { get; set; }
        public bool ShowUnitEazyCoolOther { get; set; }
        public bool ShowUnitSemiIndoor { get; set; }
        public bool ShowUnitSemiOutdoor { get; set; }
        public bool ShowUnitSemiOther { get; set; }
        public bool ShowObbemexTXV { get; set; }
        public bool ShowObbemexTXVHermetic { get; set; }
        public bool ShowObbemexEEV { get; set; }
        public bool ShowSuctionDuty { get; set; }
        public bool ShowLiquidHeadPressureDuty { get; set; }
        public bool ShowHotGasBypass { get; set; }
        public bool ShowHeatReclaim { get; set; }
        public bool ShowObbemexHPV { get; set; }
        public bool ShowObbemexBPV { get; set; }
        public bool ShowObbemexMisc { get; set; }
        public bool ShowSemiHermeticHermetic { get; set; }
        public bool ShowUnitEazyCoolScrollCDU { get; set; }
        public bool ShowUnitSemiHermeticUnits { get; set; }
        public bool ShowUnitSemiFractionalUnits { get; set; }

        /// <summary>
        /// MemberwiseClone is a shallow copy, but since every member is a bool the result shares no
        /// state; callers get an object and must cast it back to ProjectLegacyFields.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Updates the families that have selectable visibility types.
        /// </summary>
        /// <param name="template">Template with the query loaded.</param>
        public void SetFamilyVisibility(ProjectLegacyFields template)
        {
            //Use local AC/Refrig/Heating/Competitors/Parts Selection lists to update the visibility.
            ShowScrollAirCon = template.ShowScrollAirCon;
            // A null template fails at the first read above, before any flag of this object has
            // changed; after that, each line is an independent copy, so order among them does not
            // matter.
            ShowScrollHeating = template.ShowScrollHeating;
            ShowScrollRefrigeration = template.ShowScrollRefrigeration;
            ShowScrollCompetitors = template.ShowScrollCompetitors;
            ShowScrollOthers = template.ShowScrollOthers;
            ShowSemiHermeticStream = template.ShowSemiHermeticStream;
            ShowSemiHermeticValrerix = template.ShowSemiHermeticValrerix;
            ShowSemiHermeticSC = template.ShowSemiHermeticSC;
            ShowSemiHermeticPreviousGen = template.ShowSemiHermeticPreviousGen;
            ShowSemiHermeticCompetitors = template.ShowSemiHermeticCompetitors;
            ShowSemiHermeticOthers = template.ShowSemiHermeticOthers;
            // These five flags are forced on rather than read from the template, so the template's
            // own values for them are ignored; for example a template with ShowScrolls false still
            // leaves ShowScrolls true here.
            ShowScrolls = true;
            ShowSemiHermetics = true;
            ShowCondensingUnitDWM = true;
            ShowCondensingUnitEasyCool = true;
            ShowCondensingUnitScroll = true;
            // Unit-kind flags are copied one to one from the template.
            ShowUnitEazyCoolIndoor = template.ShowUnitEazyCoolIndoor;
            ShowUnitEazyCoolOutdoor = template.ShowUnitEazyCoolOutdoor;
            ShowUnitEazyCoolOutdoorNetwork = template.ShowUnitEazyCoolOutdoorNetwork;
            ShowUnitEazyCoolOther = template.ShowUnitEazyCoolOther;
            ShowUnitScrollHLR = template.ShowUnitScrollHLR;
            ShowUnitScrollIndoor = template.ShowUnitScrollIndoor;
            ShowUnitScrollOther = template.ShowUnitScrollOther;
            ShowUnitSemiIndoor = template.ShowUnitSemiIndoor;
            ShowUnitSemiOutdoor = template.ShowUnitSemiOutdoor;
            ShowUnitSemiOther = template.ShowUnitSemiOther;
            ShowSemiHermeticHermetic = template.ShowSemiHermeticHermetic;
            ShowUnitEazyCoolScrollCDU = template.ShowUnitEazyCoolScrollCDU;
            ShowUnitSemiHermeticUnits = template.ShowUnitSemiHermeticUnits;
            ShowUnitSemiFractionalUnits = template.ShowUnitSemiFractionalUnits;
            //Accessories
            ShowObbemexTXV = template.ShowObbemexTXV;
            // Accessory flags are copied as is, so hiding an accessory in the template hides it
            // here too.
            ShowObbemexTXVHermetic = template.ShowObbemexTXVHermetic;
            ShowObbemexEEV = template.ShowObbemexEEV;
            ShowSuctionDuty = template.ShowSuctionDuty;
            ShowHotGasBypass = template.ShowHotGasBypass;
            ShowLiquidHeadPressureDuty = template.ShowLiquidHeadPressureDuty;
            ShowHeatReclaim = template.ShowHeatReclaim;
            ShowObbemexMisc = template.ShowObbemexMisc;
            ShowObbemexBPV = template.ShowObbemexBPV;
            ShowObbemexHPV = template.ShowObbemexHPV;
        }
    }
}

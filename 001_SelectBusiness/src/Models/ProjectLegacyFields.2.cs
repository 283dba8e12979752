/*
 * Holds forty boolean flags that control which product families are shown, grouped by region into
 * scroll, semi-hermetic, condensing-unit, unit and ALCOTEC families. Clone makes an independent
 * copy, and SetFamilyVisibility overwrites every flag from a template except five group-level
 * flags, which it forces to true. A new instance starts with every flag false until one of these
 * is used or flags are set directly.
 */
using System;

namespace SelectBusiness.Models
{
    public class ProjectLegacyFields : ICloneable
    {
        /// <summary>
        /// Leaves every flag at false; nothing is read from a project until SetFamilyVisibility or
        /// the setters run.
        /// </summary>
        public ProjectLegacyFields()
        {
        }

        #region SCROLL FAMILIES

        /// <summary>
        /// Group-level flag: SetFamilyVisibility always sets it true instead of copying it from the
        /// template.
        /// </summary>
        public Boolean ShowScrolls { get; set; }
        public Boolean ShowScrollAirCon { get; set; }
        public Boolean ShowScrollRefrigeration { get; set; }
        public Boolean ShowScrollHeating { get; set; }
        public Boolean ShowScrollCompetitors { get; set; }
        public Boolean ShowScrollOthers { get; set; }

        #endregion SCROLL FAMILIES

        #region SEMI-HERMETIC FAMILIES

        /// <summary>
        /// Group-level flag, forced to true by SetFamilyVisibility like ShowScrolls.
        /// </summary>
        public Boolean ShowSemiHermetics { get; set; }
        public Boolean ShowSemiHermeticHermetic { get; set; }
        public Boolean ShowSemiHermeticStream { get; set; }
        public Boolean ShowSemiHermeticValrerix { get; set; }
        public Boolean ShowSemiHermeticSC { get; set; }
        public Boolean ShowSemiHermeticPreviousGen { get; set; }
        public Boolean ShowSemiHermeticCompetitors { get; set; }
        public Boolean ShowSemiHermeticOthers { get; set; }

        #endregion SEMI-HERMETIC FAMILIES

        #region CONDENSING UNIT FAMILIES

        /// <summary>
        /// All three condensing-unit flags are forced to true by SetFamilyVisibility and never
        /// taken from the template.
        /// </summary>
        public Boolean ShowCondensingUnitScroll { get; set; }
        public Boolean ShowCondensingUnitEasyCool { get; set; }
        public Boolean ShowCondensingUnitDWM { get; set; }

        #endregion CONDENSING UNIT FAMILIES

        #region UNIT-SCROLL FAMILIES

        public Boolean ShowUnitScrollIndoor { get; set; }
        public Boolean ShowUnitScrollHLR { get; set; }
        public Boolean ShowUnitScrollOther { get; set; }

        #endregion UNIT-SCROLL FAMILIES

        #region UNIT-EAZYCOOL FAMILIES

        public Boolean ShowUnitEazyCoolIndoor { get; set; }
        public Boolean ShowUnitEazyCoolOutdoor { get; set; }
        public Boolean ShowUnitEazyCoolOutdoorNetwork { get; set; }
        public Boolean ShowUnitEazyCoolOther { get; set; }
        public Boolean ShowUnitEazyCoolScrollCDU { get; set; }

        #endregion UNIT-EAZYCOOL FAMILIES

        #region UNIT-SEMI-HERMETIC FAMILIES

        public Boolean ShowUnitSemiIndoor { get; set; }
        public Boolean ShowUnitSemiOutdoor { get; set; }
        public Boolean ShowUnitSemiOther { get; set; }
        public Boolean ShowUnitSemiHermeticUnits { get; set; }
        public Boolean ShowUnitSemiFractionalUnits { get; set; }

        #endregion UNIT-SEMI-HERMETIC FAMILIES

        #region ALCOTEC FAMILIES

        public Boolean ShowObbemexTXV { get; set; }
        public Boolean ShowObbemexTXVHermetic { get; set; }
        public Boolean ShowObbemexEEV { get; set; }
        public Boolean ShowSuctionDuty { get; set; }
        public Boolean ShowLiquidHeadPressureDuty { get; set; }
        public Boolean ShowHotGasBypass { get; set; }
        public Boolean ShowHeatReclaim { get; set; }
        public Boolean ShowObbemexHPV { get; set; }
        public Boolean ShowObbemexBPV { get; set; }
        public Boolean ShowObbemexMisc { get; set; }

        #endregion ALCOTEC FAMILIES

        public object Clone()
        {
            // Every member is a bool, so this copy shares no state with the original and later
            // changes to either do not affect the other.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Assigns all forty flags, so the result does not depend on this instance's earlier
        /// values; the template must be non-null because it is read at once. Thirty-five flags come
        /// from the template and five are fixed at true.
        /// </summary>
        public void SetFamilyVisibility(ProjectLegacyFields template)
        {
            //First set the variables copied out of project file
            this.ShowScrollAirCon = template.ShowScrollAirCon;
            this.ShowScrollHeating = template.ShowScrollHeating;
            this.ShowScrollRefrigeration = template.ShowScrollRefrigeration;
            this.ShowScrollCompetitors = template.ShowScrollCompetitors;
            this.ShowScrollOthers = template.ShowScrollOthers;

            this.ShowSemiHermeticStream = template.ShowSemiHermeticStream;
            this.ShowSemiHermeticValrerix = template.ShowSemiHermeticValrerix;
            this.ShowSemiHermeticSC = template.ShowSemiHermeticSC;
            this.ShowSemiHermeticPreviousGen = template.ShowSemiHermeticPreviousGen;
            this.ShowSemiHermeticCompetitors = template.ShowSemiHermeticCompetitors;
            this.ShowSemiHermeticOthers = template.ShowSemiHermeticOthers;

            // Set regardless of the template: a template with ShowScrolls false still produces
            // true here.
            this.ShowScrolls = true;
            this.ShowSemiHermetics = true;

            this.ShowCondensingUnitDWM = true;
            this.ShowCondensingUnitEasyCool = true;
            this.ShowCondensingUnitScroll = true;

            this.ShowUnitEazyCoolIndoor = template.ShowUnitEazyCoolIndoor;
            this.ShowUnitEazyCoolOutdoor = template.ShowUnitEazyCoolOutdoor;
            this.ShowUnitEazyCoolOutdoorNetwork = template.ShowUnitEazyCoolOutdoorNetwork;
            this.ShowUnitEazyCoolOther = template.ShowUnitEazyCoolOther;
            this.ShowUnitScrollHLR = template.ShowUnitScrollHLR;
            this.ShowUnitScrollIndoor = template.ShowUnitScrollIndoor;
            this.ShowUnitScrollOther = template.ShowUnitScrollOther;

            this.ShowUnitSemiIndoor = template.ShowUnitSemiIndoor;
            this.ShowUnitSemiOutdoor = template.ShowUnitSemiOutdoor;
            this.ShowUnitSemiOther = template.ShowUnitSemiOther;
            // Copied apart from the other semi-hermetic flags; each assignment stands alone, so
            // this order has no effect.
            this.ShowSemiHermeticHermetic = template.ShowSemiHermeticHermetic;
            this.ShowUnitEazyCoolScrollCDU = template.ShowUnitEazyCoolScrollCDU;
            this.ShowUnitSemiHermeticUnits = template.ShowUnitSemiHermeticUnits;
            this.ShowUnitSemiFractionalUnits = template.ShowUnitSemiFractionalUnits;

            // The ALCOTEC-region flags are copied one for one from the template.
            this.ShowObbemexTXV = template.ShowObbemexTXV;
            this.ShowObbemexTXVHermetic = template.ShowObbemexTXVHermetic;
            this.ShowObbemexEEV = template.ShowObbemexEEV;
            this.ShowSuctionDuty = template.ShowSuctionDuty;
            this.ShowHotGasBypass = template.ShowHotGasBypass;
            this.ShowLiquidHeadPressureDuty = template.ShowLiquidHeadPressureDuty;
            this.ShowHeatReclaim = template.ShowHeatReclaim;
            this.ShowObbemexMisc = template.ShowObbemexMisc;
            this.ShowObbemexBPV = template.ShowObbemexBPV;
            this.ShowObbemexHPV = template.ShowObbemexHPV;
        }
    }
}

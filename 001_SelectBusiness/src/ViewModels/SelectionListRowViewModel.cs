/*
 * Represents one row of the selection table. It extends BaseModelViewModelBase with the wrapped
 * BaseModel, row state flags, colours and tooltip, named cells and ten DataItem cells. Several
 * read-only properties derive valve and duty kinds from inherited flags and from BaseModel.
 * UsesDefaultDiagram is true only when none of twelve special kinds applies. The constructor gives
 * BaseModel and all cells except FamilyName fresh objects, so the BaseModel null checks only
 * matter after a caller assigns null.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class SelectionListRowViewModel : BaseModelViewModelBase
    {
        public BaseModelViewModel BaseModel { get; set; }

        public bool IsErrorRow { get; set; }
        public bool IsWarningRow { get; set; }
        public bool IsOfficialModel { get; set; }

        public bool IsValve { get; set; }
        public bool IsElectroValve { get; set; }
        /// <summary>
        /// True for rows flagged as Obbemex liquid injection that are not also IsElectroValve.
        /// </summary>
        public bool IsOriginalObbemexLiquidInjection
        {
            get
            {
                return IsObbemexLiquidInjection && !IsElectroValve;       //added so you can find from original OBBEMEX threads in 7.3
            }
        }
        public bool IsUsingUnitEnvelopes { get; set; }
        public bool DisplayCondUnitName { get; set; }
        /// <summary>
        /// A single true flag among the twelve takes the row off the default diagram.
        /// IsElectroExpansionTranscrit and IsCo2SuctionDuty are themselves computed from BaseModel
        /// below, so changes to BaseModel can change this result.
        /// </summary>
        public bool UsesDefaultDiagram
        {
            get
            {
                return !IsLiquidHeadPressureDuty && !IsHotGasBypass && !IsHeatReclaim && !IsTranscritValve && !IsFilterDrier &&
                    !IsSolenoid && !IsSuctionAccumulator && !IsOilSeparator && !IsObbemexLiquidInjection && !IsHotGasBypassRegulator &&
                    !IsElectroExpansionTranscrit && !IsCo2SuctionDuty;
            }
        }

        /// <summary>
        /// Reads the row's own inherited IsSuctionDuty, whereas IsCo2SuctionDuty below reads
        /// BaseModel.IsSuctionDuty. The two can disagree if they are set separately.
        /// </summary>
        public bool IsSuctionDutyOrEvapBypassRegulator
        {
            get
            {
                return IsSuctionDuty || IsEvapBypassRegulator;
            }
        }
        public string FixSpeedStatus { get; set; }

        public string BackgroundColour { get; set; }
        public string ToolTip { get; set; }
        public string ForegroundColour { get; set; }

        public bool HasRestriction { get; set; }
        public RestrictionType RestrictionType { get; set; }

        /// <summary>
        /// Heat reclaim is split by the BaseModel refrigerant, and CO2 gives this variant. A null
        /// BaseModel gives false, but a null BaseModel.Refrigerant throws.
        /// </summary>
        public bool IsHeatReclaimTranscrit
        {
            get
            {
                return IsHeatReclaim && BaseModel != null && BaseModel.Refrigerant.IsCO2;
            }
        }

        /// <summary>
        /// This is not the exact complement of IsHeatReclaimTranscrit. With a null BaseModel both
        /// are false even when IsHeatReclaim is true.
        /// </summary>
        public bool IsHeatReclaimNonTranscrit
        {
            get
            {
                return IsHeatReclaim && BaseModel != null && BaseModel.Refrigerant.IsCO2 == false;
            }
        }

        /// <summary>
        /// Needs IsElectroValve on the row plus either the expansion or the injection PWM flag on
        /// BaseModel. It is one of the twelve checks in UsesDefaultDiagram.
        /// </summary>
        public bool IsElectroExpansionTranscrit
        {
            get
            {
                return IsElectroValve && BaseModel != null && (BaseModel.IsCo2ExpansionPWM || BaseModel.IsCo2InjectionPWM);
            }
        }

        /// <summary>
        /// Depends only on BaseModel and its refrigerant, not on the row's own duty flags. It is
        /// false when BaseModel is null.
        /// </summary>
        public bool IsCo2SuctionDuty
        {
            get
            {
                return BaseModel != null && BaseModel.IsSuctionDuty && BaseModel.Refrigerant.IsCO2;
            }
        }

        public SelectionListCellViewModel CondensingUnitName { get; set; }
        public SelectionListCellViewModel CompressorName { get; set; }
        public SelectionListCellViewModel FamilyName { get; set; }
        public SelectionListCellViewModel DriveFreq { get; set; }
        public SelectionListCellViewModel SpeedHz { get; set; }
        public SelectionListCellViewModel SpeedRPM { get; set; }
        public SelectionListCellViewModel PercentLoaded { get; set; }
        /// <summary>
        /// Data columns go into ten fixed DataItem slots rather than a list, so a row holds at most
        /// ten of them.
        /// </summary>
        public SelectionListCellViewModel DataItem1 { get; set; }
        public SelectionListCellViewModel DataItem2 { get; set; }
        public SelectionListCellViewModel DataItem3 { get; set; }
        public SelectionListCellViewModel DataItem4 { get; set; }
        public SelectionListCellViewModel DataItem5 { get; set; }
        public SelectionListCellViewModel DataItem6 { get; set; }
        public SelectionListCellViewModel DataItem7 { get; set; }
        public SelectionListCellViewModel DataItem8 { get; set; }
        public SelectionListCellViewModel DataItem9 { get; set; }
        public SelectionListCellViewModel DataItem10 { get; set; }

        /// <summary>
        /// BaseModel starts as a new BaseModelViewModel, so the derived properties above see a
        /// non-null model by default. FamilyName, FixSpeedStatus and the two colour strings stay
        /// null. RestrictionType is set to None explicitly.
        /// </summary>
        public SelectionListRowViewModel()
        {
            this.BaseModel = new BaseModelViewModel();
            this.BaseModelFamilyType = CategoryType.Other;
            this.CondensingUnitName = new SelectionListCellViewModel();
            this.CompressorName = new SelectionListCellViewModel();
            DriveFreq = new SelectionListCellViewModel();
            SpeedHz = new SelectionListCellViewModel();
            SpeedRPM = new SelectionListCellViewModel();
            PercentLoaded = new SelectionListCellViewModel();
            this.DataItem1 = new SelectionListCellViewModel();
            this.DataItem2 = new SelectionListCellViewModel();
            this.DataItem3 = new SelectionListCellViewModel();
            this.DataItem4 = new SelectionListCellViewModel();
            this.DataItem5 = new SelectionListCellViewModel();
            this.DataItem6 = new SelectionListCellViewModel();
            this.DataItem7 = new SelectionListCellViewModel();
            this.DataItem8 = new SelectionListCellViewModel();
            this.DataItem9 = new SelectionListCellViewModel();
            this.DataItem10 = new SelectionListCellViewModel();
            this.ToolTip = string.Empty;
            this.RestrictionType = RestrictionType.None;
        }
    }
}

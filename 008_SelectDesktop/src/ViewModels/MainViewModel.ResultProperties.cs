/*
 * Holds the bindable state a results screen reads: display toggles, the rows picked in the
 * selection lists, column headers, envelope, drawing and table content, speed and load inputs,
 * pack selection values, measurement units and graph axis bounds. Nearly every setter stores its
 * value through the BindableBase SetProperty call, which raises change notification when the
 * stored value differs. Many then call StatusUpdated so the rest of the view model reacts to the
 * new input. The row, speed and load setters also set staleness flags such as TableNeedsReCalc so
 * later recalculation knows what changed. Read-only properties computed from other state have no
 * backing field, so the setters they depend on raise their names by hand. The shared
 * _loadingInProgress flag suppresses some of these side effects while values are being loaded.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using System.Windows.Media.Imaging;
using System.IO;
using SelectBusiness.ViewModels;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectDesktop.Properties;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Media.Media3D;
using System.Runtime.ExceptionServices;
using Ionic.Zip;
using Omu.ValueInjecter;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {

        #region Filter Variables

        /// <summary>
        /// Of the settable flags in this region, only ShowPercentLoaded, ShowSpeed and ShowPack do
        /// anything beyond storing and notifying. The others are plain toggles.
        /// </summary>
        public bool ShowValveTypeFilter
        {
            get { return _showValveTypeFilter; }
            set { SetProperty<bool>(ref _showValveTypeFilter, value, "ShowValveTypeFilter"); }
        }


        public bool ShowSoundData
        {
            get { return _showSoundData; }
            set { SetProperty<bool>(ref _showSoundData, value, "ShowSoundData"); }
        }


        public bool ShowCustomSEPRReport
        {
            get
            {
                return _showCustomSEPRReport;
            }

            set { SetProperty<bool>(ref _showCustomSEPRReport, value, "ShowCustomSEPRReport"); }
        }


        public bool ShowPercentLoaded
        {
            get { return _showPercentLoaded; }
            // StatusUpdated runs on every assignment, even when SetProperty found the value
            // unchanged, because its result is not checked.
            set { SetProperty<bool>(ref _showPercentLoaded, value, "ShowPercentLoaded"); StatusUpdated(false); }
        }


        /// <summary>
        /// The backing field is named differently from the property. The notification string has to
        /// match the property name, since bindings listen by that name.
        /// </summary>
        public bool ShowCustomWithOnlyStdEnv
        {
            get { return _showCustomStdEnv; }
            set { SetProperty<bool>(ref _showCustomStdEnv, value, "ShowCustomWithOnlyStdEnv"); }
        }


        public bool ShowSpeed
        {
            get { return _showSpeed; }
            // Like ShowPercentLoaded, this setter calls StatusUpdated on every assignment, whether
            // or not the flag actually changed.
            set { SetProperty<bool>(ref _showSpeed, value, "ShowSpeed"); StatusUpdated(false); }
        }


        public bool ShowSpeedHz
        {
            get { return _showSpeedHz; }
            set { SetProperty<bool>(ref _showSpeedHz, value, "ShowSpeedHz"); }
        }


        public bool ShowSpeedRPM
        {
            get { return _showSpeedRPM; }
            set { SetProperty<bool>(ref _showSpeedRPM, value, "ShowSpeedRPM"); }
        }


        public bool ShowFamilyColumn
        {
            get { return _showFamilyColumn; }
            set { SetProperty<bool>(ref _showFamilyColumn, value, "ShowFamilyColumn"); }
        }


        public bool ShowOverviewText
        {
            get { return _showOverviewText; }
            set { SetProperty<bool>(ref _showOverviewText, value, "ShowOverviewText"); }
        }


        public bool ShowFixSpeedStatus
        {
            get { return _showFixSpeedStatus; }
            set { SetProperty<bool>(ref _showFixSpeedStatus, value, "ShowFixSpeedStatus"); }
        }


        public bool ShowPack
        {
            // No early return: every side effect in the setter runs again even when the same value
            // is assigned twice.
            get { return _showPack; }

            set
            {
                if (value == true)
                {
                    // Turning pack mode on retitles the requirement panel with a single translated
                    // word and forces the annual running cost display off. Turning it off does not
                    // switch that display back on.
                    ReqSelectionTitle = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "PackRequirements");
                    ShowAnnualRunningCost = false;
                }
                else
                {
                    // The combined title is built from bracketed keys that the translator resolves
                    // into the current language.
                    ReqSelectionTitle = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.Requirement] / [key.Selection]");
                }

                // Both pack and single selection start from a cleared requirement state. Assigning
                // 100 to PercentLoaded goes through its setter, so a change from, say, 60 sets
                // TableNeedsReCalc (unless loading) and triggers StatusUpdated because 100 is at
                // least 10.
                UseRequirement = false;
                PercentLoaded = 100;            //Reset PercentLoaded when toggling between selections
                // The flag is stored only after the title and reset steps, so anything reacting to
                // those earlier changes still sees the previous mode.
                SetProperty<bool>(ref _showPack, value, "ShowPack");
                ShowPackSelectionTools = value;
                // SetProperty announces only ShowPack itself. These names are raised by hand so
                // that bindings which depend on the mode re-read them after the flag has been
                // stored.
                RaisePropertyChanged("ShowReqSelection");
                RaisePropertyChanged("ShowStandardDisplay");
                RaisePropertyChanged("ShowMultipleRefrigerants");
                RaisePropertyChanged("ShowMultiplePowerSupplies");
                RaisePropertyChanged("ShowSingleRefrigerant");
                RaisePropertyChanged("ShowSinglePowerSupply");
                RaisePropertyChanged("ShowAdvanceSearch");
                RaisePropertyChanged("ShowRequirementOptions");

                // Runs last so the pack display is rebuilt with the new flag value and the reset
                // PercentLoaded already in place.
                UpdatePackDisplay();

            }
        }


        public bool ShowRefrigerantColumn
        {
            // The count stops at two because only "more than one" matters. With three selected
            // refrigerants the loop breaks on the second and returns true; with one selected, or
            // an empty list, it returns false. The property raises no notification of its own.
            get
            {
                int selectedRefrigerantCount = 0;
                foreach (IRefrigerantListItem item in RefrigerantList)
                {
                    if (item.IsSelected)
                    {
                        selectedRefrigerantCount = selectedRefrigerantCount + 1;
                        if (selectedRefrigerantCount > 1)
                        {
                            break;
                        }
                    }
                }
                if (selectedRefrigerantCount > 1)
                {
                    return true; //More than 1 Refrigerant selected so show the Refrigerant Column
                }
                return false; //1 or 0 Refrigerant selected so do not show the Refrigerant Column
            }
        }


        public bool ShowVoltageAndPhaseColumn
        {
            // In component view the loop is skipped and the count stays 0, so the columns are
            // hidden whatever power supplies are selected. Otherwise it uses the same stop-at-two
            // count as the refrigerant column.
            get
            {
                int selectedPowerSupplyCount = 0;
                if (!IsComponentView) //fan + compressor
                {
                    foreach (IPowerSupplyListItem item in PowerSupplyList)
                    {
                        if (item.IsSelected)
                        {
                            selectedPowerSupplyCount = selectedPowerSupplyCount + 1;
                            if (selectedPowerSupplyCount > 1)
                            {
                                break;
                            }
                        }
                    }
                }
                if (selectedPowerSupplyCount > 1)
                {
                    return true; //More than 1 PowerSupply selected so show the Voltage and Phase Columns
                }
                return false; //1 or 0 PowerSupply selected so do not show the Voltage and Phase Columns
            }
        }

        #endregion


        #region Selected Model

        /// <summary>
        /// Keeps track of the currently selected row on the selection list. Not the "Selected" outcome of the search. 
        /// Compressor should always exist. CU and Component will only be shown if created.
        /// </summary>
        public SelectionListRowViewModel SelectedCompressor
        {
            // Compressor, condensing unit and component rows are tracked in three separate fields,
            // and each setter follows the same sequence.
            get { return _selectedCompressor; }

            set
            {
                // The null tests come first so the Index comparison never dereferences a null row.
                // Any switch to or from null, or to a row whose base model index differs, marks
                // all condition inputs and the table as stale. A different row object with the
                // same index, for example 4 replacing 4, leaves the flags alone.
                if (_selectedCompressor == null || value == null || value.BaseModel.Index != _selectedCompressor.BaseModel.Index)
                {
                    CondIsUpdated = true;
                    EvapIsUpdated = true;
                    SubcoolingOrLiqTempIsUpdated = true;
                    SuctionIsUpdated = true;
                    TableNeedsReCalc = true;
                }
                SetProperty<SelectionListRowViewModel>(ref _selectedCompressor, value, "SelectedCompressor");

                // The guard prevents a nested reset when this setter runs during a load. Setting
                // the flag around the UseRequirement assignment lets code triggered by that
                // assignment see that a load is in progress.
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    UseRequirement = false;
                    _loadingInProgress = false;
                }

                // The selected base model and the preset availability are derived from the
                // selected row, so both names are re-announced after the row changes.
                RaisePropertyChanged("SelectedBaseModel");
                RaisePropertyChanged("ObbemexPresetAvailable");

                // Row setters pass true to StatusUpdated, while the plain input setters in this
                // class pass false.
                StatusUpdated(true);
            }
        }


        /// <summary>
        /// Keeps track of the currently selected row on the selection list. Not the "Selected" outcome of the search. 
        /// Compressor should always exist. CU and Component will only be shown if created.
        /// </summary>
        public SelectionListRowViewModel SelectedCondensingUnit
        {
            get { return _selectedCondensingUnit; }
            set
            {
                // Same staleness rule as the compressor row: null on either side, or a changed
                // base model index, marks every condition input and the table for recalculation.
                if (_selectedCondensingUnit == null || value == null || value.BaseModel.Index != _selectedCondensingUnit.BaseModel.Index)
                {
                    CondIsUpdated = true;
                    EvapIsUpdated = true;
                    SubcoolingOrLiqTempIsUpdated = true;
                    SuctionIsUpdated = true;
                    TableNeedsReCalc = true;
                }
                SetProperty<SelectionListRowViewModel>(ref _selectedCondensingUnit, value, "SelectedCondensingUnit");

                // Same guarded requirement reset as the compressor row, so a load that sets this
                // row does not trigger a second reset.
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    UseRequirement = false;
                    _loadingInProgress = false;
                }

                RaisePropertyChanged("SelectedBaseModel");
                RaisePropertyChanged("ObbemexPresetAvailable");

                StatusUpdated(true);
            }
        }


        /// <summary>
        /// Keeps track of the currently selected row on the selection list. Not the "Selected" outcome of the search
        /// Compressor should always exist. CU and Component will only be shown if created.
        /// </summary>
        public SelectionListRowViewModel SelectedComponent
        {
            get { return _selectedComponent; }
            set
            {
                // Same staleness rule as the other two row setters.
                if (_selectedComponent == null || value == null || value.BaseModel.Index != _selectedComponent.BaseModel.Index)
                {
                    CondIsUpdated = true;
                    EvapIsUpdated = true;
                    SubcoolingOrLiqTempIsUpdated = true;
                    SuctionIsUpdated = true;
                    TableNeedsReCalc = true;
                }
                SetProperty<SelectionListRowViewModel>(ref _selectedComponent, value, "SelectedComponent");

                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    UseRequirement = false;
                    _loadingInProgress = false;
                }

                // Unlike the compressor and condensing unit setters, this one re-announces the
                // component-view, pressure-drop delay and preferences names instead of the preset
                // availability, since those depend on the component row.
                RaisePropertyChanged("SelectedBaseModel");
                RaisePropertyChanged("ShowComponentView");
                RaisePropertyChanged("AddDelayOnSystemPressureDrop");
                RaisePropertyChanged("ShowPreferences");

                StatusUpdated(true);
            }
        }

        /// <summary>
        /// The five sort flags only store and notify. No sorting happens in these setters.
        /// </summary>
        public bool SortSelectionListByPS
        {
            get { return _sortSelectionListByPS; }
            set { SetProperty<bool>(ref _sortSelectionListByPS, value, "SortSelectionListByPS"); }
        }

        public bool SortSelectionListByRef
        {
            get { return _sortSelectionListByRef; }
            set { SetProperty<bool>(ref _sortSelectionListByRef, value, "SortSelectionListByRef"); }
        }

        public bool SortSelectionListByCU
        {
            get { return _sortSelectionListByCU; }
            set { SetProperty<bool>(ref _sortSelectionListByCU, value, "SortSelectionListByCU"); }
        }

        public bool SortSelectionListByComp
        {
            get { return _sortSelectionListByComp; }
            set { SetProperty<bool>(ref _sortSelectionListByComp, value, "SortSelectionListByComp"); }
        }

        public bool SortSelectionListByFamily
        {
            get { return _sortSelectionListByFamily; }
            set { SetProperty<bool>(ref _sortSelectionListByFamily, value, "SortSelectionListByFamily"); }
        }

        /// <summary>
        /// Ten numbered header slots follow. Each is a plain bindable holder for one header cell
        /// view model.
        /// </summary>
        public SelectionListHeaderCellViewModel ColumnHeader1
        {
            get { return _columnHeader1; }
            set { SetProperty<SelectionListHeaderCellViewModel>(ref _columnHeader1, value, "ColumnHeader1"); }
        }

        public SelectionListHeaderCellViewModel ColumnHeader2
        {
            get { return _columnHeader2; }
            set { SetProperty<SelectionListHeaderCellViewModel>(ref _columnHeader2, value, "ColumnHeader2"); }
        }

        public SelectionListHeaderCellViewModel ColumnHeader3
        {
            get { return _columnHeader3; }
            set { SetProperty<SelectionListHeaderCellViewModel>(ref _columnHeader3, value, "ColumnHeader3"); }
        }

        public SelectionListHeaderCellViewModel ColumnHeader4
        {
            get { return _columnHeader4; }
            set { SetProperty<SelectionListHeaderCellViewModel>(ref _columnHeader4, value, "ColumnHeader4"); }
        }

        public SelectionListHeaderCellViewModel ColumnHeader5
        {
            get { return _columnHeader5; }
            set { SetProperty<SelectionListHeaderCellViewModel>(ref _columnHeader5, value, "ColumnHeader5"); }
        }

        public SelectionListHeaderCellViewModel ColumnHeader6
        {
            get { return _columnHeader6; }
            set { SetProperty<SelectionListHeaderCellViewModel>(ref _columnHeader6, value, "ColumnHeader6"); }
        }

        public SelectionListHeaderCellViewModel ColumnHeader7
        {
            get { return _columnHeader7; }
            set { SetProperty<SelectionListHeaderCellViewModel>(ref _columnHeader7, value, "ColumnHeader7"); }
        }

        public SelectionListHeaderCellViewModel ColumnHeader8
        {
            get { return _columnHeader8; }
            set { SetProperty<SelectionListHeaderCellViewModel>(ref _columnHeader8, value, "ColumnHeader8"); }
        }

        public SelectionListHeaderCellViewModel ColumnHeader9
        {
            get { return _columnHeader9; }
            set { SetProperty<SelectionListHeaderCellViewModel>(ref _columnHeader9, value, "ColumnHeader9"); }
        }

        public SelectionListHeaderCellViewModel ColumnHeader10
        {
            get { return _columnHeader10; }
            set { SetProperty<SelectionListHeaderCellViewModel>(ref _columnHeader10, value, "ColumnHeader10"); }
        }

        #endregion

        #region Model View

        #region Envelope

        /// <summary>
        /// Replacing the image notifies the view, and nothing else changes.
        /// </summary>
        public BitmapImage EnvelopeImage
        {
            get { return _envelopeImage; }
            set
            {
                SetProperty<BitmapImage>(ref _envelopeImage, value, "EnvelopeImage");
            }
        }

        public EnvelopeKeyViewModel EnvelopeKey
        {
            get { return _envelopeKey; }
            set { SetProperty<EnvelopeKeyViewModel>(ref _envelopeKey, value, "EnvelopeKey"); }

        }

        /// <summary>
        /// Keeps track of envelopes that the selected model is appearing on when the graph toggles are on.
        /// Keeps track because if the user unselects a model without toggling off the graphs, it will
        /// have to know which envelopes to unload.
        /// Only happens when Graphs are visible. Every time new income selection list is generated
        /// it resets VisibleEnvelopes in case user hides and unhides graphs
        /// </summary>
        Dictionary<int, bool> VisibleEnvelopes
        {
            // Created lazily, so the getter never returns null. Even after the setter assigns
            // null, the next read creates and keeps a fresh empty dictionary keyed by int. This
            // property raises no change notification.
            get
            {
                if (_visibleEnvelopes == null)
                {
                    _visibleEnvelopes = new Dictionary<int, bool>();
                }
                return _visibleEnvelopes;
            }
            set
            {
                _visibleEnvelopes = value;
            }
        }

        #endregion

        #region Temp Download

        /// <summary>
        /// The day and night temperature graphs are independent bindable images with no side
        /// effects.
        /// </summary>
        public BitmapImage DaytimeTemperaturesGraph
        {
            get { return _daytimeTemperaturesGraph; }
            set { SetProperty<BitmapImage>(ref _daytimeTemperaturesGraph, value, "DaytimeTemperaturesGraph"); }
        }

        public BitmapImage NighttimeTemperaturesGraph
        {
            get { return _nighttimeTemperaturesGraph; }
            set { SetProperty<BitmapImage>(ref _nighttimeTemperaturesGraph, value, "NighttimeTemperaturesGraph"); }
        }


        #endregion

        #region Accessories

        /// <summary>
        /// Stores the accessories view model for binding, with no other side effects.
        /// </summary>
        public AccessoriesViewModel Accessories
        {
            get { return _accessories; }
            set
            {
                SetProperty<AccessoriesViewModel>(ref _accessories, value, "Accessories");
            }
        }

        #endregion

        #region Tech Data

        /// <summary>
        /// Stores the technical data view model for binding, with no other side effects.
        /// </summary>
        public TechnicalDataViewModel TechData
        {
            get { return _techData; }
            set
            {
                SetProperty<TechnicalDataViewModel>(ref _techData, value, "TechData");
            }
        }

        #endregion

        #region Overview

        /// <summary>
        /// Overview content is kept in three forms: a picture, plain text and a FlowDocument. Each
        /// is set and notified independently.
        /// </summary>
        public BitmapImage OverviewPicture
        {
            get { return _overviewPicture; }
            set
            {
                SetProperty<BitmapImage>(ref _overviewPicture, value, "OverviewPicture");
            }
        }

        public string OverviewText
        {
            get { return _overviewText; }
            set { SetProperty<string>(ref _overviewText, value, "OverviewText"); }
        }

        public FlowDocument OverviewTextXaml
        {
            get { return _overviewTextXaml; }
            set { SetProperty<FlowDocument>(ref _overviewTextXaml, value, "OverviewTextXaml"); }
        }

        #endregion

        #region Drawing

        /// <summary>
        /// DrawingAvailable is computed from this stream, so its name is raised after every
        /// assignment, including assigning null.
        /// </summary>
        public Stream DrawingPdf
        {
            get { return _drawingPdf; }
            set
            {
                SetProperty<Stream>(ref _drawingPdf, value, "DrawingPdf");
                RaisePropertyChanged("DrawingAvailable");
            }
        }

        /// <summary>
        /// Auto-property: changing DrawingName raises no notification, so bindings only pick it up
        /// when they re-read it for another reason.
        /// </summary>
        public string DrawingName { get; set; }

        /// <summary>
        /// Only a null stream marks the drawing as unavailable.
        /// </summary>
        public bool DrawingAvailable { get { return DrawingPdf != null; } }

        public bool DrawingLoaded
        {
            get
            {
                return _drawingLoaded;
            }
            set { SetProperty<bool>(ref _drawingLoaded, value, "DrawingLoaded"); }
        }

        /// <summary>
        /// The 3D name works like DrawingPdf: its availability flag is derived from it, so the
        /// setter re-announces Drawing3dAvailable.
        /// </summary>
        public string Drawing3dName
        {
            get { return _drawing3dName; }
            set
            {
                SetProperty<string>(ref _drawing3dName, value, "Drawing3dName");
                RaisePropertyChanged("Drawing3dAvailable");
            }
        }

        /// <summary>
        /// Only a null name marks the 3D drawing as unavailable.
        /// </summary>
        public bool Drawing3dAvailable { get { return Drawing3dName != null; } }

        #endregion

        #region Tables

        public TableNameViewModel SelectedTable
        {
            get { return _selectedTable; }
            set
            {
                SetProperty<TableNameViewModel>(ref _selectedTable, value, "SelectedTable");
                // While a load is in progress the table is not rebuilt, so a loader can set the
                // selection without triggering UpdateTables.
                if (!_loadingInProgress) { UpdateTables(); }
            }
        }


        /// <summary>
        /// Auto-property with no change notification.
        /// </summary>
        public TablesViewModel TableData { get; set; }

        /// <summary>
        /// Holds a ready-made StackPanel control rather than data, so the view displays whatever
        /// panel is assigned here.
        /// </summary>
        public StackPanel TableXaml
        {
            get { return _tableXaml; }
            set { SetProperty<StackPanel>(ref _tableXaml, value, "TableXaml"); }
        }

        public bool HasTranscriticalTable
        {
            get { return _hasTranscriticalTable; }
            set { SetProperty<bool>(ref _hasTranscriticalTable, value, "HasTranscriticalTable"); }
        }

        #endregion

        #region Data Sheet

        /// <summary>
        /// A plain bindable label string with no side effects.
        /// </summary>
        public string DataSheetENLabel
        {
            get { return _dataSheetENLabel; }
            set { SetProperty<string>(ref _dataSheetENLabel, value, "DataSheetENLabel"); }
        }

        #endregion

        #endregion

        #region All other stuff

        #region Speeds

        /// <summary>
        /// Stored and notified only. Assigning it does not touch Speed or mark anything stale.
        /// </summary>
        public decimal NominalSpeed
        {
            get { return _nominalspeed; }
            set { SetProperty<decimal>(ref _nominalspeed, value, "NominalSpeed"); }
        }

        public decimal Speed
        {
            get { return _speed; }
            set
            {
                // The table is marked stale only for a real change outside loading. Assigning 50
                // when the speed is already 50 leaves TableNeedsReCalc alone, but StatusUpdated
                // still runs.
                if (_speed != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                }

                SetProperty<decimal>(ref _speed, value, "Speed");
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// MinSpeed and MaxSpeed are stored as given. The Speed setter does not clamp against them.
        /// </summary>
        public decimal MaxSpeed
        {
            get { return _maxSpeed; }
            set { SetProperty<decimal>(ref _maxSpeed, value, "MaxSpeed"); }
        }

        public decimal MinSpeed
        {
            get { return _minSpeed; }
            set { SetProperty<decimal>(ref _minSpeed, value, "MinSpeed"); }
        }

        /// <summary>
        /// A bindable input mask string for the speed box, stored as given.
        /// </summary>
        public string SpeedBoxMask
        {
            get { return _speedBoxMask; }
            set { SetProperty<string>(ref _speedBoxMask, value, "SpeedBoxMask"); }
        }

        public string FreqRange
        {
            get { return _freqRange; }
            set { SetProperty<string>(ref _freqRange, value, "FreqRange"); }
        }

        #endregion

        #region Percentage Sliders

        public decimal PercentLoaded
        {
            get
            {
                return _percentLoaded;
            }
            set
            {
                // Uses the same stale-table rule as Speed: only a changed value outside loading
                // sets TableNeedsReCalc.
                if (_percentLoaded != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                }
                SetProperty<decimal>(ref _percentLoaded, value, "PercentLoaded");

                // Values below 10 are stored and notified but do not trigger StatusUpdated.
                // Entering 5 updates the bound value only, while 10 or more also updates the
                // status.
                if (value >= 10)
                {
                    StatusUpdated(false);
                }
            }
        }

        public int SpeedTypeIndex
        {
            get { return _speedTypeIndex; }
            // StatusUpdated runs on every assignment of the index. SpeedRequirementLabel reads
            // this index but is not re-announced here.
            set
            {
                SetProperty<int>(ref _speedTypeIndex, value, "SpeedTypeIndex");
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// Auto-property with no notification. SpeedRequirementLabel reads the base model's own
        /// IsSynchronous, not this one.
        /// </summary>
        public bool IsSynchronous { get; set; }

        public string SpeedUnitHz
        {
            get { return _speedUnitHz; }
            set { SetProperty<string>(ref _speedUnitHz, value, "SpeedUnitHz"); }
        }

        public string SpeedUnitRPM
        {
            get { return _speedUnitRPM; }
            set { SetProperty<string>(ref _speedUnitRPM, value, "SpeedUnitRPM"); }
        }

        public bool CanEditSpeed
        {
            get { return _canEditSpeed; }
            set { SetProperty<bool>(ref _canEditSpeed, value, "CanEditSpeed"); }
        }

        public bool CanSwitchSpeedType
        {
            get { return _canSwitchSpeedType; }
            set { SetProperty<bool>(ref _canSwitchSpeedType, value, "CanSwitchSpeedType"); }
        }

        /// <summary>
        /// Computed on read. It returns an empty string with no selected base model, the Hz display
        /// when the index is 0 or the base model is not synchronous, and the RPM display otherwise.
        /// For example, index 1 with a synchronous model gives RPM, while index 1 with a
        /// non-synchronous model still gives Hz.
        /// </summary>
        public string SpeedRequirementLabel
        {
            get
            {
                if (SelectedBaseModel != null)
                {
                    if (SpeedTypeIndex == 0 || !SelectedBaseModel.BaseModel.IsSynchronous)
                    {
                        return SelectedBaseModel.SpeedHz.DisplayValue;
                    }
                    else
                    {
                        return SelectedBaseModel.SpeedRPM.DisplayValue;
                    }
                }
                return String.Empty;
            }
        }

        #endregion

        public int EnvelopeWidth { get; set; } //these are needed to report on the Envelope Window Width and Height in Reports
        public int EnvelopeHeight { get; set; }//they are being set in the EnvelopeView as part of LayoutChanged and SizeChanged events

        #region About Info

        /// <summary>
        /// The four version strings in this region are plain bindable text with no side effects.
        /// </summary>
        public string SoftwareVersionInfo
        {
            get { return _softwareVersionInfo; }
            set
            {
                SetProperty<string>(ref _softwareVersionInfo, value, "SoftwareVersionInfo");
            }

        }

        public string DataVersionInfo
        {
            get { return _dataVersionInfo; }
            set
            {
                SetProperty<string>(ref _dataVersionInfo, value, "DataVersionInfo");
            }
        }

        public string ASEREPVersionInfo
        {
            get { return _aserepVersionInfo; }
            set
            {
                SetProperty<string>(ref _aserepVersionInfo, value, "ASEREPVersionInfo");
            }
        }

        public string ASEREPVersionMoreInfo
        {
            get { return _aserepVersionMoreInfo; }
            set
            {
                SetProperty<string>(ref _aserepVersionMoreInfo, value, "ASEREPVersionMoreInfo");
            }
        }
        #endregion

        #region Summaries

        /// <summary>
        /// Auto-property with no change notification.
        /// </summary>
        public int SelectionListSortColumn { get; set; }
        /// <summary>
        /// A bindable summary string for the selected model, stored as given.
        /// </summary>
        public string SelectedModelInfo
        {
            get { return _selectedModelInfo; }
            set { SetProperty<string>(ref _selectedModelInfo, value, "SelectedModelInfo"); }
        }

        #endregion

        #region Pack

        public bool PackResultsVisible
        {
            get
            {
                // Evaluated left to right, so a null CurrentPack returns false before
                // TotalNumberOfCompressors is read. All three conditions must hold, so a pack with
                // zero compressors, or pack mode switched off, hides the results.
                return CurrentPack != null && CurrentPack.TotalNumberOfCompressors > 0 && ShowPack;
            }
        }
        //Need this propert to be false until we can display sound results for Packs
        public bool SoundDataIsAvailable { get { return false; } }

        /// <summary>
        /// The two pack message strings are plain bindable text with no side effects.
        /// </summary>
        public string NoPackResultsMessage
        {
            get { return _noPackResultsMessage; }
            set { SetProperty<string>(ref _noPackResultsMessage, value, "NoPackResultsMessage"); }
        }

        public string PackSelectionListWarningMessage
        {
            get { return _packSelectionListWarningMessage; }
            set { SetProperty<string>(ref _packSelectionListWarningMessage, value, "PackSelectionListWarningMessage"); }
        }

        public bool PackSelectionResultsVisible
        {
            get
            {
                // Needs a pack, at least one selection list row and at least one model in the
                // pack. It is computed on read and not announced by the CurrentPack setter.
                return CurrentPack != null && SelectionListRows.Count > 0 && CurrentPack.Models.Count > 0;
            }
        }

        /// <summary>
        /// Changing the single refrigerant or single power supply choice stores the value,
        /// notifies, and always calls StatusUpdated.
        /// </summary>
        public RefrigerantViewModel SingleRefrigerantSelection
        {
            get { return _singleRefrigerantSelection; }
            set
            {
                SetProperty<RefrigerantViewModel>(ref _singleRefrigerantSelection, value, "SingleRefrigerantSelection");
                StatusUpdated(false);
            }
        }

        public PowerSupplyViewModel SinglePowerSupplySelection
        {
            get { return _singlePowerSupplySelection; }
            set
            {
                SetProperty<PowerSupplyViewModel>(ref _singlePowerSupplySelection, value, "SinglePowerSupplySelection");
                StatusUpdated(false);
            }
        }

        public decimal RequiredCapacity
        {
            get { return _requiredCapacity; }
            set
            {
                SetProperty<decimal>(ref _requiredCapacity, value, "RequiredCapacity");
                // The pack display is rebuilt only when a pack exists and its selection list mixes
                // variable and fixed speed, mixes digital and non-digital, or is variable speed
                // only with the LTorMTNewCoolVarSpeed flag set. In every other case the capacity
                // is just stored, and no StatusUpdated is called.
                if (CurrentPack != null)
                {
                    if ((CurrentPack.SelectionListContainsVarSpeedAndFixedSpeed || CurrentPack.SelectionListContainsDigitalAndNonDigital
                        || (CurrentPack.SelectionListContainsVarSpeedOnly && CurrentPack.SelectionListContainsLTorMTNewCoolVarSpeed)))
                    {
                        UpdatePackDisplay();
                    }
                }
            }
        }

        /// <summary>
        /// The minimum and maximum capacity bounds are stored as given. No ordering between them is
        /// checked here.
        /// </summary>
        public decimal MinimumCapacity
        {
            get { return _minimumCapacity; }
            set { SetProperty<decimal>(ref _minimumCapacity, value, "MinimumCapacity"); }
        }

        public decimal RequiredCapacityMax
        {
            get { return _requiredCapacityMax; }
            set { SetProperty<decimal>(ref _requiredCapacityMax, value, "RequiredCapacityMax"); }
        }

        public decimal MinimumCapacityMax
        {
            get { return _minimumCapacityMax; }
            set { SetProperty<decimal>(ref _minimumCapacityMax, value, "MinimumCapacityMax"); }
        }

        /// <summary>
        /// Held as decimal rather than int. Stored and notified with no side effects.
        /// </summary>
        public decimal NumberOfCompressors
        {
            get { return _numberOfCompressors; }
            set { SetProperty<decimal>(ref _numberOfCompressors, value, "NumberOfCompressors"); }
        }

        public decimal NumberOfModels
        {
            get { return _numberOfModels; }
            set { SetProperty<decimal>(ref _numberOfModels, value, "NumberOfModels"); }
        }

        /// <summary>
        /// A plain setter: the visibility properties computed from the pack are not re-announced
        /// when it changes.
        /// </summary>
        public PackViewModel CurrentPack
        {
            get { return _currentPack; }
            set { SetProperty<PackViewModel>(ref _currentPack, value, "CurrentPack"); }
        }


        /// <summary>
        /// Written by the ShowPack setter whenever the pack mode is toggled.
        /// </summary>
        public string ReqSelectionTitle
        {
            get { return _reqSelectionTitle; }
            set { SetProperty<string>(ref _reqSelectionTitle, value, "ReqSelectionTitle"); }
        }


        /// <summary>
        /// The pack title strings and column header strings in this region are plain bindable text.
        /// </summary>
        public string PackResultsTitle
        {
            get { return _packResultsTitle; }
            set { SetProperty<string>(ref _packResultsTitle, value, "PackResultsTitle"); }
        }


        public string PackSelectionSpeedOrLoadColumnTitle
        {
            get { return _packSelectionSpeedOrLoadColumnTitle; }
            set { SetProperty<string>(ref _packSelectionSpeedOrLoadColumnTitle, value, "PackSelectionSpeedOrLoadColumnTitle"); }
        }


        public string PackSelectionSpeedRangeColumnTitle
        {
            get { return _packSelectionSpeedRangeColumnTitle; }
            set { SetProperty<string>(ref _packSelectionSpeedRangeColumnTitle, value, "PackSelectionSpeedRangeColumnTitle"); }
        }

        public string PackResultsSpeedOrLoadColumnTitle
        {
            get { return _packResultsSpeedOrLoadColumnTitle; }
            set { SetProperty<string>(ref _packResultsSpeedOrLoadColumnTitle, value, "PackResultsSpeedOrLoadColumnTitle"); }
        }

        #endregion

        #region Settings Units

        /// <summary>
        /// The unit label strings in this region are plain bindable text. Changing them converts no
        /// values.
        /// </summary>
        public string TemperatureUnit
        {
            get
            {
                return _temperatureUnit;
            }
            set { SetProperty<string>(ref _temperatureUnit, value, "TemperatureUnit"); }
        }

        public string TempDiffUnit
        {
            get
            {
                return _tempDiffUnit;
            }
            set { SetProperty<string>(ref _tempDiffUnit, value, "TempDiffUnit"); }
        }

        public string PressureUnit
        {
            get
            {
                return _pressureUnit;
            }
            set { SetProperty<string>(ref _pressureUnit, value, "PressureUnit"); }
        }

        public string CapacityUnit
        {
            get
            {
                return _capacityUnit;
            }
            set { SetProperty<string>(ref _capacityUnit, value, "CapacityUnit"); }
        }

        public string SysChargeDiamUnit
        {
            get
            {
                return _sysChargeDiamUnit;
            }
            set { SetProperty<string>(ref _sysChargeDiamUnit, value, "SysChargeDiamUnit"); }
        }

        public string SysChargeLenUnit
        {
            get
            {
                return _sysChargeLenUnit;
            }
            set { SetProperty<string>(ref _sysChargeLenUnit, value, "SysChargeLenUnit"); }
        }

        /// <summary>
        /// The units that are chosen in Settings.
        /// </summary>
        public MeasurementUnitViewModel SelectedUnits
        {
            get { return _selectedUnits; }
            // The setter reads _selectedUnits.Units right after storing, so assigning null throws,
            // whereas UnitsAreSI handles null. The dependent names are raised before
            // SetMeasurementUnits applies the new system.
            set
            {
                SetProperty<MeasurementUnitViewModel>(ref _selectedUnits, value, "SelectedUnits");
                RaisePropertyChanged("UnitsAreSI");
                RaisePropertyChanged("ARCVisible");
                SetMeasurementUnits(_selectedUnits.Units);
            }
        }

        /// <summary>
        /// True if the refrigerant for the selected model is transcritical.
        /// </summary>
        public bool IsTranscritical
        {
            get
            {
                return _isTranscritical;
            }
            set
            {
                // Every listed name depends on whether the refrigerant is transcritical, so all of
                // them are re-announced on each assignment.
                SetProperty<bool>(ref _isTranscritical, value, "IsTranscritical");
                RaisePropertyChanged("ARCVisible");
                RaisePropertyChanged("AllowAhriDataSheet");
                RaisePropertyChanged("PolynomialsExportAvailable");
                RaisePropertyChanged("CoefficientExportAvailable");
                RaisePropertyChanged("PolynomialsMenuAvailable");
                RaisePropertyChanged("IsEviSubcritical");
                RaisePropertyChanged("IsEviSupercritical");
            }
        }

        /// <summary>
        /// True if ARC data is available for the selected ModelViewModel. If model hasn't been chosen yet, it's false.
        /// ARC data is only present for SI unit conditions and non-transcritical refrigerants (false for F-Gas selections). 
        /// </summary>
        public bool ARCVisible
        {
            get
            {
                // All four conditions must hold. SI units with a non-transcritical refrigerant and
                // visible results still give false when the view is ProductGroup.Compressors. Only
                // the SelectedUnits and IsTranscritical setters re-announce this name.
                return UnitsAreSI && IsTranscritical == false && ResultsAreVisible && View != ProductGroup.Compressors;
            }
        }

        /// <summary>
        /// True if the settings are on SI units. False if Custom or SAE units.
        /// </summary>
        public bool UnitsAreSI
        {
            // Returns false while no units are selected, as well as for any non-SI system.
            get { return SelectedUnits != null && SelectedUnits.Units == MeasurementUnits.SI; }
        }

        #endregion

        #region Active Inputs

        public string Location
        {
            get { return _location; }
            set
            {
                // Every location change, whether set directly or through LocationDisplayed, ends
                // in StatusUpdated.
                SetProperty<string>(ref _location, value, "Location");
                StatusUpdated(false);
            }
        }

        public string LocationDisplayed
        {
            get { return _locationDisplayed; }
            set
            {
                // The displayed text is the translated form. It is converted back by
                // revertTranslatedLocation and assigned to Location, so one edit raises both names
                // and runs StatusUpdated once through the Location setter.
                SetProperty<string>(ref _locationDisplayed, value, "LocationDisplayed");
                Location = revertTranslatedLocation(_locationDisplayed);
            }
        }

        public decimal CondAboveAmbient
        {
            get { return _condAboveAmbient; }
            set
            {
                // The condensing inputs in this region store, notify and always call
                // StatusUpdated.
                SetProperty<decimal>(ref _condAboveAmbient, value, "CondAboveAmbient");
                StatusUpdated(false);
            }
        }

        public decimal MinCondensing
        {
            get { return _minCondensing; }
            set
            {
                SetProperty<decimal>(ref _minCondensing, value, "MinCondensing");
                StatusUpdated(false);

            }
        }

        public decimal DayLoad
        {
            get { return _dayLoad; }
            set
            {
                // CalculatedNightLoad is derived from both loads, so both setters re-announce it
                // before updating the status.
                SetProperty<decimal>(ref _dayLoad, value, "DayLoad");
                RaisePropertyChanged("CalculatedNightLoad");
                StatusUpdated(false);
            }
        }

        public decimal NightLoad
        {
            get { return _nightLoad; }
            set
            {
                SetProperty<decimal>(ref _nightLoad, value, "NightLoad");
                RaisePropertyChanged("CalculatedNightLoad");
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// Dayload is the total capacity in the day. Nightload is the percentage of Dayload.
        /// </summary>
        public string CalculatedNightLoad
        {
            // NightLoad is a percentage of DayLoad. With DayLoad 250 and NightLoad 40 this gives
            // 250 × 0.4 = 100, formatted with one decimal place and culture group separators as
            // "100.0".
            get { return (DayLoad * (NightLoad / 100)).ToString("N1"); }
        }

        #endregion

        #region Running Cost

        /// <summary>
        /// Latest data for Annual Running Cost.
        /// </summary>
        /// 
        public AnnualRunningCostViewModel AnnualRunningCost
        {
            // The current running cost and the comparison figures are separate view models that
            // are stored and notified independently.
            get { return _annualRunningCost; }
            set { SetProperty<AnnualRunningCostViewModel>(ref _annualRunningCost, value, "AnnualRunningCost"); }
        }

        /// <summary>
        /// Data for Annual Running Cost of an old system.
        /// </summary>
        /// 
        public AnnualRunningCostViewModel AnnualRunningCostComparison
        {
            get { return _annualRunningCostComparison; }
            set { SetProperty<AnnualRunningCostViewModel>(ref _annualRunningCostComparison, value, "AnnualRunningCostComparison"); }
        }

        #endregion

        #region Graphs

        /// <summary>
        /// The graph bounds in this region are plain double properties. No check keeps each minimum
        /// below its maximum.
        /// </summary>
        public double MinEvap
        {
            get { return _minEvap; }
            set { SetProperty<double>(ref _minEvap, value, "MinEvap"); }
        }
        public double MaxEvap
        {
            get { return _maxEvap; }
            set { SetProperty<double>(ref _maxEvap, value, "MaxEvap"); }
        }
        public double MinCond
        {
            get { return _minCond; }
            set { SetProperty<double>(ref _minCond, value, "MinCond"); }
        }
        public double MaxCond
        {
            get { return _maxCond; }
            set { SetProperty<double>(ref _maxCond, value, "MaxCond"); }
        }
        public double MinTgc
        {
            get { return _minTgc; }
            set { SetProperty<double>(ref _minTgc, value, "MinTgc"); }
        }
        public double MaxTgc
        {
            get { return _maxTgc; }
            set { SetProperty<double>(ref _maxTgc, value, "MaxTgc"); }
        }
        public double MinFlashTankTemp
        {
            get { return _minFlashTankTemp; }
            set { SetProperty<double>(ref _minFlashTankTemp, value, "MinFlashTankTemp"); }
        }
        public double MaxFlashTankTemp
        {
            get { return _maxFlashTankTemp; }
            set { SetProperty<double>(ref _maxFlashTankTemp, value, "MaxFlashTankTemp"); }
        }


        /// <summary>
        /// Stored separately from MinEvap, with no link between the two values.
        /// </summary>
        public double MinEvapMT
        {
            get { return _minEvapMT; }
            set { SetProperty<double>(ref _minEvapMT, value, "MinEvapMT"); }
        }
        #endregion

        #endregion
    }
}

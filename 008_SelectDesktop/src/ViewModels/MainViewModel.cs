/*
 * Holds the bindable state of the main desktop window: conditions, filters, display switches,
 * download progress, units and project details. Most properties keep a private backing field and
 * write through `SetProperty`, so bindings are notified only when the value actually changes. The
 * component, valve and model-type selectors also call `StatusUpdated(true)` after each write, and
 * the CSV format calls `StatusUpdated(false)`. Language and save location are stored in the
 * application `Settings` and saved at once, so they carry over between runs. The three
 * `Allow`/`Force` feature flags are read from `Config` on every access, and `HelpEnabled` checks
 * the disk on every access.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using Ionic.Zip;
using Omu.ValueInjecter;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Families;
using SelectBusiness.Abstract.Refrigerants;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectConfiguration;
using SelectDesktop.Tools;
using SelectDesktop.ViewModels.Families;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

namespace SelectDesktop.ViewModels {
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings {
        /// <summary>
        /// Acts as a gate for `ModelUpdated`: while this is true, any write to `ModelUpdated` is
        /// dropped and the previous value is kept.
        /// </summary>
        private bool _loadingInProgress;
        private bool _customLoadEditingInProgress;
        private bool _modelStateDirty;
        private bool _refreshUIDisplay;
        /// <summary>
        /// Backing field for `Refrigerants`; it holds whatever `IRefrigerantDisplay` the setter
        /// last received and is not created in this part of the class.
        /// </summary>
        private IRefrigerantDisplay _refrigerantDisplay;
        private bool _soundDataVisible;
        private string _updateTime;
        private string _downloadInfo;
        private string _imageDownloadPrepInfo;
        private int _downloadProgressInfo;
        private int _downloadFailCount;
        private string _downloadFailMessage;
        private BillOfMaterialViewModel _billOfMaterial;
        private string _selectedComponentManufacturer;
        private string _selectedComponentGroup;
        private string _selectedComponentCompressorModel;
        private int _selectedValveConnectionType;
        private int _selectedValveSystemOfUnits;
        private int _selectedValveMOPFlag;
        private int _selectedValveEqualizerType;
        private int _selectedValveValveType;
        /// <summary>
        /// Text for the condition labels and keys; each one is exposed through a matching `Key…`
        /// property that raises change notifications.
        /// </summary>
        private string _keyEvaporatingTemperature;
        private string _keyEvaporatingPressure;
        private string _keySuctGasReturn;
        private string _keySuctSuperheat;
        private string _keyCondensingTemperature;
        private string _keyCondensingTemperatureBubble;
        private string _keyCondensingPressure;
        private string _keySubcooling;
        private string _keyLiquidTemperature;
        private string _keyMidPoint;
        private string _keyDewPoint;
        private string _keyLTCondensingToolTip;
        private bool _evapPressureEnabled;
        private string _selectionListModelTypeName;
        private bool _modelUpdated;
        private UserDetailsViewModel _userDetails;
        private ProjectDetailsViewModel _projectDetails;
        private string _speedLabel;
        private string _familiesTitle;
        private string _conditionsTitle;
        private string _displayTitle;
        private CSVFormatViewModel _selectedCSVformat;
        private string _decimalSeparator;
        private ProductGroup _view;
        private IFamilyDisplay _families;
        private bool _customUnitsAvailable;
        private string _refrigerantText;
        private bool _useMidPoint;
        private bool _r744ToolAvailable;
        private bool _showPackSelectionTools;
        private bool _showPackAnnualRunningCost;
        private int _erpFilterIndex;
        private int _eviSetupIndex;
        private bool _useRequirement;
        private decimal _requirement;
        private decimal _requiredPressureDiff;
        /// <summary>
        /// These are public fields, not properties, so writing to them directly raises no change
        /// notification.
        /// </summary>
        public bool _enableRequirement;
        public bool _showRequirementOption;
        private double _dischargePressure;
        private double _suctionPressure;
        private bool _evapIsTemp;
        private decimal _evapTemp;
        private decimal _evapPressure;
        private bool _useSgr;
        private decimal _suctionGasReturn;
        private decimal _suctionSuperheat;
        private bool _condIsTemp;
        private bool _condIsTempBubble;
        private decimal _condTemp;
        private decimal _condPressure;
        private decimal _condTempBubble;
        private bool _useSubcooling;
        private decimal _subcooling;
        private decimal _liquidTemp;
        private decimal _inputFlashTankPresssure;
        private decimal _deltaTHX;
        private decimal _economizerSuperHeat;
        private double _minFlashTankPress;
        private double _maxFlashTankPress;
        private bool _flashTankPressIsAdjusted;
        private bool _flashTankPressRangeIsAdjusted;
        private bool _flashTankPressIsWrong;
        private decimal _liquidTempAtFlashTank;
        private bool _musselAutoMode;
        private bool _musselAutoModeAvailable;
        private bool _isFixSpeedRunning;
        private decimal _DiagramFlashTankTemp;
        private decimal _DiagramFlashTankPressure;
        private decimal _coolGasTemp;
        private decimal _ambient;
        private decimal _maxAmbient;
        private decimal _systemPressureDrop;
        private double _minSystemPressureDrop;
        private double _maxSystemPressureDrop;
        private string _systemPressureDropLabel;
        private string _requirementLabel;
        private string _requirementUnitLabel;
        private string _requirementCompleteLabel;
        private string _minRequirementLabel;
        private string _minRequiremenCompletetLabel;
        private string _requirementToolTip;
        private string _capacityLabel;
        private decimal _systemCoolingCapacity;
        private decimal _evapCapacityMT;
        private decimal _evapCapacityLT;
        private decimal _inputFlashTankTemp;
        private decimal _evapTempMT;
        private decimal _evapTempLT;
        private decimal _pressureDiff;
        private bool _isCo2Unit;
        private decimal _liquidLineDiameter;
        private decimal _liquidLinelength;
        private decimal _suctionLineDiameter;
        private decimal _suctionLinelength;
        private decimal _evaporatorInnerVol;
        private decimal _evaporatorFillingLevel;
        private CapacityRequirementType _selectedCapRequirementType;
        private string _powerSupplyText;
        private PowerFrequency _selectedPowerFrequency;
        private PowerSupplyViewModel _selectedPowerSupply;
        private int _modelsFilterSelection;
        public int _cycleOptionSelection;
        private bool _isUsingSynchronousMotor;
        private bool _isLowTempPreset;
        private bool _isMediumTempPreset;
        private bool _isHighTempPreset;
        private bool _isAsercomPreset;
        private bool _isAsercomPresetAvailable;
        private bool _opCondsInAsercomEnvelope;
        private bool _isObbemexPreset;
        private string _lowTempPresetToolTip;
        private string _midTempPresetToolTip;
        private string _highTempPresetToolTip;
        private bool _regionIsAhri;
        private PerformanceViewModel _performance;
        private SelectionListRowViewModel _selectedCompressor;
        private SelectionListRowViewModel _selectedCondensingUnit;
        private SelectionListRowViewModel _selectedComponent;
        private bool _isErpCompliant;
        private DisplayViewModel _display;
        public bool _showModelNameFilterBox;
        private bool _showCustomFamilies;
        private bool _showReqForSelectedFamily;
        private bool _showSelectedModelInfo;
        private bool _showErpFilter;
        private bool _showSeprReport;
        private bool _showAnnualRunningCost;
        private bool _showBackgroundHighlight;
        private bool _showComparison;
        private bool _showConnectionTypeFilter;
        private bool _showMOPFlagFilter;
        private bool _showEqualizerTypeFilter;
        private bool _showValveTypeFilter;
        private bool _showSoundData;
        private bool _showCustomSEPRReport;
        private bool _showPercentLoaded;
        private bool _showCustomStdEnv;
        private bool _showSpeed;
        private bool _showSpeedHz;
        private bool _showSpeedRPM;
        private bool _showFamilyColumn;
        private bool _showOverviewText;
        private bool _showFixSpeedStatus;
        private bool _showPack;
        private bool _sortSelectionListByPS;
        private bool _sortSelectionListByRef;
        private bool _sortSelectionListByCU;
        private bool _sortSelectionListByComp;
        private bool _sortSelectionListByFamily;
        private SelectionListHeaderCellViewModel _columnHeader1;
        private SelectionListHeaderCellViewModel _columnHeader2;
        private SelectionListHeaderCellViewModel _columnHeader3;
        private SelectionListHeaderCellViewModel _columnHeader4;
        private SelectionListHeaderCellViewModel _columnHeader5;
        private SelectionListHeaderCellViewModel _columnHeader6;
        private SelectionListHeaderCellViewModel _columnHeader7;
        private SelectionListHeaderCellViewModel _columnHeader8;
        private SelectionListHeaderCellViewModel _columnHeader9;
        private SelectionListHeaderCellViewModel _columnHeader10;
        private BitmapImage _envelopeImage;
        private EnvelopeKeyViewModel _envelopeKey;
        /// <summary>
        /// Maps an integer key to a visibility flag; this part of the class neither fills it nor
        /// reads it.
        /// </summary>
        private Dictionary<int, bool> _visibleEnvelopes;
        private BitmapImage _daytimeTemperaturesGraph;
        private BitmapImage _nighttimeTemperaturesGraph;
        private AccessoriesViewModel _accessories;
        private TechnicalDataViewModel _techData;
        private BitmapImage _overviewPicture;
        private string _overviewText;
        private FlowDocument _overviewTextXaml;
        private Stream _drawingPdf;
        private string _drawingFileName;
        private bool _drawingLoaded;
        private string _drawing3dName;
        private TableNameViewModel _selectedTable;
        private StackPanel _tableXaml;
        private bool _hasTranscriticalTable;
        private string _dataSheetENLabel;
        private decimal _nominalspeed;
        private decimal _speed;
        private decimal _minSpeed;
        private string _freqRange;
        private decimal _percentLoaded;
        private int _speedTypeIndex;
        private string _speedUnitHz;
        private string _speedUnitRPM;
        private bool _canEditSpeed;
        private bool _canSwitchSpeedType;
        private string _softwareVersionInfo;
        private string _dataVersionInfo;
        private string _aserepVersionInfo;
        private string _aserepVersionMoreInfo;
        private string _selectedModelInfo;
        /// <summary>
        /// Index lists used for multi-selection of refrigerants and power supplies; the
        /// single-selection view models are kept in separate fields.
        /// </summary>
        private List<int> _multipleRefrigerantSelection;
        private List<int> _multiplePowerSupplySelection;
        private SelectionListRowViewModel _nonPackSeelctedModel;
        private string _noPackResultsMessage;
        private string _packSelectionListWarningMessage;
        private RefrigerantViewModel _singleRefrigerantSelection;
        private PowerSupplyViewModel _singlePowerSupplySelection;
        private decimal _requiredCapacity;
        private decimal _minimumCapacity;
        private decimal _requiredCapacityMax;
        private decimal _minimumCapacityMax;
        private decimal _numberOfCompressors;
        private decimal _numberOfModels;
        private PackViewModel _currentPack;
        private string _reqSelectionTitle;
        private string _packResultsTitle;
        private string _packSelectionSpeedOrLoadColumnTitle;
        private string _packSelectionSpeedRangeColumnTitle;
        private string _packResultsSpeedOrLoadColumnTitle;
        private string _temperatureUnit;
        private string _tempDiffUnit;
        private string _pressureUnit;
        private string _capacityUnit;
        private string _sysChargeDiamUnit;
        private string _sysChargeLenUnit;
        private MeasurementUnitViewModel _selectedUnits;
        private bool _isTranscritical;
        private string _location;
        private string _locationDisplayed;
        private AnnualRunningCostViewModel _annualRunningCost;
        private AnnualRunningCostViewModel _annualRunningCostComparison;
        private double _minEvap;
        private double _maxEvap;
        private double _minCond;
        private double _maxCond;
        private double _minTgc;
        private double _maxTgc;
        private double _minFlashTankTemp;
        private double _maxFlashTankTemp;
        private double _minEvapMT;
        private double _maxEvapMT;
        private double _minEvapLT;
        private double _maxEvapLT;
        private decimal _dayElectricityCost;
        private decimal _nightElectricityCost;
        private CurrencyViewModel _selectedCurrency;
        private BitmapImage _daytimeLoadsDiagram;
        private BitmapImage _nighttimeLoadsDiagram;
        private bool _useMinCondComparison;
        private bool _useEvapTempComparison;
        private bool _useSubcoolingComparison;
        private bool _useModelComparison;
        private decimal _comparisonMinCond;
        private decimal _comparisonEvapTemp;
        private decimal _comparisonSubcooling;
        private bool _useCustomLoads;
        private BaseModelViewModel _comparisonModel;
        private bool _systemView;
        private decimal _liquidLineTempRise;
        private bool _useUsefulSuperheat;
        private decimal _usefulSuperheat;
        private decimal _dischargeLinePd;
        private decimal _suctionLinePd;
        private bool _subcoolingIsNegative;
        private bool _condIsCriticalPoint;
        private string _envelopeExportSize;
        private string _documentationUrl;
        private string _sparePartsUrl;
        private FlowDocument _obbemexToolDescription;
        private VersionStatusViewModel _versionStatus;
        private List<FamilyOptionViewModel> _unitFamilies;
        private bool _refrigerantListUpdating;
        private SearchFilterViewModel _searchFilter;

        /// <summary>
        /// The setting must equal the exact, case-sensitive string "true". A stored "True", "1" or
        /// a missing setting all make this false. The check runs on each read, so a changed
        /// configuration is picked up without a restart of the view model.
        /// </summary>
        public bool AllowUpdates => Config.GetSetting("AllowUpdates") == "true";
        public bool ForceAutoUpdateData => Config.GetSetting("ForceAutoUpdateData") == "true";
        public bool AllowAccessToSurvey => Config.GetSetting("AllowAccessToSurvey") == "true";
        /// <summary>
        /// The path is rebuilt on every read, so the result follows the current language. For
        /// example, with language "en" it checks BaseDirectory + `LocalisedFiles\Help\en.pdf`. The
        /// property has no backing field, so bindings only see a new value when a `PropertyChanged`
        /// for "HelpEnabled" is raised, which the language setter does.
        /// </summary>
        public bool HelpEnabled => System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "LocalisedFiles\\Help\\" + Properties.Settings.Default.Language + ".pdf");

        public event EventHandler ViewChanged;

        /// <summary>
        /// Collaborating services have private setters, so only code inside this class can assign
        /// them. Several members below, such as `DecimalSeparator` and `SelectedLanguage`, read
        /// these services, so they must be set before those members are used.
        /// </summary>
        public ISelectDataManager DataManager { get; private set; }
        protected IProjectManager ProjectManager { get; private set; }
        protected IUserManager UserManager { get; private set; }
        public IViewModelFactory ViewModelFactory { get; private set; }
        protected ILanguageProvider LanguageTranslator { get; private set; }
        protected IProjectFileStoreManager ProjectFileStoreManager { get; private set; }
        protected IEnvelopeBitmapGenerator EnvelopeBitmapGenerator { get; private set; }
        protected IAnnualRunningCostBitmapGenerator AnnualRunningCostBitampGenerator { get; private set; }
        protected IVersionManager VersionManager { get; private set; }

        /// <summary>
        /// Colour lookups keyed by string, with private setters so that only this class can replace
        /// the dictionaries.
        /// </summary>
        protected Dictionary<string, string> ErrorColour { get; private set; }
        protected Dictionary<string, string> TableTextColour { get; private set; }

        protected XamlFactory XamlFactory { get; private set; }
        protected ICustomDataManager CustomDataManager { get; private set; }

        protected ImageProvider Images { get; private set; }
        /// <summary>
        /// Replacing the refrigerant display raises `PropertyChanged` through `SetProperty`, unlike
        /// the auto-properties that follow.
        /// </summary>
        public IRefrigerantDisplay Refrigerants {
            get { return _refrigerantDisplay; }
            set { SetProperty(ref _refrigerantDisplay, value); }
        }

        /// <summary>
        /// These are plain auto-properties, so assigning a new sequence raises no change
        /// notification from this setter.
        /// </summary>
        public IEnumerable<IRefrigerantListItem> RefrigerantList { get; set; }
        public IEnumerable<ICustomFamilyViewModel> CustomFamilies { get; set; }

        /// <summary>
        /// These `ObservableCollection`s report item adds and removes to their bindings themselves,
        /// but replacing a whole collection through these auto-setters raises no `PropertyChanged`.
        /// Changing the contents in place keeps existing bindings live.
        /// </summary>
        public ObservableCollection<string> ValveSystemOfUnits { get; set; }
        public ObservableCollection<string> ValveConnectionType { get; set; }
        public ObservableCollection<string> ValveMOPFlag { get; set; }
        public ObservableCollection<string> ValveEqualizerLineType { get; set; }
        public ObservableCollection<string> ValveValveType { get; set; }

        public ObservableCollection<string> ComponentManufacturers { get; set; }
        public ObservableCollection<string> ComponentGroups { get; set; }
        public ObservableCollection<string> ComponentCompressorModels { get; set; }

        public ObservableCollection<RecentFile> RecentFiles { get; set; }
        public ObservableCollection<LanguageViewModel> Languages { get; set; }
        public ObservableCollection<string> ErpFilter { get; set; }
        public ObservableCollection<string> EviSetupFilter { get; set; }
        public ObservableCollection<PowerSupplyViewModel> PowerSupplies { get; set; }
        public ObservableCollection<string> ModelsFilter { get; set; }
        public ObservableCollection<SelectionListRowViewModel> SelectionListRows { get; set; }
        public ObservableCollection<string> CycleOption { get; set; }
        /// <summary>
        /// A WPF `ListCollectionView` gives sorting, filtering and current-item tracking over a
        /// list. Its setter raises no notification either, so it should be assigned before the view
        /// binds to it.
        /// </summary>
        public ListCollectionView SelectionListRowsView { get; set; }

        public ObservableCollection<DesktopEnvelopeKeyItemViewModel> EnvelopeKeyItems { get; set; }
        public ObservableCollection<MotorCodeViewModel> MotorCodes { get; set; }

        public ObservableCollection<TableNameViewModel> TableNames { get; set; }

        public ObservableCollection<RefrigerantViewModel> PackRefrigerants { get; set; }
        public ObservableCollection<PowerSupplyViewModel> PackPowerSupplies { get; set; }
        public ObservableCollection<MeasurementUnitViewModel> Units { get; set; }
        public ObservableCollection<string> Locations { get; set; }
        public ObservableCollection<CurrencyViewModel> Currencies { get; set; }
        public ObservableCollection<BaseModelViewModel> ComparisonModels { get; set; }

        public ObservableCollection<string> EnvelopeExportSizes { get; set; }
        public ObservableCollection<CSVFormatViewModel> CSVFormatOption { get; set; }

        /// <summary>
        /// The setter writes the field directly instead of calling `SetProperty`, so bound controls
        /// are not told when the value changes.
        /// </summary>
        public bool SoundDataVisible {
            get { return _soundDataVisible; }
            set { _soundDataVisible = value; }
        }

        public string UpdateTime {
            get { return _updateTime; }
            set { SetProperty(ref _updateTime, value); }
        }

        /// <summary>
        /// The download status properties all notify on change, so a progress display bound to them
        /// updates as each value is written.
        /// </summary>
        public string DownloadInfo {
            get { return _downloadInfo; }
            set { SetProperty(ref _downloadInfo, value); }
        }
        public string ImageDownloadPrepInfo {
            get { return _imageDownloadPrepInfo; }
            set { SetProperty(ref _imageDownloadPrepInfo, value); }
        }
        public int DownloadProgressInfo {
            get { return _downloadProgressInfo; }
            set { SetProperty(ref _downloadProgressInfo, value); }
        }
        public int DownloadFailCount {
            get { return _downloadFailCount; }
            set { SetProperty(ref _downloadFailCount, value); }
        }

        public string DownloadFailMessage {
            get { return _downloadFailMessage; }
            set { SetProperty(ref _downloadFailMessage, value); }
        }

        /// <summary>
        /// The bill of materials view model is replaced as a whole; `SetProperty` raises
        /// notification only when the reference differs.
        /// </summary>
        public BillOfMaterialViewModel BillOfMaterial {
            get { return _billOfMaterial; }
            set { SetProperty(ref _billOfMaterial, value); }
        }

        /// <summary>
        /// The return value of `SetProperty` is ignored, so `StatusUpdated(true)` runs on every
        /// assignment, even when the same value is written again. The same pattern holds for the
        /// other component and valve selectors below.
        /// </summary>
        public string SelectedComponentManufacturer {
            get { return _selectedComponentManufacturer; }
            set {
                SetProperty(ref _selectedComponentManufacturer, value);
                StatusUpdated(true);
            }
        }
        public string SelectedComponentGroup {
            get { return _selectedComponentGroup; }
            set {
                SetProperty(ref _selectedComponentGroup, value);
                StatusUpdated(true);
            }
        }
        public string SelectedComponentCompressorModel {
            get { return _selectedComponentCompressorModel; }
            set {
                SetProperty(ref _selectedComponentCompressorModel, value);
                StatusUpdated(true);
            }
        }

        /// <summary>
        /// The valve filters are stored as integers and, like the component selectors, call
        /// `StatusUpdated(true)` after each write whether or not the value changed.
        /// </summary>
        public int SelectedValveConnectionType {
            get { return _selectedValveConnectionType; }
            set {
                SetProperty(ref _selectedValveConnectionType, value);
                StatusUpdated(true);
            }
        }
        public int SelectedValveSystemOfUnits {
            get { return _selectedValveSystemOfUnits; }
            set {
                SetProperty(ref _selectedValveSystemOfUnits, value);
                StatusUpdated(true);
            }
        }
        public int SelectedValveMOPFlag {
            get { return _selectedValveMOPFlag; }
            set {
                SetProperty(ref _selectedValveMOPFlag, value);
                StatusUpdated(true);
            }
        }
        public int SelectedValveEqualizerType {
            get { return _selectedValveEqualizerType; }
            set {
                SetProperty(ref _selectedValveEqualizerType, value);
                StatusUpdated(true);
            }
        }
        public int SelectedValveValveType {
            get { return _selectedValveValveType; }
            set {
                SetProperty(ref _selectedValveValveType, value);
                StatusUpdated(true);
            }
        }

        /// <summary>
        /// Each label property notifies on change, so text recomputed elsewhere in the class
        /// refreshes the bound labels.
        /// </summary>
        public string KeyEvaporatingTemperature {
            get { return _keyEvaporatingTemperature; }
            set { SetProperty(ref _keyEvaporatingTemperature, value); }
        }
        public string KeyEvaporatingPressure {
            get { return _keyEvaporatingPressure; }
            set { SetProperty(ref _keyEvaporatingPressure, value); }
        }
        public string KeySuctGasReturn {
            get { return _keySuctGasReturn; }
            set { SetProperty(ref _keySuctGasReturn, value); }
        }
        public string KeySuctSuperheat {
            get { return _keySuctSuperheat; }
            set { SetProperty(ref _keySuctSuperheat, value); }
        }
        public string KeyCondensingTemperature {
            get { return _keyCondensingTemperature; }
            set { SetProperty(ref _keyCondensingTemperature, value); }
        }
        public string KeyCondensingTemperatureBubble {
            get { return _keyCondensingTemperatureBubble; }
            set { SetProperty(ref _keyCondensingTemperatureBubble, value); }
        }
        public string KeyCondensingPressure {
            get { return _keyCondensingPressure; }
            set { SetProperty(ref _keyCondensingPressure, value); }
        }
        public string KeySubcooling {
            get { return _keySubcooling; }
            set { SetProperty(ref _keySubcooling, value); }
        }
        public string KeyLiquidTemperature {
            get { return _keyLiquidTemperature; }
            set { SetProperty(ref _keyLiquidTemperature, value); }
        }

        public string KeyMidPoint {
            get { return _keyMidPoint; }
            set { SetProperty(ref _keyMidPoint, value); }
        }
        public string KeyDewPoint {
            get { return _keyDewPoint; }
            set { SetProperty(ref _keyDewPoint, value); }
        }
        public string KeyLTCondensingToolTip {
            get { return _keyLTCondensingToolTip; }
            set { SetProperty(ref _keyLTCondensingToolTip, value); }
        }
        /// <summary>
        /// Notifies on change, so controls bound to it can switch their enabled state.
        /// </summary>
        public bool EvapPressureEnabled {
            get { return _evapPressureEnabled; }
            set { SetProperty(ref _evapPressureEnabled, value); }
        }
        /// <summary>
        /// Changing the model type name also triggers `StatusUpdated(true)`, on the same terms as
        /// the component and valve selectors.
        /// </summary>
        public string SelectionListModelTypeName {
            get { return _selectionListModelTypeName; }
            set {
                SetProperty(ref _selectionListModelTypeName, value);
                StatusUpdated(true);
            }
        }
        /// <summary>
        /// Writes are ignored while `_loadingInProgress` is true. For example, if it was false
        /// before a load starts and code sets it to true during the load, it stays false
        /// afterwards. No change notification is raised in either case.
        /// </summary>
        public bool ModelUpdated {
            get { return _modelUpdated; }
            set { if (!_loadingInProgress) { _modelUpdated = value; } }
        }
        /// <summary>
        /// Plain auto-properties holding the last file name and folder used for saving; they are
        /// not persisted to settings.
        /// </summary>
        public string LastFileNameSaved { get; set; }
        public string LastSaveDirectory { get; set; }
        /// <summary>
        /// The value lives in application `Settings` rather than in a field, and `Save()` runs on
        /// every set, so it survives a restart. The settings are saved before the notifications are
        /// raised, so bound readers get the stored value. Both names are raised because
        /// `CurrentProjectHasSaveLocation` is computed from this property. Notification happens
        /// even when the same path is written again.
        /// </summary>
        public string CurrentFileSaveLocation {
            get { return Properties.Settings.Default.CurrentSaveLocation; }
            set {
                Properties.Settings.Default.CurrentSaveLocation = value;
                Properties.Settings.Default.Save();
                RaisePropertyChanged("CurrentFileSaveLocation");
                RaisePropertyChanged("CurrentProjectHasSaveLocation");
            }
        }

        /// <summary>
        /// True for any non-null, non-empty path; a string of only spaces counts as having a save
        /// location.
        /// </summary>
        public bool CurrentProjectHasSaveLocation {
            get { return !string.IsNullOrEmpty(CurrentFileSaveLocation); }
        }

        public UserDetailsViewModel UserDetails {
            get { return _userDetails; }
            set {
                SetProperty(ref _userDetails, value);
            }
        }

        public ProjectDetailsViewModel ProjectDetails {
            get { return _projectDetails; }
            set {
                SetProperty(ref _projectDetails, value);
            }
        }

        public string SpeedLabel {
            get { return _speedLabel; }
            set { SetProperty(ref _speedLabel, value); }
        }

        public string FamiliesTitle {
            get { return _familiesTitle; }
            set { SetProperty(ref _familiesTitle, value); }
        }

        public string ConditionsTitle {
            get { return _conditionsTitle; }
            set { SetProperty(ref _conditionsTitle, value); }
        }

        public string DisplayTitle {
            get { return _displayTitle; }
            set { SetProperty(ref _displayTitle, value); }
        }

        /// <summary>
        /// The getter finds the entry whose `Code` equals the stored language, using an ordinal,
        /// case-sensitive comparison. If none matches it falls back to the first entry, and it
        /// returns null when `Languages` is empty. `Languages` must be assigned before this is
        /// read, or the loop dereferences null.
        /// </summary>
        public LanguageViewModel SelectedLanguage {
            get {
                var culture = Properties.Settings.Default.Language;
                foreach (var langModelItem in this.Languages) {
                    if (string.Equals(culture, langModelItem.Code))
                        return langModelItem;
                }
                return this.Languages.FirstOrDefault();
            }
            // `value` must not be null because its `Code` is read straight away. Selecting the
            // language that is already stored does nothing: no save, no notifications, no status
            // update.
            set {
                if (value.Code != Properties.Settings.Default.Language) {
                    // The setting is saved before the lines below, so the `SelectedLanguage`
                    // getter they call already resolves against the new code. If the new code is
                    // missing from `Languages`, that getter falls back to the first entry. In that
                    // case the separator and factory get the first entry's code, while `Settings`
                    // and the translator keep `value.Code`.
                    Properties.Settings.Default.Language = value.Code;
                    Properties.Settings.Default.Save();
                    LanguageTranslator.CurrentLanguage = value.Code;
                    // Both the decimal separator and the factory language come from the newly
                    // stored language. Changing the language therefore also re-derives the number
                    // format pushed to the factory.
                    SetDecimalSeparatorFromLanguage(SelectedLanguage.Code);
                    ViewModelFactory.SelectedLanguage = SelectedLanguage.Code;
                    
                    // `HelpEnabled` is raised together with the language because the help file
                    // path it checks is built from the language code.
                    RaisePropertyChanged("SelectedLanguage");
                    RaisePropertyChanged("HelpEnabled");
                    StatusUpdated(true);
                    // The Obbemex tool description is only rebuilt in component view. Other views
                    // keep whatever text they had until it is set again.
                    if (IsComponentView) { SetObbemexToolDescription(); }
                }
            }
        }

        /// <summary>
        /// Unlike the selection filters, a CSV format change calls `StatusUpdated` with false. It
        /// also runs on every write, because the result of `SetProperty` is not checked.
        /// </summary>
        public CSVFormatViewModel SelectedCSVFormat {
            get { return _selectedCSVformat; }
            set {
                SetProperty(ref _selectedCSVformat, value);
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// The method scans all .NET cultures for the first one whose two-letter ISO language name
        /// equals `code`, and uses that culture's number decimal separator. Any code with no match
        /// falls back to ".", including a region-qualified name such as "en-GB", which is never
        /// equal to a two-letter name. For example, "en" gives "." and an unknown "xx" also gives
        /// ".".
        /// </summary>
        private void SetDecimalSeparatorFromLanguage(string code) {
            var cultureInfo = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures).FirstOrDefault(c => c.TwoLetterISOLanguageName == code);
            DecimalSeparator = cultureInfo != null ? cultureInfo.NumberFormat.NumberDecimalSeparator : ".";
        }

        /// <summary>
        /// The factory is updated before the field, and only if it has been assigned. This lets the
        /// separator be set before the factory exists without throwing. The factory receives the
        /// value even when it equals the current one, while the binding notification fires only on
        /// an actual change.
        /// </summary>
        public string DecimalSeparator {
            get { return _decimalSeparator; }
            set {
                if (ViewModelFactory != null) { ViewModelFactory.DecimalSeparator = value; }
                SetProperty(ref _decimalSeparator, value);
            }
        }

        /// <summary>
        /// Both flags are fixed at false, so any control bound to them always sees them as
        /// unavailable.
        /// </summary>
        public bool OutputCompareToolAvailable => false;
        public bool ShowDataFrameTool => false;
    }
}

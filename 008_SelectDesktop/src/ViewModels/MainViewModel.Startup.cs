/*
 * Startup and settings part of MainViewModel. The constructor builds the repositories, managers
 * and factories, sharing single repository instances between them, and creates every bound
 * collection empty. Most property setters call SetProperty and then StatusUpdated(false), so an
 * edit both notifies bindings and triggers a status update. Initialise and Reload mark the
 * condition flags as changed, then run the setup steps in a fixed order. During those steps
 * SetupConditionsAndFamilies holds _loadingInProgress true, so the SystemView setter's side
 * effects are skipped. Family groups get their event handlers detached before the family structure
 * is rebuilt and attached again afterwards.
 */
using System;
using System.Linq;
using SelectBusiness.ViewModels;
using System.Windows.Documents;
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Families;
using SelectBusiness.SelectObjects;
using SelectDesktop.Properties;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using DataManager.Concrete;
using DevExpress.Mvvm;
using SelectBusiness.Concrete;
using SelectDesktop.Tools;
using SelectDesktop.ViewModels.Families;
using FileReader.Concrete;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        #region PirncipalProperties
        /// <summary>
        /// These three setters only store the value and raise change notification; unlike most
        /// setters in this class they do not call StatusUpdated.
        /// </summary>
        public double MaxEvapMT
        {
            get { return _maxEvapMT; }
            set { SetProperty(ref _maxEvapMT, value, "MaxEvapMT"); }
        }
        public double MinEvapLT
        {
            get { return _minEvapLT; }
            set { SetProperty(ref _minEvapLT, value, "MinEvapLT"); }
        }
        public double MaxEvapLT
        {
            get { return _maxEvapLT; }
            set { SetProperty(ref _maxEvapLT, value, "MaxEvapLT"); }
        }
        #endregion
        private DateTime _lastUiChange = DateTime.Now;
        /// <summary>
        /// Field initialisers run before the constructor body, so these starting values are in
        /// place before any setup step below reads them.
        /// </summary>
        private bool _recalculateCond = true;
        private decimal _maxSpeed = 70m;
        private string _speedBoxMask = "d";
        private decimal _condAboveAmbient = 5m;
        private decimal _minCondensing = 25m;
        private decimal _dayLoad = 5M;
        private decimal _nightLoad = 0.667m;
        private string _prevUpdatedRefrigerant = "";
        /// <summary>
        /// The same projectRepo, userRepo and customDataRepo instances are handed to
        /// ProjectManager, UserManager, ViewModelFactory, ProjectFileStoreManager and
        /// CustomDataManager, so all of them work on shared repository state.
        /// </summary>
        public MainViewModel()
        {
            var projectRepo = new DesktopProjectRepository();
            var userRepo = new DesktopUserRepository();
            var customDataRepo = new CustomDataFileRepository();
            // Runs before ViewModelFactory is built, because DecimalSeparator is passed into its
            // constructor.
            SetDecimalSeparatorFromLanguage(Settings.Default.Language);
            // The explicit cast to ISelectData throws InvalidCastException if the singleton does
            // not implement that interface.
            DataManager = new SelectDataManager((ISelectData)FileReader.Concrete.SelectData.Instance);
            ProjectManager = new ProjectManager(projectRepo, DataManager, customDataRepo);
            UserManager = new UserManager(userRepo);
            // LanguageTranslator must be set here, before XamlFactory and the translated labels
            // below use it.
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            ViewModelFactory = new ViewModelFactory(projectRepo, DataManager, userRepo, ProjectManager, customDataRepo, DecimalSeparator);
            ProjectFileStoreManager = new ProjectFileStoreManager(new ProjectFileStore(), projectRepo, ProjectManager);
            EnvelopeBitmapGenerator = new EnvelopeBitmapGenerator(ViewModelFactory);
            AnnualRunningCostBitampGenerator = new AnnualRunningCostBitmapGenerator(ViewModelFactory);
            VersionManager = new VersionManager(DataManager);
            // Both colour sets are read before XamlFactory is created, since it receives them as
            // constructor arguments.
            ErrorColour = ColourProvider.GetErrorColours();
            TableTextColour = ColourProvider.GetTableTextColours();
            XamlFactory = new XamlFactory(LanguageTranslator, ErrorColour, TableTextColour);
            CustomDataManager = new CustomDataManager(customDataRepo, DataManager);
            CustomUnitsAvailable = false;
            ViewModelFactory.SelectedLanguage = Settings.Default.Language;
            // The default save folder is the user's Personal (Documents) folder.
            LastSaveDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Wide starting limits: -1000 to 1000 for evaporating and condensing temperatures, 0
            // to 1000 for system pressure drop.
            MaxAmbient = 1000m;
            MinEvap = -1000D;
            MaxEvap = 1000D;
            MinCond = -1000D;
            MaxCond = 1000D;
            MinSystemPressureDrop = 0D;
            MaxSystemPressureDrop = 1000D;
            // Labels are translated once with the saved language code; the requirement tool tip
            // reuses the translated requirement label text.
            SystemPressureDropLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.SystemPressureDrop]");
            RequirementLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.Requirement]");            
            RequirementCompleteLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.Requirement]");
            MinRequirementLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MinimumCapacity]");
            MinRequirementCompleteLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MinimumCapacity]");
            CapacityLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.Capacity]");
            RequirementToolTip = RequirementLabel;
            RefrigerantList = new ObservableCollection<RefrigerantListItem>();
            PackRefrigerants = new ObservableCollection<RefrigerantViewModel>();
            _multipleRefrigerantSelection = new List<int>();
            ComparisonModels = new ObservableCollection<BaseModelViewModel>();
            PackPowerSupplies = new ObservableCollection<PowerSupplyViewModel>();
            _multiplePowerSupplySelection = new List<int>();
            PowerSupplyList = new ObservableCollection<PowerSupplyListItem>();
            ModelsFilter = new ObservableCollection<string>();
            ErpFilter = new ObservableCollection<string>();
            EviSetupFilter = new ObservableCollection<string>();
            CycleOption = new ObservableCollection<string>();
            CustomFamilies = new ObservableCollection<CustomFamilyOptionViewModel>();
            ValveConnectionType = new ObservableCollection<string>();
            ValveEqualizerLineType = new ObservableCollection<string>();
            ValveMOPFlag = new ObservableCollection<string>();
            ValveSystemOfUnits = new ObservableCollection<string>();
            ValveValveType = new ObservableCollection<string>();
            ComponentManufacturers = new ObservableCollection<string>();
            ComponentGroups = new ObservableCollection<string>();
            ComponentCompressorModels = new ObservableCollection<string>();
            Performance = new PerformanceViewModel();
            SelectionListRows = new ObservableCollection<SelectionListRowViewModel>();
            MotorCodes = new ObservableCollection<MotorCodeViewModel>();
            TableNames = new ObservableCollection<TableNameViewModel>();
            EnvelopeKeyItems = new ObservableCollection<DesktopEnvelopeKeyItemViewModel>();
            CustomFamilies = new ObservableCollection<CustomFamilyOptionViewModel>();
            Locations = new ObservableCollection<string>();
            Currencies = new ObservableCollection<CurrencyViewModel>();
            CustomLoadIntervals = new ObservableCollection<CustomLoadIntervalItem>();
            SelectionListSortColumn = -1;
            RecentFiles = new ObservableCollection<RecentFile>();
            // Only these three fixed sizes are offered, and the first, 640x480, becomes the
            // initial selection.
            EnvelopeExportSizes = new ObservableCollection<string>
            {
                "640x480",
                "800x600",
                "1024x768"
            };
            EnvelopeExportSize = EnvelopeExportSizes[0];
            // Each file status string is replaced in place with its translation in the saved
            // language before any binding reads it.
            VersionStatus = ViewModelFactory.GetInvalidDataFileStatuses();
            CSVFormatOption = new ObservableCollection<CSVFormatViewModel>();
            
            foreach (var fileStatus in VersionStatus.FileStatuses)
            {
                fileStatus.Status = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, fileStatus.Status);
            }                        

            // Recent files and combo box keys are loaded after all collections exist; the default
            // images are loaded last.
            RefreshRecentFiles();
            UpdateComboBoxKeys();
            Images = new ImageProvider();
            Images.LoadDefaultImages();
        }
        #region BaseModel
        public decimal ComparisonMinCond
        {
            get { return _comparisonMinCond; }
            set
            {
                // The return value of SetProperty is ignored, so StatusUpdated runs even when the
                // new value equals the old one.
                SetProperty(ref _comparisonMinCond, value, "ComparisonMinCond");
                StatusUpdated(false);
            }
        }
        public decimal ComparisonEvapTemp
        {
            get { return _comparisonEvapTemp; }
            set
            {
                SetProperty(ref _comparisonEvapTemp, value, "ComparisonEvapTemp");
                StatusUpdated(false);
            }
        }
        public decimal ComparisonSubcooling
        {
            get { return _comparisonSubcooling; }
            set
            {
                SetProperty(ref _comparisonSubcooling, value, "ComparisonSubcooling");
                StatusUpdated(false);
            }
        }
        #endregion
        public bool UseCustomLoads
        {
            get { return _useCustomLoads; }
            // Toggling custom loads triggers a status update just like the cost and comparison
            // inputs do.
            set { SetProperty(ref _useCustomLoads, value, "UseCustomLoads"); StatusUpdated(false); }
        }
        /// <summary>
        /// Plain auto-property: assigning a new sequence raises no change notification, unlike the
        /// properties around it.
        /// </summary>
        public IEnumerable<ICustomLoadInterval> CustomLoadIntervals { get; set; }
        //Set refrigerant independant options for comparison
        public BaseModelViewModel ComparisonModel
        {
            get { return _comparisonModel; }
            set
            {
                // Replacing the comparison model updates the status; UseModelComparison relies on
                // this setter when it resets the model.
                SetProperty(ref _comparisonModel, value, "ComparisonModel");
                StatusUpdated(false);
            }
        }
        public decimal LiquidLineTempRise
        {
            get { return _liquidLineTempRise; }
            set
            {
                SetProperty(ref _liquidLineTempRise, value, "LiquidLineTempRise");
                StatusUpdated(false);
            }
        }        
        #region Right hand panel
        public decimal DayElectricityCost
        {
            get { return _dayElectricityCost; }
            // Changing either electricity rate or the currency triggers a status update.
            set { SetProperty(ref _dayElectricityCost, value, "DayElectricityCost"); StatusUpdated(false); }
        }
        public decimal NightElectricityCost
        {
            get { return _nightElectricityCost; }
            set { SetProperty(ref _nightElectricityCost, value, "NightElectricityCost"); StatusUpdated(false); }
        }
        public CurrencyViewModel SelectedCurrency
        {
            get { return _selectedCurrency; }
            set { SetProperty(ref _selectedCurrency, value, "SelectedCurrency"); StatusUpdated(false); }
        }
        /// <summary>
        /// The two load diagrams only notify bindings and do not trigger a status update.
        /// </summary>
        public BitmapImage DaytimeLoadsDiagram
        {
            get
            {
                return _daytimeLoadsDiagram;
            }
            set
            {
                SetProperty(ref _daytimeLoadsDiagram, value, "DaytimeLoadsDiagram");
            }
        }
        public BitmapImage NighttimeLoadsDiagram
        {
            get
            {
                return _nighttimeLoadsDiagram;
            }
            set
            {
                SetProperty(ref _nighttimeLoadsDiagram, value, "NighttimeLoadsDiagram");
            }
        }
        #endregion
        #region Tooling tab
        public bool UseMinCondComparison
        {
            get { return _useMinCondComparison; }
            set
            {
                // Turning the option off resets ComparisonMinCond to MinCondensing, and that
                // setter itself calls StatusUpdated, so both branches end with a status update.
                SetProperty(ref _useMinCondComparison, value, "UseMinCondComparison");
                if (!value)
                {
                    ComparisonMinCond = MinCondensing;
                }
                else
                {
                    StatusUpdated(false);
                }
            }
        }

        public bool UseEvapTempComparison
        {
            get { return _useEvapTempComparison; }
            set
            {
                // Same pattern: switching off copies EvaporatingTemperature back into
                // ComparisonEvapTemp, whose setter performs the status update.
                SetProperty(ref _useEvapTempComparison, value, "UseEvapTempComparison");
                if (!value)
                {
                    ComparisonEvapTemp = EvaporatingTemperature;
                }
                else
                {
                    StatusUpdated(false);
                }
            }
        }
        public bool UseSubcoolingComparison
        {
            get { return _useSubcoolingComparison; }
            set
            {
                // Switching off restores ComparisonSubcooling from Subcooling; the status update
                // comes through that setter.
                SetProperty(ref _useSubcoolingComparison, value, "UseSubcoolingComparison");
                if (!value)
                {
                    ComparisonSubcooling = Subcooling;
                }
                else
                {
                    StatusUpdated(false);
                }
            }
        }
        public bool UseModelComparison
        {
            get { return _useModelComparison; }
            set
            {
                // When switched off, the comparison model is reset to the ComparisonModels entry
                // whose Index matches the selected base model. If no entry matches, nothing is
                // assigned and no status update happens. SelectedBaseModel and its BaseModel are
                // dereferenced for every item, so both must be non-null whenever the list has
                // entries.
                SetProperty(ref _useModelComparison, value, "UseModelComparison");
                if (!value)
                {
                    foreach (BaseModelViewModel m in ComparisonModels)
                    {
                        if (m.Index == SelectedBaseModel.BaseModel.Index)
                        {
                            ComparisonModel = m;
                            break;
                        }
                    }
                }
                else
                {
                    StatusUpdated(false);
                }
            }
        }
        #endregion
        public bool SystemView
        {
            get { return _systemView; }
            set
            {
                SetProperty(ref _systemView, value, "SystemView");
                // While SetupConditionsAndFamilies holds _loadingInProgress true, the value is
                // stored and notified without clearing the system view or updating the status.
                if (!_loadingInProgress)
                {
                    if (!value)
                    {
                        ClearSystemView(true);
                    }
                    else
                    {
                        StatusUpdated(false);
                    }
                }                
            }
        }
        public bool UseUsefulSuperheat
        {
            get { return _useUsefulSuperheat; }
            set
            {
                // Turning the option on seeds UsefulSuperheat from SuctionSuperheat, and that
                // setter calls StatusUpdated; turning it off calls StatusUpdated directly. Either
                // way the status is updated once.
                SetProperty(ref _useUsefulSuperheat, value, "UseUsefulSuperheat");

                if (value)
                {
                    UsefulSuperheat = SuctionSuperheat;
                }
                else
                {
                    StatusUpdated(false);
                }
            }
        }
        public decimal UsefulSuperheat
        {
            get { return _usefulSuperheat; }
            set 
            { 
                SetProperty(ref _usefulSuperheat, value, "UsefulSuperheat");
                StatusUpdated(false);
            }
        }
        #region Hiden control properties
        public decimal DischargeLinePd
        {
            get { return _dischargeLinePd; }
            set 
            { 
                // Setting the discharge line value also forces UseSGR on and UseSubcooling off
                // before the status update, so the update sees the new flags.
                SetProperty(ref _dischargeLinePd, value, "DischargeLinePd");
                UseSGR = true;
                UseSubcooling = false;
                StatusUpdated(false);
            }
        }
        public decimal SuctionLinePd
        {
            get { return _suctionLinePd; }
            set 
            { 
                // Like DischargeLinePd, but it also marks SuctionIsUpdated before switching UseSGR
                // on and UseSubcooling off.
                SetProperty(ref _suctionLinePd, value, "SuctionLinePd");
                SuctionIsUpdated = true;
                UseSGR = true;
                UseSubcooling = false;
                StatusUpdated(false);
            }
        }
        /// <summary>
        /// Display flags only: setting them notifies bindings without triggering a status update.
        /// </summary>
        public bool SubcoolingIsNegative
        {
            get { return _subcoolingIsNegative; }
            set { SetProperty(ref _subcoolingIsNegative, value, "SubcoolingIsNegative"); }
        }
        public bool CondIsCriticalPoint
        {
            get { return _condIsCriticalPoint; }
            set { SetProperty(ref _condIsCriticalPoint, value, "CondIsCriticalPoint"); }
        }
        #endregion
        #region Overflow menu
        public string EnvelopeExportSize
        {
            get { return _envelopeExportSize; }
            set { SetProperty(ref _envelopeExportSize, value, "EnvelopeExportSize"); }
        }
        public string DocumentationUrl
        {
            get { return _documentationUrl; }
            // Also raises change for DocumentationUrlAvailable, so controls bound to availability
            // refresh when the URL changes.
            set { SetProperty(ref _documentationUrl, value, "DocumentationUrl"); RaisePropertyChanged("DocumentationUrlAvailable"); }
        }
        public string SparePartsUrl
        {
            get { return _sparePartsUrl; }
            // Also raises change for SparePartsUrlAvailable alongside the URL itself.
            set { SetProperty(ref _sparePartsUrl, value, "SparePartsUrl"); RaisePropertiesChanged("SparePartsUrlAvailable"); }
        }
        #endregion
        public FlowDocument ObbemexToolDescription
        {
            get { return _obbemexToolDescription; }
            set { SetProperty(ref _obbemexToolDescription, value, "ObbemexToolDescription"); }
        }
        public VersionStatusViewModel VersionStatus
        {
            get { return _versionStatus; }
            set { SetProperty(ref _versionStatus, value, "VersionStatus"); }
        }
        public List<FamilyOptionViewModel> UnitFamilies
        {
            get
            {
                // Built lazily on the first read and returned as-is on later reads while
                // _unitFamilies stays non-null. It keeps condensing-unit families plus any family
                // flagged IsHlr, and passes an empty selection list to GetFamilyOptions.
                if (_unitFamilies == null)
                {
                    _unitFamilies = new List<FamilyOptionViewModel>();
                    var familyOptions = ViewModelFactory.GetFamilyOptions();
                    var selectedIndexes = new List<int>();
                    _unitFamilies.AddRange(GetFamilyOptions(familyOptions.AllFamilies.Where(f => f.FamilyKind == FamilyKind.CondensingUnit || f.IsHlr).ToList(), selectedIndexes));
                }
                return _unitFamilies;
            }
        }

        public bool PatchDownloadsEnabled
        {
            get
            {
               return true;
            }
        }

        public bool ShowRefChargeCalculator
        {
            get { return true; }
        }

        /// <summary>
        /// Creates the project for the given user, loads its details into this view model, clears
        /// the save path so a later save has no target file, and clears ModelUpdated.
        /// </summary>
        public void NewProject(Guid userId)
        {
            ProjectFileStoreManager.NewProject(userId);
            LoadProjectDetails();
            CurrentFileSaveLocation = string.Empty;
            ModelUpdated = false;
        }

        /// <summary>
        /// Every update flag and TableNeedsReCalc is set true before setup, so the first status
        /// update treats all conditions as changed. SetupLanguages runs ahead of the family setup,
        /// whose group names are translated with LanguageTranslator.CurrentLanguage.
        /// </summary>
        public void Initialise()
        {
            CondIsUpdated = true;
            EvapIsUpdated = true;
            SuctionIsUpdated = true;
            SubcoolingOrLiqTempIsUpdated = true;
            TableNeedsReCalc = true;
            
            SetupLanguages();
            SetupMeasurementUnits();
            SetupConditionsAndFamilies(true);
            SetupPack();
            SetupAnnualRunningCost();
            SetupPanelTitles();
            SetupSearchFilter();
            StatusUpdated(false);
            // ModelUpdated and _modelStateDirty are cleared after StatusUpdated, so they end false
            // whatever the setup steps set them to.
            ModelUpdated = false;

            _lastUiChange = DateTime.Now;
            _modelStateDirty = false;
        }

        /// <summary>
        /// Unlike Initialise, this skips language and unit setup and first hides the annual running
        /// cost and pack panels. It then rebuilds conditions, families, pack, running cost, titles
        /// and search filter in the same order.
        /// </summary>
        public void Reload()
        {
            CondIsUpdated = true;
            EvapIsUpdated = true;
            SuctionIsUpdated = true;
            SubcoolingOrLiqTempIsUpdated = true;
            TableNeedsReCalc = true;
            
            ShowAnnualRunningCost = false;
            ShowPackAnnualRunningCost = false;
            ShowPack = false;

            SetupConditionsAndFamilies(true);            
            SetupPack();
            SetupAnnualRunningCost();
            SetupPanelTitles();
            SetupSearchFilter();
            StatusUpdated(false);
            ModelUpdated = false;
            _lastUiChange = DateTime.Now;
            _modelStateDirty = false;
        }

        protected void SetupLanguages()
        {
            // Copies the available languages into a new collection. It selects the one whose code
            // matches the saved setting and leaves SelectedLanguage unchanged if none matches.
            var langs = LanguageTranslator.GetAvailableLanguages();
            var observableLanguages = new ObservableCollection<LanguageViewModel>();
            foreach (var language in langs)
            {
                observableLanguages.Add(language);
            }
            Languages = observableLanguages;
            LanguageViewModel newLanguage = Languages.FirstOrDefault(l => l.Code == Settings.Default.Language);
            if (newLanguage != null) 
                SelectedLanguage = newLanguage;
            LanguageTranslator.ReloadLanguageData();
            RaisePropertyChanged("Languages");
        }

        protected void SetupMeasurementUnits()
        {
            // If several units match UserDetails.Units, the last match wins; if none match,
            // SelectedUnits becomes null.
            var units = ViewModelFactory.GetAvailableUnits();
            var observableUnits = new ObservableCollection<MeasurementUnitViewModel>();
            MeasurementUnitViewModel selected = null;
            foreach (var unit in units)
            {
                observableUnits.Add(unit);
                if (unit.Units == UserDetails.Units)
                {
                    selected = unit;
                }
            }
            Units = observableUnits;
            SelectedUnits = selected;
            RaisePropertiesChanged("Units");
        }

        public void SetupConditionsAndFamilies(bool setupFamilies)
        {
            // The flag stays set across display, family and condition setup so property setters
            // reached during loading can skip their side effects. View is assigned first because
            // the family setup depends on the view held in the settings.
            _loadingInProgress = true;
            var conditionsSettings = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            View = conditionsSettings.View;
            SetupDisplay(conditionsSettings);
            if (setupFamilies)
            {
                SetupFamilies(conditionsSettings);
            }
            SetupConditions(conditionsSettings);
            _loadingInProgress = false;
        }

        public void SetupDisplay(ConditionsSettingsViewModel conditionsSettings)
        {
            // A null argument makes the method fetch the current project's condition settings
            // itself.
            if (conditionsSettings == null)
            {
                conditionsSettings = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            }
            Display = new DisplayViewModel(conditionsSettings);
        }

        public void SetupFamilies(ConditionsSettingsViewModel conditionsSettings)
        {
            // The family structure is built for the view stored in the condition settings, then
            // the saved ShowCustomFamilies choice is applied.
            var familySettings = ViewModelFactory.GetFamilySettingsForCurrentProject(UserDetails.UserId);
            var familyOptions = ViewModelFactory.GetFamilyOptions();
            SetupFamilyStructure(familySettings, familyOptions, conditionsSettings.View);
            ShowCustomFamilies = familySettings.ShowCustomFamilies;
        }

        protected void SetupFamilyStructure(FamilySettingsViewModel familySettings, FamilyOptionsViewModel familyOptions, ProductGroup view)
        {
            // Old handlers are detached before the new structure replaces Families, so groups from
            // the previous structure no longer call back into this view model.
            ClearFamilyEventHandlers();
            var structure = new FamilyOptionDisplayViewModel(familySettings.Structure);
            switch (view)
            {
                // Only the Compressors view loads the user's custom families; the other views
                // leave CustomFamilies as it is. Any other ProductGroup value fills no sections
                // but still subscribes to and installs the structure.
                case ProductGroup.Compressors:
                    SetupFamilyOptionsForSelectedView(FamilyKind.Compressor, structure.CompressorSections, familyOptions, familySettings);
                    var customFamilies = ViewModelFactory.GetCustomFamiliesForUser(UserDetails.UserId);
                    CustomFamilies = GetCustomFamilyOptions(customFamilies, familySettings.SelectedCustomFamilyIndexes);
                    RaisePropertyChanged("CustomFamilies");
                    RaisePropertyChanged("CustomFamiliesAvailable");
                    break;
                case ProductGroup.CondensingUnits:
                    SetupFamilyOptionsForSelectedView(FamilyKind.CondensingUnit, structure.CondensingUnitSections, familyOptions, familySettings);
                    break;
                case ProductGroup.Components:
                    SetupFamilyOptionsForSelectedView(FamilyKind.Component, structure.ComponentSections, familyOptions, familySettings);
                    break;
            }
            structure.Updated += Families_Updated;
            Families = structure;
        }

        private void Families_Updated(object sender, EventArgs e)
        {
            StatusUpdated(false);
        }

        protected void ClearFamilyEventHandlers()
        {
            // A null Families is skipped. The explicit cast throws InvalidCastException if
            // Families holds a different implementation.
            var families = (FamilyOptionDisplayViewModel)Families;
            if (families != null)
            {
                try
                {
                    families.Updated -= Families_Updated;
                }
                catch { }
                // All three section lists are walked whatever the current view, so handlers are
                // detached from every group that could have been wired.
                ClearFamilyEventHandlers(families.CompressorSections);
                ClearFamilyEventHandlers(families.CondensingUnitSections);
                ClearFamilyEventHandlers(families.ComponentSections);
            }
        }

        /// <summary>
        /// Each family option and group is cast inside its own try block, so an item of a different
        /// type is skipped and the loop moves on to the next one.
        /// </summary>
        protected void ClearFamilyEventHandlers(IEnumerable<IFamilySection> sections)
        {
            foreach (var section in sections)
            {
                foreach (var group in section.Groups)
                {
                    foreach (var familyOption in group.Families)
                    {
                        try
                        {
                            ((FamilyOptionViewModel)familyOption).FamilyOptionUpdated -= familyOption_FamilyOptionUpdated;
                        }
                        catch { }
                    }
                    try
                    {
                        ((FamilyOptionGroupViewModel)group).SelectAll_Updated -= FamiliesSelectAll_Updated;
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Resets both flash tank pressure styling flags to false.
        /// </summary>
        public void ClearCustomControlStyling()
        {
            FlashTankPressIsAdjusted = false;
            FlashTankPressIsWrong = false;
        }

        protected void SetupFamilyOptionsForSelectedView(FamilyKind familyKind, IEnumerable<IFamilySection> sections, FamilyOptionsViewModel familyOptions, FamilySettingsViewModel familySettings)
        {
            foreach (var section in sections)
            {
                foreach (var group in section.Groups)
                {
                    // Sound groups take every family with CategoryType Sound, ignoring family kind
                    // and section. Every other group takes families matching the kind, section and
                    // group.
                    if (group.FamilyGroup == FamilyGroup.Sound)
                    {
                        group.Families = GetFamilyOptions(familyOptions.AllFamilies.Where(f => 
                            f.CategoryType == CategoryType.Sound).ToList(), familySettings.SelectedFamilyIndexes);
                    }else{
                        group.Families = GetFamilyOptions(familyOptions.AllFamilies.Where(
                            f => f.FamilyKind == familyKind 
                            && f.FamilySection == section.Section 
                            && f.Group == group.FamilyGroup).ToList(), familySettings.SelectedFamilyIndexes);
                    }

                    // The display name is passed back through the translator and overwritten with
                    // the result.
                    group.DisplayName = LanguageTranslator.GetTranslatedText(LanguageTranslator.CurrentLanguage, group.DisplayName);
                    // Select-all is ticked only for a non-empty group whose families are all
                    // selected. For example, 3 families with 2 selected gives false, and 0
                    // families also gives false.
                    group.IsSelectAll = group.Families.Count() > 0 &&
                        group.Families.All(f => f.IsSelected);
                    group.DisplaySelectAllOption = true;
                    // For component groups, the select-all option is shown only when the group is
                    // non-empty and no family has AllowSelectionWithinGroup set to false.
                    if (familyKind == FamilyKind.Component)
                    {
                        group.DisplaySelectAllOption = group.Families.Count() > 0 &&
                        !group.Families.Any(f => f.AllowSelectionWithinGroup == false);
                    }
                    ((FamilyOptionGroupViewModel)group).SelectAll_Updated += FamiliesSelectAll_Updated;
                }
            }
        }

        /// <summary>
        /// Exceptions from the unique-selection toggle are swallowed, and the status update runs
        /// whether or not the sender was a group.
        /// </summary>
        private void FamiliesSelectAll_Updated(object sender, EventArgs e)
        {
            if (sender is FamilyOptionGroupViewModel)
            {
                try
                {
                    ToggleUniqueSelectionFamilyGroup((FamilyOptionGroupViewModel)sender);
                }
                catch { }
            }
            StatusUpdated(false);
        }

        protected void ToggleUniqueSelectionFamilyGroup(FamilyOptionGroupViewModel selectedGroup)
        {
            // Dispatches to the section list of the current view; Families?. passes null when no
            // structure is loaded, and views outside these three return without acting.
            switch (View)
            {
                case ProductGroup.CondensingUnits:
                    ToggleUniqueSelectionFamilyGroup(selectedGroup, Families?.CondensingUnitSections);
                    break;
                case ProductGroup.Compressors:
                    ToggleUniqueSelectionFamilyGroup(selectedGroup, Families?.CompressorSections);
                    break;                
                case ProductGroup.Components:
                    ToggleUniqueSelectionFamilyGroup(selectedGroup, Families?.ComponentSections);
                    break;                
                default:
                    return;
            }
        }

    }
}

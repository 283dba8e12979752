/*
 * Builds the desktop program's business objects once, around the process-wide SelectData instance,
 * and shares them with every test in the "Desktop" collection. DesktopSettings plays the main
 * window's settings object: a test changes its properties, StatusUpdate hands them to
 * ProjectManager.UpdateCurrentProject, and SetupConditionsAndFamilies reads the stored project
 * back into every property. After each such call the object therefore shows what the project
 * holds, not what the test wrote. All calls here pass UserId as the owner of the current project.
 * Since the wiring and its project outlive each test, a test calls NewProject before it touches
 * any settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataManager.Concrete;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Families;
using SelectBusiness.Abstract.Refrigerants;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectDesktop.ViewModels;
using SelectDesktop.ViewModels.Families;
using Xunit;

// The product data (SelectData.Instance), its models' last results and the refrigerant library are
// process-wide: tests that calculate or load data must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Select.Tests.Desktop {
	/// <summary>
	/// The desktop program's business classes, built as 008's MainViewModel constructor builds them,
	/// and a current project as its LoadUserDetails, NewProject and Initialise make it. The data set
	/// loads once for the whole "Desktop" collection; each test starts with NewProject().
	/// </summary>
	public class DesktopWiring {
		/// <summary>
		/// The repositories are created first, as field initialisers, because the constructor
		/// passes them on to the managers and the factory.
		/// </summary>
		public readonly DesktopProjectRepository ProjectRepository = new DesktopProjectRepository();
		public readonly DesktopUserRepository UserRepository = new DesktopUserRepository();
		public readonly CustomDataFileRepository CustomDataRepository = new CustomDataFileRepository();
		/// <summary>
		/// Wraps the singleton SelectData, so every test in the collection reads the same loaded
		/// data set.
		/// </summary>
		public readonly SelectDataManager DataManager;
		public readonly ProjectManager ProjectManager;
		public readonly UserManager UserManager;
		public readonly ILanguageProvider LanguageTranslator;
		public readonly ViewModelFactory ViewModelFactory;
		public readonly ProjectFileStoreManager ProjectFileStoreManager;
		public readonly EnvelopeBitmapGenerator EnvelopeBitmapGenerator;
		public readonly AnnualRunningCostBitmapGenerator AnnualRunningCostBitmapGenerator;
		public readonly VersionManager VersionManager;
		public readonly CustomDataManager CustomDataManager;
		/// <summary>
		/// Left writable; UserId is read through it each time, so replacing it moves all later
		/// calls to another user.
		/// </summary>
		public UserDetailsViewModel UserDetails;
		public Guid UserId { get { return UserDetails.UserId; } }

		/// <summary>
		/// The order of construction follows the dependencies: ProjectManager needs DataManager,
		/// ViewModelFactory needs ProjectManager, and the bitmap generators need ViewModelFactory.
		/// </summary>
		public DesktopWiring() {
			DataManager = new SelectDataManager((ISelectData)global::FileReader.Concrete.SelectData.Instance);
			ProjectManager = new ProjectManager(ProjectRepository, DataManager, CustomDataRepository);
			UserManager = new UserManager(UserRepository);
			LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
			ViewModelFactory = new ViewModelFactory(ProjectRepository, DataManager, UserRepository, ProjectManager, CustomDataRepository, ".");
			ProjectFileStoreManager = new ProjectFileStoreManager(new ProjectFileStore(), ProjectRepository, ProjectManager);
			EnvelopeBitmapGenerator = new EnvelopeBitmapGenerator(ViewModelFactory);
			AnnualRunningCostBitmapGenerator = new AnnualRunningCostBitmapGenerator(ViewModelFactory);
			VersionManager = new VersionManager(DataManager);
			CustomDataManager = new CustomDataManager(CustomDataRepository, DataManager);
			// Set once on the shared factory; every test then gets English texts unless it changes
			// this.
			ViewModelFactory.SelectedLanguage = "en";
			// When no stored details exist for Guid.Empty, a new UserDetailsViewModel is used, and
			// its UserId and Units become the ones the tests work with.
			UserDetails = UserManager.GetUserDetails(Guid.Empty) ?? new UserDetailsViewModel();
		}

		/// <summary>Made per export, as MainViewModel makes them.</summary>
		public ReportHtmlGenerator ReportHtmlGenerator(string language = "en") {
			// A new generator is built on each call with a fixed program version string and the
			// requested language.
			return new ReportHtmlGenerator(ViewModelFactory, VersionManager, UserManager, "1.0.0.0", language);
		}
		public SpreadsheetGenerator SpreadsheetGenerator(int csvFormat, string language = "en") {
			// Needs nothing from the wiring, only the language and the CSV format code.
			return new SpreadsheetGenerator(language, csvFormat);
		}

		/// <summary>MainViewModel.NewProject, then Initialise: the settings of the new current project.</summary>
		public DesktopSettings NewProject() {
			// Replaces the user's current project, so values left by an earlier test do not carry
			// over.
			ProjectFileStoreManager.NewProject(UserId);
			ProjectManager.GetProjectDetails(UserId);
			// SetupConditionsAndFamilies fills the new settings from the fresh project before it
			// is returned.
			var settings = new DesktopSettings(this);
			settings.SetupConditionsAndFamilies();
			// A stored search filter is used when there is one; otherwise a new filter is built
			// from all available refrigerants and power supplies.
			settings.SearchFilter = ViewModelFactory.GetSearchFilterDetails(UserId)
				?? new SearchFilterViewModel(ViewModelFactory.GetAvailableRefrigerants(), ViewModelFactory.GetAvailablePowerSupplies());
			return settings;
		}
	}

	/// <summary>
	/// xUnit creates one DesktopWiring for every test class marked [Collection("Desktop")] and runs
	/// those classes one after another, so the data loads once and the project state passes from
	/// test to test.
	/// </summary>
	[CollectionDefinition("Desktop")]
	public class DesktopCollection : ICollectionFixture<DesktopWiring> { }

	/// <summary>
	/// What MainViewModel hands ProjectManager.UpdateCurrentProject (it is IDesktopProjectSettings):
	/// filled from the view models as its Setup* methods fill it; StatusUpdate() is its StatusUpdate.
	/// </summary>
	public class DesktopSettings : IDesktopProjectSettings {
		/// <summary>
		/// The wiring whose managers and user every call here goes through.
		/// </summary>
		private readonly DesktopWiring _w;
		public DesktopSettings(DesktopWiring wiring) { _w = wiring; }

		public ConditionsSettingsViewModel Conditions;
		public SelectionListTableViewModel SelectionList;
		/// <summary>
		/// One of three fields is read or written depending on View: CondensingUnits and Components
		/// have their own, and any other view uses SelectedCompressor.
		/// </summary>
		public SelectionListRowViewModel SelectedBaseModel {
			get { return View == ProductGroup.CondensingUnits ? SelectedCondensingUnit : View == ProductGroup.Components ? SelectedComponent : SelectedCompressor; }
			set { if (View == ProductGroup.CondensingUnits) SelectedCondensingUnit = value; else if (View == ProductGroup.Components) SelectedComponent = value; else SelectedCompressor = value; }
		}
		/// <summary>
		/// Follows the same choice by View as SelectedBaseModel, so SelectFamilies and
		/// SetupConditionsAndFamilies always work on the current view's sections.
		/// </summary>
		public IEnumerable<IFamilySection> ViewSections { get { return View == ProductGroup.CondensingUnits ? Families.CondensingUnitSections : View == ProductGroup.Components ? Families.ComponentSections : Families.CompressorSections; } }

		/// <summary>The user opens the view's family groups and ticks these families; the list follows.</summary>
		public void SelectFamilies(params int[] familyIndexes) {
			// Every section and group of the view is opened before any family is ticked.
			foreach (var section in ViewSections) {
				section.IsShown = true;
				foreach (var group in section.Groups) {
					group.IsShown = true;
					// A family is selected only if its index was passed; all others are cleared,
					// so calling this with no indexes deselects every family.
					foreach (var family in group.Families) family.IsSelected = familyIndexes.Contains(family.Index);
				}
			}
			// Pushes the new ticks into the project and reloads, so SelectionList is rebuilt for
			// the chosen families.
			StatusUpdate();
		}

		/// <summary>The user clicks a row of the selection list.</summary>
		public void Select(string modelName) {
			// Single throws unless exactly one row of the current list has that name, so the model
			// has to be in the list the ticked families produced.
			SelectedBaseModel = SelectionList.Rows.Single(r => r.BaseModel.Name == modelName);
			StatusUpdate();
		}

		/// <summary>The view as MainViewModel.View's setter changes it.</summary>
		public void SetView(ProductGroup view) {
			// View is written before SetupConditionsAndFamilies runs, but that method reads it
			// back from the project, so it is the project manager's stored view that finally
			// holds.
			View = view;
			_w.ProjectManager.SetCurrentProjectView(_w.UserId, view);
			_w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId);
			SetupConditionsAndFamilies();
		}

		public void StatusUpdate() {
			// Reads this object through IDesktopProjectSettings in the user's units; the reload
			// that follows replaces every property with the stored result.
			_w.ProjectManager.UpdateCurrentProject(this, _w.UserId, _w.UserDetails.Units);
			SetupConditionsAndFamilies();
		}

		public void SetupConditionsAndFamilies() {
			var vmf = _w.ViewModelFactory;
			var cs = vmf.GetConditionsSettingsForCurrentProject(_w.UserId);
			// View is taken from the project first, because ViewSections, the family kind below
			// and SelectedBaseModel all depend on it.
			View = cs.View;
			var familySettings = vmf.GetFamilySettingsForCurrentProject(_w.UserId);
			var all = vmf.GetFamilyOptions().AllFamilies;
			// SetupFamilyStructure: the view's groups take their families (a sound group every sound family)
			Families = new FamilyOptionDisplayViewModel(familySettings.Structure);
			var kind = View == ProductGroup.CondensingUnits ? FamilyKind.CondensingUnit : View == ProductGroup.Components ? FamilyKind.Component : FamilyKind.Compressor;
			// A group marked Sound gets every family whose category is Sound, whatever its kind or
			// section. Any other group gets only the families of the view's kind that carry its
			// own section and group.
			foreach (var section in ViewSections)
				foreach (var group in section.Groups)
					group.Families = all.Where(f => group.FamilyGroup == FamilyGroup.Sound ? f.CategoryType == CategoryType.Sound : f.FamilyKind == kind && f.FamilySection == section.Section && f.Group == group.FamilyGroup)
						.Select(f => { var option = new FamilyOptionViewModel(); option.InjectFrom(f); option.IsSelected = familySettings.SelectedFamilyIndexes.Contains(f.Index); return (IFamilyViewModel)option; }).ToList();
			// Custom families are ticked by their ID, not by a family index.
			CustomFamilies = vmf.GetCustomFamiliesForUser(_w.UserId).Select(f => new CustomFamilyOptionViewModel { ID = f.ID, Name = f.Name, IsSelected = familySettings.SelectedCustomFamilyIndexes.Contains(f.ID) }).ToList();
			ShowCustomFamilies = familySettings.ShowCustomFamilies;
			// Conditions come last, after View and the family structure are in place.
			SetupConditions(cs);
		}

		/// <summary>
		/// Copies the stored conditions into the properties; nullable numbers that are null become
		/// 0.
		/// </summary>
		private void SetupConditions(ConditionsSettingsViewModel cs) {
			var vmf = _w.ViewModelFactory;
			// These first lines copy flags and component filter texts as they are stored.
			MusselAutoMode = cs.MusselAutoMode; IsFixSpeedRunning = cs.IsFixSpeedRunning;
			SelectedComponentManufacturer = cs.ComponentFilter.SelectedManufacturer; SelectedComponentGroup = cs.ComponentFilter.SelectedGroup; SelectedComponentCompressorModel = cs.ComponentFilter.SelectedCompModel;
			RegionIsAhri = cs.IsAHRI; EvapIsTemp = cs.EvapIsTemp; CondIsTemp = cs.CondIsTemp; CondIsTempBubble = cs.CondIsTempBubble;
			EvaporatingTemperature = (decimal)(cs.EvaporatingTemp ?? 0); EvaporatingPressure = (decimal)(cs.EvaporatingPressure ?? 0);
			CondensingTemperature = (decimal)(cs.CondensingTemp ?? 0); CondensingPressure = (decimal)(cs.CondensingPressure ?? 0);
			UseSGR = cs.UseSgr; SuctionGasReturn = (decimal)(cs.SGR ?? 0); SuctionSuperheat = (decimal)(cs.Superheat ?? 0);
			// The flag is inverted: when the project uses a liquid temperature, UseSubcooling is
			// false, and the reverse.
			UseSubcooling = !cs.UseLiq; Subcooling = (decimal)(cs.Subcooling ?? 0); LiquidTemperature = (decimal)(cs.LiquidTemp ?? 0);
			UseUsefulSuperheat = cs.UseUsefulSuperheat; UsefulSuperheat = (decimal)(cs.UsefulSuperheat ?? 0);
			CoolGasTemp = (decimal)(cs.CoolGasTemp ?? 0); Ambient = (decimal)(cs.Ambient ?? 0);
			SystemPressureDrop = (decimal)(cs.SystemPressureDrop ?? 0); SystemCoolingCapacity = (decimal)(cs.SystemCoolingCapacity ?? 0);
			// InputFlashTankPressure is cast directly, without the null fallback the neighbouring
			// values get.
			InputFlashTankPressure = (decimal)cs.InputFlashTankPressure; DeltaTEconomizer = (decimal)(cs.DeltaTEconomizer ?? 0); EconomizerSuperHeat = (decimal)(cs.EconomizerSuperheat ?? 0);
			SystemView = cs.SystemView;
			// Inverted as well: a manual selection means no requirement is used, and missing
			// requirement values become 0.
			UseRequirement = !cs.IsManualSelection; Requirement = (decimal)cs.Requirement.GetValueOrDefault(); RequiredPressureDiff = (decimal)cs.RequiredPressureDiff.GetValueOrDefault();
			SelectedCapRequirementType = (CapacityRequirementType)cs.CapRequirementType;
			// Both the display and the list come from the same RefrigerantDisplayViewModel, so
			// ticking an item of RefrigerantList affects what the next StatusUpdate sends.
			var refrigerants = new RefrigerantDisplayViewModel(vmf.GetAvailableRefrigerants(), cs.SelectedRefrigerantIndexes);
			Refrigerants = refrigerants; RefrigerantList = refrigerants.ExtractRefrigerantList();
			SelectedPowerFrequency = (PowerFrequency)cs.PowerFrequency;
			// Only the power supplies for the stored frequency are listed; each is ticked when its
			// index is among the stored selections.
			PowerSupplyList = vmf.GetAvailablePowerSuppliesForFrequency(SelectedPowerFrequency).Select(p => new PowerSupplyListItem(p, cs.SelectedPowerSupplyIndexes.Contains(p.Index))).ToList();
			UseMidPoint = cs.UseMidPoint; ModelsFilterSelection = cs.ModelFilterIndex; CycleOptionSelection = cs.CycleOptionIndex;
			ErpFilterIndex = cs.ErpFilterIndex; EviSetupFilterIndex = cs.EviSetupFilterIndex;
			IsLowTempPreset = cs.MatchesLowTempPresets; IsMediumTempPreset = cs.MatchesMedTempPresets; IsHighTempPreset = cs.MatchesHighTempPresets;
			var columns = vmf.GetSelectionListColumnsForCurrentProject(_w.UserId, 10);
			// Passes the position of the capacity column among the selected column codes;
			// LastIndexOf gives -1 when capacity is not a selected column.
			SelectionList = vmf.GetSelectionListTableForCurrentProject(_w.UserId, columns.SelectedColumns.LastIndexOf(((int)Params.Capacity).ToString()), true);
			// Routed through SelectedBaseModel, so the row lands in the field for the current
			// View. It stays null when no row of the new list has the stored base model index.
			SelectedBaseModel = SelectionList.Rows.FirstOrDefault(r => r.BaseModel.Index == cs.BaseModelIndex);
			// The int casts drop fractions, so a stored 49.7 becomes 49.
			SpeedTypeIndex = cs.SpeedTypeIndex; IsSynchronous = cs.IsSynchronous; NominalSpeed = (decimal)(int)cs.NominalSpeed; PercentLoaded = (decimal)(int)cs.PercentLoaded;
			// Speed type 1 shows rpm rounded to a whole number; any other type shows Hz to two
			// places, so 50.456 gives 50.46. Math.Round rounds halves to even.
			Speed = cs.SpeedTypeIndex == 1 ? (decimal)(int)Math.Round(cs.RpmSpeed) : (decimal)Math.Round(cs.SpeedHz, 2);
			// When no currency matches the stored code, the previous selection is kept, which is
			// null on the first call.
			SelectedCurrency = vmf.GetAvailableCurrencies().FirstOrDefault(c => c.ThreeLetterISO == cs.Currency) ?? SelectedCurrency;
			SelectedCSVFormat = new CSVFormatViewModel { Code = cs.CSVFormat };
			Location = cs.Location; DayElectricityCost = cs.DayElectricityCost; NightElectricityCost = cs.NightElectricityCost;
			// Conditions is assigned last, so it is the same object the properties above were
			// copied from.
			Conditions = cs;
		}

		/// <summary>
		/// Properties that SetupConditions never assigns, such as the line pressure drops and the
		/// valve selections, keep whatever was last written to them, and ShowCVInputs is always
		/// false.
		/// </summary>
		public IFamilyDisplay Families { get; set; } public IEnumerable<ICustomFamilyViewModel> CustomFamilies { get; set; }
		public bool ShowCustomFamilies { get; set; } public ProductGroup View { get; set; } public IRefrigerantDisplay Refrigerants { get; set; }
		public IEnumerable<IRefrigerantListItem> RefrigerantList { get; set; } public bool UseMidPoint { get; set; }
		public PowerFrequency SelectedPowerFrequency { get; set; } public IEnumerable<IPowerSupplyListItem> PowerSupplyList { get; set; }
		public PowerSupplyViewModel SelectedPowerSupply { get; set; } public int ModelsFilterSelection { get; set; } public int ErpFilterIndex { get; set; }
		public int EviSetupFilterIndex { get; set; } public int CycleOptionSelection { get; set; } public SearchFilterViewModel SearchFilter { get; set; }
		public bool UseRequirement { get; set; } public decimal Requirement { get; set; } public decimal RequiredPressureDiff { get; set; }
		public CapacityRequirementType SelectedCapRequirementType { get; set; } public SelectionListRowViewModel SelectedCompressor { get; set; }
		public SelectionListRowViewModel SelectedCondensingUnit { get; set; } public SelectionListRowViewModel SelectedComponent { get; set; }
		public bool RegionIsAhri { get; set; } public bool EvapIsTemp { get; set; } public decimal EvaporatingTemperature { get; set; }
		public decimal EvaporatingPressure { get; set; } public bool CondIsTemp { get; set; } public bool CondIsTempBubble { get; set; }
		public decimal CondensingTemperature { get; set; } public decimal CondensingPressure { get; set; } public bool UseSGR { get; set; }
		public decimal SuctionGasReturn { get; set; } public decimal SuctionSuperheat { get; set; } public bool UseSubcooling { get; set; }
		public decimal Subcooling { get; set; } public decimal LiquidTemperature { get; set; } public decimal CoolGasTemp { get; set; }
		public decimal Ambient { get; set; } public decimal SystemPressureDrop { get; set; } public decimal SystemCoolingCapacity { get; set; }
		public decimal UsefulSuperheat { get; set; } public bool UseUsefulSuperheat { get; set; } public decimal DischargeLinePd { get; set; }
		public decimal SuctionLinePd { get; set; } public decimal LiquidLineTempRise { get; set; } public decimal InputFlashTankPressure { get; set; }
		public decimal DeltaTEconomizer { get; set; } public decimal EconomizerSuperHeat { get; set; } public bool SystemView { get; set; }
		public decimal EvapCapacityMT { get; set; } public decimal EvapCapacityLT { get; set; } public decimal InputFlashTankTemp { get; set; }
		public decimal EvapTempMT { get; set; } public decimal EvapTempLT { get; set; } public bool ShowCVInputs { get { return false; } }
		public decimal Speed { get; set; } public decimal NominalSpeed { get; set; } public decimal PercentLoaded { get; set; }
		public int SpeedTypeIndex { get; set; } public bool IsSynchronous { get; set; } public bool ShowSpeed { get; set; }
		public bool ShowPercentLoaded { get; set; } public string Location { get; set; } public decimal DayElectricityCost { get; set; }
		public decimal NightElectricityCost { get; set; } public CurrencyViewModel SelectedCurrency { get; set; }
		public CSVFormatViewModel SelectedCSVFormat { get; set; } public bool IsLowTempPreset { get; set; } public bool IsMediumTempPreset { get; set; }
		public bool IsHighTempPreset { get; set; } public bool EvapIsUpdated { get; set; } public bool CondIsUpdated { get; set; }
		public bool SuctionIsUpdated { get; set; } public bool SubcoolingOrLiqTempIsUpdated { get; set; } public bool MusselAutoMode { get; set; }
		public bool IsFixSpeedRunning { get; set; } public int SelectedValveConnectionType { get; set; } public int SelectedValveSystemOfUnits { get; set; }
		public int SelectedValveMOPFlag { get; set; } public int SelectedValveEqualizerType { get; set; } public int SelectedValveValveType { get; set; }
		public string SelectedComponentManufacturer { get; set; } public string SelectedComponentGroup { get; set; }
		public string SelectedComponentCompressorModel { get; set; } public decimal LiquidLineDiameter { get; set; }
		public decimal LiquidLineLength { get; set; } public decimal SuctionLineDiameter { get; set; } public decimal SuctionLineLength { get; set; }
		public decimal EvaporatorInnerVol { get; set; } public decimal EvaporatorFillingLevel { get; set; }
	}
}

/*
 * Loads a refrigeration product catalogue (compressors, condensing units, components,
 * refrigerants, power supplies, families, drawings and more) into an IDataContainer and answers
 * queries over it. The parameterless constructor works out a data folder from configuration
 * settings, loads a native library handle through Aserep, initialises Refrigerant and fills
 * RawData through a SelectReader; the second constructor takes both paths directly. The public
 * list properties project RawData's dictionaries. The lookup and filter methods build on those
 * lists, and GetSelectionList combines them into sorted selection rows. Custom condensing units
 * are written straight into RawData.CondensingUnits, so every later query sees them. Dispose
 * releases the library handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.SelectObjects.Interfaces;
using System.IO;
using SelectBusiness.Resources;
using SelectConfiguration;
using SelectBusiness.Models;
using SelectBusiness;
using System.Reflection;
using System.Text.RegularExpressions;

namespace FileReader.Concrete
{
    /// <summary>
    /// Shared access point to the loaded catalogue; IDisposable exists to release the native
    /// library handle taken in either constructor.
    /// </summary>
    public sealed class SelectData : IDisposable, ISelectData
    {
        /// <summary>
        /// Becomes true on the first call to LoadCustomCondensingUnits and stays true after that.
        /// </summary>
        private bool _customCUsLoaded = false;

        /// <summary>
        /// Handle returned by Aserep.Load; zero means no handle is held. Dispose resets it to zero,
        /// so a second Dispose does not unload twice.
        /// </summary>
        private int _libraryPointer = 0;
        /// <summary>
        /// Dictionaries keyed by index, filled by SelectReader.LoadData; custom condensing units
        /// are added to and removed from it at run time.
        /// </summary>
        private IDataContainer RawData { get; set; }
        /// <summary>
        /// The folder handed to SelectReader, exposed read-only through ThePath.
        /// </summary>
        private string thePath;

        /// <summary>
        /// Result of loader.LoadData; the constructors do not throw when it is false, so callers
        /// must check this flag themselves.
        /// </summary>
        public bool SuccessfullyLoaded { get; set; }

        #region Exposed Properties and calculations

        /// <summary>
        /// Currency rows from ResourceReader, loaded whether or not the catalogue load succeeded.
        /// </summary>
        public List<string[]> Currencies { get; set; }

        /// <summary>
        /// Each access builds a new List from the dictionary values, so a caller can add to or
        /// remove from the list without touching RawData, but the model objects in it are shared.
        /// Calling this inside a loop copies the list on every pass.
        /// </summary>
        public List<Compressor> Compressors => RawData.Compressors.Values.ToList();
        public List<CondensingUnit> CondensingUnits => RawData.CondensingUnits.Values.ToList();
        public List<Component> Components => RawData.Components.Values.ToList();
        public List<EnvelopeType> EnvelopeTypes => RawData.EnvelopeTypes.Values.ToList();
        public List<Family> Families => RawData.Families.Values.ToList();
        public List<PowerSupply> PowerSupplies => RawData.PowerSupplies.Values.ToList();

        /// <summary>
        /// The only list here that is sorted (by SortOrder); the others keep the dictionary's
        /// enumeration order, which matters for every FirstOrDefault lookup.
        /// </summary>
        public List<Refrigerant> Refrigerants => RawData.Refrigerants.Values.OrderBy(r => r.SortOrder).ToList();
        public List<MotorCode> MotorCodes => RawData.MotorCodes.Values.ToList();
        public List<TechHeader> TechnicalData => RawData.TechHeaders.Values.ToList();
        public List<DrawingData> DrawingData => RawData.Drawings.Values.ToList();
        #endregion

        public string ThePath
        {
            get { return thePath; }
        }


        #region Singleton Implementation
        private static SelectData _instance = null;

        /// <summary>
        /// Resolves the data folder from settings. With AllowUpdates "true" the folder is
        /// LocalApplicationData plus AppDataPath, otherwise the base directory plus
        /// AppDataInstallPath. The pieces are joined by plain string concatenation, so any
        /// separators must come from the settings themselves.
        /// </summary>
        public SelectData()
        {
            RawData = new DataStore();

            // Only the exact, case-sensitive text "true" enables updates; "True" or a missing
            // setting selects the install path.
            bool allowUpdates = Config.GetSetting("AllowUpdates") == "true";

            string fallbackDataPath, dataPath;

            string configDataFolderPath = allowUpdates
                    ? Config.GetSetting("AppDataPath")
                    : Config.GetSetting("AppDataInstallPath");

            string localAppdataFolderPath = allowUpdates
                    ? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                    : AppDomain.CurrentDomain.BaseDirectory;

            // For non-dev builds, a build-specific subfolder is appended: BuildSource.FolderName
            // when it is set, otherwise the build configuration's name, followed by a backslash.
            // Example: AppDataPath "App\" with folder name "X" gives "App\X\". "ROOT" is left
            // untouched so the check below still matches it.
            if (Config.BuildConfiguration != BuildVersion.selectDev && !configDataFolderPath.Equals("ROOT"))
            {
                configDataFolderPath +=
                    ((!string.IsNullOrEmpty(Config.BuildSource?.FolderName))
                        ? Config.BuildSource?.FolderName
                        : Config.BuildConfiguration.ToString()) + @"\";
            }


            // A null setting ends construction with an exception; an empty setting falls back to
            // the Data subfolder of the base directory.
            if (configDataFolderPath != null)
            {
                if (configDataFolderPath.Length > 0)
                {
                    #region ROOT path??

                    // "ROOT" means the folder holding the executing assembly. CodeBase is a URI,
                    // so its path is unescaped to turn encoded characters such as %20 back into
                    // plain text before taking the directory.
                    if (configDataFolderPath.Equals("ROOT"))
                    {
                        UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                        string path = Uri.UnescapeDataString(uri.Path);
                        dataPath = Path.GetDirectoryName(path) + @"\";
                        fallbackDataPath = Path.GetDirectoryName(path) + @"\";
                    }
                    #endregion
                    else
                    {
                        // Every branch sets dataPath and fallbackDataPath to the same string.
                        dataPath = localAppdataFolderPath + configDataFolderPath;
                        fallbackDataPath = localAppdataFolderPath + configDataFolderPath;
                    }
                }
                else
                {
                    dataPath = AppDomain.CurrentDomain.BaseDirectory + @"\Data\";
                    fallbackDataPath = AppDomain.CurrentDomain.BaseDirectory + @"\Data\";
                }
            }
            else
            {
                throw new Exception("Unable to load data");
            }

            // The library handle and Refrigerant initialisation both get dataPath before the
            // reader loads the catalogue from fallbackDataPath.
            _libraryPointer = Aserep.Load(dataPath);
            Refrigerant.initialise(dataPath);

            SelectDataLoader loader = new SelectReader(fallbackDataPath);
            SuccessfullyLoaded = loader.LoadData(RawData);
            thePath = fallbackDataPath;


            Currencies = ResourceReader.GetCurrencyData();
        }

        /// <summary>
        /// Skips all configuration lookups. exePath feeds the native library and Refrigerant
        /// initialisation, while dataPath is where the catalogue files are read.
        /// </summary>
        public SelectData(string exePath, string dataPath)
        {
            RawData = new DataStore();

            _libraryPointer = Aserep.Load(exePath);

            Refrigerant.initialise(exePath);

            SelectDataLoader loader = new SelectReader(dataPath);
            SuccessfullyLoaded = loader.LoadData(RawData);
            thePath = dataPath;

            Currencies = ResourceReader.GetCurrencyData();
        }

        /// <summary>
        /// Builds the shared object on first access with the configuration-driven constructor.
        /// Whichever of Instance or GetInstance runs first decides which constructor is used.
        /// </summary>
        public static SelectData Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SelectData();
                }

                return _instance;
            }
        }


        /// <summary>
        /// Takes dataPath first but passes the arguments to the constructor as (exePath, dataPath),
        /// matching its signature. Once an instance exists, both arguments are ignored.
        /// </summary>
        public static SelectData GetInstance(string dataPath, string exePath)
        {
            if (_instance == null)
            {
                _instance = new SelectData(exePath, dataPath);
            }

            return _instance;
        }
        #endregion

        //list of compressors based on a selected PowerSupply and selected Refrigerants
        public List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ModelFilterOptions models)
        {
            // Keeps compressors whose refrigerant and power supply equal the arguments by ==,
            // whose family is in the given array and whose application range passes the model
            // filter. An empty families array yields an empty list.
            return Compressors.Where(compressor => compressor.refrigerant == refrigerant && compressor.powerSupply == powerSupply && families.Contains(compressor.family) && compressor.ApplicationRangeIsInFilterSet(models)).Select(compressor => compressor as BaseModel).ToList();
        }

        /// <summary>
        /// Empty powerSupplies or refrigerants arrays mean no restriction on that field. searchKey
        /// is used as a case-insensitive, unanchored regular expression, so "ZB" matches any model
        /// name containing it. An invalid or null pattern throws inside the try and returns an
        /// empty list, as does any exception raised while the query runs in ToList.
        /// </summary>
        public List<BaseModel> FindCompressors(string searchKey, PowerSupply[] powerSupplies, Refrigerant[] refrigerants)
        {
            try
            {
                Regex searchKeyRegex = new Regex(searchKey, RegexOptions.IgnoreCase);
                return Compressors.Where(compressor => (powerSupplies.Length == 0 || powerSupplies.Contains(compressor.powerSupply)) && (refrigerants.Length == 0 || refrigerants.Contains(compressor.refrigerant))).Select(compressor => compressor as BaseModel).AsEnumerable().Where(m => searchKeyRegex.IsMatch(m.modelName)).ToList();
            }
            catch
            {
                return new List<BaseModel>();
            }
        }

        /// <summary>
        /// Same as the filtered overload above but without the family or model filter.
        /// </summary>
        public List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply)
        {
            return Compressors.Where(compressor => compressor.refrigerant == refrigerant && compressor.powerSupply == powerSupply).Select(compressor => compressor as BaseModel).ToList();
        }

        public Compressor GetCompressorByNonUniqueId(int id)
        {
            // Several compressors may share a nonUniqueId; only the first in dictionary order is
            // returned, or null if none matches.
            return Compressors.FirstOrDefault(c => c.nonUniqueId == id);
        }


        //list of condensing units based on a selected PowerSupply and selected Refrigerants
        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families)
        {
            return CondensingUnits.Where(condensingUnit => condensingUnit.refrigerant == refrigerant &&
                                                           condensingUnit.powerSupply == powerSupply &&
                                                           families.Contains(condensingUnit.family)).ToList()
                                                           .Select(condensingUnit => condensingUnit as BaseModel).ToList();
        }

        /// <summary>
        /// A unit passes the ErP check when its SeprStatus is above zero, when the filter is
        /// AllModels, or when it is an HLR unit. Example: SeprStatus 0, not HLR, filter not
        /// AllModels means the unit is dropped.
        /// </summary>
        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ErpFilterOptions erpFilter)
        {
            return CondensingUnits.Where(condensingUnit => condensingUnit.refrigerant == refrigerant &&
                                                           condensingUnit.powerSupply == powerSupply &&
                                                           families.Contains(condensingUnit.family) &&
                                                           (condensingUnit.SeprStatus > 0 || erpFilter == ErpFilterOptions.AllModels || condensingUnit.isHlr)
                                                           ).ToList()
                                                           .Select(condensingUnit => condensingUnit as BaseModel).ToList();
        }

        /// <summary>
        /// Adds the application-range model filter on top of the ErP overload; GetSelectionList
        /// uses this form.
        /// </summary>
        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ErpFilterOptions erpFilter, ModelFilterOptions modelFilter)
        {
            return CondensingUnits.Where(condensingUnit => condensingUnit.refrigerant == refrigerant &&
                                                           condensingUnit.powerSupply == powerSupply &&
                                                           families.Contains(condensingUnit.family) &&
                                                           (condensingUnit.SeprStatus > 0 || erpFilter == ErpFilterOptions.AllModels || condensingUnit.isHlr) &&
                                                           condensingUnit.ApplicationRangeIsInFilterSet(modelFilter)
                                                           ).ToList()
                                                           .Select(condensingUnit => condensingUnit as BaseModel).ToList();
        }

        /// <summary>
        /// Works the same way as FindCompressors, over condensing units.
        /// </summary>
        public List<BaseModel> FindCondensingUnits(string searchKey, PowerSupply[] powerSupplies, Refrigerant[] refrigerants)
        {
            try
            {
                Regex searchKeyRegex = new Regex(searchKey, RegexOptions.IgnoreCase);
                return CondensingUnits.Where(condensingUnit => (powerSupplies.Length == 0 || powerSupplies.Contains(condensingUnit.powerSupply)) && (refrigerants.Length == 0 || refrigerants.Contains(condensingUnit.refrigerant))).Select(condensingUnit => condensingUnit as BaseModel).AsEnumerable().Where(m => searchKeyRegex.IsMatch(m.modelName)).ToList();
            }
            catch
            {
                return new List<BaseModel>();
            }
        }

        /// <summary>
        /// In condensing-unit view, each matching unit's compressor (comp) is returned rather than
        /// the unit itself. Nothing removes duplicates, so two units that share a compressor put it
        /// in the list twice.
        /// </summary>
        public List<BaseModel> GetBaseModels(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, bool condensingUnitView = false)
        {
            return condensingUnitView
                ? CondensingUnits.Where(condensingUnit => condensingUnit.refrigerant == refrigerant && condensingUnit.powerSupply == powerSupply && families.Contains(condensingUnit.family)).ToList().Select(condensingUnit => condensingUnit.comp as BaseModel).ToList()

                : Compressors.Where(compressor => compressor.refrigerant == refrigerant && compressor.powerSupply == powerSupply && families.Contains(compressor.family)).Select(compressor => compressor as BaseModel).ToList();
        }

        /// <summary>
        /// A zero in connectionType, equalizerType, systemOfUnits, MOPFlag or valveType means any
        /// value. A ConnectionSoU or MOPType of 3 on the component matches every requested value.
        /// Example: systemOfUnits 1 keeps components with ConnectionSoU 1 or 3.
        /// </summary>
        public List<BaseModel> GetComponents(Refrigerant refrigerant, Family[] families, int connectionType, int systemOfUnits, int MOPFlag, int equalizerType, int valveType)
        {
            return Components.Where(valve => valve.refrigerant == refrigerant && families.Contains(valve.family) && (valve.ConnectionType == connectionType || connectionType == 0) && (valve.EqualizerType == equalizerType || equalizerType == 0) && (valve.ConnectionSoU == systemOfUnits || systemOfUnits == 0 || valve.ConnectionSoU == 3) && (valve.MOPType == MOPFlag || MOPFlag == 0 || valve.MOPType == 3) && (valve.ValveType == valveType || valveType == 0)).Select(valve => valve as BaseModel).ToList();
        }

        public List<PowerSupply> GetPowerSupplies(PowerFrequency frequency)
        {
            // The enum is cast to int and compared with the stored frequency number.
            return PowerSupplies.Where(p => p.frequency == (int)frequency).ToList();
        }

        #region Lookups
        public Refrigerant GetRefrigerantByDisplayName(string refrigerantDisplayName)
        {
            // Exact, case-sensitive name match, taken in SortOrder order; returns null when
            // nothing matches.
            return Refrigerants.FirstOrDefault(r => r.name == refrigerantDisplayName);
        }

        public Family GetFamilyByName(string familyName)
        {
            return Families.FirstOrDefault(f => f.name == familyName);
        }

        public PowerSupply GetPowerSupplyByName(string powerSupplyName)
        {
            return PowerSupplies.FirstOrDefault(p => p.name == powerSupplyName);
        }

        /// <summary>
        /// Compares against ToString() rather than modelName and returns every match across all
        /// refrigerants and power supplies.
        /// </summary>
        public List<Compressor> GetCompressorsByName(string compressorName)
        {
            List<Compressor> list = new List<Compressor>();
            foreach (Compressor compressor in Compressors)
            {

                if (compressor.ToString() == compressorName)
                {
                    list.Add(compressor);
                }
            }
            return list;
        }

        public List<Compressor> GetCompressorsByName(string compressorName, PowerSupply powerSupply)
        {
            if (compressorName == null)
                return new List<Compressor>();

            // Only the argument is trimmed, not the stored names. powerSupply must not be null.
            // Compressors with no power supply never match, because the null-conditional yields
            // null, which is not equal to any index.
            return Compressors.Where(c => c.modelName == compressorName.Trim() && c.powerSupply?.index == powerSupply.index).ToList();
        }

        public List<CondensingUnit> GetCondensingUnitsByName(string condUnitName, PowerSupply powerSupply)
        {
            if (condUnitName == null)
                return new List<CondensingUnit>();

            // Same matching rules as the compressor overload above.
            return CondensingUnits.Where(c => c.modelName == condUnitName.Trim() && c.powerSupply?.index == powerSupply.index).ToList();
        }

        public Compressor GetCompressorByName(string compressorName, Refrigerant refrigerant, PowerSupply powerSupply)
        {
            // Returns the first compressor whose ToString(), refrigerant and power supply all
            // match (the last two by ==), or null.
            foreach (Compressor compressor in Compressors)
            {
                if (compressor.ToString() == compressorName && compressor.refrigerant == refrigerant &&
                    compressor.powerSupply == powerSupply)
                {
                    return compressor;
                }
            }
            return null;
        }

        /// <summary>
        /// Unloads the native library once. The static instance is not cleared here, so Instance
        /// keeps returning this object after disposal.
        /// </summary>
        public void Dispose()
        {
            if (_libraryPointer != 0)
            {
                Aserep.UnLoad(_libraryPointer);
                _libraryPointer = 0;
            }
        }

        public Compressor GetCompressorByIndex(int compressorIndex)
        {
            // Searches visible compressors first, then HiddenCompressors. Hidden models can
            // therefore be reached by index even though Compressors and the search methods never
            // list them.
            if (RawData.Compressors.ContainsKey(compressorIndex))
            {
                return RawData.Compressors[compressorIndex];
            }
            if (RawData.HiddenCompressors.ContainsKey(compressorIndex))
            {
                return RawData.HiddenCompressors[compressorIndex];
            }
            return null;
        }

        public Component GetComponentByIndex(int valveIndex)
        {
            if (RawData.Components.ContainsKey(valveIndex))
            {
                return RawData.Components[valveIndex];
            }
            return null;
        }

        /// <summary>
        /// An unknown index falls back to the first refrigerant in dictionary order rather than
        /// null; only an empty dictionary gives null. The power supply and family lookups below
        /// behave the same way, unlike the compressor, component and condensing unit lookups.
        /// </summary>
        public Refrigerant GetRefrigerantByIndex(int refrigerantIndex)
        {
            if (RawData.Refrigerants.ContainsKey(refrigerantIndex))
            {
                return RawData.Refrigerants[refrigerantIndex];
            }
            return RawData.Refrigerants.Values.FirstOrDefault();
        }

        public PowerSupply GetPowerSupplyByIndex(int powerSupplyIndex)
        {
            if (RawData.PowerSupplies.ContainsKey(powerSupplyIndex))
            {
                return RawData.PowerSupplies[powerSupplyIndex];
            }
            return RawData.PowerSupplies.Values.FirstOrDefault();
        }

        public Family GetFamilyByIndex(int familyIndex)
        {
            if (RawData.Families.ContainsKey(familyIndex))
            {
                return RawData.Families[familyIndex];
            }
            return RawData.Families.Values.FirstOrDefault();
        }

        /// <summary>
        /// Returns the stored CondensingUnit typed as BaseModel; callers cast it back with as.
        /// </summary>
        public BaseModel GetCondensingUnitByIndex(int condensingUnitId)
        {
            if (RawData.CondensingUnits.ContainsKey(condensingUnitId))
            {
                return RawData.CondensingUnits[condensingUnitId];
            }
            return null;
        }

        public BaseModel GetCondensingUnitByName(string condensingUnitName, Refrigerant refrigerant, PowerSupply powerSupply)
        {
            // Same ToString, refrigerant and power supply matching as GetCompressorByName.
            foreach (CondensingUnit condensingUnit in CondensingUnits)
            {
                if (condensingUnit.ToString() == condensingUnitName && condensingUnit.refrigerant == refrigerant &&
                    condensingUnit.powerSupply == powerSupply)
                {
                    return condensingUnit;
                }
            }
            return null;
        }

        public BaseModel GetBaseModelByName(string modelName, Refrigerant refrigerant, PowerSupply powerSupply)
        {
            // Compressors are tried first, so a condensing unit whose name, refrigerant and power
            // supply match a compressor is never returned here.
            return GetCompressorByName(modelName, refrigerant, powerSupply) ?? GetCondensingUnitByName(modelName, refrigerant, powerSupply);
        }

        /// <summary>
        /// A null index, or a product group other than the three handled, gives null. Compressor
        /// lookups here include hidden compressors.
        /// </summary>
        public BaseModel GetBaseModelByIndex(int? index, ProductGroup productGroup)
        {
            if (index != null)
            {
                switch (productGroup)
                {
                    case ProductGroup.CondensingUnits:
                        return GetCondensingUnitByIndex(index.GetValueOrDefault());
                    case ProductGroup.Compressors:
                        return GetCompressorByIndex(index.GetValueOrDefault());
                    case ProductGroup.Components:
                        return GetComponentByIndex(index.GetValueOrDefault());
                    default:
                        break;
                }
            }

            return null;
        }


        public List<DayNightRecord> DayNightRecords
        {
            // Sorted by Name on every access, as a new list.
            get { return RawData.DayNightRecords.OrderBy(d => d.Name).ToList(); }
        }

        public DayNightRecord GetDayNightRecordByLocationName(string locationName)
        {
            // First record whose Name equals the argument exactly, or null.
            return RawData.DayNightRecords.Where(d => d.Name.Equals(locationName)).FirstOrDefault();
        }

        public DataVersionInfo VersionInfo
        {
            get
            {
                return RawData.VersionInfo;
            }
        }

        /// <summary>
        /// For a condensing unit this returns its compressor via getComp(). If the object is not of
        /// the type the product group implies, the as-cast yields null.
        /// </summary>
        public Compressor BaseModelCompressor(BaseModel baseModel, ProductGroup productGroup)
        {
            if (baseModel == null) { return null; }
            switch (productGroup)
            {
                case ProductGroup.Compressors:
                    return baseModel as Compressor;
                case ProductGroup.CondensingUnits:
                    CondensingUnit cu = baseModel as CondensingUnit;
                    return cu?.getComp();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Display unit text for a parameter; unlisted parameters give an empty string. CondTemp
        /// returns an HTML entity for the degree sign, so the text is meant for HTML output.
        /// </summary>
        public string GetUnitForParam(Params param, ProjectModel project)
        {
            string result = string.Empty;
            switch (param)
            {
                case Params.Capacity:
                case Params.ADV_capacity_level_B:
                case Params.Power:
                case Params.ADV_power_input_level_B:
                    result = "kW";
                    break;
                case Params.KutVar:
                    result = "%";
                    break;
                case Params.MassFlow:
                    result = "g/s";
                    break;
                case Params.CondTemp:
                    result = "&deg;C";
                    break;
                case Params.RFA:
                    // RFA needs the project to point at an existing model for its view; the text
                    // is built from that model's nominal voltage, e.g. "400 V, A".
                    BaseModel baseModel = GetBaseModelByIndex(project.BaseModelIndex, project.View);
                    result = string.Format("{0} V, A", baseModel.getVNom());
                    break;
                case Params.MOP:
                    result = "bar";
                    break;
                case Params.HeatFlow:
                case Params.ADV_heat_flow_level_B:
                    result = "m3/h";
                    break;
                default:
                    break;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Builds candidate models for the project's view, narrows them with the advanced-search
        /// flags when that mode is on, wraps each in a row with the project's operating conditions
        /// and visible columns, then sorts.
        /// </summary>
        public SelectionList GetSelectionList(ProjectModel project, List<CustomFamilyModel> availableCustomFamilies, SelectionListColumn sortColumn, bool descending)
        {
            List<SelectionListCompressor> list = new List<SelectionListCompressor>();

            List<Refrigerant> refrigerants = new List<Refrigerant>();
            List<PowerSupply> powerSupplies = new List<PowerSupply>();
            List<BaseModel> selection = new List<BaseModel>();


            // Local copies of the project's selections; each refrigerant and power supply pair is
            // queried separately below.
            refrigerants.AddRange(project.SelectedRefrigerants);
            powerSupplies.AddRange(project.SelectedPowerSupplies);

            // One query per refrigerant and power supply pair. A refrigerant or supply listed
            // twice in the project produces duplicate entries.
            if (project.View == ProductGroup.CondensingUnits)
            {
                foreach (Refrigerant refrigerant in refrigerants)
                {
                    foreach (PowerSupply powerSupply in powerSupplies)
                    {
                        selection.AddRange(GetCondensingUnits(refrigerant, powerSupply, project.AvailableCondensingUnitFamilies, project.ErpFilter, project.ModelFilter));
                    }
                }
            }
            else if (project.View == ProductGroup.Components)
            {
                foreach (Refrigerant refrigerant in refrigerants)
                {
                    // Filter-drier families are left out of the per-refrigerant component query
                    // and handled after the loop.
                    Family[] nonFilterDrierFamilies = project.AvailableComponentFamilies.Where(f => f.CategoryType != CategoryType.LiquidLineFilterDrier && f.CategoryType != CategoryType.SuctionLineFilterDrier).ToArray();
                    selection.AddRange(GetComponents(refrigerant, nonFilterDrierFamilies, project.SelectedValveConnectionType, project.SelectedValveSystemOfUnits, project.SelectedValveMOPFlag, project.SelectedValveEqualizerType, project.SelectedValveValveType));
                }

                // Filter driers are added once, with no refrigerant filter. Liquid-line driers are
                // narrowed by the chosen manufacturer, group and compressor model; suction-line
                // driers are narrowed only by system of units.
                Family[] fdfams = project.AvailableComponentFamilies.Where(f => f.CategoryType == CategoryType.LiquidLineFilterDrier).ToArray();
                Family[] fdsuction = project.AvailableComponentFamilies.Where(f => f.CategoryType == CategoryType.SuctionLineFilterDrier).ToArray();

                selection.AddRange(GetComponentsForFilter(fdfams, project.SelectedManufacturerFilter, project.SelectedGroupFilter, project.SelectedCompModelFilter, project.SelectedValveSystemOfUnits));
                selection.AddRange(GetComponentsForFilter(fdsuction, project.SelectedValveSystemOfUnits));
            }
            else
            {
                // Compressor view, also used for any view other than condensing units and
                // components.
                foreach (Refrigerant refrigerant in refrigerants)
                {
                    foreach (PowerSupply powerSupply in powerSupplies)
                    {
                        selection.AddRange(GetCompressors(refrigerant, powerSupply, project.AvailableCompressorFamilies, project.ModelFilter));
                    }
                }
                #region Custom Families

                // Custom families contribute extra compressors by index. Their index lists are
                // merged and de-duplicated, indexes already in the selection are dropped, and the
                // rest are added when their refrigerant and supply match a selected pair. Example:
                // custom indexes [5, 7, 7] with 5 already selected leave [7].
                List<Guid> selectedFamilies = project.GetCustomFamilyIndexes();
                List<CustomFamilyModel> customFamiliesMatchingSelection = availableCustomFamilies.Where(customFamily => selectedFamilies.Contains(customFamily.ID)).ToList();
                List<int> selectedIds = new List<int>();

                foreach (CustomFamilyModel customFam in customFamiliesMatchingSelection)
                {
                    selectedIds.AddRange(customFam.BaseModelIndexes);
                }

                selectedIds = selectedIds.Distinct().ToList();

                foreach (BaseModel model in selection)
                {
                    if (selectedIds.Contains(model.index))
                    {
                        selectedIds.Remove(model.index);
                    }
                }

                foreach (Refrigerant refrigerant in refrigerants)
                {
                    foreach (PowerSupply powerSupply in powerSupplies)
                    {
                        foreach (int CompIndex in selectedIds)
                        {
                            // This lookup also reaches HiddenCompressors, so a custom family can
                            // bring in models the ordinary queries leave out. Matching is by
                            // index, not by object reference.
                            BaseModel compressorModel = GetBaseModelByIndex(CompIndex, ProductGroup.Compressors);
                            if (compressorModel != null && compressorModel.refrigerant.index == refrigerant.index && compressorModel.powerSupply.index == powerSupply.index)
                            {
                                selection.Add(compressorModel);
                            }
                        }
                    }
                }


                #endregion
            }
            if (project.IsAdvanceSearchMode)
            {
                // Advanced search applies the cleaned model-name pattern first. It then drops
                // cooler condensing units and families whose technology type is NotSet, whatever
                // the flags say; each flag below removes one more category in turn.
                Regex searchKeyRegex = new Regex(SearchFilter.CleanSearchKey(project.ModelNameFilter), RegexOptions.IgnoreCase);
                selection = selection.Where(m => searchKeyRegex.IsMatch(m.modelName)).ToList();
                selection = selection.Where(m => m.ApplicationRange != BaseUnitApplicationRange.CoolerCondensingUnit && m.family.TechnologyType != TechnologyType.NotSet).ToList();

                // In condensing-unit view, the liquid receiver flag keeps only HLR units; without
                // it, only units whose family has a non-zero placement type survive.
                if (project.View == ProductGroup.CondensingUnits)
                {
                    if (project.IncludeLiquidReceiverFilter)
                    {
                        selection = selection.Where(m => m.isHlr).ToList();
                    }
                    else
                    {
                        selection = selection.Where(m => (uint)m.family.UnitPlacementType != 0).ToList();
                    }
                }

                if (!project.IncludeACFilter)
                {
                    selection = selection.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.AirConditioning)).ToList();
                }

                if (!project.IncludeRefLTFilter)
                {
                    selection = selection.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.LowTemperature)).ToList();
                }

                // Medium-temperature models are dropped only when both the MT flag and the liquid
                // receiver flag are off, so the receiver flag alone keeps them.
                if (!project.IncludeRefMTFilter && !project.IncludeLiquidReceiverFilter)
                {
                    selection = selection.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.MeduimTemperature)).ToList();
                }

                if (!project.IncludeRefLTBoosterFilter)
                {
                    selection = selection.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.LowTempBooster)).ToList();
                }

                if (!project.IncludeHeatingFilter)
                {
                    selection = selection.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.HeatPump)).ToList();
                }

                // Combined ranges go only when both of their parts are excluded. Example: AC on
                // and MT off keeps BothAirConAndMediumTemperature models.
                if (!project.IncludeACFilter && !project.IncludeRefMTFilter)
                {
                    selection = selection.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.BothAirConAndMediumTemperature)).ToList();
                }

                if (!project.IncludeRefLTFilter && !project.IncludeRefMTFilter)
                {
                    selection = selection.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.BothLowAndMediumTemperature)).ToList();
                }

                if (!project.IncludePistonsFilter)
                {
                    selection = selection.Where(m => !(m.family.TechnologyType == TechnologyType.Pistons)).ToList();
                }
                if (!project.IncludeScrollsFilter)
                {
                    selection = selection.Where(m => !(m.family.TechnologyType == TechnologyType.Scrolls)).ToList();
                }
                if (!project.IncludeOtherTechFilter)
                {
                    selection = selection.Where(m => !(m.family.TechnologyType == TechnologyType.Others)).ToList();
                }

                if (!project.IncludeIndoorFilter)
                {
                    selection = selection.Where(m => !(m.family.UnitPlacementType == UnitPlacementType.Indoor)).ToList();
                }
                if (!project.IncludeOutdoorFilter)
                {
                    selection = selection.Where(m => !(m.family.UnitPlacementType == UnitPlacementType.Outdoor)).ToList();
                }
                // Excluding standard models keeps only those that are EVI, digital, variable speed
                // or inverter. The later flags can remove some of these again; for example, a
                // digital-only model is dropped when digital is also off.
                if (!project.IncludeStandardModelFilter)
                {
                    selection = selection.Where(m => m.isEVI() || m.isDigital() || m.isVariableSpeed() || m.isInverter()).ToList();
                }

                if (!project.IncludeDigitalFilter)
                {
                    selection = selection.Where(m => !m.isDigital()).ToList();
                }
                if (!project.IncludeVariableSpeedFilter)
                {
                    selection = selection.Where(m => !m.isVariableSpeed()).ToList();
                }
                if (!project.IncludeVapourInjectionFilter)
                {
                    selection = selection.Where(m => !m.isEVI()).ToList();
                }
            }

            OpConditions opConditions = project.OperatingConditions;

            foreach (BaseModel sm in selection)
            {
                // Every row shares the project's operating conditions. Components view uses the
                // compressor column set.
                SelectionListCompressor slc = new SelectionListCompressor(sm, opConditions, true);
                SelectionListColumn[] enabledColumns;
                if (project.View == ProductGroup.CondensingUnits)
                {
                    enabledColumns = project.CondensingUnitSelectionListDataColumns;
                }
                else
                {
                    enabledColumns = project.CompressorSelectionListDataColumns;
                }
                slc.SetVisibility(enabledColumns);
                list.Add(slc);
            }


            // OrderBy is stable, so rows with equal sort values keep the order in which the
            // selection was built.
            if (sortColumn != null)
            {
                list = list.OrderBy(slc => slc.GetSortValue(sortColumn)).ToList();
            }

            if (descending)
            {
                // Sorted on sortColumn when one is given; without one, this reverses the order in
                // which the selection was built: refrigerant, then power supply, then custom members.
                list.Reverse();
            }

            return new SelectionList(list);
        }

        /// <summary>
        /// A variable-speed unit reports its compressor's maximum at loading 100; any other unit,
        /// or an unknown index, gives 70.
        /// </summary>
        public decimal MaxSpeedHzForCondensingUnitIndex(int index)
        {
            CondensingUnit cu = GetCondensingUnitByIndex(index) as CondensingUnit;

            if (cu != null && cu.isVariableSpeed())
            {
                return MaxSpeedHzForCompressorIndex(cu.comp.index, 100);
            }

            return 70;
        }

        public decimal MaxSpeedHzForCompressorIndex(int index)
        {
            Compressor comp = GetCompressorByIndex(index);

            // 117 applies only to variable-speed semi-hermetic compressors; everything else,
            // including an unknown index, gives 70.
            if (comp != null && comp.isVariableSpeed() && comp.data.comp_typ == CompressorType.SEMIHERMETIC)
            {
                return 117;
            }

            return 70;
        }

        /// <summary>
        /// Asks the compressor for its maximum at the given loading; an unknown index gives 70.
        /// </summary>
        public decimal MaxSpeedHzForCompressorIndex(int index, int loading)
        {
            Compressor comp = GetCompressorByIndex(index);

            if (comp != null)
            {
                return comp.getVSMaxSpeed(loading);
            }

            return 70;
        }

        /// <summary>
        /// Asks the compressor for its minimum at the given loading; an unknown index gives 0.
        /// </summary>
        public decimal MinSpeedHzForCompressorIndex(int index, int loading)
        {
            Compressor comp = GetCompressorByIndex(index);

            if (comp != null)
            {
                return comp.getVSMinSpeed(loading);
            }

            return 0;
        }

        public List<string[]> GetCurrencyData()
        {
            return Currencies;
        }


        public void LoadCustomCondensingUnits(List<CustomCondensingUnitModel> customUnits)
        {
            if (!_customCUsLoaded)
            {
                _customCUsLoaded = true;
            }
        }

        /// <summary>
        /// Makes a user's custom unit from its compressor, a plain fan and the condenser rating,
        /// and adds it to the condensing units under the unit's own id.
        /// </summary>
        public void AddNewCondensingUnit(CustomCondensingUnitModel customUnit)
        {
            // An unknown compressor id makes this return without adding anything.
            var compressor = GetCompressorByIndex(customUnit.CompressorId);
            if (compressor == null)
            {
                return;
            }
            // Drawings, intro text, standard conditions, spare-parts and documentation keys come
            // from the compressor. A DewPoint rating point is stored as 'D' and anything else as
            // 'M'; the official-model flag becomes 1 or 0.
            var unit = new CondensingUnit(customUnit.Name, customUnit.Id, compressor, customUnit.Rating, new Fan(customUnit.FanPower),
                0, compressor.idDraw2d, compressor.idDraw3d, compressor.idDrawPr, compressor.idIntroText, compressor.stdCond, 0.0, 0,
                compressor.SparePartsKey, customUnit.SeprStatus, customUnit.RatingPoint == TemperatureRef.DewPoint ? 'D' : 'M',
                customUnit.Type, compressor.DocumentationKey, compressor.isOfficialModel() ? 1 : 0);
            unit.IsCustom = true;
            // An unknown FamilyId falls back to the first family in dictionary order rather than
            // leaving the family null.
            unit.family = GetFamilyByIndex(customUnit.FamilyId);
            unit.appRange = compressor.appRange;
            unit.Drawing2d = compressor.Drawing2d;
            // The indexer overwrites an existing entry with the same index instead of throwing.
            RawData.CondensingUnits[unit.index] = unit;
        }

        public void UpdateCondensingUnit(CustomCondensingUnitModel customUnit)
        {
            // If the new compressor id is unknown, the old unit is still removed and nothing
            // replaces it.
            DeleteCondensingUnit(customUnit.Id);
            AddNewCondensingUnit(customUnit);
        }

        public void DeleteCondensingUnit(int id)
        {
            // An id that is not present is ignored.
            if (RawData.CondensingUnits.ContainsKey(id))
            {
                RawData.CondensingUnits.Remove(id);
            }
        }


        #region Valve filters methods

        public string[] GetComponentFilterManufacturers()
        {
            // Distinct is case-sensitive while the ordering ignores case, so names that differ
            // only in case both appear, next to each other.
            return RawData.ComponentFilters.Select(f => f.Manufacturer).Distinct().OrderBy(m => m, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        public string[] GetComponentFilterGroups(string manufacturer)
        {
            // Groups for one manufacturer, matched exactly, with the same de-duplication and
            // ordering as above.
            return RawData.ComponentFilters.Where(f => f.Manufacturer == manufacturer).Select(f => f.Group).Distinct().OrderBy(m => m, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        public string[] GetComponentFilterModels(string manufacturer, string group)
        {
            // Compressor model names for one manufacturer and group, matched exactly.
            return RawData.ComponentFilters.Where(f => f.Manufacturer == manufacturer && f.Group == group).Select(f => f.Compressor).Distinct().OrderBy(m => m, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        public Component[] GetComponentsForFilter(Family[] families, string manufacturer, string group, string model, int systemOfUnits)
        {
            // Components linked to the exact manufacturer, group and model, de-duplicated, then
            // limited to the given families with the same system-of-units rule as GetComponents (0
            // means any, 3 matches all).
            return RawData.ComponentFilters.Where(f => f.Manufacturer == manufacturer && f.Group == group && f.Compressor == model).Select(f => f.Component).Distinct().Where(c => families.Contains(c.family) && (c.ConnectionSoU == systemOfUnits || systemOfUnits == 0 || c.ConnectionSoU == 3)).ToArray();
        }

        public Component[] GetComponentsForFilter(Family[] families, int systemOfUnits)
        {
            // Takes every component in the given families, with no manufacturer link, applying the
            // same system-of-units rule.
            return RawData.Components.Values.Where(f => families.Contains(f.family) && (f.ConnectionSoU == systemOfUnits || systemOfUnits == 0 || f.ConnectionSoU == 3)).ToArray();
        }


        #endregion


    }
}

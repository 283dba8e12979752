/*
 * Builds the view models for a user's current project, such as technical data, accessories, motor
 * codes, drawings and performance. Each public "ForCurrentProject" method first loads and
 * normalises the project through GetCurrentProject. It then resolves the selected base model
 * through the select data manager, using the project's base model index and view, and copies that
 * model's data into a fresh view model. Numbers are formatted with DecimalSeparator. When no base
 * model is found, each builder returns an empty view model or an empty list rather than null.
 */
using System;
using SelectConfiguration;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System.Linq;
using System.Collections.Generic;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Services are set once by a constructor and are never reassigned elsewhere in this class.
        /// </summary>
        private IProjectManager _projectManager;
        private IProjectRepository _projectRepository;
        private IUserRepository _userRepository;
        private ISelectDataManager _selectData;
        /// <summary>
        /// Only the six-argument constructor sets this; with the five-argument constructor it stays
        /// null.
        /// </summary>
        private ICustomDataRepository _customData;
        private string _decimalSeparator;
        private string _selectedLanguage;
        /// <summary>
        /// Falls back to "." when no separator was given, so a null passed to a constructor still
        /// gives a usable separator for TechItemViewModel and ToRoundedString.
        /// </summary>
        public string DecimalSeparator
        {
            get { return _decimalSeparator ?? "."; }
            set { _decimalSeparator = value; }
        }

        /// <summary>
        /// Falls back to "en" while nothing has been assigned.
        /// </summary>
        public string SelectedLanguage
        {
            get { return _selectedLanguage ?? "en"; }
            set { _selectedLanguage = value; }
        }

        /// <summary>
        /// A fixed palette of six colours, exposed read-only as a field reference; the array
        /// elements themselves can still be replaced by callers.
        /// </summary>
        public readonly System.Drawing.Color[] EnvelopeColours = new System.Drawing.Color[]
        {
            System.Drawing.Color.Violet,
            System.Drawing.Color.Orange,
            System.Drawing.Color.Brown,
            System.Drawing.Color.LightCoral,
            System.Drawing.Color.Green,
            System.Drawing.Color.Aqua
        };

        /// <summary>
        /// Leaves _customData null, so any code that needs custom data must be built with the other
        /// constructor.
        /// </summary>
        public ViewModelFactory(IProjectRepository projectRepository, ISelectDataManager selectDataManager, IUserRepository userRepository, IProjectManager projectManager, string decimalSeparator)
        {
            _projectManager = projectManager;
            _projectRepository = projectRepository;
            _selectData = selectDataManager;
            _userRepository = userRepository;
            DecimalSeparator = decimalSeparator;
        }

        public ViewModelFactory(IProjectRepository projectRepository, ISelectDataManager selectDataManager, IUserRepository userRepository, IProjectManager projectManager, ICustomDataRepository customData, string decimalSeparator)
        {
            _projectManager = projectManager;
            _projectRepository = projectRepository;
            _selectData = selectDataManager;
            _userRepository = userRepository;
            _customData = customData;
            DecimalSeparator = decimalSeparator;
        }

        /// <summary>
        /// The project is normalised by GetCurrentProject before the technical data is built, so
        /// column padding and validation also happen on this path.
        /// </summary>
        public TechnicalDataViewModel GetTechnicalDataForCurrentProject(Guid userId)
        {
            return GetTechnicalDataForProject(GetCurrentProject(userId));
        }

        /// <summary>
        /// Fills different lists depending on the project's view; for a view not covered by the
        /// switch, or a missing base model, only View is set on the result.
        /// </summary>
        private TechnicalDataViewModel GetTechnicalDataForProject(ProjectModel project)
        {
            TechnicalDataViewModel model = new TechnicalDataViewModel();
            model.View = project.View;

            // May return null, for example when the project has no base model selected; every
            // branch below is guarded by the null check.
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (baseModel != null)
            {
                switch(project.View)
                {
                    case ProductGroup.CondensingUnits:
                        // The view is trusted to match the base model's runtime type, so a
                        // mismatch would raise an InvalidCastException here.
                        CondensingUnit condensingUnit = (CondensingUnit)baseModel;
                        model.ModelName = condensingUnit.modelName;
                        model.IsBigStreamVSModel = condensingUnit.comp.isBigStream();
						// Either flag is enough to mark the unit as a new cool model.
						model.IsNewCoolUnitModel = condensingUnit.IsNewCoolMediumTemp || condensingUnit.IsBoosterCycleCompatible;
	                    // Units where isHlr is set label their electrical section as compressor
	                    // data, matching the header used in the Compressors case.
	                    model.ElectricalDataHeader = condensingUnit.isHlr ? "ElectricalDataCompressor" : "ElectricalData";

						// Each list is sorted by DisplayOrder independently, and the row key is
						// the header index as text. SortValue is cast to decimal before
						// formatting.
						foreach (TechItem data in condensingUnit.MechanicalData.OrderBy(d=>d.DisplayOrder))
                        {
                            model.MechanicalData.Add(new TechItemViewModel(data.Header.Index.ToString(), data.Name, (decimal)data.SortValue, DecimalSeparator));
                        }

                        foreach (TechItem data in condensingUnit.ElectricalData.OrderBy(d => d.DisplayOrder))
                        {
                            model.ElectricalData.Add(new TechItemViewModel(data.Header.Index.ToString(), data.Name, (decimal)data.SortValue, DecimalSeparator));
                        }

                        foreach (TechItem data in condensingUnit.TubeDiameterData.OrderBy(d => d.DisplayOrder))
                        {
                            model.TubeDiameterData.Add(new TechItemViewModel(data.Header.Index.ToString(), data.Name, (decimal)data.SortValue, DecimalSeparator));
                        }

                        foreach (TechItem data in condensingUnit.DesignPressureData.OrderBy(d => d.DisplayOrder))
                        {
                            model.DesignPressureData.Add(new TechItemViewModel(data.Header.Index.ToString(), data.Name, (decimal)data.SortValue, DecimalSeparator));
                        }

                        foreach (TechItem data in condensingUnit.MinRequiredSystemData.OrderBy(d => d.DisplayOrder))
                        {
                            model.MinRequiredSystemData.Add(new TechItemViewModel(data.Header.Index.ToString(), data.Name, (decimal)data.SortValue, DecimalSeparator));
                        }

						break;

                    case ProductGroup.Compressors:
                        // Compressors are obtained through the data manager rather than by casting
                        // the base model, unlike condensing units and components.
                        Compressor compressor = _selectData.BaseModelCompressor(baseModel, project.View);
                        model.IsBigStreamVSModel = compressor.isBigStream();
                        model.ModelName = compressor.modelName;
	                    model.ElectricalDataHeader = "ElectricalDataCompressor";

						foreach (TechItem data in compressor.MechanicalData.OrderBy(d => d.DisplayOrder))
                        {
                            model.MechanicalData.Add(new TechItemViewModel(data.Header.Index.ToString(), data.Name, (decimal)data.SortValue, DecimalSeparator));
                        }

                        foreach (TechItem data in compressor.ElectricalData.OrderBy(d => d.DisplayOrder))
                        {
                            model.ElectricalData.Add(new TechItemViewModel(data.Header.Index.ToString(), data.Name, (decimal)data.SortValue, DecimalSeparator));
                        }

						break;

                    case ProductGroup.Components:
                        Component component = (Component)baseModel;
                        // Components never count as a BigStream model.
                        model.IsBigStreamVSModel = false;
                        model.ModelName = component.modelName;

                        // Component option rows use Name and Desc as their two texts instead of a
                        // header index.
                        foreach (TechItem option in component.MOPOptions.OrderBy(d => d.DisplayOrder))
                        {
                            model.MOPOptions.Add(new TechItemViewModel(option.Name, option.Desc, (decimal)option.SortValue, DecimalSeparator));
                        }

                        foreach (TechItem option in component.TempRanges.OrderBy(d => d.DisplayOrder))
                        {
                            model.TemperatureRanges.Add(new TechItemViewModel(option.Name, option.Desc, (decimal)option.SortValue, DecimalSeparator));
                        }

                        foreach (TechItem option in component.MaxBulbTemps.OrderBy(d => d.DisplayOrder))
                        {
                            model.MaxBulbTemps.Add(new TechItemViewModel(option.Name, option.Desc, (decimal)option.SortValue, DecimalSeparator));
                        }

                        foreach (TechItem option in component.Controllers.OrderBy(d => d.DisplayOrder))
                        {
                            model.Controllers.Add(new TechItemViewModel(option.Name, option.Desc, (decimal)option.SortValue, DecimalSeparator));
                        }

                        // ObbemexTechData is added before MechanicalData. Each block is sorted by
                        // DisplayOrder on its own, so the two are not interleaved.
                        foreach (TechItem data in component.ObbemexTechData.OrderBy(d => d.DisplayOrder))
                        {
                            // Uses Desc as the row text, while the following MechanicalData loop
                            // uses Name.
                            model.MechanicalData.Add(new TechItemViewModel(data.Header.Index.ToString(), data.Desc, (decimal)data.SortValue, DecimalSeparator));
                        }

                        foreach (TechItem data in component.MechanicalData.OrderBy(d => d.DisplayOrder))
                        {
                            model.MechanicalData.Add(new TechItemViewModel(data.Header.Index.ToString(), data.Name, (decimal)data.SortValue, DecimalSeparator));
                        }

                        break;
                }
            }

            return model;
        }

        public AccessoriesViewModel GetAccessoriesForCurrentProject(Guid userId)
        {
            return GetAccessoriesForProject(GetCurrentProject(userId));
        }

        /// <summary>
        /// Only the model name and the two accessory lists are filled; the view is copied even when
        /// no base model is found.
        /// </summary>
        private AccessoriesViewModel GetAccessoriesForProject(ProjectModel project)
        {
            AccessoriesViewModel model = new AccessoriesViewModel();

            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            model.View = project.View;
            
            if (baseModel != null)
            {
                model.ModelName = baseModel.modelName;

                // An accessory is kept only when its type flag matches the project's view, e.g.
                // IsValveType for Components. For any other view nothing passes the filter, so the
                // lists stay empty.
                foreach (TechItem accessory in baseModel.AccessoriesIncluded.Where(i =>
                        (project.View == ProductGroup.CondensingUnits && i.IsUnitType) ||
                        (project.View == ProductGroup.Compressors && i.IsCompType) ||
                        (project.View == ProductGroup.Components && i.IsValveType)
                    ).OrderBy(d => d.DisplayOrder))
                {
                    // Accessory rows carry only the header index and the translation key, both as
                    // strings, without a numeric value.
                    model.AccessoriesIncluded.Add(new TechItemViewModel(accessory.Header.Index.ToString(), accessory.TransKey.ToString()));
                }

                foreach (TechItem accessory in baseModel.AccessoriesOptional.Where(i =>
                        (project.View == ProductGroup.CondensingUnits && i.IsUnitType) ||
                        (project.View == ProductGroup.Compressors && i.IsCompType) ||
                        (project.View == ProductGroup.Components && i.IsValveType)
                    ).OrderBy(d => d.DisplayOrder))
                {
                    model.AccessoriesOptional.Add(new TechItemViewModel(accessory.Header.Index.ToString(), accessory.TransKey.ToString()));

                }
            }

            return model;
        }

        public List<MotorCodeViewModel> GetMotorCodesForCurrentProject(Guid userId)
        {
            return GetMotorCodesForProject(GetCurrentProject(userId));
        }

        /// <summary>
        /// Returns an empty list when no base model is found, and otherwise one entry per motor
        /// code in the base model's order.
        /// </summary>
        private List<MotorCodeViewModel> GetMotorCodesForProject(ProjectModel project)
        {
            List<MotorCodeViewModel> motorCodes = new List<MotorCodeViewModel>();

            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (baseModel != null)
            {
                foreach (MotorCode motorCode in baseModel.MotorCodes)
                {
                    MotorCodeViewModel data = new MotorCodeViewModel
                    {
                        Index = motorCode.index,
                        MotorCode = motorCode.name,
                        PowerSupply = motorCode.description,
                        NominalVoltage = motorCode.value,
                        StartConnection = motorCode.connect,
                        DolConnection = motorCode.online,
                        AmpsFactor = motorCode.currentFactor(baseModel.NativeMotorCode).ToRoundedString(2, DecimalSeparator)
                    };

                    motorCodes.Add(data);
                }
            }

            return motorCodes;
        }
        public DrawingViewModel GetDrawingForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            // Unlike the other current-project builders, this one passes only the index and view,
            // so GetDrawingForModel can also be called for models outside the project.
            return GetDrawingForModel(project.BaseModelIndex, project.View);
        }

        /// <summary>
        /// Only the 2D drawing supplies FileName; the 3D drawing contributes just its name. Fields
        /// stay at their defaults when a drawing is absent.
        /// </summary>
        public DrawingViewModel GetDrawingForModel(int? modelIndex, ProductGroup productGroup)
        {
            DrawingViewModel model = new DrawingViewModel();
            BaseModel baseModel = _selectData.GetBaseModelByIndex(modelIndex, productGroup);

            if (baseModel != null)
            {
                if (productGroup == ProductGroup.Compressors)
                {
                    // For compressors the drawings come from the resolved Compressor object, not
                    // from the base model itself.
                    Compressor compressor = _selectData.BaseModelCompressor(baseModel, ProductGroup.Compressors);

                    if (compressor.Drawing2d != null)
                    {
                        model.DisplayName = compressor.Drawing2d.Name;
                        model.FileName = compressor.Drawing2d.FileName;
                    }

                    if (compressor.Drawing3d != null)
                    {
                        model.Drawing3dName = compressor.Drawing3d.Name;
                    }
                }
                else
                {
                    if (baseModel.Drawing2d != null)
                    {
                        model.DisplayName = baseModel.Drawing2d.Name;
                        model.FileName = baseModel.Drawing2d.FileName;
                    }

                    if (baseModel.Drawing3d != null)
                    {
                        model.Drawing3dName = baseModel.Drawing3d.Name;
                    }
                }
            }

            return model;
        }

        public PerformanceViewModel GetPerformanceForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            // The user's measurement units are passed on so performance figures are built in those
            // units.
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            return GetPerformanceForProject(project, userDetails.Units);
        }

        /// <summary>
        /// Builds performance for any base model index, but takes the view and operating data from
        /// the user's current project; an unknown index yields an empty PerformanceViewModel.
        /// </summary>
        public PerformanceViewModel GetPerformanceForBaseModelUsingCurrentProject(Guid userId, int baseModelIndex)
        {
            PerformanceViewModel model;

            ProjectModel project = GetCurrentProject(userId);
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            // The lookup uses the project's view, so the index is read within that product group.
            BaseModel baseModel = _selectData.GetBaseModelByIndex(baseModelIndex, project.View);
            if (baseModel != null)
            {
                model = GetPerformanceForBaseModel(baseModel, project, userDetails.Units);

                // A DrawingViewModel is always assigned, even if empty, so callers need not
                // null-check PhotoRealismDrawing.
                DrawingViewModel pr = new DrawingViewModel();

                if (baseModel.PhotoRealismDrawing != null)
                {
                    pr.DisplayName = baseModel.PhotoRealismDrawing.Name;
                    pr.FileName = baseModel.PhotoRealismDrawing.FileName;
                }
                model.PhotoRealismDrawing = pr;
                model.OverviewTextKey = baseModel.idIntroText;
                model.SparePartsKey = baseModel.SparePartsKey;

                // A condensing unit passes its own appRange member, reached through the cast,
                // while other models use the base model's appRange.
                if (baseModel is CondensingUnit)
                    GetAppRange(((CondensingUnit) baseModel).appRange);
                else
                    GetAppRange(baseModel.appRange);

                switch (project.View)
                {
                    case ProductGroup.CondensingUnits:
                        model.CondensingUnitName = baseModel.modelName;
                        // Condensing units also expose the name of their compressor. Compressors
                        // set only the product class, and other views change neither field.
                        model.CompressorName = ((CondensingUnit)baseModel).compName;
                        model.ProductClass = ProductClass.CondUnit;
                        break;

                    case ProductGroup.Compressors:
                        model.ProductClass = ProductClass.Compressor;
                        break;
                }

	            model.DocumentationUrl = GetDocumentationURL(baseModel);
            }
            else
                model = new PerformanceViewModel();

            return model;
        }

        /// <summary>
        /// Shares GetPerformanceForBaseModel with the method above but adds no drawing, text keys
        /// or product class.
        /// </summary>
        private PerformanceViewModel GetPerformanceForProject(ProjectModel project, MeasurementUnits units)
        {
            PerformanceViewModel model;

            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (baseModel != null)
                model = GetPerformanceForBaseModel(baseModel, project, units);
            else
                model = new PerformanceViewModel();

            return model;
        }

        // Make sure project will list the minimum amount of choices (6) in the SelectionList for Compressors & Condensing units
        private ProjectModel GetCurrentProject(Guid userId)
        {
            // The project object returned by the repository is changed in place below, so these
            // changes are visible to the caller that receives it.
            ProjectModel project = _projectRepository.GetCurrentProject(userId);

            // The preset check only runs once a base model has been chosen; without one the flag
            // is forced to false.
            if (project.BaseModelIndex.HasValue)
                project.ValidForAsercomPreset = _projectManager.ValidForAsercomPreset(project);
            else
                project.ValidForAsercomPreset = false;


            // Hidden columns do not count. Compressor lists with fewer than six visible columns
            // are rebuilt, while lists that already have six or more are left untouched.
            if
            (
                project.CompressorSelectionListDataColumns.Count(x => x.Parameter != Params.HideColumn) < 6
            )
            {
                // The visible columns keep their order, and all hidden entries are dropped before
                // the list is refilled.
                List<SelectionListColumn> list = project.CompressorSelectionListDataColumns.Where(x => x.Parameter != Params.HideColumn).ToList();

                while (list.Count() < 6)
                {
                    // Each added column is taken from the available list at position Count + 1.
                    // For example, with 4 visible columns, positions 5 and then 6 are appended,
                    // which stops the loop at 6.
                    list.Add(GetAvailableSelectionListColumns(ProductGroup.Compressors)[list.Count() + 1]);
                }

                // Hidden placeholders then fill the list up to ten entries, so a rebuilt list
                // always has exactly ten columns.
                while (list.Count() < 10)
                {
                    list.Add(new SelectionListColumn(Params.HideColumn));
                }

                project.CompressorSelectionListDataColumns = list.ToArray();
            }



            // Same rebuild as for compressors, but the default columns are drawn from the
            // condensing unit list.
            if
            (
                project.CondensingUnitSelectionListDataColumns.Count(x => x.Parameter != Params.HideColumn) < 6
            )
            {
                List<SelectionListColumn> list = project.CondensingUnitSelectionListDataColumns.Where(x => x.Parameter != Params.HideColumn).ToList();

                while (list.Count() < 6)
                {
                    list.Add(GetAvailableSelectionListColumns(ProductGroup.CondensingUnits)[list.Count() + 1]);
                }

                while (list.Count() < 10)
                {
                    list.Add(new SelectionListColumn(Params.HideColumn));
                }

                project.CondensingUnitSelectionListDataColumns = list.ToArray();
            }



            // Components need only two visible columns, and no default columns are added. A short
            // list keeps its visible columns and is padded with hidden ones up to ten.
            if 
            (
                project.ComponentSelectionListDataColumns.Count(x => x.Parameter != Params.HideColumn) < 2
            )
            {
                List<SelectionListColumn> list = project.ComponentSelectionListDataColumns.Where(x => x.Parameter != Params.HideColumn).ToList();

                while (list.Count() < 10)
                {
                    list.Add(new SelectionListColumn(Params.HideColumn));
                }

                project.ComponentSelectionListDataColumns = list.ToArray();
            }

            // Validation runs only for the Components view when no manufacturer filter is set.
            // Because the project is passed by ref, the validator may replace the instance that is
            // returned.
            if (project.View == ProductGroup.Components && project.SelectedManufacturerFilter == null)
            {
                _projectManager.ValidateProject(ref project, userId);
            }


            return project;
        }
    }
}

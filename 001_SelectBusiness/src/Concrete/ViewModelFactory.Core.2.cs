/*
 * Builds the view models that describe a user's current project: technical data, accessories,
 * motor codes, drawings and performance. Each public "ForCurrentProject" method first calls
 * GetCurrentProject, which loads the project, sets ValidForAsercomPreset, tops up the visible
 * selection-list columns and may run project validation. The project then goes to a private
 * builder. That builder uses _selectData to resolve the base model from the project's
 * BaseModelIndex and View, then copies that model's data into the view model. When no base model
 * is found, the result is an empty view model. Numeric values are formatted with the shared
 * DecimalSeparator.
 */
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// A fixed palette of six colours. readonly only fixes the array reference, so callers can
        /// still replace individual elements.
        /// </summary>
        public readonly Color[] EnvelopeColours = new Color[]
            {
                Color.Violet,
                Color.Orange,
                Color.Brown,
                Color.LightCoral ,
                Color.Green,
                Color.Aqua
            };

        /// <summary>
        /// The collaborators below are set once by a constructor and never reassigned here;
        /// _customData is set only by the six-argument constructor and stays null otherwise.
        /// </summary>
        private IProjectManager _projectManager;
        private IProjectRepository _projectRepository;
        private IUserRepository _userRepository;
        private ISelectDataManager _selectData;
        private ICustomDataRepository _customData;
        /// <summary>
        /// Loads the user's current project and normalises it before any builder reads it. It sets
        /// the preset flag, forces at least 6 visible columns in both selection lists, and
        /// validates the project when it has no manufacturer filter.
        /// </summary>
        private ProjectModel GetCurrentProject(Guid userId)
        {
            ProjectModel selectedProject = _projectRepository.GetCurrentProject(userId);
            // ValidForAsercomPreset is recomputed on every load, so a stored value is never relied
            // on.
            if (selectedProject.BaseModelIndex.HasValue) //Don't try to do this if there is no selected base model
            {
                selectedProject.ValidForAsercomPreset = _projectManager.ValidForAsercomPreset(selectedProject);
            }
            else
            {
                selectedProject.ValidForAsercomPreset = false;
            }

            //Make sure that at least 6 columns are visible.
            if (selectedProject.CompressorSelectionListDataColumns.Count(x => x.Parameter != Params.HideColumn) < 6)
            {
                // Only the visible columns are kept, so any hidden placeholders in the stored list
                // are dropped before the list is rebuilt. This branch runs only when fewer than 6
                // are visible, so the list starts with at most 5 entries.
                List<SelectionListColumn> currentColumns = selectedProject.CompressorSelectionListDataColumns.Where(x => x.Parameter != Params.HideColumn).ToList();

                // Each added column comes from the available compressor columns at position
                // Count+1. Example: with 4 visible columns, entries 5 and then 6 are appended,
                // bringing the count to 6.
                while(currentColumns.Count() < 6 )
                {
                    currentColumns.Add(this.GetAvailableSelectionListColumns(ProductGroup.Compressors)[currentColumns.Count()+1]);
                }

                // The list is then padded with HideColumn placeholders to exactly 10 entries. In
                // the example above, 6 visible columns plus 4 placeholders give 10.
                while(currentColumns.Count() < 10)
                {
                    currentColumns.Add(new SelectionListColumn(Params.HideColumn));
                }

                // Replaces the project's array only inside this branch; a project that already
                // shows 6 or more columns keeps its stored array unchanged.
                selectedProject.CompressorSelectionListDataColumns = currentColumns.ToArray();
            }

            // Same top-up as above, drawing extra columns from the condensing-unit list instead of
            // the compressor list.
            if (selectedProject.CondensingUnitSelectionListDataColumns.Count(x => x.Parameter != Params.HideColumn) < 6)
            {
                List<SelectionListColumn> currentColumns = selectedProject.CondensingUnitSelectionListDataColumns.Where(x => x.Parameter != Params.HideColumn).ToList();

                while (currentColumns.Count() < 6)
                {
                    currentColumns.Add(this.GetAvailableSelectionListColumns(ProductGroup.CondensingUnits)[currentColumns.Count() + 1]);
                }

                while (currentColumns.Count() < 10)
                {
                    currentColumns.Add(new SelectionListColumn(Params.HideColumn));
                }

                selectedProject.CondensingUnitSelectionListDataColumns = currentColumns.ToArray();
            }

            if (selectedProject.SelectedManufacturerFilter == null)
            {
                // ValidateProject receives the project by ref and may replace the instance. That
                // is why the returned value is read only after this call.
                _projectManager.ValidateProject(ref selectedProject, userId);
            }

            return selectedProject;
        }

        private string _decimalSeparator;
        public string DecimalSeparator
        {
            // A null separator falls back to "."; this covers the constructors being given null.
            get => _decimalSeparator ?? ".";
            set => _decimalSeparator = value;
        }

        private string _selectedLanguage;
        public string SelectedLanguage
        {
            // A null language falls back to "en".
            get => _selectedLanguage ?? "en";
            set => _selectedLanguage = value;
        }

        /// <summary>
        /// Leaves _customData unset, so it stays null for objects built with this constructor.
        /// </summary>
        public ViewModelFactory(IProjectRepository projectRepository, ISelectDataManager selectDataManager, IUserRepository userRepository, IProjectManager projectManager, String decimalSeparator)
        {
            _projectManager = projectManager;
            _projectRepository = projectRepository;
            _selectData = selectDataManager;
            _userRepository = userRepository;
            this.DecimalSeparator = decimalSeparator;
        }

        public ViewModelFactory(IProjectRepository projectRepository, ISelectDataManager selectDataManager, IUserRepository userRepository, IProjectManager projectManager, ICustomDataRepository customData, String decimalSeparator)
        {
            _projectManager = projectManager;
            _projectRepository = projectRepository;
            _selectData = selectDataManager;
            _userRepository = userRepository;
            _customData = customData;
            this.DecimalSeparator = decimalSeparator;
        }

        public TechnicalDataViewModel GetTechnicalDataForCurrentProject(Guid userId)
        {
            // GetCurrentProject runs first, so the builder sees the normalised and possibly
            // validated project.
            TechnicalDataViewModel viewModel = this.GetTechnicalDataForProject(this.GetCurrentProject(userId));
            return viewModel;
        }

        /// <summary>
        /// Fills mechanical and electrical rows, or the component-specific lists, according to
        /// project.View. When the base model is missing or the View matches no case, only View is
        /// set.
        /// </summary>
        private TechnicalDataViewModel GetTechnicalDataForProject(ProjectModel project)
        {
            TechnicalDataViewModel viewModel = new TechnicalDataViewModel();

            viewModel.View = project.View;
            // BaseModelIndex may be null; the result is then checked for null before any case
            // reads it.
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);


            if (baseModel != null)
            {
                switch (project.View)
                {
                    case ProductGroup.CondensingUnits:
                        {
                            // The cast assumes the CondensingUnits view always resolves to a
                            // CondensingUnit; any other type would throw InvalidCastException
                            // here.
                            CondensingUnit selectedUnit = (CondensingUnit)baseModel;
                            viewModel.ModelName = selectedUnit.modelName;
                            viewModel.IsBigStreamVSModel = selectedUnit.comp.isBigStream();
                            // For HLR units the electrical section is labelled as compressor
                            // electrical data, since the header is a key picked by isHlr.
                            viewModel.ElectricalDataHeader = selectedUnit.isHlr ? "ElectricalDataCompressor" : "ElectricalData";

                            // Rows keep DisplayOrder order. Each row uses the header index as its
                            // key, the item name as its label, and SortValue converted to decimal
                            // for formatting with the current separator.
                            foreach (TechItem item in selectedUnit.MechanicalData.OrderBy(d => d.DisplayOrder))
                            {
                                viewModel.MechanicalData.Add(new TechItemViewModel(item.Header.Index.ToString(), item.Name, (decimal)item.SortValue, this.DecimalSeparator));
                            }

                            foreach (TechItem item in selectedUnit.ElectricalData.OrderBy(d => d.DisplayOrder))
                            {
                                viewModel.ElectricalData.Add(new TechItemViewModel(item.Header.Index.ToString(), item.Name, (decimal)item.SortValue, this.DecimalSeparator));
                            }

                            break;
                        }

                    case ProductGroup.Compressors:
                        {
                            // Compressor data is not read from baseModel directly; it is obtained
                            // through BaseModelCompressor for the compressor view.
                            Compressor compressor = _selectData.BaseModelCompressor(baseModel, project.View);
                            viewModel.IsBigStreamVSModel = compressor.isBigStream();
                            viewModel.ModelName = compressor.modelName;
                            // A compressor always uses the compressor electrical header, unlike
                            // condensing units, where isHlr decides.
                            viewModel.ElectricalDataHeader = "ElectricalDataCompressor";
                            foreach (TechItem item in compressor.MechanicalData.OrderBy(d => d.DisplayOrder))
                            {
                                viewModel.MechanicalData.Add(new TechItemViewModel(item.Header.Index.ToString(), item.Name, (decimal)item.SortValue, this.DecimalSeparator));
                            }

                            foreach (TechItem item in compressor.ElectricalData.OrderBy(d => d.DisplayOrder))
                            {
                                viewModel.ElectricalData.Add(new TechItemViewModel(item.Header.Index.ToString(), item.Name, (decimal)item.SortValue, this.DecimalSeparator));
                            }
                        }
                        break;

                    case ProductGroup.Components:
                        {
                            // Components have no big-stream variant, so the flag is forced to
                            // false. Their lists use Name as the key and Desc as the label, unlike
                            // the header-index keys used elsewhere.
                            Component selectedComp = (Component)baseModel;
                            viewModel.IsBigStreamVSModel = false;
                            viewModel.ModelName = selectedComp.modelName;

                            foreach (TechItem item in selectedComp.MOPOptions.OrderBy(d => d.DisplayOrder))
                            {
                                viewModel.MOPOptions.Add(new TechItemViewModel(item.Name, item.Desc, (decimal)item.SortValue, this.DecimalSeparator));
                            }

                            foreach (TechItem item in selectedComp.TempRanges.OrderBy(d => d.DisplayOrder))
                            {
                                viewModel.TemperatureRanges.Add(new TechItemViewModel(item.Name, item.Desc, (decimal)item.SortValue, this.DecimalSeparator));
                            }

                            foreach (TechItem item in selectedComp.MaxBulbTemps.OrderBy(d => d.DisplayOrder))
                            {
                                viewModel.MaxBulbTemps.Add(new TechItemViewModel(item.Name, item.Desc, (decimal)item.SortValue, this.DecimalSeparator));
                            }

                            foreach (TechItem item in selectedComp.Controllers.OrderBy(d => d.DisplayOrder))
                            {
                                viewModel.Controllers.Add(new TechItemViewModel(item.Name, item.Desc, (decimal)item.SortValue, this.DecimalSeparator));
                            }

                            // ObbemexTechData rows are added to MechanicalData ahead of the
                            // component's own mechanical rows. Each source is sorted on its own,
                            // so the two sets are not merged by DisplayOrder.
                            foreach (TechItem item in selectedComp.ObbemexTechData.OrderBy(d => d.DisplayOrder))
                            {
                                viewModel.MechanicalData.Add(new TechItemViewModel(item.Header.Index.ToString(), item.Desc, (decimal)item.SortValue, this.DecimalSeparator));
                            }

                            foreach (TechItem item in selectedComp.MechanicalData.OrderBy(d => d.DisplayOrder))
                            {
                                viewModel.MechanicalData.Add(new TechItemViewModel(item.Header.Index.ToString(), item.Name, (decimal)item.SortValue, this.DecimalSeparator));
                            }
                            break;
                        }
                }
            }

            return viewModel;
        }

        public AccessoriesViewModel GetAccessoriesForCurrentProject(Guid userId)
        {
            AccessoriesViewModel viewModel = this.GetAccessoriesForProject(this.GetCurrentProject(userId));
            return viewModel;
        }

        private AccessoriesViewModel GetAccessoriesForProject(ProjectModel project)
        {
            AccessoriesViewModel viewModel = new AccessoriesViewModel();
            // Resolves the base model the same way as the technical-data builder; a null index or
            // an unknown model leaves the lists empty.
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            viewModel.View = project.View;

            if (baseModel != null)
            {
                viewModel.ModelName = baseModel.modelName;

                // Each accessory is kept only if its type flag matches the current view: unit type
                // for condensing units, compressor type for compressors, valve type for
                // components. Any other view keeps nothing.
                foreach (TechItem item in baseModel.AccessoriesIncluded.Where(i => (project.View == ProductGroup.CondensingUnits && i.IsUnitType)
                                                                                   || (project.View == ProductGroup.Compressors && i.IsCompType)
                                                                                   || (project.View == ProductGroup.Components && i.IsValveType)
                                                                                   ).OrderBy(d => d.DisplayOrder))
                {
                    // Accessory rows carry only a header index and a translation key, with no
                    // numeric value.
                    viewModel.AccessoriesIncluded.Add(new TechItemViewModel(item.Header.Index.ToString(), item.TransKey.ToString()));
                }

                foreach (TechItem item in baseModel.AccessoriesOptional.Where(i => (project.View == ProductGroup.CondensingUnits && i.IsUnitType)
                                                                                   || (project.View == ProductGroup.Compressors && i.IsCompType)
                                                                                   || (project.View == ProductGroup.Components && i.IsValveType)
                                                                                   ).OrderBy(d => d.DisplayOrder))
                {
                    // Optional accessories use the same view filter and ordering as the included
                    // ones.
                    viewModel.AccessoriesOptional.Add(new TechItemViewModel(item.Header.Index.ToString(), item.TransKey.ToString()));
                }
            }

            return viewModel;
        }

        public List<MotorCodeViewModel> GetMotorCodesForCurrentProject(Guid userId)
        {
            List<MotorCodeViewModel> viewModels = this.GetMotorCodesForProject(this.GetCurrentProject(userId));
            return viewModels;
        }

        /// <summary>
        /// Produces one row per motor code of the base model, in the model's own order, with no
        /// sorting. It returns an empty list when there is no base model.
        /// </summary>
        private List<MotorCodeViewModel> GetMotorCodesForProject(ProjectModel project)
        {
            List<MotorCodeViewModel> viewModels = new List<MotorCodeViewModel>();
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (baseModel != null)
            {
                foreach (MotorCode code in baseModel.MotorCodes)
                {
                    // AmpsFactor is computed from each code's currentFactor against the model's
                    // NativeMotorCode. It is formatted by ToRoundedString with 2 and the current
                    // DecimalSeparator, so it is already text when it reaches the view.
                    MotorCodeViewModel viewModel = new MotorCodeViewModel()
                    {
                        Index = code.index,
                        MotorCode = code.name,
                        PowerSupply = code.description,
                        NominalVoltage = code.value,
                        StartConnection = code.connect,
                        DolConnection = code.online,
                        AmpsFactor = code.currentFactor(baseModel.NativeMotorCode).ToRoundedString(2, DecimalSeparator),
                    };
                    viewModels.Add(viewModel);
                }
            }
            return viewModels;
        }

        public DrawingViewModel GetDrawingForCurrentProject(Guid userId)
        {
            ProjectModel selectedProject = this.GetCurrentProject(userId);

            // Only the index and view of the current project are passed on, so GetDrawingForModel
            // can also be called for models outside a project.
            DrawingViewModel viewModel = this.GetDrawingForModel(selectedProject.BaseModelIndex, selectedProject.View);

            return viewModel;
        }

        /// <summary>
        /// Leaves every field unset when the model or either drawing is missing. The 2D drawing
        /// supplies both name and file name, while the 3D drawing supplies only a name.
        /// </summary>
        public DrawingViewModel GetDrawingForModel(int? modelIndex, ProductGroup productGroup)
        {

            DrawingViewModel viewModel = new DrawingViewModel();
            BaseModel baseModel = _selectData.GetBaseModelByIndex(modelIndex, productGroup);


            if (baseModel != null)
            {
                if (productGroup == ProductGroup.Compressors)
                {
                    // For compressors the drawings are read from the compressor returned by
                    // BaseModelCompressor, not from baseModel itself.
                    Compressor compressor = _selectData.BaseModelCompressor(baseModel, ProductGroup.Compressors);
                    if (compressor.Drawing2d != null)
                    {
                        viewModel.DisplayName = compressor.Drawing2d.Name;
                        viewModel.FileName = compressor.Drawing2d.FileName;
                    }

                    if (compressor.Drawing3d != null)
                    {
                        viewModel.Drawing3dName = compressor.Drawing3d.Name;
                    }
                }
                else
                {
                    if (baseModel.Drawing2d != null)
                    {
                        viewModel.DisplayName = baseModel.Drawing2d.Name;
                        viewModel.FileName = baseModel.Drawing2d.FileName;
                    }

                    if (baseModel.Drawing3d != null)
                    {
                        viewModel.Drawing3dName = baseModel.Drawing3d.Name;
                    }
                }
            }

            return viewModel;
        }

        public PerformanceViewModel GetPerformanceForCurrentProject(Guid userId)
        {
            ProjectModel selectedProject = this.GetCurrentProject(userId);
            // The user's unit system is looked up separately, because performance values depend on
            // it while the project does not carry it.
            UserDetailsViewModel currentUser = _userRepository.GetUserDetails(userId);

            PerformanceViewModel viewModel = this.GetPerformanceForProject(selectedProject, currentUser.Units);

            return viewModel;
        }

        /// <summary>
        /// Builds performance data for any base model index, taking the view and settings from the
        /// current project rather than from its BaseModelIndex. The result is enriched with a
        /// photo-realistic drawing, text keys, product names and the documentation URL.
        /// </summary>
        public PerformanceViewModel GetPerformanceForBaseModelUsingCurrentProject(Guid userId, Int32 baseModelIndex)
        {
            PerformanceViewModel viewModel;
            ProjectModel selectedProject = this.GetCurrentProject(userId);
            UserDetailsViewModel currentUser = _userRepository.GetUserDetails(userId);
            // The index is resolved against the current project's View, so it must refer to a
            // model of that product group.
            BaseModel baseModel = _selectData.GetBaseModelByIndex(baseModelIndex, selectedProject.View);

            if (baseModel != null)
            {
                viewModel = this.GetPerformanceForBaseModel(baseModel, selectedProject, currentUser.Units);

                // A drawing object is always attached, even if it stays empty because the model
                // has no photo-realistic drawing.
                DrawingViewModel drawing = new DrawingViewModel();

                if (baseModel.PhotoRealismDrawing != null)
                {
                    drawing.DisplayName = baseModel.PhotoRealismDrawing.Name;
                    drawing.FileName = baseModel.PhotoRealismDrawing.FileName;
                }

                viewModel.PhotoRealismDrawing = drawing;
                viewModel.OverviewTextKey = baseModel.idIntroText;
                viewModel.SparePartsKey = baseModel.SparePartsKey;

                if (baseModel is CondensingUnit)
                    this.GetAppRange(((CondensingUnit)baseModel).appRange);
                else
                    GetAppRange(baseModel.appRange);

                // Only the condensing-unit and compressor views set ProductClass here. Condensing
                // units also get the unit and compressor names, while components are left without
                // either.
                switch (selectedProject.View)
                {
                    case ProductGroup.CondensingUnits:
                        viewModel.CondensingUnitName = baseModel.modelName;
                        // The cast relies on the CondensingUnits view always resolving to a
                        // CondensingUnit, the same assumption the technical-data builder makes.
                        viewModel.CompressorName = ((CondensingUnit)baseModel).compName;
                        viewModel.ProductClass = ProductClass.CondUnit;
                        break;
                    case ProductGroup.Compressors:
                        viewModel.ProductClass = ProductClass.Compressor;
                        break;
                }

                // The documentation link depends on the user's language setting, not on
                // SelectedLanguage.
                viewModel.DocumentationUrl = this.GetDocumentationURL(baseModel, currentUser.Language);
            }
            else
            {
                // With no matching model, an empty view model is returned instead of null, so
                // callers need no null check.
                viewModel = new PerformanceViewModel();
            }

            return viewModel;
        }

        /// <summary>
        /// Shares the base-model calculation with the method above but adds no drawing, text keys
        /// or names. A missing model gives an empty view model.
        /// </summary>
        private PerformanceViewModel GetPerformanceForProject(ProjectModel project, MeasurementUnits units)
        {
            PerformanceViewModel viewModel;
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (baseModel != null)
            {
                viewModel = this.GetPerformanceForBaseModel(baseModel, project, units);
            }
            else
            {
                viewModel = new PerformanceViewModel();
            }

            return viewModel;
        }
    }
}

/*
 * Builds the view models for the selection list screen: the table of candidate models, with
 * headers, unit labels, display cells and sort values, and the column picker, with its available
 * and selected column keys. GetSelectionListForProject asks _selectData for a SelectionList sorted
 * on one chosen column and derives a header and unit label per column. It then turns each valid
 * and error entry into a row through GetSelectionListItem and merges them into one sorted list.
 * The public column methods load the current project and the user's units, then delegate to
 * GetSelectionListColumnsForProject. In advanced search mode, building the list can write a new
 * BaseModelIndex back onto the project.
 */
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelectConfiguration;


namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Builds the complete list model for one project. columns gives the displayed columns in
        /// order, and sortColumn is an index into that array and into each row's RowSortData.
        /// </summary>
        private SelectionListViewModel GetSelectionListForProject(ProjectModel project, List<CustomFamilyModel> customFamilies, int sortColumn, SelectionListColumn[] columns, MeasurementUnits units)
        {
            SelectionListViewModel viewModel = new SelectionListViewModel();
            BaseModel? selectedModel = null;

            // Everything here runs only when the project has a base model. Without one,
            // selectedModel stays null and IsMidPoint keeps its default, so the checks below must
            // tolerate a null model.
            if (project.BaseModelIndex != null)
            {
                selectedModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                Compressor? comp = _selectData.BaseModelCompressor(selectedModel, project.View);
                if (comp != null)
                {
                    // IsMidPoint needs both conditions: the refrigerant's glide value is not "N",
                    // and the project has UseMidPointForGlide set.
                    viewModel.IsMidPoint = (comp.refrigerant.glide.ToString() != "N" && project.UseMidPointForGlide);
                }
                else
                {
                    viewModel.IsMidPoint = false;
                }
            }

            if (project.View == ProductGroup.Components)
            {
                // In Components view, the selected model's category picks the component key or the
                // valve key. A missing model or family compares as default(CategoryType).
                if ((selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.OilSeparator
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.SuctionLineFilterDrier
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.LiquidLineFilterDrier
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.OilManagement
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.SuctionAccumulator
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.OilSeparator)
                {
                    viewModel.CompModelType = "[key.Component]";
                }
                else
                {
                    viewModel.CompModelType = "[key.Valve]";
                }
            }
            else
            {
                viewModel.CompModelType = "[key.Compressor]";
            }

            // Clamps sortColumn to the last column, so that columns[sortColumn] and the later
            // RowSortData[sortColumn] stay in range. For example, 7 with six columns becomes 5.
            if (sortColumn > columns.Length - 1) { sortColumn = columns.Length - 1; }
            // The returned list's Needs* flags decide which optional columns are shown below.
            SelectionList compressorList = _selectData.GetSelectionList(project, customFamilies, columns[sortColumn], false);


            viewModel.View = project.View;
            viewModel.HasLoadingColumn = compressorList.NeedsPercentcolumn;
            viewModel.HasSpeedHzColumn = compressorList.NeedsSpeedColumn;
            viewModel.HasSpeedRPMColumn = compressorList.NeedsSpeedRPMColumn;
            viewModel.SpeedUnitHz = "Hz";
            viewModel.SpeedUnitRPM = "1/min";
            // The refrigerant column appears only when more than one refrigerant is selected. The
            // power supply column follows the same rule and is never shown in Components view.
            viewModel.HasRefrigerantColumn = project.SelectedRefrigerants.Count > 1;
            viewModel.HasPowerSupplyColumn = project.View != ProductGroup.Components ? project.SelectedPowerSupplies.Count > 1 : false;
            viewModel.HasFamilyColumn = project.IsAdvanceSearchMode && compressorList.NeedsFamilycolumn;
            // A null BaseModelIndex is passed to GetBaseModel as 0.
            viewModel.SelectedModel = GetBaseModel(project.BaseModelIndex ?? default(int), project.View);
            // Adds exactly one header key and one unit sub-header per column, so both lists stay
            // aligned with each row's cells. Branches are tested in order and the first match
            // wins. For example, Capacity in an advanced non-Components project is always labelled
            // EvaporatorCapacity, even for a hot gas bypass model.
            foreach (var col in columns)
            {
                // With Imperial units, the COP column is labelled EER instead of its parameter
                // name.
                if (units == MeasurementUnits.Imperial && col.Parameter == Params.COP)
                {
                    viewModel.DataColumnHeaders.Add("EER");
                }
                else if (col.Parameter == Params.Capacity && project.Advanced && project.View != ProductGroup.Components)

                {
                    viewModel.DataColumnHeaders.Add("EvaporatorCapacity");
                }
                else if (col.Parameter == Params.Capacity && selectedModel != null && (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.HotGasBypass)
                {
                    viewModel.DataColumnHeaders.Add("BypassCoolingCapacity");
                }
                else if (col.Parameter == Params.Capacity
                    && ((selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.SuctionAccumulator
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.ObbemexLiquidInjection
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.HotGasBypassRegulator
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.EvapBypassRegulator))
                {
                    // For these categories the selected model is read as a Component.
                    // IsCo2InjectionPWM keeps the plain parameter name; otherwise the header
                    // becomes MaxCoolingCapacity.
                    if (((Component)selectedModel).IsCo2InjectionPWM)
                    {
                        viewModel.DataColumnHeaders.Add(col.Parameter.ToString());
                    }
                    else
                    {
                        viewModel.DataColumnHeaders.Add("MaxCoolingCapacity");
                    }
                }
                else if (col.Parameter == Params.Capacity && selectedModel != null && (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.HeatReclaim)
                {
                    viewModel.DataColumnHeaders.Add("HeatReclaimCapacity");
                }
                else if (col.Parameter == Params.Capacity
                    && ((selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.SuctionLineSolenoid
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.LiquidLineSolenoid
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.HotGasSolenoid))
                {
                    viewModel.DataColumnHeaders.Add("SystemMinCapacity");
                }
                else if (col.Parameter == Params.LoadRatio
                    && ((selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.SuctionLineSolenoid
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.LiquidLineSolenoid
                    || (selectedModel?.family?.CategoryType ?? default(CategoryType)) == CategoryType.HotGasSolenoid))
                {
                    viewModel.DataColumnHeaders.Add("SystemMinLoadRatio");
                }
                else if (col.Parameter == Params.MassFlow
                    && project.View == ProductGroup.Compressors)
                {
                    viewModel.DataColumnHeaders.Add("SuctionMassFlow");
                }
                else if (col.Parameter == Params.DischargeTemp
                    && project.View == ProductGroup.CondensingUnits)
                {
                    viewModel.DataColumnHeaders.Add("CompDischargeLineTemp");
                }
                else if (col.TechParameter == "Orifice")
                {
                    viewModel.DataColumnHeaders.Add("Orifice");
                }
                else if (col.TechParameter == "TempRange")
                {
                    viewModel.DataColumnHeaders.Add("TemperatureRange");
                }
                else if (col.IsTechItem)
                {
                    viewModel.DataColumnHeaders.Add("TechData" + col.TechParameter);
                }
                else
                {
                    viewModel.DataColumnHeaders.Add(col.Parameter.ToString());
                    // The flag only ever moves from false to true, so one system charge column
                    // anywhere in the list keeps it set. It is checked only for columns that reach
                    // this fallback branch.
                    if (!viewModel.HasSystemChargeColumn)
                    {
                        viewModel.HasSystemChargeColumn = IsSystemChargeColumn(col.Parameter);
                    }
                }

                // Tech items carry no unit, so they get an empty sub-header to keep the lists
                // aligned.
                if (!col.IsTechItem)
                {
                    viewModel.DataColumnSubHeaders.Add(UnitConversions.GetUnitForParam(col.Parameter, units, string.Empty));
                }
                else
                {
                    viewModel.DataColumnSubHeaders.Add(string.Empty);
                }
            }

            foreach (SelectionListCompressor slc in compressorList.ValidCompressors)
            {
                if (selectedModel != null && slc.Index == selectedModel.index)
                {
                    // Only the selected model's row is touched, and only when both its Hz and its
                    // RPM speeds differ from the model's required speeds. The row then shows the
                    // required speeds and a matching drive frequency. If either speed already
                    // matches, the row is left unchanged.
                    if (slc.SpeedHz != selectedModel.RequiredHzSpeed && slc.SpeedRPM != selectedModel.RequiredRpmSpeed)
                    {
                        slc.SpeedHz = selectedModel.RequiredHzSpeed;
                        slc.SpeedRPM = selectedModel.RequiredRpmSpeed;
                        slc.DriveFreq = UnitConversions.DisplayHzAsDriveFreq(selectedModel.RequiredHzSpeed, selectedModel.IsSynchronous(), selectedModel.PolePairs);
                    }
                }

                // The same row object goes into both ValidCompressors and AllCompressors. The
                // speed flag passed on is true if either the Hz column or the RPM column is shown.
                SelectionListItemViewModel line = GetSelectionListItem(slc, columns, viewModel.HasSpeedHzColumn || viewModel.HasSpeedRPMColumn, viewModel.HasLoadingColumn, units);
                viewModel.ValidCompressors.Add(line);
                viewModel.AllCompressors.Add(line);

            }

            // Error entries are converted the same way and appended after the valid ones. The
            // combined list is then sorted on RowSortData[sortColumn], with ties broken by name.
            // Empty cells carry decimal.MaxValue, so they sort after every numeric value.
            foreach (SelectionListCompressor slc in compressorList.ErrorCompressors)
            {
                SelectionListItemViewModel line = GetSelectionListItem(slc, columns, viewModel.HasSpeedHzColumn || viewModel.HasSpeedRPMColumn, viewModel.HasLoadingColumn, units);
                viewModel.ErrorCompressors.Add(line);
                viewModel.AllCompressors.Add(line);
            }

            //order combined list according to sort order
            viewModel.AllCompressors = viewModel.AllCompressors.OrderBy(c => c.RowSortData[sortColumn]).ThenBy(c => c.BaseModelName).ToList();

            //Set first available base model as selected one in advanced mode if selected model not in available list:
            if (project.IsAdvanceSearchMode
                && viewModel.SelectedModel != null
                && viewModel.AllCompressors.Count() > 0
                && viewModel.AllCompressors.FirstOrDefault(x => x.BaseModelIndex == viewModel.SelectedModel.Index) == null)
            {
                // Besides switching the selected model to the first row of the sorted list, this
                // writes that row's index back to project.BaseModelIndex, changing the caller's
                // project object.
                viewModel.SelectedModel = GetBaseModel(viewModel.AllCompressors[0].BaseModelIndex, project.View);
                project.BaseModelIndex = viewModel.AllCompressors[0].BaseModelIndex;
            }


            // The fixed-speed column needs all four conditions at once: matchRequirement set,
            // CondensingUnits view, ContainsMusselVS and ContainsTandem.
            viewModel.HasFixSpeedColumn = project.OperatingConditions.matchRequirement
                && project.View == ProductGroup.CondensingUnits
                && viewModel.ContainsMusselVS
                && viewModel.ContainsTandem;
            return viewModel;
        }

        /// <summary>
        /// Converts one entry into a row. Each column appends exactly one item to RowData (display
        /// text), RowDataIsPermanent and RowSortData (decimal), so all three end up with
        /// columns.Length items in column order.
        /// </summary>
        private SelectionListItemViewModel GetSelectionListItem(SelectionListCompressor slc, SelectionListColumn[] columns, bool needsSpeedColumn, bool needsLoadingColumn, MeasurementUnits units)
        {
            SelectionListItemViewModel line = new()
            {
                BaseModelIndex = slc.Index,
                BaseModelName = slc.Name,
                BaseModelFamilyType = slc.FamilyType,
                CompressorName = slc.CompressorName,
                RefrigerantName = slc?.Refrigerant?.name,
                ErrorCode = slc.ErrorCode.ToString(),
                IsWarning = (int)slc.ErrorCode > 0 && (int)slc.ErrorCode < 8,
                IsCompressor = slc.IsCompressor,
                IsValve = slc.IsValve,
                IsElectroValve = slc.IsElectroValve,
                IsDigital = slc.IsDigital,
                IsHLR = slc.IsHLR,
                IsInverter = slc.IsInverter,
                IsVariableSpeed = slc.IsVariableSpeed,
                IsFatalError = slc.IsFatalError,
                IsOfficialModel = slc.IsOfficialModel,
                HasRestriction = slc.RestrictionType > 0,
                RestrictionType = slc.RestrictionType,
                IsCustom = slc.IsCustom,
                IsSynchronous = slc.IsSynchronous,
                IsMussel = slc.IsMussel,
                IsTandemCompressor = slc.IsTandemCompressor,
                VoltageAndPhase = slc.VoltageAndPhase
            };

            line.LoadRatio = Rounding.KRound(slc.GetValue(Params.LoadRatio), Params.LoadRatio);
            line.LoadRatioMaxPoint = slc.LoadRatioMaxPoint;
            line.LoadRatioMinPoint = slc.LoadRatioMinPoint;
            line.LoadRatioOrangePoint = slc.LoadRatioOrangePoint;

            // A family title key is set only when FamilyIndex is positive.
            if (slc.FamilyIndex > 0)
            {
                FamilyViewModel fam = new FamilyViewModel() { FamilyKind = slc.FamilyKind, Index = slc.FamilyIndex };
                line.FamilyNameKey = fam.TitleKey;
            }

            // Loading is filled only for digital rows when the loading column is shown. A missing
            // raw value becomes 0 before rounding.
            if (needsLoadingColumn && slc.IsDigital)
            {
                line.Loading = Rounding.KRound(slc.GetRawValue(Params.PercentLoaded) ?? default(double), Params.PercentLoaded);
            }

            // Speed values are filled only for variable-speed rows when a speed column is shown,
            // and all three use the InverterSpeed rounding rule.
            if (needsSpeedColumn && slc.IsVariableSpeed)
            {
                line.DriveFreq = Rounding.KRound(slc.DriveFreq, Params.InverterSpeed);
                line.SpeedHz = Rounding.KRound(slc.SpeedHz, Params.InverterSpeed);
                line.SpeedRPM = Rounding.KRound(slc.SpeedRPM, Params.InverterSpeed);
            }

            foreach (var col in columns)
            {
                if (col.IsTechItem)
                {
                    // These five named tech parameters are added as the entry's stored values,
                    // without reformatting.
                    if (col.TechParameter == "Orifice")
                    {
                        line.RowData.Add(slc.Orifice);
                    }
                    else if (col.TechParameter == "TempRange")
                    {
                        line.RowData.Add(slc.TempRange);
                    }
                    else if (col.TechParameter == "Application")
                    {
                        line.RowData.Add(slc.Application);
                    }
                    else if (col.TechParameter == "ValidDriveFrequencyRange")
                    {
                        line.RowData.Add(slc.ValidDriveFrequencyRange);
                    }
                    else if (col.TechParameter == "ValidCompressorSpeedRange")
                    {
                        line.RowData.Add(slc.ValidCompressorSpeedRange);
                    }
                    else
                    {
                        // Any other tech value is text. It is reformatted only if it parses in
                        // en-US format and contains a '.'. AllowDecimalPoint alone rejects signs
                        // and thousands separators, so a value like "-1.5" fails the parse and
                        // falls through to the next branch.
                        string val = slc.GetTechValue(col.TechParameter);
                        double result;
                        if (double.TryParse(val, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US"), out result) && val.Contains("."))
                        {
                            // Keeps the source precision. For "12.50", LastIndexOf(".") is 2 and
                            // the length is 5, so 5 - 3 = 2 decimal places are shown, using
                            // DecimalSeparator.
                            int roundedCount = val.Length - (val.LastIndexOf(".") + 1);
                            line.RowData.Add(result.ToRoundedString(roundedCount, DecimalSeparator));
                        }
                        else if (val.HasDecimalValue() && !val.IsTranslationKey())
                        {
                            // For values with a decimal part that did not parse but are not
                            // translation keys, each '.' is swapped for the first character of
                            // DecimalSeparator. Anything else is added unchanged.
                            line.RowData.Add(val.Replace('.', DecimalSeparator.ToCharArray()[0]));
                        }
                        else
                        {
                            line.RowData.Add(val);
                        }

                    }
                    // Tech cells are always permanent and sort on GetSortValue rounded to 2
                    // places.
                    line.RowDataIsPermanent.Add(true);
                    line.RowSortData.Add(slc.GetSortValue(col).ToRoundedDecimal(2));
                }
                else if (!slc.IsFatalError
                    || ((col.Parameter == Params.Displacement && slc.ErrorCode != ErrorCode.LowSpeed)
                        || (slc.HasValidCompressorRange && (col.Parameter == Params.MaxCoolingCapacity || col.Parameter == Params.MinCoolingCapacity))))
                {

                    // Parameter cells are filled for non-fatal rows. For fatal rows, only
                    // Displacement is filled (unless the error is LowSpeed), plus Max and
                    // MinCoolingCapacity when HasValidCompressorRange is set. A missing raw value
                    // becomes 0, is converted from SI to the user's units, and is then rounded per
                    // parameter.
                    double val = Rounding.KRound(UnitConversions.ConvertFromSI(slc.GetRawValue(col.Parameter) ?? default(double), col.Parameter, units), col.Parameter);
                    // NaN or infinite results become an empty, non-permanent cell with a sort
                    // value of decimal.MaxValue.
                    if (double.IsNaN(val) || double.IsInfinity(val))
                    {
                        line.RowData.Add(string.Empty);
                        line.RowDataIsPermanent.Add(false);
                        line.RowSortData.Add(decimal.MaxValue);
                    }
                    else
                    {
                        // Displacement is shown with 3 places through the precise formatter and
                        // every other parameter with 2. The sort value is rounded to 2 places in
                        // both cases.
                        if (col.Parameter == Params.Displacement)
                        {
                            line.RowData.Add(val.ToRoundedPreciseString(3, DecimalSeparator));
                        }
                        else
                        {
                            line.RowData.Add(val.ToRoundedString(2, DecimalSeparator));
                        }

                        line.RowDataIsPermanent.Add(true);
                        line.RowSortData.Add(val.ToRoundedDecimal(2));
                    }
                }
                else
                {
                    // Columns suppressed for fatal rows get the same empty placeholder as NaN
                    // values, keeping all three lists aligned.
                    line.RowData.Add(string.Empty);
                    line.RowDataIsPermanent.Add(false);
                    line.RowSortData.Add(decimal.MaxValue);
                }
            }
            return line;
        }


        /// <summary>
        /// Uses a default of 6 columns and the user's stored measurement units.
        /// </summary>
        public SelectionListColumnsViewModel GetSelectionListColumnsForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            return GetSelectionListColumnsForProject(project, 6, userDetails.Units);
        }

        /// <summary>
        /// Same as the overload above, but the caller chooses how many selected columns to return.
        /// </summary>
        public SelectionListColumnsViewModel GetSelectionListColumnsForCurrentProject(Guid userId, int numberOfColumns)
        {
            ProjectModel project = GetCurrentProject(userId);
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            return GetSelectionListColumnsForProject(project, numberOfColumns, userDetails.Units);
        }

        /// <summary>
        /// Column keys are the parameter's integer value as a string for normal columns, or "TECH"
        /// plus TechParameter for tech items. AvailableColumns and SelectedColumns use the same
        /// format, so selected keys can be looked up in the dictionary.
        /// </summary>
        private SelectionListColumnsViewModel GetSelectionListColumnsForProject(ProjectModel project, int numberOfColumns, MeasurementUnits units)
        {
            SelectionListColumnsViewModel viewModel = new SelectionListColumnsViewModel();
            BaseModel selectedModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            ProductGroup view = project.View;

            //Add all allowable columns from category list
            viewModel.ColumnGroups = GetSelectionListColumnGroup(project.View);

            // ColumnGroups above are built from project.View before this switch. A model whose
            // isHlr flag is true makes the available and stored columns come from the Compressors
            // view instead.
            if (selectedModel?.isHlr == true)
            {
                view = ProductGroup.Compressors;
            }
            SelectionListColumn[] allColumns = GetAvailableSelectionListColumns(view, selectedModel).ToArray();

            // Entries are written through the dictionary indexer, so a repeated key replaces the
            // earlier entry rather than throwing.
            foreach (SelectionListColumn col in allColumns)
            {
                if (!col.IsTechItem)
                {
                    if (col.Parameter == Params.COP && units == MeasurementUnits.Imperial)
                    {
                        viewModel.AvailableColumns[((int)col.Parameter).ToString()] = new SLColumnValue() { Name = "EER", CategoryName = col.Category.ToString(), CategoryIndex = (int)col.Category };
                    }
                    else if (col.Parameter == Params.Capacity && project.Advanced && view != ProductGroup.Components)
                    {
                        viewModel.AvailableColumns[((int)col.Parameter).ToString()] = new SLColumnValue() { Name = "EvaporatorCapacity", CategoryName = col.Category.ToString(), CategoryIndex = (int)col.Category };
                    }
                    else if (col.Parameter == Params.MassFlow
                      && view == ProductGroup.Compressors)
                    {
                        viewModel.AvailableColumns[((int)col.Parameter).ToString()] = new SLColumnValue() { Name = "SuctionMassFlow", CategoryName = col.Category.ToString(), CategoryIndex = (int)col.Category };
                    }
                    else if (col.Parameter == Params.DischargeTemp
                      && view == ProductGroup.CondensingUnits)
                    {
                        viewModel.AvailableColumns[((int)col.Parameter).ToString()] = new SLColumnValue() { Name = "CompDischargeLineTemp", CategoryName = col.Category.ToString(), CategoryIndex = (int)col.Category };
                    }
                    else if (col.Parameter == Params.HideColumn)
                    {
                        // HideColumn is always filed under "NoCategory" with category index 0.
                        viewModel.AvailableColumns[((int)col.Parameter).ToString()] = new SLColumnValue() { Name = col.Parameter.ToString(), CategoryName = "NoCategory", CategoryIndex = 0 };
                    }
                    else
                    {
                        viewModel.AvailableColumns[((int)col.Parameter).ToString()] = new SLColumnValue() { Name = col.Parameter.ToString(), CategoryName = col.Category.ToString(), CategoryIndex = (int)col.Category };
                    }
                }
                else if (col.TechParameter == "Orifice")
                {
                    viewModel.AvailableColumns["TECH" + col.TechParameter] = new SLColumnValue() { Name = col.TechParameter, CategoryName = col.Category.ToString(), CategoryIndex = (int)col.Category };
                }
                else
                {
                    viewModel.AvailableColumns["TECH" + col.TechParameter] = new SLColumnValue() { Name = "TechData" + col.TechParameter, CategoryName = col.Category.ToString(), CategoryIndex = (int)col.Category };
                }

            }



            // Starts empty, so a view without a stored column set adds nothing in the loop below.
            SelectionListColumn[] sColumns = new SelectionListColumn[0];
            switch (view)
            {
                case ProductGroup.CondensingUnits:
                    sColumns = project.CondensingUnitSelectionListDataColumns;
                    break;
                case ProductGroup.Compressors:
                    sColumns = project.CompressorSelectionListDataColumns;
                    break;
                case ProductGroup.Components:
                    sColumns = project.ComponentSelectionListDataColumns;
                    // For components, a stored set with two or fewer visible (non-HideColumn)
                    // columns is replaced by 10 defaults for the project's user. This path reads
                    // UserId.Value, so it needs a user id.
                    if (sColumns.Count(c => c.Parameter != Params.HideColumn) <= 2)
                    {
                        sColumns = GetDefaultSelectionListColumnForComponent(project.UserId.Value, 10).ToArray();
                    }

                    break;
                default:
                    //Order selected columns by order in category list
                    allColumns = allColumns.ToList().Where(x => x.Parameter != Params.HideColumn).ToArray();
                    break;
            }

            // Converts the stored columns to the same key format used in AvailableColumns.
            foreach (SelectionListColumn col in sColumns)
            {
                if (!col.IsTechItem)
                {
                    viewModel.SelectedColumns.Add(((int)col.Parameter).ToString());
                }
                else
                {
                    viewModel.SelectedColumns.Add("TECH" + col.TechParameter);
                }
            }

            // Pads up to numberOfColumns using allColumns at the position equal to the current
            // count. With 4 stored and 6 requested, it adds allColumns[4] and allColumns[5]. Once
            // allColumns runs out, it pads with the key "1". A list already longer than
            // numberOfColumns is not trimmed.
            while (viewModel.SelectedColumns.Count < numberOfColumns)
            {
                if (allColumns.Length > viewModel.SelectedColumns.Count)
                {
                    if (!allColumns[viewModel.SelectedColumns.Count].IsTechItem)
                    {
                        viewModel.SelectedColumns.Add(((int)allColumns[viewModel.SelectedColumns.Count].Parameter).ToString());
                    }
                    else
                    {
                        viewModel.SelectedColumns.Add("TECH" + allColumns[viewModel.SelectedColumns.Count].TechParameter);
                    }
                }
                else
                {
                    viewModel.SelectedColumns.Add("1");
                }
            }
            return viewModel;
        }
    }
}

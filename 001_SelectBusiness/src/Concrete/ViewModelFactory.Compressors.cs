/*
 * Turns a project's selection results into display view models for a selection table and its
 * column chooser. GetSelectionListForProject sets the glide flag and model-type label, then asks
 * _selectData for the list sorted by the chosen column. It builds one header and sub-header per
 * column and maps every valid and error entry through GetSelectionListItem into aligned display,
 * permanence and sort-key lists. It then re-sorts the combined list and may write a new
 * BaseModelIndex back to the project. GetSelectionListColumnsForProject works out which columns a
 * project may show and fills the selected list up to a requested count.
 */
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.BusinessObjects;
using SelectBusiness.BusinessObjects.xsd;
using SelectBusiness.Enums;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Builds the whole table for one project. sortColumn is clamped down to the last column
        /// index, and that clamped value is also used to index each item's RowSortData, which holds
        /// exactly one entry per column in the same order as columns.
        /// </summary>
        private SelectionListViewModel GetSelectionListForProject(ProjectModel project, List<CustomFamilyModel> customFamilies, int sortColumn, SelectionListColumn[] columns, MeasurementUnits units)
        {
            var viewModel = new SelectionListViewModel();
            // Stays null when the project has no BaseModelIndex; every later
            // selectedModel?.family?.CategoryType test then compares null and matches no category
            // branch.
            BaseModel selectedModel = null;
            // Set glide flag
            if (project.BaseModelIndex != null)
            {
                selectedModel = _selectData.GetBaseModelByIndex((int)project.BaseModelIndex, project.View);

                // IsMidPoint is only computed when a base model index exists; otherwise it keeps
                // its default. A missing compressor for the model forces it to false.
                var compressor = _selectData.BaseModelCompressor(selectedModel, project.View);
                if (compressor != null)
                {
                    // Midpoint handling needs both a refrigerant whose glide does not print as "N"
                    // and the project option UseMidPointForGlide.
                    viewModel.IsMidPoint = compressor.refrigerant.glide.ToString() != "N" && project.UseMidPointForGlide;
                }
                else
                {
                    viewModel.IsMidPoint = false;
                }
            }

            // Set Compressor/Valve
            if (project.View == ProductGroup.Components)
            {
                // In the Components view these five categories get the component label; any other
                // category, or no selected model at all, falls through to the valve label.
                if ((selectedModel?.family?.CategoryType == CategoryType.OilSeparator) ||
                    (selectedModel?.family?.CategoryType == CategoryType.SuctionLineFilterDrier) ||
                    (selectedModel?.family?.CategoryType == CategoryType.LiquidLineFilterDrier) ||
                    (selectedModel?.family?.CategoryType == CategoryType.OilManagement) ||
                    (selectedModel?.family?.CategoryType == CategoryType.SuctionAccumulator)) {
                    viewModel.CompModelType = "[key.Component]";
                } else {
                    viewModel.CompModelType = "[key.Valve]";
                }
            }
            else
            {
                // Every view other than Components uses the compressor label.
                viewModel.CompModelType = "[key.Compressor]";
            }

            // get list
            if (sortColumn > columns.Length - 1) sortColumn = columns.Length - 1;
            var selectionList = _selectData.GetSelectionList(project, customFamilies, columns[sortColumn], false);

            viewModel.View = project.View;
            // The table layout flags come from the selection list result, so they reflect what the
            // returned entries need rather than the project settings.
            viewModel.HasLoadingColumn = selectionList.NeedsPercentcolumn;
            viewModel.HasSpeedHzColumn = selectionList.NeedsSpeedColumn;
            viewModel.HasSpeedRPMColumn = selectionList.NeedsSpeedRPMColumn;
            viewModel.SpeedUnitHz = "Hz"; // Always display this in HZ
            viewModel.SpeedUnitRPM = "1/min";  // Always display this in 1/min
            // A refrigerant column is only worth showing when more than one refrigerant is
            // selected, and power supply likewise, except that Components never shows it.
            viewModel.HasRefrigerantColumn = project.SelectedRefrigerants.Count > 1;
            viewModel.HasPowerSupplyColumn = project.View == ProductGroup.Components ? false : project.SelectedPowerSupplies.Count > 1;
            viewModel.HasFamilyColumn = project.IsAdvanceSearchMode && selectionList.NeedsFamilycolumn;

            // Uses index 0 as a fallback when no base model is selected, unlike selectedModel
            // above, which stays null in that case.
            viewModel.SelectedModel = GetBaseModel(project.BaseModelIndex ?? 0, project.View);

            // Each column adds exactly one header and one sub-header, keeping both lists aligned
            // with columns. The first matching branch wins: an Imperial COP column becomes "EER"
            // in any view, and Capacity in an advanced non-Components project becomes
            // "EvaporatorCapacity" before any category-specific capacity name is tried.
            foreach (var c in columns)
            {
                if (units == MeasurementUnits.Imperial && c.Parameter == Params.COP)
                {
                    viewModel.DataColumnHeaders.Add("EER");
                }
                else if (c.Parameter == Params.Capacity && project.Advanced && project.View != ProductGroup.Components)
                {
                    viewModel.DataColumnHeaders.Add("EvaporatorCapacity");
                }
                else if (c.Parameter == Params.Capacity && selectedModel?.family?.CategoryType == CategoryType.HotGasBypass)
                {
                    viewModel.DataColumnHeaders.Add("BypassCoolingCapacity");
                }
                else if (c.Parameter == Params.Capacity && (selectedModel?.family?.CategoryType == CategoryType.SuctionAccumulator || selectedModel?.family?.CategoryType == CategoryType.ObbemexLiquidInjection || selectedModel?.family?.CategoryType == CategoryType.HotGasBypassRegulator || selectedModel?.family?.CategoryType == CategoryType.EvapBypassRegulator))
                {
                    viewModel.DataColumnHeaders.Add("MaxCoolingCapacity");
                }
                else if (c.Parameter == Params.Capacity && selectedModel?.family?.CategoryType == CategoryType.HeatReclaim)
                {
                    viewModel.DataColumnHeaders.Add("HeatReclaimCapacity");
                }
                else if (c.Parameter == Params.MassFlow && project.View == ProductGroup.Compressors)
                {
                    viewModel.DataColumnHeaders.Add("SuctionMassFlow");
                }
                else if (c.TechParameter == "Orifice")
                {
                    viewModel.DataColumnHeaders.Add("Orifice");
                }
                else if (c.TechParameter == "TempRange")
                {
                    viewModel.DataColumnHeaders.Add("TemperatureRange");
                }
                else if (c.IsTechItem)
                {
                    viewModel.DataColumnHeaders.Add("TechData" + c.TechParameter);
                }
                else
                {
                    viewModel.DataColumnHeaders.Add(c.Parameter.ToString());
                }
                // Tech columns carry no physical unit, so their sub-header is empty; other columns
                // get the unit for the parameter in the user's measurement system.
                if (!c.IsTechItem)
                {
                    viewModel.DataColumnSubHeaders.Add(UnitConversions.GetUnitForParam(c.Parameter, units, string.Empty));
                }
                else
                {
                    viewModel.DataColumnSubHeaders.Add(string.Empty);
                }
            }

            // Runs before the item is built so the selected model's row shows the speed the user
            // asked for.
            foreach (var c in selectionList.ValidCompressors)
            {
                // Always use hz here to enable switching between hz & RPM in UI
                if (selectedModel != null && c.Index == selectedModel.index && (c.SpeedHz != selectedModel.RequiredHzSpeed) && (c.SpeedRPM != selectedModel.RequiredRpmSpeed))
                {
                    c.SpeedHz = selectedModel.RequiredHzSpeed;
                    c.SpeedRPM = selectedModel.RequiredRpmSpeed;
                    // Drive frequency is derived from the required Hz together with the model's
                    // synchronous flag and pole pairs.
                    c.DriveFreq = UnitConversions.DisplayHzAsDriveFreq(selectedModel.RequiredHzSpeed, selectedModel.IsSynchronous(), selectedModel.PolePairs);
                }
                // Speed cells are filled if either speed column is shown, so the UI can switch
                // between Hz and RPM without rebuilding.
                var item = GetSelectionListItem(c, columns, viewModel.HasSpeedHzColumn || viewModel.HasSpeedRPMColumn, viewModel.HasLoadingColumn, units);
                viewModel.ValidCompressors.Add(item);
                // The same item instance goes into both ValidCompressors and AllCompressors, so
                // edits to one are seen through the other.
                viewModel.AllCompressors.Add(item);
            }
            foreach (var c in selectionList.ErrorCompressors)
            {
                var item = GetSelectionListItem(c, columns, viewModel.HasSpeedHzColumn || viewModel.HasSpeedRPMColumn, viewModel.HasLoadingColumn, units);
                viewModel.ErrorCompressors.Add(item);
                viewModel.AllCompressors.Add(item);
            }

            // Sorts by the clamped column's sort key, then by name. Empty or non-numeric cells
            // carry decimal.MaxValue and so end up last.
            viewModel.AllCompressors = viewModel.AllCompressors.OrderBy(c => c.RowSortData[sortColumn]).ThenBy(c => c.BaseModelName).ToList();
            // In advanced search, if the selected model is not among the rows, the first sorted
            // row becomes the selection and is written back to the project passed in. The Count
            // check guards the [0] access.
            if (project.IsAdvanceSearchMode && viewModel.SelectedModel != null && viewModel.AllCompressors.Count() > 0 && viewModel.AllCompressors.FirstOrDefault(x => x.BaseModelIndex == viewModel.SelectedModel.Index) == null)
            {
                viewModel.SelectedModel = GetBaseModel(viewModel.AllCompressors[0].BaseModelIndex, project.View);
                project.BaseModelIndex = viewModel.AllCompressors[0].BaseModelIndex;
            }
            return viewModel;
        }

        /// <summary>
        /// Maps one entry to a row. RowData, RowDataIsPermanent and RowSortData each receive one
        /// value per column in column order, which the caller relies on when sorting by column
        /// index.
        /// </summary>
        private SelectionListItemViewModel GetSelectionListItem(SelectionListCompressor slc, SelectionListColumn[] columns, bool needsSpeedColumn, bool needsLoadingColumn, MeasurementUnits units)
        {
            var viewModel = new SelectionListItemViewModel();
            viewModel.BaseModelIndex = slc.Index;
            viewModel.BaseModelName = slc.Name;
            viewModel.BaseModelFamilyType = slc.FamilyType;
            viewModel.CompressorName = slc.CompressorName;
            viewModel.RefrigerantName = slc.Refrigerant.name;
            viewModel.ErrorCode = slc.ErrorCode.ToString();
            // Warnings are the error codes ordered from Material up to, but not including,
            // LiquidTemperature in the enum's order; codes from LiquidTemperature onward are not
            // warnings.
            viewModel.IsWarning = slc.ErrorCode >= ErrorCode.Material && slc.ErrorCode < ErrorCode.LiquidTemperature;
            viewModel.IsCompressor = slc.IsCompressor;
            viewModel.IsValve = slc.IsValve;
            viewModel.IsElectroValve = slc.IsElectroValve;
            viewModel.IsDigital = slc.IsDigital;
            viewModel.IsHLR = slc.IsHLR;
            viewModel.IsInverter = slc.IsInverter;
            viewModel.IsVariableSpeed = slc.IsVariableSpeed;
            viewModel.IsFatalError = slc.IsFatalError;
            viewModel.IsOfficialModel = slc.IsOfficialModel;
            // Any restriction type ordered above None counts as a restriction.
            viewModel.HasRestriction = slc.RestrictionType > RestrictionType.None;
            viewModel.RestrictionType = slc.RestrictionType;
            viewModel.IsCustom = slc.IsCustom;
            viewModel.IsSynchronous = slc.IsSynchronous;
            viewModel.IsMussel = slc.IsMussel;
            viewModel.VoltageAndPhase = slc.VoltageAndPhase;

            viewModel.LoadRatio = Rounding.KRound(slc.GetValue(Params.LoadRatio), Params.LoadRatio);
            viewModel.LoadRatioMaxPoint = slc.LoadRatioMaxPoint;
            viewModel.LoadRatioMinPoint = slc.LoadRatioMinPoint;
            viewModel.LoadRatioOrangePoint = slc.LoadRatioOrangePoint;

            // A family title key is only produced for a positive family index; otherwise
            // FamilyNameKey is left unset.
            if (slc.FamilyIndex > 0)
            {
                viewModel.FamilyNameKey = new FamilyViewModel { FamilyKind = slc.FamilyKind, Index = slc.FamilyIndex }.TitleKey;
            }

            // Loading only applies to digital entries when the column is shown; a missing percent
            // becomes 0 through GetValueOrDefault before rounding.
            if (needsLoadingColumn && slc.IsDigital)
            {
                viewModel.Loading = Rounding.KRound(slc.GetRawValue(Params.PercentLoaded).GetValueOrDefault(), Params.PercentLoaded);
            }

            if (needsSpeedColumn && slc.IsVariableSpeed)
            {
                viewModel.DriveFreq = Rounding.KRound(slc.DriveFreq, Params.InverterSpeed);
                viewModel.SpeedHz = Rounding.KRound(slc.SpeedHz, Params.InverterSpeed);
                viewModel.SpeedRPM = Rounding.KRound(slc.SpeedRPM, Params.InverterSpeed);
            }

            foreach (var c in columns)
            {
                // Tech columns are displayed as text supplied by the entry, with three names
                // handled by dedicated properties.
                if (c.IsTechItem)
                {
                    if (c.TechParameter == "Orifice")
                    {
                        viewModel.RowData.Add(slc.Orifice);
                    }
                    else if (c.TechParameter == "TempRange")
                    {
                        viewModel.RowData.Add(slc.TempRange);
                    }
                    else if (c.TechParameter == "Application")
                    {
                        viewModel.RowData.Add(slc.Application);
                    }
                    else
                    {
                        string techValue = slc.GetTechValue(c.TechParameter);
                        double tempval;
                        // Keeps the number of decimals the tech value was written with. For
                        // "12.50", LastIndexOf(".") is 2 and the length is 5, so 5 - 3 = 2
                        // decimals, and 12.5 is shown as 12 followed by the local separator and
                        // 50. AllowDecimalPoint rejects signs and thousands separators, so values
                        // like "-1.5" fail the parse and fall through to the next branch.
                        if (Double.TryParse(techValue, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US"), out tempval) && techValue.Contains("."))
                        {
                            int decimalLocation = techValue.Length - (techValue.LastIndexOf(".") + 1);
                            viewModel.RowData.Add(tempval.ToRoundedString(decimalLocation, DecimalSeparator));
                        }
                        else if (techValue.HasDecimalValue() && !techValue.IsTranslationKey())
                        {
                            // Only the first character of DecimalSeparator replaces the dot;
                            // translation keys are left untouched so they can still be looked up.
                            viewModel.RowData.Add(techValue.Replace('.', DecimalSeparator.ToCharArray()[0]));
                        }
                        else
                        {
                            viewModel.RowData.Add(techValue);
                        }
                    }
                    // Tech cells are marked permanent even when the text is empty, and they sort
                    // by the entry's own sort value rounded to two decimals.
                    viewModel.RowDataIsPermanent.Add(true);
                    viewModel.RowSortData.Add(slc.GetSortValue(c).ToRoundedDecimal(2));
                }
                else if (!slc.IsFatalError || (c.Parameter == Params.Displacement && slc.ErrorCode != ErrorCode.LowSpeed))
                {
                    // The raw value is stored in SI units, with a missing value treated as 0. It
                    // is converted to the user's units and then rounded per parameter before
                    // display.
                    var value = Rounding.KRound(UnitConversions.ConvertFromSI(slc.GetRawValue(c.Parameter).GetValueOrDefault(), c.Parameter, units), c.Parameter);
                    if (double.IsNaN(value) || double.IsInfinity(value))
                    {
                        // If value is NaN or Infinity then set displaytext in special way
                        // Set to empty string and sort these last
                        viewModel.RowData.Add(string.Empty);
                        viewModel.RowDataIsPermanent.Add(false);
                        viewModel.RowSortData.Add(decimal.MaxValue);
                    }
                    else
                    {
                        if (c.Parameter == Params.Displacement)
                        {
                            // Displacement gets three decimals through the precise formatter; all
                            // other parameters use two.
                            viewModel.RowData.Add(value.ToRoundedPreciseString(3, DecimalSeparator));
                        }
                        else
                        {
                            viewModel.RowData.Add(value.ToRoundedString(2, DecimalSeparator));
                        }
                        viewModel.RowDataIsPermanent.Add(true);
                        // The sort key is rounded to two decimals independently of the display
                        // text.
                        viewModel.RowSortData.Add(value.ToRoundedDecimal(2));
                    }
                }
                else
                {
                    // Hidden cells are empty, not permanent, and sort last with decimal.MaxValue,
                    // the same as NaN or infinite values.
                    viewModel.RowData.Add(string.Empty);
                    viewModel.RowDataIsPermanent.Add(false);
                    viewModel.RowSortData.Add(decimal.MaxValue);
                }
            }
            return viewModel;
        }

        /// <summary>
        /// Uses a default of six visible columns.
        /// </summary>
        public SelectionListColumnsViewModel GetSelectionListColumnsForCurrentProject(Guid userId)
        {
            var project = GetCurrentProject(userId);
            var user = _userRepository.GetUserDetails(userId);
            return GetSelectionListColumnsForProject(project, 6, user.Units);
        }

        public SelectionListColumnsViewModel GetSelectionListColumnsForCurrentProject(Guid userId, int numberOfColumns)
        {
            var project = GetCurrentProject(userId);
            var user = _userRepository.GetUserDetails(userId);
            return GetSelectionListColumnsForProject(project, numberOfColumns, user.Units);
        }

        /// <summary>
        /// AvailableColumns is keyed by the parameter's integer value as text, or by "TECH" plus
        /// the tech parameter; a later column with the same key overwrites the earlier one.
        /// SelectedColumns uses the same key format.
        /// </summary>
        private SelectionListColumnsViewModel GetSelectionListColumnsForProject(ProjectModel project, int numberOfColumns, MeasurementUnits units)
        {
            var viewModel = new SelectionListColumnsViewModel();
            var selectedModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            var productGroup = project.View;
            // Column groups follow the project's own view, taken before the HLR override below
            // changes productGroup.
            viewModel.ColumnGroups = GetSelectionListColumnGroup(project.View);

            // An HLR model is offered compressor columns even when the project view is something
            // else.
            if (selectedModel?.isHlr == true)
            {
                productGroup = ProductGroup.Compressors;
            }

            SelectionListColumn[] availableColumnsArray;
            if (productGroup != ProductGroup.Components)
            {
                availableColumnsArray = GetAvailableSelectionListColumns(productGroup).ToArray();
            }
            else
            {
                List<SelectionListColumn> availableSelectionListColumns = new List<SelectionListColumn>();
                // These categories list the orifice as their first column.
                if (selectedModel?.family?.CategoryType == CategoryType.ObbemexTXV ||
                selectedModel?.family?.CategoryType == CategoryType.ObbemexTXVHermetic ||
                selectedModel?.family?.CategoryType == CategoryType.ObbemexElectroExpansion ||
                selectedModel?.family?.CategoryType == CategoryType.ObbemexLiquidInjection ||
                    selectedModel?.family?.CategoryType == CategoryType.HotGasBypassRegulator)
                {
                    availableSelectionListColumns.Add(new SelectionListColumn("TECHOrifice"));
                }

                // The first flag is true for the HPV and BPV categories, the second for solenoid
                // components. The direct cast requires selectedModel to be a Component or null.
                availableSelectionListColumns.AddRange(GetSelectionListColumnsForComponents(
                    selectedModel?.family?.CategoryType == CategoryType.ObbemexHPV || selectedModel?.family?.CategoryType == CategoryType.ObbemexBPV,
                    ((SelectObjects.Component)selectedModel)?.IsSolenoid == true));

                if (selectedModel?.family?.CategoryType == CategoryType.ObbemexLiquidInjection)
                {
                    // Families of this category other than index 227 add the TECH12955 and
                    // Application columns, and a family with index 227 adds the temperature range;
                    // a project holding both gets all three.
                    if (project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexLiquidInjection && f.index != 227))
                    {
                        availableSelectionListColumns.Add(new SelectionListColumn("TECH12955"));
                        availableSelectionListColumns.Add(new SelectionListColumn("TECHApplication"));
                    }

                    if (project.ComponentFamilies.Any(f => f.index == 227))
                    {
                        availableSelectionListColumns.Add(new SelectionListColumn("TECHTempRange"));
                    }
                }

                // Added for every component model, after any category-specific columns above.
                availableSelectionListColumns.Add(new SelectionListColumn("TECH5544"));
                if (selectedModel?.family?.CategoryType == CategoryType.LiquidLineFilterDrier ||
                    selectedModel?.family?.CategoryType == CategoryType.SuctionLineFilterDrier ||
                    selectedModel?.family?.CategoryType == CategoryType.SuctionAccumulator ||
                    selectedModel?.family?.CategoryType == CategoryType.OilSeparator ||
                    selectedModel?.family?.CategoryType == CategoryType.EvapBypassRegulator)
                {
                    availableSelectionListColumns.Add(new SelectionListColumn("TECH5562"));
                    availableSelectionListColumns.Add(new SelectionListColumn("TECH5636"));
                }
                // Mass flow is offered for this category only when the selected model's
                // refrigerant is CO2.
                if (selectedModel?.family?.CategoryType == CategoryType.ObbemexElectroExpansion && selectedModel?.refrigerant?.isCO2 == true)
                {
                    availableSelectionListColumns.Add(new SelectionListColumn(Params.MassFlow));
                }

                availableColumnsArray = availableSelectionListColumns.ToArray();
            }

            // Header names mirror those in GetSelectionListForProject, but without the
            // category-specific capacity names.
            foreach (var column in availableColumnsArray)
            {
                if (!column.IsTechItem)
                {
                    if (column.Parameter == Params.COP && units == MeasurementUnits.Imperial)
                    {
                        viewModel.AvailableColumns[((int)column.Parameter).ToString()] = new SLColumnValue { Name = "EER", CategoryName = column.Category.ToString(), CategoryIndex = (int)column.Category };
                    }
                    else if (column.Parameter == Params.Capacity && project.Advanced && productGroup != ProductGroup.Components)
                    {
                        viewModel.AvailableColumns[((int)column.Parameter).ToString()] = new SLColumnValue { Name = "EvaporatorCapacity", CategoryName = column.Category.ToString(), CategoryIndex = (int)column.Category };
                    }
                    else if (column.Parameter == Params.MassFlow && productGroup == ProductGroup.Compressors)
                    {
                        viewModel.AvailableColumns[((int)column.Parameter).ToString()] = new SLColumnValue { Name = "SuctionMassFlow", CategoryName = column.Category.ToString(), CategoryIndex = (int)column.Category };
                    }
                    else if (column.Parameter == Params.HideColumn)
                    {
                        // HideColumn is placed under "NoCategory" with index 0 instead of its own
                        // category.
                        viewModel.AvailableColumns[((int)column.Parameter).ToString()] = new SLColumnValue { Name = column.Parameter.ToString(), CategoryName = "NoCategory", CategoryIndex = 0 };
                    }
                    else
                    {
                        viewModel.AvailableColumns[((int)column.Parameter).ToString()] = new SLColumnValue { Name = column.Parameter.ToString(), CategoryName = column.Category.ToString(), CategoryIndex = (int)column.Category };
                    }
                }
                else
                {
                    viewModel.AvailableColumns["TECH" + column.TechParameter] = new SLColumnValue { Name = "TechData" + column.TechParameter, CategoryName = column.Category.ToString(), CategoryIndex = (int)column.Category };
                }
            }

            SelectionListColumn[] selectedColumns;
            // Only Compressors and CondensingUnits keep saved column choices on the project. Other
            // groups start empty and drop HideColumn from the array, so the fill step below cannot
            // pick it; its entry in AvailableColumns, added above, remains.
            switch (productGroup)
            {
                case ProductGroup.Compressors:
                    selectedColumns = project.CompressorSelectionListDataColumns;
                    break;

                case ProductGroup.CondensingUnits:
                    selectedColumns = project.CondensingUnitSelectionListDataColumns;
                    break;

                default:
                    selectedColumns = new SelectionListColumn[] { };
                    availableColumnsArray = availableColumnsArray.ToList()
                        .Where(x => x.Parameter != Params.HideColumn)
                        .ToArray();
                    break;
            }

            foreach (var column in selectedColumns)
            {
                if (!column.IsTechItem)
                {
                    viewModel.SelectedColumns.Add(((int)column.Parameter).ToString());
                }
                else
                {
                    viewModel.SelectedColumns.Add("TECH" + column.TechParameter);
                }
            }

            // Pads the selection by position: slot n takes available column n, and HideColumn is
            // used once available columns run out. For example, with 2 saved columns, 6 requested
            // and 5 available, it adds available[2], [3] and [4], then one HideColumn. A list
            // already at or above numberOfColumns is left as is.
            while (viewModel.SelectedColumns.Count < numberOfColumns)
            {
                if (availableColumnsArray.Length > viewModel.SelectedColumns.Count)
                {
                    if (!availableColumnsArray[viewModel.SelectedColumns.Count].IsTechItem)
                    {
                        viewModel.SelectedColumns.Add(((int)availableColumnsArray[viewModel.SelectedColumns.Count].Parameter).ToString());
                    }
                    else
                    {
                        viewModel.SelectedColumns.Add("TECH" + availableColumnsArray[viewModel.SelectedColumns.Count].TechParameter);
                    }
                }
                else
                {
                    viewModel.SelectedColumns.Add(((int)Params.HideColumn).ToString());
                }
            }

            return viewModel;
        }
    }
}

/*
 * Builds selection-list view models for a user's current project by choosing which columns to
 * show, then passing the project, the user's custom families, the sort column, the columns and the
 * user's units to GetSelectionListForProject. Each entry point loads the current project and looks
 * up its base model, and an HLR base model switches column choice to the Compressors view. Columns
 * come from the project's saved per-view lists, padded from the available columns, or from default
 * lists. Component views use GetDefaultSelectionListColumnForComponent, which builds a list that
 * depends on the base model's category and pads it with hidden columns.
 */
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Same flow as GetSelectionListForCurrentProject, but the refrigerant and power supply can
        /// be overridden; a null view model keeps the project's own value. Component views get no
        /// custom column branch here.
        /// </summary>
        public SelectionListViewModel GetSelectionListForCustomCondition(Guid userId, int sortColumn, bool useCustomColumns, RefrigerantViewModel refModel, PowerSupplyViewModel powerSupplyModel)
        {
            // The overrides below are written to the object returned by Clone, not to the one
            // GetCurrentProject returned.
            var project = (Models.ProjectModel)GetCurrentProject(userId).Clone();

            if(refModel != null)
            {
                // The single value, its index, the one-element selection list and the index string
                // are all set from the same refrigerant, so only this refrigerant counts as
                // selected.
                var refrigerant = _selectData.GetRefrigerantByIndex(refModel.Index);
                project.Refrigerant = refrigerant;
                project.RefrigerantIndex = refrigerant.index;
                project.SelectedRefrigerants = new List<Refrigerant>() { refrigerant };
                project.SelectedRefrigerantIndexes = refrigerant.index.ToString();
            }
            if(powerSupplyModel != null)
            {
                var powerSupply = _selectData.GetPowerSupplyByIndex(powerSupplyModel.Index);
                project.PowerSupply = powerSupply;
                project.PowerSupplyIndex = powerSupply.index;
                project.SelectedPowerSupplies = new List<PowerSupply>() { powerSupply };
                project.SelectedPowerSupplyIndexes = powerSupply.index.ToString();
            }

            // The base model lookup uses the project's view, and may return null, hence the
            // null-conditional checks below.
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            var columns = new List<Models.SelectionListColumn>();
            var view = project.View;
            if (baseModel?.isHlr == true) //For HLR, pass as compressors
            {
                view = ProductGroup.Compressors;
            }

            if (useCustomColumns)
            {
                switch (view)
                {
                    case ProductGroup.CondensingUnits:
                        // Hidden columns are dropped before Take(10), so at most ten visible saved
                        // columns are used; any view other than these two leaves the list empty
                        // before padding.
                        columns.AddRange(project.CondensingUnitSelectionListDataColumns.Where(s => s.Parameter != Params.HideColumn).Take(10).ToArray());
                        break;
                    case ProductGroup.Compressors:
                        columns.AddRange(project.CompressorSelectionListDataColumns.Where(s => s.Parameter != Params.HideColumn).Take(10).ToArray());
                        break;
                }

                // Padding reads GetAvailableSelectionListColumns(view)[Count+1]; starting from an
                // empty list it takes indexes 1 to 6, so the available list needs at least seven
                // entries, and with four saved columns the next two come from indexes 5 and 6.
                while (columns.Count() < 6)
                {
                    columns.Add(GetAvailableSelectionListColumns(view)[columns.Count()+1]);
                }
            }
            else
            {
                columns.AddRange(GetDefaultSelectionListColumns().Take(6));
            }


            var userDetails = _userRepository.GetUserDetails(userId);
            // Custom families are only loaded when the project enables them; otherwise an empty
            // list is passed on.
            var customComponents = project.ShowCustomFamilies
                ? GetCustomFamilyModelsForUser(userId)
                : new List<Models.CustomFamilyModel>();
            // The result is formatted with the unit setting from the user's details.
            return GetSelectionListForProject(project, customComponents, sortColumn, columns.ToArray(),  userDetails.Units);
        }

        /// <summary>
        /// Defaults to ten columns, padded with hidden entries where needed.
        /// </summary>
        public List<Models.SelectionListColumn> GetDefaultSelectionListColumnForComponent(Guid userId)
        {
            return GetDefaultSelectionListColumnForComponent(userId, 10);
        }

        /// <summary>
        /// Returns an empty list when the base model is null. A columnCount of -1 or any value
        /// below the list's length means no padding is added. Casting the base model to Component
        /// throws if it is of another type.
        /// </summary>
        public List<Models.SelectionListColumn> GetDefaultSelectionListColumnForComponent(Guid userId, int columnCount)
        {
            var project = GetCurrentProject(userId);
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            var availableColumns = new List<Models.SelectionListColumn>();
            if (baseModel != null)
            {
                // Oil management models get only these two columns plus padding; none of the
                // branches below apply.
                if (baseModel?.family?.CategoryType == CategoryType.OilManagement)
                {
                    availableColumns.Add(new Models.SelectionListColumn("TECH12567"));
                    availableColumns.Add(new Models.SelectionListColumn("TECH12569"));
                }
                else
                {
                    // Expansion, injection and hot gas bypass categories get an orifice column
                    // placed first.
                    switch (baseModel?.family?.CategoryType)
                    {
                        case CategoryType.ObbemexTXV:
                        case CategoryType.ObbemexTXVHermetic:
                        case CategoryType.ObbemexElectroExpansion:
                        case CategoryType.ObbemexLiquidInjection:
                        case CategoryType.HotGasBypassRegulator:
                            availableColumns.Add(new Models.SelectionListColumn("TECHOrifice"));
                            break;
                    }
                    // HPV and BPV categories ask the helper for the extra option columns; the
                    // solenoid flag comes from the component itself.
                    var showOptionsThatIsNeeded = baseModel?.family?.CategoryType == CategoryType.ObbemexHPV || baseModel?.family?.CategoryType == CategoryType.ObbemexBPV;
                    availableColumns.AddRange(GetSelectionListColumnsForComponents(showOptionsThatIsNeeded, ((Component)baseModel)?.IsSolenoid ?? false));

                    if (baseModel != null)
                    {
                        // Only liquid injection models that are not CO2 injection PWM reach these
                        // checks, and both conditions can hold, giving up to three extra columns.
                        if (
                            baseModel?.family?.CategoryType == CategoryType.ObbemexLiquidInjection &&
                            !(((Component)baseModel)?.IsCo2InjectionPWM ?? false))
                        {
                            // Any liquid injection family in the project other than index 227 adds
                            // these two columns.
                            if (project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexLiquidInjection && f.index != 227))
                            {
                                availableColumns.Add(new Models.SelectionListColumn("TECH12955"));
                                availableColumns.Add(new Models.SelectionListColumn("TECHApplication"));
                            }
                            if (project.ComponentFamilies.Any(f => f.index == 227))
                            {
                                availableColumns.Add(new Models.SelectionListColumn("TECHTempRange"));
                            }
                        }
                    }
                    // Every non-oil-management model gets this column after the category-specific
                    // ones.
                    availableColumns.Add(new Models.SelectionListColumn("TECH5544"));

                    // Filter driers, accumulators, oil separators and evaporator bypass regulators
                    // get two more columns at the end.
                    switch (baseModel?.family?.CategoryType)
                    {
                        case CategoryType.LiquidLineFilterDrier:
                        case CategoryType.SuctionLineFilterDrier:
                        case CategoryType.SuctionAccumulator:
                        case CategoryType.OilSeparator:
                        case CategoryType.EvapBypassRegulator:
                            availableColumns.Add(new Models.SelectionListColumn("TECH5562"));
                            availableColumns.Add(new Models.SelectionListColumn("TECH5636"));
                            break;
                    }

                    // CO2 expansion or injection PWM models add a mass flow column.
                    if (baseModel != null && ((((Component)baseModel)?.IsCo2ExpansionPWM ?? false) || ((Component)baseModel)?.IsCo2InjectionPWM == true))
                    {
                        availableColumns.Add(new Models.SelectionListColumn(Params.MassFlow));
                    }
                }

                // Fills up to columnCount with HideColumn entries; for example five built columns
                // and a count of ten add five hidden ones.
                while (availableColumns.Count() < columnCount)
                {
                    availableColumns.Add(new Models.SelectionListColumn(Params.HideColumn));
                }
            }
            return availableColumns;
        }

        /// <summary>
        /// Custom columns come from the saved list for the view; Components falls back to unpadded
        /// defaults when too few visible columns are saved. Without custom columns, Components uses
        /// the ten-column defaults.
        /// </summary>
        public SelectionListViewModel GetSelectionListForCurrentProject(Guid userId, int sortColumn, bool useCustomColumns)
        {
            var project = GetCurrentProject(userId);
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            var columns = new List<Models.SelectionListColumn>();
            var view = project.View;
            if (baseModel?.isHlr == true) //For HLR, pass as compressors
            {
                view = ProductGroup.Compressors;
            }

            if (useCustomColumns)
            {
                switch (view)
                {
                    case ProductGroup.CondensingUnits:
                        columns.AddRange(project.CondensingUnitSelectionListDataColumns.Where(s => s.Parameter != Params.HideColumn).Take(10).ToArray());
                        break;
                    case ProductGroup.Compressors:
                        columns.AddRange(project.CompressorSelectionListDataColumns.Where(s => s.Parameter != Params.HideColumn).Take(10).ToArray());
                        break;
                    case ProductGroup.Components:
                        columns.AddRange(project.ComponentSelectionListDataColumns.Where(s => s.Parameter != Params.HideColumn).Take(10).ToArray());
                        // Two or fewer visible saved columns are replaced by the defaults built
                        // with -1, so no hidden padding; an empty default list keeps the saved
                        // columns.
                        if (columns.Count(c => c.Parameter != Params.HideColumn) <= 2)
                        {
                            // UserId.Value throws if the project's user id has no value.
                            var defaults = GetDefaultSelectionListColumnForComponent(project.UserId.Value, -1);
                            if(defaults.Count > 0)
                                columns = defaults;
                        }
                        break;
                }

                // The loop tests project.View, not the HLR-adjusted view, so a Components project
                // is never padded here.
                while (project.View != ProductGroup.Components && columns.Count() < 6)
                {
                    columns.Add(GetAvailableSelectionListColumns(view)[columns.Count()+1]);
                }
            }
            else if(project.View == ProductGroup.Components)
            {
                columns = GetDefaultSelectionListColumnForComponent(userId);
                // A sort index past the end of the default columns is reset to the first column.
                if(sortColumn >= columns.Count)
                {
                    sortColumn= 0; //some weird sorting result
                }
            }
            else
            {
                columns.AddRange(GetDefaultSelectionListColumns().Take(6));
            }

            var userDetails = _userRepository.GetUserDetails(userId);
            var customComponents = project.ShowCustomFamilies
                ? GetCustomFamilyModelsForUser(userId)
                : new List<Models.CustomFamilyModel>();
            return GetSelectionListForProject(project, customComponents, sortColumn, columns.ToArray(), userDetails.Units);
        }

        /// <summary>
        /// Like the overload above, but the saved lists are cut to columnCount without removing
        /// hidden columns, and every view other than CondensingUnits and Components reads the
        /// compressor list.
        /// </summary>
        public SelectionListViewModel GetSelectionListForCurrentProject(Guid userId, int sortColumn, int columnCount, bool useCustomColumns)
        {
            var project = GetCurrentProject(userId);
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            var view = project.View;
            if (baseModel?.isHlr == true) //For HLR, pass as compressors
            {
                view = ProductGroup.Compressors;
            }
            var columns = new List<Models.SelectionListColumn>();

            if (useCustomColumns)
            {
                switch (view)
                {
                    case ProductGroup.CondensingUnits:
                        columns.AddRange(project.CondensingUnitSelectionListDataColumns.Take(columnCount).ToArray());
                        break;
                    default:
                        columns.AddRange(project.CompressorSelectionListDataColumns.Take(columnCount).ToArray());
                        break;
                    case ProductGroup.Components:
                        columns.AddRange(project.ComponentSelectionListDataColumns.Take(columnCount).ToArray());
                        if (columns.Count(c => c.Parameter != Params.HideColumn) <= 2)
                        {
                            var defaults = GetDefaultSelectionListColumnForComponent(project.UserId.Value, -1);
                            if (defaults.Count > 0)
                                columns = defaults;
                        }
                        break;
                }
                // Here padding reads index Count, not Count+1; with three saved columns and a
                // count of eight it adds available indexes 3 to 7.
                while (project.View != ProductGroup.Components && columns.Count() < columnCount)
                {
                        columns.Add(GetAvailableSelectionListColumns(view)[columns.Count()]);
                }

                // Component lists, including the replacement defaults, are padded with hidden
                // columns up to columnCount.
                while (project.View == ProductGroup.Components && columns.Count() < columnCount)
                {
                    columns.Add(new Models.SelectionListColumn(Params.HideColumn));
                }

            }
            else if (project.View == ProductGroup.Components)
            {
                // The project's own user id is used here, not the userId argument.
                columns = GetDefaultSelectionListColumnForComponent(project.UserId.Value, columnCount);
                // Out-of-range sort indexes fall back to the first column.
                if (sortColumn >= columns.Count)
                {
                    sortColumn = 0; //some weird sorting result
                }
            }
            else
            {
                columns.AddRange(GetDefaultSelectionListColumns().Take(columnCount));
            }

            var userDetails = _userRepository.GetUserDetails(userId);
            var customComponents = project.ShowCustomFamilies
                ? GetCustomFamilyModelsForUser(userId)
                : new List<Models.CustomFamilyModel>();
            return GetSelectionListForProject(project, customComponents, sortColumn, columns.ToArray(), userDetails.Units);
        }

        /// <summary>
        /// Uses every column available for the view and base model, with no saved list, limit or
        /// padding.
        /// </summary>
        public SelectionListViewModel GetSelectionListForCurrentProjectWithAllColumns(Guid userId, int sortColumn)
        {
            var project = GetCurrentProject(userId);

            var columns = new List<Models.SelectionListColumn>();

            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            var view = project.View;
            if (baseModel?.isHlr == true) //For HLR, pass as compressors
            {
                view = ProductGroup.Compressors;
            }
            columns.AddRange(GetAvailableSelectionListColumns(view, baseModel));
           
            var userDetails = _userRepository.GetUserDetails(userId);
            var customComponents = project.ShowCustomFamilies
                ? GetCustomFamilyModelsForUser(userId)
                : new List<Models.CustomFamilyModel>();
            return GetSelectionListForProject(project, customComponents, sortColumn,  columns.ToArray(), userDetails.Units);
        }
    }
}

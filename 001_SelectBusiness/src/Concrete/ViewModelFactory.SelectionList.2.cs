/*
 * Builds the column list for the current user's project selection list, then hands it to
 * GetSelectionListForProject with the user's units and any custom families. Each of the three
 * entry points follows the same path: load the current project, look up its base model, and switch
 * the column source to the compressor columns when that model is HLR. They then choose columns for
 * the project's view: custom or padded columns, a component-specific set built from the base
 * model's family category, or defaults. The first overload works to a fixed count of six, the
 * second to a count the caller supplies, and the third uses every available column.
 */
using System;
using SelectBusiness.Abstract;
using SelectConfiguration;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System.Linq;
using Omu.ValueInjecter;
using System.Collections.Generic;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        public SelectionListViewModel GetSelectionListForCurrentProject(Guid userId, int sortColumn, bool useCustomColumns)
        {
            // The current project supplies the view, base model index, saved custom column lists,
            // component families and refrigerant that the column choice below depends on.
            var projectModel = GetCurrentProject(userId);

            var baseModel = _selectData.GetBaseModelByIndex(projectModel.BaseModelIndex, projectModel.View);

            var columns = new List<SelectionListColumn>();

            var listView = projectModel.View;

            // Only listView is redirected for HLR models; the branch tests below still use
            // projectModel.View, so HLR changes the columns only in the custom-column branch.
            if (baseModel?.isHlr == true)
            {
                listView = ProductGroup.Compressors; // Display HLR accessories list with only Compressor list columns
            }

            // useCustomColumns is ignored for the Components view, which always gets its
            // category-driven columns.
            if (useCustomColumns && projectModel.View != ProductGroup.Components)
            {
                switch (listView)
                {
                    case ProductGroup.Compressors:
                        // Hidden columns are dropped before the cap of ten is applied, so ten
                        // visible columns can still be taken even if some earlier saved entries
                        // were hidden. For any other view the switch adds nothing and all six
                        // columns come from the padding loop.
                        columns.AddRange(projectModel.CompressorSelectionListDataColumns.Where(s => s.Parameter != Params.HideColumn).Take(10).ToArray());
                        break;
                    case ProductGroup.CondensingUnits:
                        columns.AddRange(projectModel.CondensingUnitSelectionListDataColumns.Where(s => s.Parameter != Params.HideColumn).Take(10).ToArray());
                        break;
                    default:
                        break;
                }

                // Pads to at least six columns from the available list, offset by one. For
                // example, with three custom columns the loop adds available[4], then
                // available[5], then available[6], and stops at six.
                while (columns.Count < 6)
                {
                    columns.Add(GetAvailableSelectionListColumns(listView)[columns.Count + 1]); // First column is Capacity
                }
            }
            else if (projectModel.View == ProductGroup.Components)
            {
                // Oil management parts get only these two columns, with none of the general
                // component, ODF or filter columns added in the else branch.
                if (baseModel?.family?.CategoryType == CategoryType.OilManagement)
                {
                    columns.Add(new SelectionListColumn("TECH12567")); // Add Center to Center Dimension
                    columns.Add(new SelectionListColumn("TECH12569")); // Add Outlet Fitting
                }
                else
                {
                    // All of these conditions use null-conditional access, so a missing base model
                    // or family matches no category and adds no orifice column.
                    if (baseModel?.family?.CategoryType == CategoryType.ObbemexTXV ||
                        baseModel?.family?.CategoryType == CategoryType.ObbemexTXVHermetic ||
                        baseModel?.family?.CategoryType == CategoryType.ObbemexElectroExpansion ||
                        baseModel?.family?.CategoryType == CategoryType.ObbemexLiquidInjection ||
                        baseModel?.family?.CategoryType == CategoryType.HotGasBypassRegulator)
                    {
                        columns.Add(new SelectionListColumn("TECHOrifice")); // Add Orifice No.
                    }

                    // The first flag is true only for ObbemexHPV and ObbemexBPV; the cast gives
                    // null for a null baseModel, so the solenoid flag is then false.
                    columns.AddRange(GetSelectionListColumnsForComponents(baseModel?.family?.CategoryType == CategoryType.ObbemexHPV || 
                                                                            baseModel?.family?.CategoryType == CategoryType.ObbemexBPV, 
                                                                            ((Component)baseModel)?.IsSolenoid == true)); //Add MOPD, MWP columns for these component types

                    //Extra columns
                    if (baseModel?.family?.CategoryType == CategoryType.ObbemexLiquidInjection)
                    {//Show App and Temp range 
                        // Both Liquid Injection checks can be true together, giving the two
                        // application columns plus the temperature range column.
                        if (projectModel.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexLiquidInjection && f.index != 227))
                        { //Not Single system MLI family
                            columns.Add(new SelectionListColumn("TECH12955")); //Show Applications
                            columns.Add(new SelectionListColumn("TECHApplication"));                        
                        }

                        if (projectModel.ComponentFamilies.Any(f => f.index == 227))
                        {
                            columns.Add(new SelectionListColumn("TECHTempRange"));
                        }
                    }

                    // ODF is added for every component category except oil management, after any
                    // category-specific columns.
                    columns.Add(new SelectionListColumn("TECH5544")); //Add ODF         

                    if (baseModel?.family?.CategoryType == CategoryType.LiquidLineFilterDrier ||
                        baseModel?.family?.CategoryType == CategoryType.SuctionLineFilterDrier ||
                        baseModel?.family?.CategoryType == CategoryType.SuctionAccumulator ||
                        baseModel?.family?.CategoryType == CategoryType.OilSeparator ||
                        baseModel?.family?.CategoryType == CategoryType.EvapBypassRegulator)
                    {
                        columns.Add(new SelectionListColumn("TECH5562")); //Add Max Water Content
                        columns.Add(new SelectionListColumn("TECH5636")); //Add Desiccant Type                
                    }

                    // Mass flow needs both a family with index 205 and a CO2 refrigerant; a null
                    // refrigerant counts as not CO2.
                    if(projectModel.ComponentFamilies.Any(f => f.index == 205))
                    {
                        //Single System HPCS incase of CO2 mass flow should available
                        if(projectModel.Refrigerant?.isCO2 ?? false)
                        {
                            columns.Add(new SelectionListColumn(Params.MassFlow)); //Add Mass Flow
                        }
                    }
                }

                // Only the Components branch checks the sort index, because its column count
                // varies by category. For example, with four columns a sortColumn of 4 becomes 0.
                if (sortColumn >= columns.Count)
                {//Incase of ten columns in list set the sortcolumn value to avoid exceptional cases
                    sortColumn = 0;
                }
            }
            else
            {
                // Without custom columns, non-component views take the first six default columns
                // regardless of listView.
                columns.AddRange(GetDefaultSelectionListColumns().Take(6));
            }

            var userDetails = _userRepository.GetUserDetails(userId);
            // Custom families are loaded only when the project enables them; otherwise an empty
            // list is passed rather than null.
            var cfamilies = projectModel.ShowCustomFamilies ? GetCustomFamilyModelsForUser(userId) : new List<CustomFamilyModel>();
            return GetSelectionListForProject(projectModel, cfamilies, sortColumn, columns.ToArray(), userDetails.Units);
        }

        /// <summary>
        /// Follows the same steps as the six-column overload, but both the cap and the padding
        /// target are columnCount.
        /// </summary>
        public SelectionListViewModel GetSelectionListForCurrentProject(Guid userId, int sortColumn, int columnCount, bool useCustomColumns)
        {
            var projectModel = GetCurrentProject(userId);

            var baseModel = _selectData.GetBaseModelByIndex(projectModel.BaseModelIndex, projectModel.View);

            var listView = projectModel.View;

            if (baseModel?.isHlr == true)
            {
                listView = ProductGroup.Compressors; // Display HLR accessories list with only Compressor list columns
            }

            var columns = new List<SelectionListColumn>();

            if (useCustomColumns && projectModel.View != ProductGroup.Components)
            {
                switch (listView)
                {
                    case ProductGroup.Compressors:
                    default:
                        // Unlike the six-column overload, hidden columns are not filtered out
                        // here, and every view other than condensing units reads the compressor
                        // column list.
                        columns.AddRange(projectModel.CompressorSelectionListDataColumns.Take(columnCount).ToArray());
                        break;
                    case ProductGroup.CondensingUnits:
                        columns.AddRange(projectModel.CondensingUnitSelectionListDataColumns.Take(columnCount).ToArray());
                        break;
                }

                // Padding indexes the available list at the current count with no offset. For
                // example, with two columns and columnCount 4 it adds available[2] and then
                // available[3]. This runs even when the saved list was empty.
                while (columns.Count < columnCount)
                {
                    columns.Add(GetAvailableSelectionListColumns(listView)[columns.Count]);
                }
            }
            else if (projectModel.View == ProductGroup.Components)
            {
                if (baseModel?.family?.CategoryType == CategoryType.OilManagement)
                {
                    columns.Add(new SelectionListColumn("TECH12567")); // Add Center to Center Dimension
                    columns.Add(new SelectionListColumn("TECH12569")); // Add Outlet Fitting
                }
                else
                {
                    if (baseModel?.family?.CategoryType == CategoryType.ObbemexTXV ||
                        baseModel?.family?.CategoryType == CategoryType.ObbemexTXVHermetic ||
                        baseModel?.family?.CategoryType == CategoryType.ObbemexElectroExpansion ||
                        baseModel?.family?.CategoryType == CategoryType.ObbemexLiquidInjection ||
                        baseModel?.family?.CategoryType == CategoryType.HotGasBypassRegulator)
                    {
                        columns.Add(new SelectionListColumn("TECHOrifice")); // Add Orifice No.
                    }

                    // The explicit Component cast requires the base model, when present, to be a
                    // Component; this branch runs only for the Components view.
                    columns.AddRange(GetSelectionListColumnsForComponents(baseModel?.family?.CategoryType == CategoryType.ObbemexHPV ||
                                                                            baseModel?.family?.CategoryType == CategoryType.ObbemexBPV,
                                                                            ((Component)baseModel)?.IsSolenoid == true)); //Add MOPD, MWP columns for these component types

                    //Extra columns
                    if (baseModel?.family?.CategoryType == CategoryType.ObbemexLiquidInjection)
                    {//Show App and Temp range 
                        if (projectModel.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexLiquidInjection && f.index != 227))
                        { //Not Single system MLI family
                            columns.Add(new SelectionListColumn("TECH12955")); //Show Applications
                            columns.Add(new SelectionListColumn("TECHApplication"));
                        }

                        if (projectModel.ComponentFamilies.Any(f => f.index == 227))
                        {
                            columns.Add(new SelectionListColumn("TECHTempRange"));
                        }
                    }

                    columns.Add(new SelectionListColumn("TECH5544")); //Add ODF         

                    if (baseModel?.family?.CategoryType == CategoryType.LiquidLineFilterDrier ||
                        baseModel?.family?.CategoryType == CategoryType.SuctionLineFilterDrier ||
                        baseModel?.family?.CategoryType == CategoryType.SuctionAccumulator ||
                        baseModel?.family?.CategoryType == CategoryType.OilSeparator ||
                        baseModel?.family?.CategoryType == CategoryType.EvapBypassRegulator)
                    {
                        columns.Add(new SelectionListColumn("TECH5562")); //Add Max Water Content
                        columns.Add(new SelectionListColumn("TECH5636")); //Add Desiccant Type                
                    }

                    if (projectModel.ComponentFamilies.Any(f => f.index == 205))
                    {
                        //Single System HPCS incase of CO2 mass flow should available
                        if (projectModel.Refrigerant?.isCO2 ?? false)
                        {
                            columns.Add(new SelectionListColumn(Params.MassFlow)); //Add Mass Flow
                        }
                    }
                }

                // Same reset as the six-column overload; the count passed by the caller does not
                // limit the component columns.
                if (sortColumn >= columns.Count)
                {//Incase of ten columns in list set the sortcolumn value to avoid exceptional cases
                    sortColumn = 0;
                }
            }
            else
            {
                // A columnCount larger than the default list yields only as many columns as the
                // default list holds.
                columns.AddRange(GetDefaultSelectionListColumns().Take(columnCount));
            }

            // Units from the user details decide how the list values are presented by
            // GetSelectionListForProject.
            var userDetails = _userRepository.GetUserDetails(userId);

            var cfamilies = projectModel.ShowCustomFamilies ? GetCustomFamilyModelsForUser(userId) : new List<CustomFamilyModel>();
            return GetSelectionListForProject(projectModel, cfamilies, sortColumn, columns.ToArray(), userDetails.Units);
        }

        /// <summary>
        /// Ignores custom, default and component-specific column rules and shows everything
        /// available for the resolved list view.
        /// </summary>
        public SelectionListViewModel GetSelectionListForCurrentProjectWithAllColumns(Guid userId, int sortColumn)
        {
            var projectModel = GetCurrentProject(userId);

            var columns = new List<SelectionListColumn>();

            var baseModel = _selectData.GetBaseModelByIndex(projectModel.BaseModelIndex, projectModel.View);

            var listView = projectModel.View;

            if (baseModel?.isHlr == true)
            {
                listView = ProductGroup.Compressors; // Display HLR accessories list with only Compressor list columns
            }

            // Every available column is taken with no cap, and sortColumn is passed on without the
            // range check the component branches apply.
            columns.AddRange(GetAvailableSelectionListColumns(listView));

            var userDetails = _userRepository.GetUserDetails(userId);

            var cfamilies = projectModel.ShowCustomFamilies ? GetCustomFamilyModelsForUser(userId) : new List<CustomFamilyModel>();
            return GetSelectionListForProject(projectModel, cfamilies, sortColumn, columns.ToArray(), userDetails.Units);
        }
    }
}

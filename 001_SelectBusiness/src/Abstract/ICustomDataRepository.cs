/*
 * Declares the storage side of the same four kinds of per-user custom data, in terms of model
 * types rather than view models. On top of the count, exists, create, update and delete
 * operations, it adds lookups that return one item or a per-user list. Each kind again has its own
 * Save method, separate from the calls that change data.
 */
using System;
using System.Collections.Generic;

using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    public interface ICustomDataRepository
    {
        #region custom family queries

        int CustomFamilyCountForUser(Guid userId);

        bool CustomFamilyNameExistsForUser(Guid userId, string name);

        /// <summary>
        /// A single family is looked up by both the user id and the family Guid.
        /// </summary>
        CustomFamilyModel GetCustomFamily(Guid userId, Guid customFamilyId);

        List<CustomFamilyModel> GetCustomFamiliesForUser(Guid userId);

        void CreateCustomFamily(CustomFamilyModel customFamily);

        void UpdateCustomFamily(CustomFamilyModel customFamily);

        void DeleteCustomFamily(Guid userId, Guid customFamilyId);

        void SaveCustomFamilies();

        #endregion

        #region custom performance table queries


        /// <summary>
        /// Takes units before the condensing-unit flag, the reverse order of the ICustomDataManager
        /// methods. Because the two parameter types differ, swapping them does not compile.
        /// </summary>
        int CustomTableCountForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable);
        
        bool CustomTableNameExistsForUser(Guid userId, string name, MeasurementUnits units, bool isCondensingUnitTable);
        
        CustomTableModel GetCustomTable(Guid userId, Guid customTableId);
        
        /// <summary>
        /// This overload returns all of a user's tables, and the next one narrows them by units and
        /// by the condensing-unit flag.
        /// </summary>
        List<CustomTableModel> GetCustomTablesForUser(Guid userId);
        
        List<CustomTableModel> GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable);
       
        void CreateCustomTable(CustomTableModel customTable);
        
        void UpdateCustomTable(CustomTableModel customTable);

        void DeleteCustomTable(Guid userId, Guid customTableId);
        
        void SaveCustomTables();

        #endregion

        #region custom loads queries

        /// <summary>
        /// Custom loads are fetched and deleted by user and location string.
        /// </summary>
        CustomLoadsModel GetCustomLoadsForLocation(Guid userId, string location);

        void CreateCustomLoads(CustomLoadsModel customLoads);

        void UpdateCustomLoads(CustomLoadsModel customLoads);

        void DeleteCustomLoadsForLocation(Guid userId, string location);

        void SaveCustomLoads();

        #endregion

        #region custom condensing units

        List<CustomCondensingUnitModel> GetCustomCondensingUnitsForUser(Guid userId);

        void SaveCustomCondensingUnits();

        void DeleteCustomCondensingUnit(Guid userId, int id);

        /// <summary>
        /// Condensing units are addressed by user and int id, and creating one returns an int.
        /// </summary>
        CustomCondensingUnitModel GetCustomCondensingUnit(Guid userId, int id);

        int CreateCustomCondensingUnit(CustomCondensingUnitModel customCondensingUnit);

        void UpdateCustomCondensingUnit(CustomCondensingUnitModel customCondensingUnit);

        #endregion
    }
}

/*
 * Persistence contract for the same four kinds of custom data, working on models rather than view
 * models. Families and tables are found by user plus Guid, loads by user plus location string, and
 * condensing units by user plus int id. Each kind has its own Save method, declared apart from its
 * create, update and delete calls.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
    public interface ICustomDataRepository
    {
        int CustomFamilyCountForUser(Guid userId);
        bool CustomFamilyNameExistsForUser(Guid userId, string name);
        CustomFamilyModel GetCustomFamily(Guid userId, Guid customFamilyId);
        List<CustomFamilyModel> GetCustomFamiliesForUser(Guid userId);
        void CreateCustomFamily(CustomFamilyModel customFamily);
        void UpdateCustomFamily(CustomFamilyModel customFamily);
        void DeleteCustomFamily(Guid userId, Guid customFamilyId);
        void SaveCustomFamilies();

        /// <summary>
        /// Units come before isCondensingUnitTable here, the reverse of ICustomDataManager's order
        /// for the matching methods.
        /// </summary>
        int CustomTableCountForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable);
        bool CustomTableNameExistsForUser(Guid userId, string name, MeasurementUnits units, bool isCondensingUnitTable);
        CustomTableModel GetCustomTable(Guid userId, Guid customTableId);
        /// <summary>
        /// This overload takes no units or table-kind filter; the overload below narrows by both.
        /// </summary>
        List<CustomTableModel> GetCustomTablesForUser(Guid userId);
        List<CustomTableModel> GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable);
        void CreateCustomTable(CustomTableModel customTable);
        void UpdateCustomTable(CustomTableModel customTable);
        void DeleteCustomTable(Guid userId, Guid customTableId);
        void SaveCustomTables();

        /// <summary>
        /// Loads are keyed by location, so a user has at most one load set per location string as
        /// far as this lookup goes.
        /// </summary>
        CustomLoadsModel GetCustomLoadsForLocation(Guid userId, string location);
        void CreateCustomLoads(CustomLoadsModel customLoads);
        void UpdateCustomLoads(CustomLoadsModel customLoads);
        void DeleteCustomLoadsForLocation(Guid userId, string location);
        void SaveCustomLoads();

        List<CustomCondensingUnitModel> GetCustomCondensingUnitsForUser(Guid userId);
        void SaveCustomCondensingUnits();
        void DeleteCustomCondensingUnit(Guid userId, int id);
        CustomCondensingUnitModel GetCustomCondensingUnit(Guid userId, int id);
        /// <summary>
        /// Returns an int id, the key that GetCustomCondensingUnit and DeleteCustomCondensingUnit
        /// take.
        /// </summary>
        int CreateCustomCondensingUnit(CustomCondensingUnitModel customCondensingUnit);
        void UpdateCustomCondensingUnit(CustomCondensingUnitModel customCondensingUnit);
    }
}

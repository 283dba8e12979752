/*
 * Declares the operations on four kinds of per-user custom data: families, performance tables,
 * loads and condensing units. Inputs are view models or models. Each kind has its own Save method,
 * kept apart from its create, update and delete calls.
 */
using System;

using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;
using SelectBusiness.Models;

namespace SelectBusiness.Abstract
{
    public interface ICustomDataManager
    {
        #region custom family queries

        int CustomFamilyCountForUser(Guid userId);

        bool CustomFamilyNameExistsForUser(Guid userId, string name);

        void CreateCustomFamilyForUser(Guid userId, CustomFamilyViewModel customFamily);

        void UpdateCustomFamily(CustomFamilyViewModel customFamily);

        void DeleteCustomFamily(Guid userId, Guid customFamilyId);

        void SaveCustomFamilyData();

        /// <summary>
        /// Models are named by integer index, while the family itself is named by a Guid and scoped
        /// by the user id.
        /// </summary>
        void AddModelsToCustomFamily(Guid userId, Guid customFamilyId, int[] modelIndexes);

        void RemoveModelsFromCustomFamily(Guid userId, Guid customFamilyId, int[] modelIndexes);

        #endregion

        #region custom performance table queries

        /// <summary>
        /// Name and count lookups are narrowed by the condensing-unit flag and by the measurement
        /// units. Here the flag comes before the units, the reverse of the repository methods of
        /// the same name.
        /// </summary>
        bool CustomTableNameExistsForUser(Guid userId, string name, bool isCondensingUnitTable, MeasurementUnits units);

        int CustomTableCountForUser(Guid userId,bool isCondensingUnitTable,MeasurementUnits units);
        
        void CreateCustomTableForUser(Guid userId, CustomTableViewModel customTable);

        void UpdateCustomTable(CustomTableViewModel customTable);

        void DeleteCustomTable(Guid userId, Guid customTableId);

        void SaveCustomTableData();


        #endregion

        #region custom loads queries

        void CreateCustomLoadsForUser(Guid userId, CustomLoadsViewModel customLoads);

        void UpdateCustomLoads(CustomLoadsViewModel customLoads);

        /// <summary>
        /// Custom loads are found by a location string for each user, not by an id.
        /// </summary>
        void DeleteCustomLoadsForLocation(Guid userId, string location);

        void SaveCustomLoadsData();

        #endregion

        #region condensing units

        /// <summary>
        /// Custom condensing units use an int id, unlike the Guid ids of families and tables, and
        /// CreateCustomCondensingUnit returns an int.
        /// </summary>
        void DeleteCustomCondensingUnit(Guid userId, int id);

        int CreateCustomCondensingUnit(CustomCondensingUnitModel model);

        void UpdateCustomCondensingUnit(CustomCondensingUnitModel model);

        #endregion
    }
}

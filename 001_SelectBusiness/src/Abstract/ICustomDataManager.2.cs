/*
 * Manager-level operations over a user's custom families, custom tables, custom loads and custom
 * condensing units, taking view models where ICustomDataRepository takes models. Each of the first
 * three groups has its own Save method, declared apart from its create, update and delete calls.
 */
using System;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    public interface ICustomDataManager
    {
        int CustomFamilyCountForUser(Guid userId);
        bool CustomFamilyNameExistsForUser(Guid userId, string name);
        void CreateCustomFamilyForUser(Guid userId, CustomFamilyViewModel customFamily);
        void UpdateCustomFamily(CustomFamilyViewModel customFamily);
        void DeleteCustomFamily(Guid userId, Guid customFamilyId);
        void SaveCustomFamilyData();
        void AddModelsToCustomFamily(Guid userId, Guid customFamilyId, int[] modelIndexes);
        void RemoveModelsFromCustomFamily(Guid userId, Guid customFamilyId, int[] modelIndexes);

        /// <summary>
        /// Here units come last, after isCondensingUnitTable, which is the reverse of the
        /// repository's matching name and count methods, so arguments must be reordered when
        /// forwarding.
        /// </summary>
        bool CustomTableNameExistsForUser(Guid userId, string name, bool isCondensingUnitTable, MeasurementUnits units);
        int CustomTableCountForUser(Guid userId, bool isCondensingUnitTable, MeasurementUnits units);
        void CreateCustomTableForUser(Guid userId, CustomTableViewModel customTable);
        void UpdateCustomTable(CustomTableViewModel customTable);
        void DeleteCustomTable(Guid userId, Guid customTableId);
        void SaveCustomTableData();

        void CreateCustomLoadsForUser(Guid userId, CustomLoadsViewModel customLoads);
        void UpdateCustomLoads(CustomLoadsViewModel customLoads);
        /// <summary>
        /// Custom loads are addressed by user plus a location string rather than by an id.
        /// </summary>
        void DeleteCustomLoadsForLocation(Guid userId, string location);
        void SaveCustomLoadsData();
        void DeleteCustomCondensingUnit(Guid userId, int id);

        /// <summary>
        /// Condensing units are keyed by an int id, returned here and taken by
        /// DeleteCustomCondensingUnit, unlike the Guid ids of families and tables.
        /// </summary>
        int CreateCustomCondensingUnit(CustomCondensingUnitModel model);
        void UpdateCustomCondensingUnit(CustomCondensingUnitModel model);
    }
}

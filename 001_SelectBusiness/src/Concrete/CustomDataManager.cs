/*
 * Converts custom family, custom table, custom loads and custom condensing unit view models into
 * repository models and passes create, update, delete and save calls to the custom data
 * repository. Family, table and loads updates first fetch the stored model by user and ID or
 * location. Families and tables are left alone when none is found, while loads are created
 * instead. Only UpdateCustomFamily and UpdateCustomTable call a repository Save method themselves;
 * the Save*Data methods expose those calls separately. Condensing unit changes are mirrored into
 * the select data manager when one was passed to the constructor and the ID is positive.
 */
using System;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public class CustomDataManager : ICustomDataManager
    {
        /// <summary>
        /// Repository that every operation goes through; set by both constructors.
        /// </summary>
        private ICustomDataRepository _customData;

        /// <summary>
        /// Null when the one-argument constructor is used, so each use below checks for it first.
        /// </summary>
        private ISelectDataManager _selectData;

        /// <summary>
        /// Without a select data manager, condensing unit changes reach only the custom repository.
        /// </summary>
        public CustomDataManager(ICustomDataRepository customData)
        {
            _customData = customData;
        }

        public CustomDataManager(ICustomDataRepository customData, ISelectDataManager selectData)
        {
            _customData = customData;
            _selectData = selectData;
        }

        public int CustomFamilyCountForUser(Guid userId)
        {
            return _customData.CustomFamilyCountForUser(userId);
        }


        public bool CustomFamilyNameExistsForUser(Guid userId, string name)
        {
            return _customData.CustomFamilyNameExistsForUser(userId, name);
        }

        /// <summary>
        /// The family keeps the view model's ID and holds only the Index of each model in
        /// AllModels, in that order. No Save call is made here, unlike UpdateCustomFamily.
        /// </summary>
        public void CreateCustomFamilyForUser(Guid userId, CustomFamilyViewModel customFamily)
        {
            CustomFamilyModel newCustomFamily = new CustomFamilyModel();
            newCustomFamily.ID = customFamily.ID;
            foreach (BaseModelViewModel model in customFamily.AllModels)
            {
                newCustomFamily.BaseModelIndexes.Add(model.Index);
            }
            newCustomFamily.UserId = userId;
            newCustomFamily.Name = customFamily.Name;

            _customData.CreateCustomFamily(newCustomFamily);
        }

        public void UpdateCustomFamily(CustomFamilyViewModel customFamily)
        {
            // The family is found by the user and ID carried in the view model; if none exists,
            // nothing changes.
            CustomFamilyModel existingCustomFamily = _customData.GetCustomFamily(customFamily.UserId, customFamily.ID);
            if (existingCustomFamily != null)
            {
                existingCustomFamily.Name = customFamily.Name;

                // The index list is rebuilt from AllModels, so models missing from the view model
                // are dropped. The fetched model is changed in place and SaveCustomFamilies is
                // then called, with no UpdateCustomFamily call.
                existingCustomFamily.BaseModelIndexes.Clear();
                foreach (BaseModelViewModel model in customFamily.AllModels)
                {
                    existingCustomFamily.BaseModelIndexes.Add(model.Index);
                }
                _customData.SaveCustomFamilies();
            }
        }

        public void DeleteCustomFamily(Guid userId, Guid customFamilyId)
        {
            _customData.DeleteCustomFamily(userId, customFamilyId);
        }

        /// <summary>
        /// Saves the custom family data
        /// </summary>
        public void SaveCustomFamilyData()
        {
            _customData.SaveCustomFamilies();
        }

        public void AddModelsToCustomFamily(Guid userId, Guid customFamilyId, int[] modelIndexes)
        {
            CustomFamilyModel customFamilyModel = _customData.GetCustomFamily(userId, customFamilyId);
            if (customFamilyModel != null)
            {
                // Indexes already in the family are skipped, so repeats within modelIndexes or
                // ones already stored are not added twice.
                foreach (int model in modelIndexes)
                {
                    if (!customFamilyModel.BaseModelIndexes.Contains(model))
                    {
                        customFamilyModel.BaseModelIndexes.Add(model);
                    }
                }

                _customData.UpdateCustomFamily(customFamilyModel);
            }
        }

        public void RemoveModelsFromCustomFamily(Guid userId, Guid customFamilyId, int[] modelIndexes)
        {
            CustomFamilyModel customFamilyModel = _customData.GetCustomFamily(userId, customFamilyId);
            if (customFamilyModel != null)
            {
                // Indexes not in the family are ignored, and an unknown family ID changes nothing.
                foreach (int model in modelIndexes)
                {
                    if (customFamilyModel.BaseModelIndexes.Contains(model))
                    {
                        customFamilyModel.BaseModelIndexes.Remove(model);
                    }
                }

                _customData.UpdateCustomFamily(customFamilyModel);
            }
        }

        public bool CustomTableNameExistsForUser(Guid userId, string name, bool isCondensingUnitTable, MeasurementUnits units)
        {
            // The repository takes units before the table kind, so the two arguments swap places
            // here and in CustomTableCountForUser.
            return _customData.CustomTableNameExistsForUser(userId, name, units, isCondensingUnitTable);
        }

        public int CustomTableCountForUser(Guid userId, bool isCondensingUnitTable, MeasurementUnits units)
        {
            return _customData.CustomTableCountForUser(userId, units, isCondensingUnitTable);
        }

        /// <summary>
        /// The user ID comes from the view model, not from the userId parameter.
        /// </summary>
        public void CreateCustomTableForUser(Guid userId, CustomTableViewModel customTable)
        {
            // Every table property is copied, including Units and IsCondensingUnitTable, which
            // UpdateCustomTable does not change afterwards.
            var newTable = new CustomTableModel
            {
                ID = customTable.ID,
                UserId = customTable.UserId,
                ColumnHeaders = customTable.ColumnHeaders, 
                RowEnd = customTable.RowEnd, 
                RowIncrement = customTable.RowIncrement, 
                RowStart = customTable.RowStart, 
                CustomColumnCount = customTable.CustomColumnCount,
                CustomRowCount = customTable.CustomRowCount, 
                ColumnEnd = customTable.ColumnEnd, 
                ColumnIncrement = customTable.ColumnIncrement, 
                ColumnStart = customTable.ColumnStart, 
                IsCustom = customTable.IsCustom, 
                RowHeaders = customTable.RowHeaders,
                Name = customTable.Name, 
                Units = customTable.Units,
               IsCondensingUnitTable = customTable.IsCondensingUnitTable
            };

            _customData.CreateCustomTable(newTable);
        }

        public void UpdateCustomTable(CustomTableViewModel customTable)
        {
            // Lookup uses the view model's user and ID. When a table is found, every field except
            // ID, UserId, Units and IsCondensingUnitTable is overwritten, and the table is then
            // both updated and saved.
            CustomTableModel existingTable = _customData.GetCustomTable(customTable.UserId, customTable.ID);
            if (existingTable != null)
            {
                existingTable.ColumnHeaders = customTable.ColumnHeaders;
                existingTable.RowEnd = customTable.RowEnd;
                existingTable.RowIncrement = customTable.RowIncrement;
                existingTable.RowStart = customTable.RowStart;
                existingTable.CustomColumnCount = customTable.CustomColumnCount;
                existingTable.CustomRowCount = customTable.CustomRowCount;
                existingTable.ColumnEnd = customTable.ColumnEnd;
                existingTable.ColumnIncrement = customTable.ColumnIncrement;
                existingTable.ColumnStart = customTable.ColumnStart;
                existingTable.IsCustom = customTable.IsCustom;
                existingTable.RowHeaders = customTable.RowHeaders;
                existingTable.Name = customTable.Name;

                _customData.UpdateCustomTable(existingTable);
                _customData.SaveCustomTables();
            }
        }
        /// <summary>
        /// Deletes a custom table
        /// </summary>
        public void DeleteCustomTable(Guid userId, Guid customTableId)
        {
            _customData.DeleteCustomTable(userId, customTableId);
        }

        /// <summary>
        /// Saves the custom table data
        /// </summary>
        public void SaveCustomTableData()
        {
            _customData.SaveCustomTables();
        }

        /// <summary>
        /// Creates a new custom loads entity for a user.
        /// </summary>
        /// <param name="userId">User ID</param>
        /// <param name="customLoads">Custom loads</param>
        public void CreateCustomLoadsForUser(Guid userId, CustomLoadsViewModel customLoads)
        {
            // Location is set as in the create path of UpdateCustomLoads, so these loads match a
            // later lookup by location.
            var newLoads = new CustomLoadsModel
                {
                    UserId = customLoads.UserId,
                    Location = customLoads.Location
                };

            // One day load and one night percentage are added per interval, so both lists stay
            // parallel by index with the intervals.
            foreach (var loadModel in customLoads.Intervals)
            {
                newLoads.DayLoads.Add((double)loadModel.DayLoad);
                newLoads.NightLoadPercentages.Add((double)loadModel.NightLoadPercentage);
            }

            _customData.CreateCustomLoads(newLoads);
        }

        /// <summary>
        /// Updates the custom loads for a location, creating them if none exist
        /// </summary>
        /// <param name="customLoads">Custom loads</param>
        public void UpdateCustomLoads(CustomLoadsViewModel customLoads)
        {
            // Loads are keyed by user and location, not by an ID.
            CustomLoadsModel existingLoads = _customData.GetCustomLoadsForLocation(customLoads.UserId, customLoads.Location);

            if (existingLoads != null)
            {
                // Stored entries are overwritten by index and the lists extended when there are
                // more intervals; entries past the interval count stay. Example: 3 stored and 5
                // intervals overwrite 0 to 2 and append 3 and 4, while 5 stored and 3 intervals
                // leave entries 3 and 4 as they were. Each list is checked on its own.
                for (var loadIndex = 0; loadIndex < customLoads.Intervals.Count; loadIndex++)
                {
                    if (existingLoads.DayLoads.Count > loadIndex)
                    {
                        existingLoads.DayLoads[loadIndex] = (double)customLoads.Intervals[loadIndex].DayLoad;
                    }
                    else
                    {
                        existingLoads.DayLoads.Add((double)customLoads.Intervals[loadIndex].DayLoad);
                    }
                    if (existingLoads.NightLoadPercentages.Count > loadIndex)
                    {
                        existingLoads.NightLoadPercentages[loadIndex] = (double)customLoads.Intervals[loadIndex].NightLoadPercentage;
                    }
                    else
                    {
                        existingLoads.NightLoadPercentages.Add((double)customLoads.Intervals[loadIndex].NightLoadPercentage);
                    }
                }

                _customData.UpdateCustomLoads(existingLoads);
            }
            else
            {
                // No loads exist for this location yet, so they are built the same way as in
                // CreateCustomLoadsForUser and created.
                var newLoads = new CustomLoadsModel
                    {
                    UserId = customLoads.UserId,
                    Location = customLoads.Location
                };

                foreach (var loadModel in customLoads.Intervals)
                {
                    newLoads.DayLoads.Add((double) loadModel.DayLoad);
                    newLoads.NightLoadPercentages.Add((double) loadModel.NightLoadPercentage);
                }

                _customData.CreateCustomLoads(newLoads);
            }
        }

        /// <summary>
        /// Deletes custom loads from a project location
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="location"></param>
        public void DeleteCustomLoadsForLocation(Guid userId, string location)
        {
            _customData.DeleteCustomLoadsForLocation(userId, location);
        }

        /// <summary>
        /// Saves the custom loads data
        /// </summary>
        public void SaveCustomLoadsData()
        {
            _customData.SaveCustomLoads();
        }

        /// <summary>
        /// Deletes a custom condensing unit
        /// </summary>
        /// <param name="userId">User ID</param>
        /// <param name="id">Custom condensing unit ID</param>
        public void DeleteCustomCondensingUnit(Guid userId, int id)
        {
            // The repository delete runs for every ID; the select data copy is removed only for a
            // positive ID with a select data manager present.
            _customData.DeleteCustomCondensingUnit(userId, id);
            if (id > 0 && _selectData != null)
            {
                _selectData.DeleteCondensingUnit(id);
            }
        }

        /// <summary>
        /// Adds a custom condensing unit to the custom condensing units table
        /// </summary>
        /// <param name="model">Condensing unit model</param>
        public int CreateCustomCondensingUnit(CustomCondensingUnitModel model)
        {
           // The repository's returned ID goes back to the caller, but the decision to mirror into
           // select data reads model.Id as it stands after the create call.
           var id = _customData.CreateCustomCondensingUnit(model);
            if (model.Id > 0)
            {
                _selectData?.AddNewCondensingUnit(model);
            }

           return id;
        }

        /// <summary>
        /// Updates a custom condensing unit
        /// </summary>
        /// <param name="model">Condensing unit model</param>
        public void UpdateCustomCondensingUnit(CustomCondensingUnitModel model)
        {
            // The custom repository update always runs. The select data is only updated with a
            // positive ID and a select data manager.
            _customData.UpdateCustomCondensingUnit(model);
            if (model.Id > 0 && _selectData != null)
            {
                _selectData.UpdateCondensingUnit(model);
            }
        }
    }
}

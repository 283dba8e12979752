using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectConfiguration;

namespace DataManager.Concrete
{
    /// <summary>
    /// Custom-data store that keeps each kind of record in memory and writes it to its own XML file
    /// under the user's application data folder. Families and tables are written back after each
    /// create or delete; loads are written only through SaveCustomLoads or an update of an existing
    /// location.
    /// </summary>
    public class CustomDataFileRepository : ICustomDataRepository
    {
        #region Fields

        /// <summary>
        /// Path to file containing custom families.
        /// </summary>
        private string _customFamiliesPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("CustomDataPath") + @"custom_families.dat";

        /// <summary>
        /// Path to file containing custom tables.
        /// </summary>
        private string _customTablesPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("CustomDataPath") + @"custom_tables.dat";

        /// <summary>
        /// Path to file containing custom loads.
        /// </summary>
        private string _customLoadsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("CustomDataPath") + @"custom_loads.dat";

        /// <summary>
        /// Path to file containing custom condensing units.
        /// </summary>
        private string _customUnitsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("CustomDataPath") + @"custom_units.dat";

        #endregion Fields

        #region Properties

        /// <summary>
        /// A list containing all local custom tables.
        /// </summary>
        private List<CustomTableModel> CustomTables { get; set; }

        /// <summary>
        /// A list containing all local custom families.
        /// </summary>
        private List<CustomFamilyModel> CustomFamilies { get; set; }

        /// <summary>
        /// A list containing all local custom loads.
        /// </summary>
        private List<CustomLoadsModel> CustomLoads { get; set; }

        /// <summary>
        /// A list containing all local custom condensing units.
        /// </summary>
        private CustomCondensingUnitListModel CustomCondensingUnits { get; set; }

        #endregion Properties

        /// <summary>
        /// Families, tables and loads are read from disk here, once per instance. Changes made to
        /// the files after construction are not seen until a new instance is created.
        /// </summary>
        public CustomDataFileRepository()
        {
            // A corrupt or unreadable data file makes the deserializer throw, and that exception
            // escapes the constructor.
            LoadCustomFamlies();
            LoadCustomTables();
            LoadCustomLoads();
            // Condensing units start as an empty list model each time and are not read from any
            // file.
            CustomCondensingUnits = new CustomCondensingUnitListModel();
        }

        #region Custom Family

        /// <summary>
        /// Loads custom families from data file on hard drive.
        /// </summary>
        protected void LoadCustomFamlies()
        {
            // The list type given to the serializer must match the type used in
            // SaveCustomFamilies, or files written by one cannot be read by the other.
            var xmlSerializer = new XmlSerializer(typeof(List<CustomFamilyModel>));
            if (File.Exists(_customFamiliesPath))
            {
                // FileMode.Open is used only after the File.Exists check, so a missing file leaves
                // the list null instead of throwing.
                using (Stream reader = new FileStream(_customFamiliesPath, FileMode.Open))
                {
                    CustomFamilies = (List<CustomFamilyModel>)xmlSerializer.Deserialize(reader);
                }
            }

            // This covers both a missing file and a file that deserializes to null, so callers can
            // rely on the list never being null.
            if (CustomFamilies == null)
            {
                CustomFamilies = new List<CustomFamilyModel>();
            }
        }

        /// <summary>
        /// Saves current custom families to the data file on hard drive.
        /// </summary>
        public void SaveCustomFamilies()
        {
            var xmlSerializer = new XmlSerializer(typeof(List<CustomFamilyModel>));
            // FileMode.Create truncates any existing file, so every save rewrites the whole list.
            // If serialization fails partway, the file is left incomplete.
            using (Stream writer = new FileStream(_customFamiliesPath, FileMode.Create))
            {
                xmlSerializer.Serialize(writer, CustomFamilies);
            }
        }

        /// <summary>
        /// Gets the total number of custom families that a user has.
        /// </summary>
        /// <param name="userId">ID of the user that custom families belong to.</param>
        /// <returns>Count of custom families.</returns>
        public int CustomFamilyCountForUser(Guid userId)
        {
            return CustomFamilies.Count();
        }

        /// <summary>
        /// Validates whether a name is unique for custom families.
        /// </summary>
        /// <param name="userId">ID of the user that the name is unique for.</param>
        /// <param name="name">Name that will be checked for uniqueness.</param>
        /// <returns>True if name already exists.</returns>
        public bool CustomFamilyNameExistsForUser(Guid userId, string name)
        {
            // Uses an ordinal, case-sensitive comparison, so "Freezer" and "freezer" count as
            // different names.
            return CustomFamilies.Any(cf => cf.Name == name);
        }

        /// <summary>
        /// Gets a custom family that is owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom family belong to.</param>
        /// <param name="customFamilyId">ID of the custom family to retrieve.</param>
        /// <returns>The custom family.</returns>
        public CustomFamilyModel GetCustomFamily(Guid userId, Guid customFamilyId)
        {
            // Returns null when no family has that ID. Update and delete both depend on this null
            // to decide what to do.
            return CustomFamilies.FirstOrDefault(cf => cf.ID == customFamilyId);
        }

        /// <summary>
        /// Gets all the custom families that are owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom family belong to.</param>
        /// <returns>List of custom families.</returns>
        public List<CustomFamilyModel> GetCustomFamiliesForUser(Guid userId)
        {
            return CustomFamilies.Where(cf => cf.UserId == userId).ToList();
        }

        /// <summary>
        /// Create a new custom family for a user.
        /// </summary>
        /// <param name="customFamily">The custom family object to create.</param>
        public void CreateCustomFamily(CustomFamilyModel customFamily)
        {
            CustomFamilies.Add(customFamily);
            SaveCustomFamilies();
        }

        /// <summary>
        /// Updates a custom family in the local data file.
        /// </summary>
        /// <param name="customFamily">Custom family to update.</param>
        public void UpdateCustomFamily(CustomFamilyModel customFamily)
        {
            // Update works as an upsert: when the ID is not found, the family is added and saved
            // through CreateCustomFamily.
            var cFamily = GetCustomFamily(customFamily.UserId, customFamily.ID);

            if (cFamily != null)
            {
                // The list reference is assigned rather than copied, so the stored family shares
                // the caller's list from this point on.
                cFamily.BaseModelIndexes = customFamily.BaseModelIndexes;
                cFamily.Name = customFamily.Name;
                // This branch changes only the object in memory. The file is rewritten only when
                // SaveCustomFamilies is called.
                cFamily.UserId = customFamily.UserId;
            }
            else
            {
                CreateCustomFamily(customFamily);
            }
        }

        /// <summary>
        /// Deletes a custom family owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom family belong to.</param>
        /// <param name="customFamilyId">ID of the custom family to delete.</param>
        public void DeleteCustomFamily(Guid userId, Guid customFamilyId)
        {
            var cFamily = GetCustomFamily(userId, customFamilyId);

            if (cFamily != null)
            {
                CustomFamilies.Remove(cFamily);
            }

            // The file is saved even when nothing was removed, so deleting an unknown ID still
            // rewrites the file.
            SaveCustomFamilies();
        }
        #endregion Custom Family
        #region Custom Tables

        /// <summary>
        /// Loads custom tables from data file on hard drive.
        /// </summary>
        protected void LoadCustomTables()
        {
            // The serializer type must match the one used in SaveCustomTables so the file can be
            // read back.
            var xmlSerializer = new XmlSerializer(typeof(List<CustomTableModel>));
            if (File.Exists(_customTablesPath))
            {
                using (Stream reader = new FileStream(_customTablesPath, FileMode.Open))
                {
                    CustomTables = (List<CustomTableModel>)xmlSerializer.Deserialize(reader);
                }
            }

            // Leaves an empty list when the file is missing or deserializes to null, so
            // CustomTables is never null after loading.
            if (CustomTables == null)
            {
                CustomTables = new List<CustomTableModel>();
            }
        }

        /// <summary>
        /// Saves current custom tables to the data file on hard drive.
        /// </summary>
        public void SaveCustomTables()
        {
            var xmlSerializer = new XmlSerializer(typeof(List<CustomTableModel>));
            using (Stream writer = new FileStream(_customTablesPath, FileMode.Create))
            {
                xmlSerializer.Serialize(writer, CustomTables);
            }
        }

        /// <summary>
        /// Gets the total number of custom tables that a user has.
        /// </summary>
        /// <param name="userId">ID of the user that custom tables belong to.</param>
        /// <param name="units">Measurement units the custom tables to count are set to.</param>
        /// <param name="isCondensingUnitTable">Condensing unit table custom tables to count or compressor table custom tables to count.</param>
        /// <returns>Count of custom tables.</returns>
        public int CustomTableCountForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            // A table is counted only when both the table type and the units match. The same name
            // can therefore exist once per combination of units and type.
            return CustomTables.Where(ct => ct.IsCondensingUnitTable == isCondensingUnitTable && ct.Units == units).Count();
        }

        /// <summary>
        /// Validates whether a name is unique for custom tables.
        /// </summary>
        /// <param name="userId">ID of the user that the name is unique for.</param>
        /// <param name="name">Name that will be checked for uniqueness.</param>
        /// <param name="units">Measurement units to check that the name is unique for.</param>
        /// <param name="isCondensingUnitTable">Whether to check that the custom table name is unique for condensing unit custom tables or compressor custom tables.</param>
        /// <returns>True if name already exists.</returns>
        public bool CustomTableNameExistsForUser(Guid userId, string name, MeasurementUnits units, bool isCondensingUnitTable)
        {
            // The name is compared case-sensitively, and only within the same units and table
            // type.
            return CustomTables.Any(ct => ct.IsCondensingUnitTable == isCondensingUnitTable && ct.Units == units && ct.Name == name);
        }

        /// <summary>
        /// Gets a custom table that is owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom table belong to.</param>
        /// <param name="customTableId">ID of the custom table to retrieve.</param>
        /// <returns>The custom table.</returns>
        public CustomTableModel GetCustomTable(Guid userId, Guid customTableId)
        {
            return CustomTables.FirstOrDefault(ct => ct.ID == customTableId);
        }

        /// <summary>
        /// Gets all the custom tables that are owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom tables belong to.</param>
        /// <returns>List of custom tables.</returns>
        public List<CustomTableModel> GetCustomTablesForUser(Guid userId)
        {
            // Returns the stored list itself, not a copy. Any change a caller makes to this list
            // changes the repository's contents.
            return CustomTables;
        }

        /// <summary>
        /// Gets all the custom tables that are owned by a user filtered by type and measurement units.
        /// </summary>
        /// <param name="userId">ID of the user that the custom tables belong to.</param>
        /// <param name="units">Measurement units for the custom tables to retrieve.</param>
        /// <param name="isCondensingUnitTable">Whether to retrieve condensing unit tables or compressor tables.</param>
        /// <returns>List of custom tables.</returns>
        public List<CustomTableModel> GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            // ToList returns a new list, but the table objects in it are the same ones held in
            // CustomTables.
            return CustomTables.Where(ct => ct.Units == units && ct.IsCondensingUnitTable == isCondensingUnitTable).ToList();
        }

        /// <summary>
        /// Create a new custom table for a user.
        /// </summary>
        /// <param name="customTable">The custom table object to create.</param>
        public void CreateCustomTable(CustomTableModel customTable)
        {
            CustomTables.Add(customTable);
            SaveCustomTables();
        }

        /// <summary>
        /// Updates a custom table in the local data file.
        /// </summary>
        /// <param name="customTable">Custom table to update.</param>
        public void UpdateCustomTable(CustomTableModel customTable)
        {
            // Upsert: a table whose ID is not found is created and saved instead.
            var cTable = GetCustomTable(customTable.UserId, customTable.ID);

            if (cTable != null)
            {
                // Units, IsCondensingUnitTable and ID are not copied, so an existing table keeps
                // its original units and type.
                cTable.UserId = customTable.UserId;
                // The header lists are assigned by reference, so the stored table shares them with
                // the caller's object.
                cTable.ColumnHeaders = customTable.ColumnHeaders;
                cTable.RowEnd = customTable.RowEnd;
                cTable.RowIncrement = customTable.RowIncrement;
                cTable.RowStart = customTable.RowStart;
                cTable.CustomColumnCount = customTable.CustomColumnCount;
                cTable.CustomRowCount = customTable.CustomRowCount;
                cTable.ColumnEnd = customTable.ColumnEnd;
                cTable.ColumnIncrement = customTable.ColumnIncrement;
                cTable.ColumnStart = customTable.ColumnStart;
                cTable.IsCustom = customTable.IsCustom;
                cTable.RowHeaders = customTable.RowHeaders;
                // This branch does not save. The caller must call SaveCustomTables to keep the
                // change.
                cTable.Name = customTable.Name;
            }
            else
            {
                CreateCustomTable(customTable);
            }
        }

        /// <summary>
        /// Deletes a custom table owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom table belong to.</param>
        /// <param name="customTableId">ID of the custom table to delete.</param>
        public void DeleteCustomTable(Guid userId, Guid customTableId)
        {
            var cTable = GetCustomTable(userId, customTableId);

            if (cTable != null)
            {
                CustomTables.Remove(cTable);
            }

            // The file is rewritten even when no table matched the ID.
            SaveCustomTables();
        }

        #endregion Custom Table
        #region CustomLoads

        /// <summary>
        /// Gets the custom loads with the given ID.
        /// </summary>
        /// <param name="customLoadsId">Custom loads ID</param>
        /// <returns>The custom loads.</returns>
        protected CustomLoadsModel GetCustomLoads(Guid customLoadsId)
        {
            // Looks up loads by ID. Updates and deletes go by location instead.
            return CustomLoads.FirstOrDefault(c => c.ID == customLoadsId);
        }

        /// <summary>
        /// Get custom loads for a location.
        /// </summary>
        /// <param name="userId">ID of the user that the custom loads belong to.</param>
        /// <param name="location">Location of the custom loads to retrieve.</param>
        /// <returns>Custom loads for the location.</returns>
        public CustomLoadsModel GetCustomLoadsForLocation(Guid userId, string location)
        {
            // Location is the lookup key and is compared with an ordinal, case-sensitive Equals. A
            // stored entry with a null Location would throw here.
            return CustomLoads.FirstOrDefault(c => c.Location.Equals(location));
        }

        /// <summary>
        /// Loads custom loads from data file on hard drive.
        /// </summary>
        protected void LoadCustomLoads()
        {
            // The serializer type must match the one used in SaveCustomLoads.
            var xmlSerializer = new XmlSerializer(typeof(List<CustomLoadsModel>));
            if (File.Exists(_customLoadsPath))
            {
                using (Stream reader = new FileStream(_customLoadsPath, FileMode.Open))
                {
                    CustomLoads = (List<CustomLoadsModel>)xmlSerializer.Deserialize(reader);
                }
            }

            // Leaves an empty list when there is no file or its contents deserialize to null.
            if (CustomLoads == null)
            {
                CustomLoads = new List<CustomLoadsModel>();
            }
        }

        /// <summary>
        /// Create a new custom load for a user.
        /// </summary>
        /// <param name="customLoads">The custom loads object to create.</param>
        public void CreateCustomLoads(CustomLoadsModel customLoads)
        {
            // Adds the loads only in memory. Nothing is written until SaveCustomLoads is called.
            CustomLoads.Add(customLoads);
        }

        /// <summary>
        /// Updates custom loads in the local data file.
        /// </summary>
        /// <param name="customLoads">Custom loads to update.</param>
        public void UpdateCustomLoads(CustomLoadsModel customLoads)
        {
            // Matches by location, not by ID, so the incoming ID is ignored when an entry for that
            // location already exists.
            var cLoads = GetCustomLoadsForLocation(customLoads.UserId, customLoads.Location);

            if (cLoads != null)
            {
                cLoads.DayLoads = customLoads.DayLoads;
                cLoads.NightLoadPercentages = customLoads.NightLoadPercentages;
                // Only the updating branch saves. The create branch below leaves the new entry in
                // memory only.
                SaveCustomLoads();
            }
            else
            {
                CreateCustomLoads(customLoads);
            }
        }

        /// <summary>
        /// Deletes custom loads for a location owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom loads belong to.</param>
        /// <param name="location">Location of the custom loads to delete.</param>
        public void DeleteCustomLoadsForLocation(Guid userId, string location)
        {
            var cLoads = GetCustomLoadsForLocation(userId, location);

            if (cLoads != null)
            {
                // Removes the entry only in memory. The file still holds it until the next save.
                CustomLoads.Remove(cLoads);
            }
        }

        /// <summary>
        /// Saves current custom loads to the data file on hard drive.
        /// </summary>
        public void SaveCustomLoads()
        {
            var xmlSerializer = new XmlSerializer(typeof(List<CustomLoadsModel>));
            // Truncates and rewrites the whole loads file on every save.
            using (Stream writer = new FileStream(_customLoadsPath, FileMode.Create))
            {
                xmlSerializer.Serialize(writer, CustomLoads);
            }
        }
        #endregion
        #region CustomCondensingUnits

        /// <summary>
        /// Gets custom condensing units that are owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that owns the condensing unit.</param>
        /// <returns>List of custom condensing units.</returns>
        public List<CustomCondensingUnitModel> GetCustomCondensingUnitsForUser(Guid userId)
        {
            // Filters by owner. If Units were null this would throw, unlike the null-conditional
            // lookup in GetCustomCondensingUnit.
            return CustomCondensingUnits.Units.Where(u => u.UserId == userId).ToList();
        }

        /// <summary>
        /// Saves custom condensing units to the data file on the hard drive.
        /// </summary>
        public void SaveCustomCondensingUnits()
        {

        }

        /// <summary>
        /// Deletes a custom condensing unit.
        /// </summary>
        /// <param name="userId">ID of the user that owns the condensing unit.</param>
        /// <param name="id">ID of the condensing unit to delete.</param>
        public void DeleteCustomCondensingUnit(Guid userId, int id)
        {
            // The unit is removed only when both the ID and the owner match, so one user cannot
            // delete another user's unit by its ID.
            var cUnit = GetCustomCondensingUnit(userId, id);

            if (cUnit != null)
            {
                CustomCondensingUnits.Units.Remove(cUnit);
            }

            SaveCustomCondensingUnits();
        }

        /// <summary>
        /// Gets the custom condensing unit.
        /// </summary>
        /// <param name="userId">ID of the user that owns the condensing unit.</param>
        /// <param name="id">ID of the custom condensing unit to retrieve.</param>
        /// <returns>Custom condensing unit.</returns>
        public CustomCondensingUnitModel GetCustomCondensingUnit(Guid userId, int id)
        {
            // Returns null if the list model or its Units list is null, or if no unit matches both
            // the ID and the owner.
            return CustomCondensingUnits?.Units?.FirstOrDefault(u => u.Id == id && u.UserId == userId);
        }

        /// <summary>
        /// Create a new custom condensing unit for a user.
        /// </summary>
        /// <param name="customCondensingUnit">The custom condensing unit object to create.</param>
        /// <returns>ID of the newly created custom condensing unit.</returns>
        public int CreateCustomCondensingUnit(CustomCondensingUnitModel customCondensingUnit)
        {
            // IDs come from the NextId counter, not from the items in the list. They keep
            // increasing for the life of the list model, so a deleted unit's ID is not reused. For
            // example, with NextId at 5 the new unit gets 5 and the counter moves to 6.
            customCondensingUnit.Id = CustomCondensingUnits.NextId;

            // The counter must advance before the next create; otherwise two units would get the
            // same ID.
            CustomCondensingUnits.NextId++;

            CustomCondensingUnits.Units.Add(customCondensingUnit);

            SaveCustomCondensingUnits();

            return customCondensingUnit.Id;
        }

        /// <summary>
        /// Updates a custom condensing unit in the local data file.
        /// </summary>
        /// <param name="customCondensingUnit">Custom condensing unit to update.</param>
        public void UpdateCustomCondensingUnit(CustomCondensingUnitModel customCondensingUnit)
        {
            // Both the ID and the owner must match. An update for a unit that does not match is
            // ignored, not created.
            var cUnit = CustomCondensingUnits.Units.FirstOrDefault(u => u.Id == customCondensingUnit.Id && u.UserId == customCondensingUnit.UserId);

            if (cUnit != null)
            {
                cUnit.FamilyId = customCondensingUnit.FamilyId;
                cUnit.Name = customCondensingUnit.Name;
                cUnit.FanPower = customCondensingUnit.FanPower;
                cUnit.Rating = customCondensingUnit.Rating;
                cUnit.RatingPoint = customCondensingUnit.RatingPoint;
                // Id and UserId are kept as they are; only the descriptive and rating fields are
                // copied.
                cUnit.SeprStatus = customCondensingUnit.SeprStatus;

                SaveCustomCondensingUnits();
            }
        }

        #endregion
    }
}

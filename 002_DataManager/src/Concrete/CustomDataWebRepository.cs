using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectConfiguration;

namespace DataManager.Concrete
{
    /// <summary>
    /// Custom-data store backed by the database. Each call opens its own StateDataManager for the
    /// user and disposes it before returning, so no state is kept between calls.
    /// </summary>
    public class CustomDataWebRepository : ICustomDataRepository
    {
        #region Fields

        /// <summary>
        /// Instance of data repository for database access.
        /// </summary>
        protected ISelectData _data;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Instance of data repository for database access.
        /// </summary>
        public ISelectData Data
        {
            get { return _data; }
        }

        #endregion Properties

        /// <summary>
        /// The data source is kept and passed to every StateDataManager this repository creates.
        /// </summary>
        public CustomDataWebRepository(ISelectData data)
        {
            _data = data;
        }

        #region Custom Family

        /// <summary>
        /// Gets the total number of custom families that a user has.
        /// </summary>
        /// <param name="userId">ID of the user that custom families belong to.</param>
        /// <returns>Count of custom families.</returns>
        public int CustomFamilyCountForUser(Guid userId)
        {
            int count = 0;

            // The manager is created inside a using block so its connection is released even when
            // the query throws.
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                count = manager.CustomFamilyCountForUser(userId);
            }

            return count;
        }

        /// <summary>
        /// Validates whether a name is unique for custom families.
        /// </summary>
        /// <param name="userId">ID of the user that the name is unique for.</param>
        /// <param name="name">Name that will be checked for uniqueness.</param>
        /// <returns>True if name already exists.</returns>
        public bool CustomFamilyNameExistsForUser(Guid userId, string name)
        {
            bool exists = false;

            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                exists = manager.CustomFamilyNameExistsForUser(userId, name);
            }

            return exists;
        }
        /// <summary>
        /// Gets a custom family that is owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom family belong to.</param>
        /// <param name="customFamilyId">ID of the custom family to retrieve.</param>
        /// <returns>The custom family.</returns>
        public CustomFamilyModel GetCustomFamily(Guid userId, Guid customFamilyId)
        {
            CustomFamilyModel cFamily = null;

            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                // Null means no family has this ID, and the method then returns null.
                var DataCustomFamily = manager.GetCustomFamily(customFamilyId);
                if (DataCustomFamily != null)
                {
                    cFamily = new CustomFamilyModel();

                    cFamily.ID = DataCustomFamily.ID;
                    cFamily.UserId = DataCustomFamily.UserId;
                    cFamily.Name = DataCustomFamily.Name;

                    // Base model indexes are stored as one comma-separated string. Empty entries
                    // and entries that are not integers are skipped, so "3,,x,7" becomes [3, 7].
                    foreach (var baseModelIndex in DataCustomFamily.BaseModelIndexes.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int index = 0;
                        if (int.TryParse(baseModelIndex, out index))
                        {
                            // This relies on the model creating its BaseModelIndexes list itself,
                            // since it is never assigned here.
                            cFamily.BaseModelIndexes.Add(index);
                        }
                    }
                }
            }

            return cFamily;

        }

        /// <summary>
        /// Gets all the custom families that are owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom family belong to.</param>
        /// <returns>List of custom families.</returns>
        public List<CustomFamilyModel> GetCustomFamiliesForUser(Guid userId)
        {
            var customFamilies = new List<CustomFamilyModel>();

            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                foreach (var DataCustomFamily in manager.GetCustomFamiliesForUser(userId))
                {
                    CustomFamilyModel cFamily = new CustomFamilyModel();

                    cFamily.ID = DataCustomFamily.ID;
                    cFamily.UserId = DataCustomFamily.UserId;
                    cFamily.Name = DataCustomFamily.Name;

                    // Parsed the same way as in GetCustomFamily: commas split the string, and
                    // blank or non-integer parts are dropped.
                    foreach (var baseModelIndex in DataCustomFamily.BaseModelIndexes.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int index = 0;
                        if (int.TryParse(baseModelIndex, out index))
                        {
                            cFamily.BaseModelIndexes.Add(index);
                        }
                    }

                    customFamilies.Add(cFamily);
                }
            }

            return customFamilies;
        }

        /// <summary>
        /// Create a new custom family for a user.
        /// </summary>
        /// <param name="customFamily">The custom family object to create.</param>
        public void CreateCustomFamily(CustomFamilyModel customFamily)
        {
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), customFamily.UserId, Data))
            {
                manager.CreateCustomFamily(customFamily);

                // Changes reach the database only after CommitChanges. Without it, disposing the
                // manager loses the insert.
                manager.CommitChanges();
            }
        }
        /// <summary>
        /// Updates a custom family in the database.
        /// </summary>
        /// <param name="customFamily">Custom family to update.</param>
        public void UpdateCustomFamily(CustomFamilyModel customFamily)
        {
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), customFamily.UserId, Data))
            {
                manager.UpdateCustomFamily(customFamily);

                // The update is persisted only by this commit.
                manager.CommitChanges();
            }
        }

        /// <summary>
        /// Deletes a custom family owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom family belong to.</param>
        /// <param name="customFamilyId">ID of the custom family to delete.</param>
        public void DeleteCustomFamily(Guid userId, Guid customFamilyId)
        {
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                manager.DeleteCustomFamily(customFamilyId);

                // The delete is persisted only by this commit.
                manager.CommitChanges();
            }
        }
        /// <summary>
        /// Saves current custom families to the data file on hard drive.
        /// </summary>
        public void SaveCustomFamilies()
        {
        }

        #endregion Custom Family

        #region Custom Table

        /// <summary>
        /// Gets the total number of custom tables that a user has.
        /// </summary>
        /// <param name="userId">ID of the user that custom tables belong to.</param>
        /// <param name="units">Measurement units the custom tables to count are set to.</param>
        /// <param name="isCondensingUnitTable">Condensing unit table custom tables to count or compressor table custom tables to count.</param>
        /// <returns>Count of custom tables.</returns>
        public int CustomTableCountForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            int count = 0;

            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                // The manager takes the table type before the units, in the opposite order to this
                // method's parameters.
                count = manager.CustomTableCountForUser(userId, isCondensingUnitTable, units);
            }

            return count;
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
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                return manager.CustomTableNameExistsForUser(userId, name, units, isCondensingUnitTable);
            }
        }

        /// <summary>
        /// Gets a custom table that is owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom table belong to.</param>
        /// <param name="customTableId">ID of the custom table to retrieve.</param>
        /// <returns>The custom table.</returns>
        public CustomTableModel GetCustomTable(Guid userId, Guid customTableId)
        {
            CustomTableModel cTable = null;

            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                var DataCustomTable = manager.GetCustomTable(customTableId);
                if (DataCustomTable != null)
                {
                    // Units are copied from the stored table, as in GetModelsForCustomTables.
                    cTable = new CustomTableModel
                    {
                        ID = DataCustomTable.ID,
                        UserId = DataCustomTable.UserId,
                        Name = DataCustomTable.Name,
                        ColumnEnd = DataCustomTable.ColumnEnd,
                        ColumnIncrement = DataCustomTable.ColumnIncrement,
                        ColumnStart = DataCustomTable.ColumnStart,
                        RowStart = DataCustomTable.RowStart,
                        RowIncrement = DataCustomTable.RowIncrement,
                        RowEnd = DataCustomTable.RowEnd,
                        IsCondensingUnitTable = DataCustomTable.IsCondensingUnitTable,
                        IsCustom = DataCustomTable.IsCustom,
                        CustomColumnCount = DataCustomTable.CustomColumnCount,
                        CustomRowCount = DataCustomTable.CustomRowCount,
                        Units = (MeasurementUnits)DataCustomTable.Units
                    };
                    // Headers are stored as comma-separated text. Entries that do not parse as
                    // doubles are dropped, so "10,abc,20" gives [10, 20]. Parsing uses the current
                    // culture.
                    foreach (var columnHeader in DataCustomTable.ColumnHeaders.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        double header = 0;
                        if (double.TryParse(columnHeader, out header))
                        {
                            cTable.ColumnHeaders.Add(header);
                        }
                    }

                    foreach (var rowHeader in DataCustomTable.RowHeaders.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        double header = 0;
                        if (double.TryParse(rowHeader, out header))
                        {
                            cTable.RowHeaders.Add(header);
                        }
                    }                                  

                }
            }

            return cTable;
        }
        /// <summary>
        /// Gets all the custom tables that are owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom tables belong to.</param>
        /// <returns>List of custom tables.</returns>
        public List<CustomTableModel> GetCustomTablesForUser(Guid userId)
        {
            List<CustomTableModel> cTables = new List<CustomTableModel>();

            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                var customTables = manager.GetCustomTablesForUser(userId);

                // Conversion is skipped when the query returns no rows, and an empty list is
                // returned.
                if (customTables.Count > 0)
                {
                    cTables.AddRange(GetModelsForCustomTables(customTables));
                }
            }

            return cTables;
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
            List<CustomTableModel> cTables = new List<CustomTableModel>();

            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                var customTables = manager.GetCustomTablesForUser(userId, units, isCondensingUnitTable);

                if (customTables.Count > 0)
                {
                    cTables.AddRange(GetModelsForCustomTables(customTables));
                }
            }

            return cTables;
        }

        /// <summary>
        /// Builds the custom table model from custom tables in the database.
        /// </summary>
        /// <param name="customTables">The custom tables from the database.</param>
        /// <returns>The custom tables as custom table models.</returns>
        protected List<CustomTableModel> GetModelsForCustomTables(List<CustomTable> customTables)
        {
            List<CustomTableModel> cTables = new List<CustomTableModel>();

            foreach (var DataCustomTable in customTables)
            {
                CustomTableModel cTable = new CustomTableModel
                {
                    ID = DataCustomTable.ID,
                    UserId = DataCustomTable.UserId,
                    Name = DataCustomTable.Name,
                    ColumnEnd = DataCustomTable.ColumnEnd,
                    ColumnIncrement = DataCustomTable.ColumnIncrement,
                    ColumnStart = DataCustomTable.ColumnStart,
                    RowStart = DataCustomTable.RowStart,
                    RowIncrement = DataCustomTable.RowIncrement,
                    RowEnd = DataCustomTable.RowEnd,
                    IsCondensingUnitTable = DataCustomTable.IsCondensingUnitTable,
                    IsCustom = DataCustomTable.IsCustom,
                    CustomColumnCount = DataCustomTable.CustomColumnCount,
                    CustomRowCount = DataCustomTable.CustomRowCount,
                    Units = (MeasurementUnits)DataCustomTable.Units
                };

                // Blank and non-numeric header entries are dropped, which can leave fewer headers
                // than the stored text listed.
                foreach (var columnHeader in DataCustomTable.ColumnHeaders.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    double header = 0;
                    if (double.TryParse(columnHeader, out header))
                    {
                        cTable.ColumnHeaders.Add(header);
                    }
                }

                foreach (var rowHeader in DataCustomTable.RowHeaders.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    double header = 0;
                    if (double.TryParse(rowHeader, out header))
                    {
                        cTable.RowHeaders.Add(header);
                    }
                }

                cTables.Add(cTable);
            }

            return cTables;
        }

        /// <summary>
        /// Create a new custom table for a user.
        /// </summary>
        /// <param name="customTable">The custom table object to create.</param>
        public void CreateCustomTable(CustomTableModel customTable)
        {
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), customTable.UserId, Data))
            {
                manager.CreateCustomTable(customTable);

                // Nothing is saved until this commit.
                manager.CommitChanges();
            }
        }
        /// <summary>
        /// Updates a custom table in the database.
        /// </summary>
        /// <param name="customTable">Custom table to update.</param>
        public void UpdateCustomTable(CustomTableModel customTable)
        {
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), customTable.UserId, Data))
            {
                manager.UpdateCustomTable(customTable);
                // Nothing is saved until this commit.
                manager.CommitChanges();
            }
        }

        /// <summary>
        /// Deletes a custom table owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom table belong to.</param>
        /// <param name="customTableId">ID of the custom table to delete.</param>
        public void DeleteCustomTable(Guid userId, Guid customTableId)
        {
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                manager.DeleteCustomTable(customTableId);

                // Nothing is saved until this commit.
                manager.CommitChanges();
            }
        }

        /// <summary>
        /// Saves current custom tables to the data file on hard drive.
        /// </summary>
        public void SaveCustomTables()
        {

        }

        #endregion Custom Table

        #region Custom Loads

        /// <summary>
        /// Get custom loads for a location.
        /// </summary>
        /// <param name="userId">ID of the user that the custom loads belong to.</param>
        /// <param name="location">Location of the custom loads to retrieve.</param>
        /// <returns>Custom loads for the location.</returns>
        public CustomLoadsModel GetCustomLoadsForLocation(Guid userId, string location)
        {
            CustomLoadsModel cLoads = null;

            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                var DataCustomLoads = manager.GetCustomLoadsForLocation(userId, location);
                if (DataCustomLoads != null)
                {
                    cLoads = new CustomLoadsModel();
                    cLoads.ID = DataCustomLoads.ID;
                    cLoads.UserId = DataCustomLoads.UserId;
                    cLoads.Location = DataCustomLoads.Location;

                    // Unlike the headers, a load that fails to parse is kept as 0.0. This keeps
                    // every value at its position, so "5,x,7" gives [5, 0, 7]. Blank entries are
                    // still removed.
                    foreach (var dayLoad in DataCustomLoads.DayLoads.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        double load = 0.0;
                        double.TryParse(dayLoad, out load);
                        cLoads.DayLoads.Add(load);
                    }

                    foreach (var nightLoad in DataCustomLoads.NightLoadPercentages.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        double load = 0.0;
                        // A night percentage that fails to parse becomes 0.0, which keeps the
                        // positions in step with the day loads.
                        double.TryParse(nightLoad, out load);
                        cLoads.NightLoadPercentages.Add(load);
                    }
                }
            }

            return cLoads;

        }

        /// <summary>
        /// Create a new custom load for a user.
        /// </summary>
        /// <param name="customLoads">The custom loads object to create.</param>
        public void CreateCustomLoads(CustomLoadsModel customLoads)
        {
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), customLoads.UserId, Data))
            {
                manager.CreateCustomLoads(customLoads);

                // Nothing is saved until this commit.
                manager.CommitChanges();
            }
        }
        /// <summary>
        /// Updates custom loads in the database.
        /// </summary>
        /// <param name="customLoads">Custom loads to update.</param>
        public void UpdateCustomLoads(CustomLoadsModel customLoads)
        {
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), customLoads.UserId, Data))
            {
                manager.UpdateCustomLoads(customLoads);

                // Nothing is saved until this commit.
                manager.CommitChanges();
            }
        }

        /// <summary>
        /// Deletes custom loads for a location owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that the custom loads belong to.</param>
        /// <param name="location">Location of the custom loads to delete.</param>
        public void DeleteCustomLoadsForLocation(Guid userId, string location)
        {
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                manager.DeleteCustomLoadsForLocation(userId, location);

                // Nothing is saved until this commit.
                manager.CommitChanges();
            }
        }

        /// <summary>
        /// Saves current custom loads to the data file on hard drive.
        /// </summary>
        public void SaveCustomLoads()
        {

        }

        #endregion Custom Loads
        #region Custom Condensing Units Methods

        /// <summary>
        /// Gets custom condensing units that are owned by a user.
        /// </summary>
        /// <param name="userId">ID of the user that owns the condensing unit.</param>
        /// <returns>List of custom condensing units.</returns>
        public List<CustomCondensingUnitModel> GetCustomCondensingUnitsForUser(Guid userId)
        {
            // Always returns a new, empty list; no database query is made.
            return new List<CustomCondensingUnitModel>();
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

        }

        /// <summary>
        /// Gets the custom condensing unit.
        /// </summary>
        /// <param name="userId">ID of the user that owns the condensing unit.</param>
        /// <param name="id">ID of the custom condensing unit to retrieve.</param>
        /// <returns>Custom condensing unit.</returns>
        public CustomCondensingUnitModel GetCustomCondensingUnit(Guid userId, int id)
        {
            // Always returns null, whatever ID is passed.
            return null;
        }

        /// <summary>
        /// Create a new custom condensing unit for a user.
        /// </summary>
        /// <param name="customCondensingUnit">The custom condensing unit object to create.</param>
        /// <returns>ID of the newly created custom condensing unit.</returns>
        public int CreateCustomCondensingUnit(CustomCondensingUnitModel customCondensingUnit)
        {
            // Always returns 0; nothing is stored.
            return 0;
        }

        /// <summary>
        /// Updates a custom condensing unit.
        /// </summary>
        /// <param name="customCondensingUnit">Custom condensing unit to update.</param>
        public void UpdateCustomCondensingUnit(CustomCondensingUnitModel customCondensingUnit)
        {

        }
        #endregion Custom Condensing Units Methods
    }
}

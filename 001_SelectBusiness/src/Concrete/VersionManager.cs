/*
 * Reports database, data, software and refrigerant library version strings. They are read from a
 * select-data source and, when the two-argument constructor supplied one, from a database version
 * manager.
 */
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using System.Linq;

namespace SelectBusiness.Concrete
{
    public class VersionManager : IVersionManager
    {
        private readonly ISelectDataManager _selectData;
        private readonly IDatabaseVersionManager _databaseVersionManager;

        /// <summary>
        /// Retrieves the select data.
        /// </summary>
        /// <value>The select data.</value>
        public ISelectDataManager SelectData
        {
            get { return _selectData; }
        }

        public IDatabaseVersionManager DatabaseVersionManager
        {
            get { return _databaseVersionManager; }
        }

        public VersionManager(ISelectDataManager selectData, IDatabaseVersionManager databaseVersionManager)
        {
            _selectData = selectData;
            _databaseVersionManager = databaseVersionManager;
        }

        /// <summary>
        /// Leaves the database version manager null, so GetDatabaseRevisionVersion falls back to
        /// the select data's version info.
        /// </summary>
        public VersionManager(ISelectDataManager selectData)
        {
            _selectData = selectData;
        }

        #region IVersionManager Members

        /// <summary>
        /// Gets the database revision version.
        /// </summary>
        public string GetDatabaseRevisionVersion()
        {
            // Fallbacks are tried in order: the database version manager, then the DataVersion of
            // the select data's version info, and finally a fixed text when neither is present.
            if (DatabaseVersionManager != null)
                return DatabaseVersionManager.GetDatabaseRevisionVersion();

            if (_selectData.VersionInfo != null)
                return _selectData.VersionInfo.DataVersion.ToString();

            return "DB Unavailable";
        }

        /// <summary>
        /// Gets the data version info.
        /// </summary>
        public string GetDataVersion()
        {
            return SelectData.VersionInfo.DataFullVersionInfo;
        }

        public string GetSoftwareVersion()
        {
			return SelectConfiguration.Config.AssemblyVersion().ToString();
		}

        public string GetASEREPVersion()
        {
            // Only the first refrigerant's library version is reported, and both an empty
            // collection and a null version number yield "Not Available".
            if (_selectData.Refrigerants.Count > 0)
                return _selectData.Refrigerants.First().LibVersionNumber ?? "Not Available";
            else
                return "Not Available";
        }

        public VersionInfoViewModel GetFullVersionInfo()
        {
            // Copies the four level and version fields from the select data's version info into a
            // new view model.
            return new VersionInfoViewModel
                {
                    MinDataLevel = SelectData.VersionInfo.MinDataLevel,
                    MinDataVersion = SelectData.VersionInfo.MinDataVersion,
                    DataLevel = SelectData.VersionInfo.DataLevel,
                    DataVersion = SelectData.VersionInfo.DataVersion
                };
        }

        #endregion
    }
}

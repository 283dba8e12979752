/*
 * Reports the database revision as a version string, read through a short-lived StateDataManager
 * built from the configured connection string and the injected ISelectData.
 */
using SelectBusiness.Abstract;
using SelectConfiguration;

namespace DataManager.Concrete
{
    public class DatabaseVersionManager : IDatabaseVersionManager
    {
        #region Fields

        protected ISelectData _data;

        #endregion Fields

        #region Properties

        protected ISelectData Data
        {
            get { return _data; }
        }

        #endregion Properties

        public DatabaseVersionManager(ISelectData data)
        {
            _data = data;
        }

        public string GetDatabaseRevisionVersion()
        {
            int dbVersion;

            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), Data))
            {
                dbVersion = manager.GetDbVersion();
            }

            // The stored number follows a fixed leading "1."; a stored version of 7 yields "1.7".
            return string.Format("1.{0}", dbVersion);
        }
    }
}

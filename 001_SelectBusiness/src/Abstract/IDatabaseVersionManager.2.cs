namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Gives the database revision as a string, for display or for comparison.
    /// </summary>
    public interface IDatabaseVersionManager
    {
        /// <summary>
        /// Gets the version of the database that we are currently running against.
        /// </summary>
        /// <returns>Full version of the DB.</returns>
        string GetDatabaseRevisionVersion();
    }
}

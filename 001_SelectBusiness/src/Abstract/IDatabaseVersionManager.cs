/*
 * Declares one query that returns the database revision version as a string.
 */
namespace SelectBusiness.Abstract
{
    public interface IDatabaseVersionManager
    {
        string GetDatabaseRevisionVersion();
    }
}

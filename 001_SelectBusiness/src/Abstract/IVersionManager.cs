/*
 * Declares getters for database revision, data, software and ASEREP version strings, plus one
 * combined VersionInfoViewModel.
 */
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    public interface IVersionManager
    {
        string GetDatabaseRevisionVersion();

        string GetDataVersion();

        string GetSoftwareVersion();

        string GetASEREPVersion();

        VersionInfoViewModel GetFullVersionInfo();
    }
}

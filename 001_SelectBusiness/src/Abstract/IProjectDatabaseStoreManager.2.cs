/*
 * Mirrors IProjectDatabaseStore but works with view models: it takes ProjectDetailsViewModel and
 * returns AvailableProjectViewModel lists. Its NewProject returns nothing, and it adds
 * ValidateUserProjects.
 */
namespace SelectBusiness.Abstract
{
    using System;
    using System.Collections.Generic;

    using SelectBusiness.ViewModels;

    public interface IProjectDatabaseStoreManager
    {
        void SaveProjectAsNew(ProjectDetailsViewModel projectDetails, Guid userId);

        void SaveCurrentProjectToLastSave(Guid userId);

        void LoadProject(Guid projectId, Guid userId);

        void NewProject(Guid userId);

        void ValidateUserProjects(Guid userId);

        List<AvailableProjectViewModel> GetAvailableProjects(Guid userId, int numberToGet);

        List<AvailableProjectViewModel> GetAvailableProjects(Guid userId);
    }
}

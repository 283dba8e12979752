/*
 * Persists projects in a database by user id, working with ProjectModel and AvailableProjectModel.
 * NewProject returns the created model, and one GetAvailableProjects overload limits the result
 * with numberToGet.
 */
namespace SelectBusiness.Abstract
{
    using System;
    using System.Collections.Generic;
    using SelectBusiness.Models;
    using SelectBusiness.ViewModels;

    public interface IProjectDatabaseStore
    {
        void SaveProjectAsNew(ProjectModel project, Guid userId);

        void SaveCurrentProjectToLastSave(Guid userId);

        void LoadProject(Guid projectId, Guid userId);

        ProjectModel NewProject(Guid userId);

        List<AvailableProjectModel> GetAvailableProjects(Guid userId);

        List<AvailableProjectModel> GetAvailableProjects(Guid userId, int numberToGet);
    }
}

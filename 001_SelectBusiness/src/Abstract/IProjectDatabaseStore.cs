using System;
using System.Collections.Generic;


using SelectBusiness.Models;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Database-backed project storage working on ProjectModel. NewProject returns the new model,
    /// while LoadProject returns nothing, so the loaded project is then reached through the user
    /// id.
    /// </summary>
    public interface IProjectDatabaseStore
    {
        /// <summary>
        /// Saves the current project under a new name.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="userId">The user id.</param>
        void SaveProjectAsNew(ProjectModel project, Guid userId);

        /// <summary>
        /// Saves the current project to the last used save.
        /// </summary>
        /// <param name="userId">The user id.</param>
        void SaveCurrentProjectToLastSave(Guid userId);

        /// <summary>
        /// Loads a project.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="userId">The user id.</param>
        void LoadProject(Guid projectId, Guid userId);

        /// <summary>
        /// Creates a new project.
        /// </summary>
        /// <param name="userId">The user id.</param>
        ProjectModel NewProject(Guid userId);

        /// <summary>
        /// Gets the available projects for the user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>List of project models.</returns>
        List<AvailableProjectModel> GetAvailableProjects(Guid userId);

        /// <summary>
        /// numberToGet limits how many available projects are returned.
        /// </summary>
        List<AvailableProjectModel> GetAvailableProjects(Guid userId, int numberToGet);
    }

}

using System;
using System.Collections.Generic;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// View-model level counterpart of IProjectDatabaseStore. Details arrive as
    /// ProjectDetailsViewModel, and results come back as AvailableProjectViewModel. NewProject
    /// returns nothing here. ValidateUserProjects deletes a user's invalid projects.
    /// GetAvailableProjects has overloads with and without a count limit.
    /// </summary>
    public interface IProjectDatabaseStoreManager
    {
        /// <summary>
        /// Saves the current project under a new name.
        /// </summary>
        /// <param name="projectDetails">The project details.</param>
        /// <param name="userId">The user id.</param>
        void SaveProjectAsNew(ProjectDetailsViewModel projectDetails, Guid userId);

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
        void NewProject(Guid userId);

        /// <summary>
        /// Deletes the invalid user projects.
        /// </summary>
        /// <param name="userId">The user id.</param>
        void ValidateUserProjects(Guid userId);

        /// <summary>
        /// Gets the available projects for the user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>List of available projects</returns>
        List<AvailableProjectViewModel> GetAvailableProjects(Guid userId, int numberToGet);

        /// <summary>
        /// Gets the available projects for the user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>List of available projects</returns>
        List<AvailableProjectViewModel> GetAvailableProjects(Guid userId);

    }
}

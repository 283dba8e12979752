using System;
using SelectBusiness.Models;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// File-based project storage; LoadProject needs only the file name and returns the model.
    /// </summary>
    public interface IProjectFileStore
    {
        /// <summary>
        /// Saves the current project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="fileName">Name of the file.</param>
        void SaveProject(ProjectModel project, Guid userId, string fileName);

        /// <summary>
        /// Loads the project.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        ProjectModel LoadProject(string fileName);

        /// <summary>
        /// Creates new project.
        /// </summary>
        /// <param name="userId">The user id.</param>
        ProjectModel NewProject(Guid userId);
    }

}

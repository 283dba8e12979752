using System;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// User-level file storage; every call takes the user id, and nothing is returned.
    /// </summary>
    public interface IProjectFileStoreManager
    {
        /// <summary>
        /// Saves the current project.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="fileName">Name of the file.</param>
        void SaveProject(Guid userId, string fileName);

        /// <summary>
        /// Loads the project.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="fileName">Name of the file.</param>
        void LoadProject(Guid userId, string fileName);

        /// <summary>
        /// Creates new project.
        /// </summary>
        /// <param name="userId">The user id.</param>
        void NewProject(Guid userId);
    }
}

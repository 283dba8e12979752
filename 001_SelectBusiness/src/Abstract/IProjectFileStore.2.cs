/*
 * Saves a ProjectModel to a named file for a user, loads one back by file name, or creates one.
 */
namespace SelectBusiness.Abstract
{
    using System;

    using SelectBusiness.Models;

    public interface IProjectFileStore
    {
        void SaveProject(ProjectModel project, Guid userId, string fileName);

        ProjectModel LoadProject(string fileName);

        ProjectModel NewProject(Guid userId);
    }
}

/*
 * Gets and replaces a user's current ProjectModel, keyed by user id.
 */
using SelectBusiness.Models;
using System;

namespace SelectBusiness.Abstract
{
    public interface IProjectRepository
    {
        ProjectModel GetCurrentProject(Guid userId);

        void UpdateCurrentProject(ProjectModel project, Guid userId);
    }
}

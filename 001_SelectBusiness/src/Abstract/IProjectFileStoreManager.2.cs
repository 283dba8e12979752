/*
 * File counterpart keyed only by user id and file name; no ProjectModel passes through it.
 */
namespace SelectBusiness.Abstract
{
    using System;

    using SelectBusiness.SelectObjects;

    public interface IProjectFileStoreManager
    {
        void SaveProject(Guid userId, string fileName);

        void LoadProject(Guid userId, string fileName);

        void NewProject(Guid userId);
    }
}

/*
 * Gives project storage backed by the database. Every method opens a short-lived StateDataManager
 * using the configured connection string, the user id and the shared data. Each method acts only
 * when that manager finds a user. When no user is found, the save and load methods do nothing, the
 * list methods return an empty list, and NewProject returns null. Changes are committed before the
 * manager is disposed.
 */
using System;
using System.Collections.Generic;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;

namespace DataManager.Concrete
{
    public class ProjectDatabaseStore : IProjectDatabaseStore
    {
        protected ISelectData _data;

        public ISelectData Data
        {
            get { return _data; }
        }

        public ProjectDatabaseStore(ISelectData data)
        {
            _data = data;
        }

        public void SaveCurrentProjectToLastSave(Guid userId)
        {
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId,
                                                 Data))
            {
                if (dm.User != null)
                {
                    dm.SaveProject();
                    dm.CommitChanges();
                }
            }
        }

        public void SaveProjectAsNew(ProjectModel project, Guid userId)
        {
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId, Data))
            {
                if (dm.User != null)
                {
                    // InjectFrom copies same-named properties onto the stored project.
                    // LegacyFields are injected second, so their values override any that share a
                    // name.
                    dm.User.Project.InjectFrom(project);
                    if (project.LegacyFields != null)
                    {
                        dm.User.Project.InjectFrom(project.LegacyFields);
                    }
                    // Stamped after both injections, so a LastUpdate value copied from the model
                    // cannot overwrite it.
                    dm.User.Project.LastUpdate = DateTime.Now;
                    dm.SaveProjectAsNew();
                    dm.CommitChanges();
                }
            }
        }

        public List<AvailableProjectModel> GetAvailableProjects(Guid userId)
        {
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId, Data))
            {
                if (dm.User != null)
                    return dm.GetAvaliableProjects();
            }

            // Reached only when the user is not found. Callers get an empty list, never null.
            return new List<AvailableProjectModel>();
        }

        public List<AvailableProjectModel> GetAvailableProjects(Guid userId, int numberToGet)
        {
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId, Data))
            {
                if (dm.User != null)
                    return dm.GetAvaliableProjects(numberToGet);
            }

            return new List<AvailableProjectModel>();
        }

        public void LoadProject(Guid projectId, Guid userId)
        {
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId, Data))
            {
                if (dm.User != null)
                {
                    // The load is followed by a commit, so whatever LoadProject changes in the
                    // data manager is persisted.
                    dm.LoadProject(projectId);
                    dm.CommitChanges();
                }
            }
        }

        public ProjectModel NewProject(Guid userId)
        {
            Project p = null;
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId, Data))
            {
                if (dm.User != null)
                {
                    p = dm.NewProject();
                    dm.CommitChanges();
                }
            }

            // p stays null when no user was found, and in that case null is returned.
            if (p != null)
            {
                // The stored Project is copied into a new ProjectModel tied to the shared data.
                var project = new ProjectModel(Data);
                project.InjectFrom(p);
                return project;
            }

            return null;
        }
    }
}

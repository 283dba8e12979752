/*
 * Reads and writes the user's current project through a short-lived StateDataManager for each
 * call. GetCurrentProject returns null when the user exists but has no project. When the user
 * itself is not found, it returns an empty ProjectModel. UpdateCurrentProject changes nothing
 * unless both the user and a project exist.
 */
using System;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;

namespace DataManager.Concrete
{
    public class WebProjectRepository : IProjectRepository
    {
        protected ISelectData _data;

        public ISelectData Data
        {
            get { return _data; }
        }

        public WebProjectRepository(ISelectData data)
        {
            _data = data;
        }

        public ProjectModel GetCurrentProject(Guid userId)
        {
            var project = new ProjectModel(Data);
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId, Data))
            {
                if (dm.User != null)
                {
                    if (dm.User.Project != null)
                    {
                        project.InjectFrom(dm.User.Project);
                        project.LegacyFields.InjectFrom(dm.User.Project);
                        // View is stored as an integer. When it is NotSet, the older
                        // IsCondensingUnitView flag decides: true gives CondensingUnits, false
                        // gives Compressors.
                        project.View = (ProductGroup) dm.User.Project.View;
                        if (project.View == ProductGroup.NotSet)
                        {
                            project.View = dm.User.Project.IsCondensingUnitView ? ProductGroup.CondensingUnits : ProductGroup.Compressors;
                        }
                        // Marks the model as loaded from the database.
                        project.Online = true;
                    }
                    else
                        return null;
                }
            }
            return project;
        }

        public void UpdateCurrentProject(ProjectModel project, Guid userId)
        {
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId, Data))
            {
                if (dm.User != null && dm.User.Project != null)
                {
                    dm.User.Project.InjectFrom(project);
                    if (project.LegacyFields != null)
                    {
                        dm.User.Project.InjectFrom(project.LegacyFields);
                    }
                    // The boolean flag and the integer View are both written, so GetCurrentProject
                    // resolves the same view from either one.
                    dm.User.Project.IsCondensingUnitView = project.View == ProductGroup.CondensingUnits;
                    dm.User.Project.View = (Int32) project.View;
                    dm.User.Project.LastUpdate = DateTime.Now;
                    dm.CommitChanges();
                }
            }
        }
    }
}

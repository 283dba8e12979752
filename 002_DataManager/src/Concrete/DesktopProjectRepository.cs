/*
 * Keeps a single project in memory for the lifetime of the repository instance. The project is
 * created on first use with a fresh id. The user id is applied only at that moment, so later calls
 * with another user id get the same project back.
 */
using System;
using FileReader.Concrete;
using SelectBusiness.Abstract;
using SelectBusiness.Models;

namespace DataManager.Concrete
{
    public class DesktopProjectRepository : IProjectRepository
    {
        protected readonly SelectData _data = SelectData.Instance;

        private ProjectModel _currentProject;

        public SelectData Data
        {
            get { return _data; }
        }

        public ProjectModel GetCurrentProject(Guid userId)
        {
            if (_currentProject == null)
            {
                _currentProject = new ProjectModel(Data) {UserId = userId, Id = Guid.NewGuid()};
            }

            if (!_currentProject.SpeedHz.HasValue)
            {
                // Fills a missing SpeedHz from RpmSpeed divided by 30, so an RpmSpeed of 1500
                // gives 50.
                _currentProject.SpeedHz = (double) (_currentProject.RpmSpeed/30);
            }

            return _currentProject;
        }

        public void UpdateCurrentProject(ProjectModel project, Guid userId)
        {
            if (_currentProject == null)
            {
                _currentProject = new ProjectModel(Data) {UserId = userId, Id = Guid.NewGuid()};
            }

            // The held instance is updated in place and never replaced, so objects returned
            // earlier by GetCurrentProject remain the current project.
            _currentProject.InitializeFrom(project);
        }
    }
}

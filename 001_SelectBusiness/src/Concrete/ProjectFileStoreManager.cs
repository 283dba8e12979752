/*
 * Moves a user's current project to and from named files. Saving writes the repository's current
 * project under the given file name; loading reads the file, validates it through the project
 * manager and only then makes it current. A new project from the file store becomes current
 * directly, with no default conditions applied here.
 */
using SelectBusiness.Abstract;
using System;

namespace SelectBusiness.Concrete
{
    public class ProjectFileStoreManager : IProjectFileStoreManager
    {
        private IProjectManager _projectManager;
        private IProjectRepository _projectRepository;
        private IProjectFileStore _projectFileStore;

        public ProjectFileStoreManager(
            IProjectFileStore projectFileStore,
            IProjectRepository projectRepository,
            IProjectManager projectManager)
        {
            _projectManager = projectManager;
            _projectRepository = projectRepository;
            _projectFileStore = projectFileStore;
        }

        public void SaveProject(Guid userId, string fileName)
        {
            var currentProject = _projectRepository.GetCurrentProject(userId);
            _projectFileStore.SaveProject(currentProject, userId, fileName);
        }

        public void LoadProject(Guid userId, string fileName)
        {
            var projectToLoad = _projectFileStore.LoadProject(fileName);
            // Passed by ref, so validation may replace the loaded project before it is stored as
            // current.
            _projectManager.ValidateProject(ref projectToLoad, userId);
            _projectRepository.UpdateCurrentProject(projectToLoad, userId);
        }

        public void NewProject(Guid userId)
        {
            var project = _projectFileStore.NewProject(userId);
            _projectRepository.UpdateCurrentProject(project, userId);
        }
    }
}

/*
 * Works on a user's current project through a repository, a database store and a project manager.
 * Saving as new copies the header details from the view model onto the current project, resets the
 * ERP filter to all models, and hands it to the store under the user's id. A new project comes
 * from the store, is given default conditions (EnLowTemp operating conditions, SI units) and is
 * then made current. Lists of stored projects are turned into view models with ValueInjecter's
 * InjectFrom, which copies properties with matching names.
 */
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;

namespace SelectBusiness.Concrete
{
    public class ProjectDatabaseStoreManager : IProjectDatabaseStoreManager
    {
        private IProjectManager _projectManager;
        private IProjectRepository _projectRepository;
        private IProjectDatabaseStore _projectDatabaseStore;

        public ProjectDatabaseStoreManager(
            IProjectDatabaseStore projectDatabaseStore,
            IProjectRepository projectRepository,
            IProjectManager projectManager)
        {
            _projectManager = projectManager;
            _projectRepository = projectRepository;
            _projectDatabaseStore = projectDatabaseStore;
        }

        /// <summary>
        /// Expects the user to already have a current project, which ValidateUserProjects makes
        /// sure of.
        /// </summary>
        public void SaveProjectAsNew(ProjectDetailsViewModel projectDetails, Guid userId)
        {
            var currentProject = _projectRepository.GetCurrentProject(userId);

            currentProject.Title = projectDetails.Title;
            currentProject.AddressLine1 = projectDetails.AddressLine1;
            currentProject.AddressLine2 = projectDetails.AddressLine2;
            currentProject.AddressLine3 = projectDetails.AddressLine3;
            currentProject.ContactName = projectDetails.ContactName;
            currentProject.CompanyName = projectDetails.CompanyName;
            currentProject.Postcode = projectDetails.Postcode;
            currentProject.Country = projectDetails.Country;
            // Every project saved as new starts with the filter set to all models, whatever it was
            // before.
            currentProject.ErpFilterIndex = (int)ErpFilterOptions.AllModels;

            _projectDatabaseStore.SaveProjectAsNew(currentProject, userId);
        }

        public void SaveCurrentProjectToLastSave(Guid userId)
        {
            _projectDatabaseStore.SaveCurrentProjectToLastSave(userId);
        }

        public void LoadProject(Guid projectId, Guid userId)
        {
            _projectDatabaseStore.LoadProject(projectId, userId);
        }

        public void NewProject(Guid userId)
        {
            var project = _projectDatabaseStore.NewProject(userId);
            // Passed by ref, so the project manager may replace the instance; the possibly
            // replaced project is the one made current.
            _projectManager.SetToDefaultConditions(ref project, DefaultOperatingConditions.EnLowTemp, MeasurementUnits.SI);
            _projectManager.UpdateCurrentProject(project, userId);
        }

        public void ValidateUserProjects(Guid userId)
        {
            var project = _projectRepository.GetCurrentProject(userId);
            // Only a user with no current project gets a new one; an existing current project is
            // left as it is.
            if (project == null)
            {
                NewProject(userId);
            }
        }

        public List<AvailableProjectViewModel> GetAvailableProjects(Guid userId)
        {
            var availableProjectViewModelList = new List<AvailableProjectViewModel>();
            var availableProjectModelList = _projectDatabaseStore.GetAvailableProjects(userId);

            foreach (var availableProject in availableProjectModelList)
            {
                var availableProjectViewModel = new AvailableProjectViewModel();
                availableProjectViewModel.InjectFrom(availableProject);
                availableProjectViewModelList.Add(availableProjectViewModel);
            }

            return availableProjectViewModelList;
        }

        /// <summary>
        /// Same mapping as the overload above, with numberToGet passed straight to the store to
        /// limit the list.
        /// </summary>
        public List<AvailableProjectViewModel> GetAvailableProjects(Guid userId, int numberToGet)
        {
            var availableProjectViewModelList = new List<AvailableProjectViewModel>();
            var availableProjectModelList = _projectDatabaseStore.GetAvailableProjects(userId, numberToGet);

            foreach (var availableProject in availableProjectModelList)
            {
                var availableProjectViewModel = new AvailableProjectViewModel();
                availableProjectViewModel.InjectFrom(availableProject);
                availableProjectViewModelList.Add(availableProjectViewModel);
            }

            return availableProjectViewModelList;
        }
    }
}

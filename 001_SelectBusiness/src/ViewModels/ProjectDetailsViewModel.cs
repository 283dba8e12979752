/*
 * Holds a project's name and its contact and address details. The project id is nullable and stays
 * null until a caller sets it. IsLoaded starts false.
 */
using System;

namespace SelectBusiness.ViewModels
{
    public class ProjectDetailsViewModel : ViewModelBase
    {
        public Guid? CurrentProjectId { get; set; }
        public string CurrentProjectName { get; set; }
        public string Title { get; set; }
        public string ContactName { get; set; }
        public string CompanyName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string Town { get; set; }
        public string Region { get; set; }
        public string Country { get; set; }
        public string Postcode { get; set; }
        public bool IsLoaded { get; set; }

        /// <summary>
        /// Every string starts empty rather than null, so views can bind or join the address lines
        /// before any project is loaded. CurrentProjectId stays null and IsLoaded stays false until
        /// set.
        /// </summary>
        public ProjectDetailsViewModel()
        {
            CurrentProjectName = string.Empty;
            Title = string.Empty;
            ContactName = string.Empty;
            CompanyName = string.Empty;
            AddressLine1 = string.Empty;
            AddressLine2 = string.Empty;
            AddressLine3 = string.Empty;
            Town = string.Empty;
            Region = string.Empty;
            Country = string.Empty;
            Postcode = string.Empty;
        }
    }
}

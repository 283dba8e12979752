/*
 * Identifies a saved project in a list by name, last-modified time and ID.
 */
using System;

namespace SelectBusiness.ViewModels
{
    public class AvailableProjectViewModel : ViewModelBase
    {
        public string Name { get; set; }
        public DateTime LastModified { get; set; }
        public Guid ProjectID { get; set; }
    }
}

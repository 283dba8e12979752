/*
 * Describes one stored project by name, identifier and last modification time.
 */
using System;

namespace SelectBusiness.ViewModels
{
  public class AvailableProjectViewModel :ViewModelBase
  {
    public string Name { get; set; }

    public DateTime LastModified { get; set; }

    public Guid ProjectID { get; set; }

  }
}

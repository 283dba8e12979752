/*
 * Plain data record pairing a project's name, last-modified time and ID.
 */
using System;

namespace SelectBusiness.Models
{
    public class AvailableProjectModel
    {
        public String Name { get; set; }
        public DateTime LastModified { get; set; }
        public Guid ProjectID { get; set; }
    }
}

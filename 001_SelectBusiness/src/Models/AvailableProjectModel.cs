using System;

namespace SelectBusiness.Models
{
    /// <summary>
    /// Light class representing Available projects for the access mode screen.
    /// </summary>
    public class AvailableProjectModel
    {
        /// <summary>
        /// Plain data holder. Nothing here validates or fills these values.
        /// </summary>
        public string Name { get; set; }
        public DateTime LastModified { get; set; }
        public Guid ProjectID { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace SelectBusiness.Models
{
    /// <summary>
    /// Model to hold values for a custom load profile.
    /// </summary>
    [Serializable]
    public class CustomLoadsModel
    {
        /// <summary>
        /// A unique ID to identify and link selections and project serialization.
        /// </summary>
        public Guid ID { get; set; }
        public Guid UserId { get; set; }
        public string Location { get; set; }
        public List<double> DayLoads { get; set; }
        public List<double> NightLoadPercentages { get; set; }

        /// <summary>
        /// Fresh ID per instance. Nothing here keeps DayLoads and NightLoadPercentages the same
        /// length.
        /// </summary>
        public CustomLoadsModel()
        {
            ID = Guid.NewGuid();
            DayLoads = new List<double>();
            NightLoadPercentages = new List<double>();
        }
    }
}

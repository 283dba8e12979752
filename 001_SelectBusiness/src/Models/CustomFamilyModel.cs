using System;
using System.Collections.Generic;

namespace SelectBusiness.Models
{
    /// <summary>
    /// Model class to hold information about a custom family.
    /// </summary>
    [Serializable]
    public class CustomFamilyModel
    {
        /// <summary>
        /// A unique ID to identify and link a family to selections and project serialization.
        /// </summary>
        public Guid ID { get; set; }
        public Guid UserId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The ID of the base models that this family will have.
        /// </summary>
        public List<int> BaseModelIndexes { get; set; }

        /// <summary>
        /// Each new instance gets a fresh ID, so a copy that must stay linked needs the original ID
        /// assigned. The list starts empty, not null.
        /// </summary>
        public CustomFamilyModel()
        {
            ID = Guid.NewGuid();
            BaseModelIndexes = new List<int>();
        }
    }
}

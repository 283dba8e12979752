/*
 * Serializable record of a user-defined family: a name, its user and base model indexes.
 * Construction assigns a new random ID and an empty index list.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    [System.Serializable]
    public class CustomFamilyModel
    {
        public Guid ID { get; set; }
        public Guid UserId { get; set; }

        public string Name { get; set; }

        public List<int> BaseModelIndexes { get; set; }

        public CustomFamilyModel()
        {
            //Initialize the model for JSON Conversion
            this.ID = Guid.NewGuid();
            this.BaseModelIndexes = new List<int>();
        }
    }
}

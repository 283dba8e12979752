/*
 * Serializable custom load profile for a location, with day loads and night-load percentages as
 * two double lists. Each new instance gets a fresh random ID and empty, non-null lists.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    [System.Serializable]
    public class CustomLoadsModel
    {
        public Guid ID { get; set; }
        public Guid UserId { get; set; }

        public string Location { get; set; }

        public List<double> DayLoads { get; set; }

        public List<double> NightLoadPercentages { get; set; }

        public CustomLoadsModel()
        {
            //Initialize the model for JSON Conversion
            this.ID = Guid.NewGuid();
            this.DayLoads = new List<double>();
            this.NightLoadPercentages = new List<double>();
        }
    }
}

using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    [System.Serializable]
    public class CustomCondensingUnitListModel
    {
        /// <summary>
        /// Both members are public with setters so a serializer can restore them, including the
        /// counter.
        /// </summary>
        public List<CustomCondensingUnitModel> Units { get; set; }
        public int NextId { get; set; }

        public CustomCondensingUnitListModel()
        {
            //Initialize the model for JSON Conversion
            Units = new List<CustomCondensingUnitModel>();
            // Ids start at 100000, so the first added unit gets 100000, the next 100001.
            NextId = 100000;
        }

        /// <summary>
        /// Sets the index on the caller's unit before copying it, so the passed unit is changed
        /// too.
        /// </summary>
        public void AddUnit(CondensingUnit unit)
        {
            //Give the unit its next ID and add it
            unit.index = NextId;
            Units.Add(new CustomCondensingUnitModel(unit));

            //Have to track this ID now
            NextId++;
        }
    }
}

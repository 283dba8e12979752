/*
 * Keeps a serializable list of custom condensing unit models and stamps each added unit with the
 * current NextId before wrapping it.
 */
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;

namespace SelectBusiness.Models
{
    /// <summary>
    /// A populated model class representing a list of custom condensing units.
    /// </summary>
    [Serializable]
    public class CustomCondensingUnitListModel
    {
        public List<CustomCondensingUnitModel> Units { get; set; }
        public int NextId { get; set; }

        public CustomCondensingUnitListModel()
        {
            Units = new List<CustomCondensingUnitModel>();
            NextId = 100000;
        }

        public void AddUnit(CondensingUnit unit)
        {
            // This writes onto the caller's unit object itself; ids start at 100000 and rise by
            // one per call, so the third unit added gets 100002.
            unit.index = NextId;
            Units.Add(new CustomCondensingUnitModel(unit));
            NextId += 1;
        }
    }
}

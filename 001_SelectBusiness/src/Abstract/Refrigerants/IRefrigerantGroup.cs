/*
 * Contract for one refrigerant group: a classification label, a select-all toggle and its
 * refrigerant items.
 */
using System.Collections.Generic;

namespace SelectBusiness.Abstract.Refrigerants
{
    public interface IRefrigerantGroup
    {
        string Classification { get; set;}

        bool ShowSelectAllOption { get; set; }

        IEnumerable<IRefrigerantListItem> Refrigerants { get; set; }
    }
}

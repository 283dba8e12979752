/*
 * Contract exposing refrigerant list items grouped into IRefrigerantGroup sets.
 */
using System.Collections.Generic;

namespace SelectBusiness.Abstract.Refrigerants
{
    public interface IRefrigerantDisplay
    {
        IEnumerable<IRefrigerantGroup> Groups { get; set; }
    }
}

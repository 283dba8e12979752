/*
 * Holds visibility flags keyed by string and a custom families switch; FamilyIsVisible answers for
 * one Family.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
    public interface IVisibleFamilies
    {
        bool ShowCustomFamilies { get; set; }
        Dictionary<string, bool> Visibility { get; set; }
        bool FamilyIsVisible(Family family);
    }
}

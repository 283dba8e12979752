/*
 * Contract for one family group inside a section: its enum identity, label, shown and select-all
 * state, and the families it lists.
 */
using System.Collections.Generic;

namespace SelectBusiness.Abstract.Families
{
    public interface IFamilyGroup
    {
        SelectObjects.FamilyGroup FamilyGroup { get; set; }

        string DisplayName { get; set; }

        bool IsShown { get; set; }

        bool IsSelectAll { get; set; }

        bool DisplaySelectAllOption { get; set; }

        IEnumerable<IFamilyViewModel> Families { get; set; }
    }
}

/*
 * Contract for a family section: enum identity, label, contained groups, visibility, an
 * Asia-version flag and a read-only image path.
 */
using System.Collections.Generic;

namespace SelectBusiness.Abstract.Families
{
    public interface IFamilySection
    {
        SelectObjects.FamilySection Section { get; set; }

        string DisplayName { get; set; }

        IEnumerable<IFamilyGroup> Groups { get; set; }

        bool IsShown { get; set; }

        bool ModifyForAsiaVersion { get;set; }

        string ImagePath { get; }
    }
}

/*
 * Contract for a view that holds family sections for compressors, condensing units and components,
 * and reports each kind's visibility as a string.
 */
using System.Collections.Generic;

namespace SelectBusiness.Abstract.Families
{
    public interface IFamilyDisplay
    {
        IEnumerable<IFamilySection> CompressorSections { get; set; }

        IEnumerable<IFamilySection> CondensingUnitSections { get; set; }

        IEnumerable<IFamilySection> ComponentSections { get; set; }

        string GetCompressorVisibility();

        string GetCondensingUnitVisibility();

        string GetComponentVisibility();

    }
}

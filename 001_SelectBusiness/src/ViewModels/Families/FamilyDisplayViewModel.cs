/*
 * Converts a FamilyDisplayModel into three lists of section view models, one each for compressors,
 * condensing units and components. Each section is wrapped in the model's order.
 */
using SelectBusiness.Models.Families;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels.Families
{
    public class FamilyDisplayViewModel
    {
        public List<FamilySectionViewModel> CompressorSections { get; set; }
        public List<FamilySectionViewModel> CondensingUnitSections { get; set; }
        public List<FamilySectionViewModel> ComponentSections { get; set; }

        /// <summary>
        /// Leaves all three lists empty and non-null.
        /// </summary>
        public FamilyDisplayViewModel()
        {
            CompressorSections = new List<FamilySectionViewModel>();
            CondensingUnitSections = new List<FamilySectionViewModel>();
            ComponentSections = new List<FamilySectionViewModel>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the lists exist before the loops add to them.
        /// The model and its three section collections are enumerated directly, so none may be
        /// null.
        /// </summary>
        public FamilyDisplayViewModel(FamilyDisplayModel model) : this()
        {
            foreach(var section in model.CompressorSections)
            {
                CompressorSections.Add(new FamilySectionViewModel(section));
            }

            foreach (var section in model.CondensingUnitSections)
            {
                CondensingUnitSections.Add(new FamilySectionViewModel(section));
            }

            foreach (var section in model.ComponentSections)
            {
                ComponentSections.Add(new FamilySectionViewModel(section));
            }
        }
    }
}

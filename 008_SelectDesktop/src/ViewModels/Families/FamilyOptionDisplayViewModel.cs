/*
 * Builds an option-side copy of a family display by wrapping each compressor, condensing unit and
 * component section of a FamilyDisplayViewModel in a FamilyOptionSectionViewModel. Each wrapped
 * section's Updated event is subscribed and raised again as this object's Updated. A listener here
 * therefore hears changes from any section and, through the sections, from their groups. The three
 * visibility methods turn one section list into a string by joining each section's ToString text,
 * which encodes the section's and its groups' shown states.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using SelectBusiness.Abstract.Families;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels.Families;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace SelectDesktop.ViewModels.Families
{
    public class FamilyOptionDisplayViewModel : BindableBase, IFamilyDisplay
    {
        public IEnumerable<IFamilySection> CompressorSections { get; set; }
        public IEnumerable<IFamilySection> CondensingUnitSections { get; set; }
        public IEnumerable<IFamilySection> ComponentSections { get; set; }

        public FamilyOptionDisplayViewModel(FamilyDisplayViewModel display)
        {
            ObservableCollection<FamilyOptionSectionViewModel> compressorSections = new ObservableCollection<FamilyOptionSectionViewModel>();
            // The sections are copied once, at construction; later changes to the source display's
            // lists do not reach this object.
            display.CompressorSections.Select(CreateSection).ForEach(f => compressorSections.Add(f));
            CompressorSections = compressorSections;

            ObservableCollection<FamilyOptionSectionViewModel> condensingUnitSections = new ObservableCollection<FamilyOptionSectionViewModel>();
            display.CondensingUnitSections.Select(CreateSection).ForEach(f => condensingUnitSections.Add(f));
            CondensingUnitSections = condensingUnitSections;

            ObservableCollection<FamilyOptionSectionViewModel> componentSections = new ObservableCollection<FamilyOptionSectionViewModel>();
            display.ComponentSections.Select(CreateSection).ForEach(f => componentSections.Add(f));
            ComponentSections = componentSections;
        }

        private FamilyOptionSectionViewModel CreateSection(FamilySectionViewModel template)
        {
            FamilyOptionSectionViewModel section = new FamilyOptionSectionViewModel(template);
            // Each section gets the same handler, so every section change ends in a single Updated
            // from this object.
            section.Updated += Section_Updated;
            return section;
        }

        public event EventHandler Updated;

        private void Section_Updated(object sender, EventArgs e)
        {
            if (Updated != null)
            {
                // The sender becomes this object, so handlers cannot tell which section changed.
                Updated.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Joins the sections in order with no separator. For example, two sections give
        /// {0:True[]}{1:False[2:True|]}. An empty list gives an empty string.
        /// </summary>
        private string GetGroupVisibilityForSectionList(IEnumerable<IFamilySection> sections)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var section in sections)
            {
                sb.Append(section);
            }
            return sb.ToString();
        }

        public string GetCompressorVisibility() { return GetGroupVisibilityForSectionList(CompressorSections); }
        public string GetCondensingUnitVisibility() { return GetGroupVisibilityForSectionList(CondensingUnitSections); }
        public string GetComponentVisibility() { return GetGroupVisibilityForSectionList(ComponentSections); }
    }
}

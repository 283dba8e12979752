/*
 * One family section with its groups and flags. The template constructor copies every value and
 * wraps each template group in a new FamilyGroupModel; the other constructor starts with an empty
 * group list and IsShown false. ToString writes the visibility text that FamilyDisplayModel joins
 * and parses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelectBusiness.Abstract.Families;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models.Families
{
    public class FamilySectionModel
    {
        public FamilySection Section { get; set; }
        public string DisplayName { get; set; }
        public List<FamilyGroupModel> Groups { get; set; }
        public bool IsShown { get; set; }

        public bool ModifyForAsiaVersion { get; set; }

        public FamilySectionModel(FamilySection section, string displayName)
        {
            Section = section;
            DisplayName = displayName;
            Groups = new List<FamilyGroupModel>();
        }

        public FamilySectionModel(IFamilySection template)
        {
            this.Section = template.Section;
            this.DisplayName = template.DisplayName;
            this.IsShown = template.IsShown;
            this.ModifyForAsiaVersion = template.ModifyForAsiaVersion;
            this.Groups = template.Groups.Select(g => new FamilyGroupModel(g)).ToList();
        }

        /// <summary>
        /// Writes {section:flag[group:flag|…]}, with ids as the enums' integer values and flags as
        /// True or False. Every group is followed by "|", and an empty group list gives
        /// {id:flag[]}. ModifyForAsiaVersion is not written, so a round trip through this text does
        /// not carry it.
        /// </summary>
        public override string ToString()
        {
            var s = new StringBuilder();
            s.Append("{");
            s.Append((int)Section);
            s.Append(":");
            s.Append(IsShown);
            s.Append("[");
            foreach (var group in Groups)
            {
                s.Append((int)group.Group);
                s.Append(":");
                s.Append(group.IsShown);
                s.Append("|");
            }
            s.Append("]}");
            return s.ToString();
        }
    }
}

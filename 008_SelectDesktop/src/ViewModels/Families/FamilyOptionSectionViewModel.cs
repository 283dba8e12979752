/*
 * Option-side copy of one family section that holds its own FamilyOptionGroupViewModel for each
 * group of the source section. A change to the section's IsShown, or to any group's IsShown,
 * raises this section's Updated, which FamilyOptionDisplayViewModel passes further up. ToString
 * encodes the section and group shown states as compact text, and the display view model joins
 * these into its visibility strings.
 */
using DevExpress.Mvvm;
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
    public class FamilyOptionSectionViewModel : BindableBase, IFamilySection
    {
        public FamilySection Section { get; set; }
        public string DisplayName { get; set; }
        public IEnumerable<IFamilyGroup> Groups { get; set; }

        private bool _isShown;
        public bool IsShown
        {
            get { return _isShown; }
            set
            {
                // Updated fires on every set, whether or not the value changed.
                SetProperty(ref _isShown, value, () => IsShown);
                if (Updated != null)
                {
                    Updated.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool ModifyForAsiaVersion { get; set; }

        /// <summary>
        /// The file name is the Section enum's text, with Asia_ in front when ModifyForAsiaVersion
        /// is set. For example, a section named X gives ../Images/Families/Asia_X.png.
        /// </summary>
        public string ImagePath { get { return String.Format("../Images/Families/{0}{1}.png", ModifyForAsiaVersion ? "Asia_" : String.Empty, Section); } }

        public FamilyOptionSectionViewModel(FamilySectionViewModel section)
        {            
            Section = section.Section;
            DisplayName = section.DisplayName;
            // IsShown is set before any handler is attached, so this raises no event.
            IsShown = section.IsShown;
            ModifyForAsiaVersion = section.ModifyForAsiaVersion;

            ObservableCollection<FamilyOptionGroupViewModel> groupVMs = new ObservableCollection<FamilyOptionGroupViewModel>();
            foreach(var groupVM in section.Groups)
            {
                FamilyOptionGroupViewModel vm = new FamilyOptionGroupViewModel(groupVM);
                // Changes to a group's shown flag reach listeners only through this subscription.
                vm.Updated += OptionGroup_Updated;
                groupVMs.Add(vm);
            }
            Groups = groupVMs;
        }

        private void OptionGroup_Updated(object sender, EventArgs e)
        {
            if (Updated != null)
            {
                Updated.Invoke(this, EventArgs.Empty);
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            // Format is {section number:shown[group number:shown|...]}, e.g.
            // {2:True[0:False|1:True|]}. Each group entry ends with a bar, including the last one,
            // and a section with no groups gives {2:True[]}.
            sb.Append(((int)Section).ToString());
            sb.Append(":");
            sb.Append(IsShown.ToString());
            sb.Append("[");
            foreach (var group in Groups)
            {
                sb.Append(((int)group.FamilyGroup).ToString());
                sb.Append(":");
                sb.Append(group.IsShown.ToString());
                sb.Append("|");
            }
            sb.Append("]}");
            return sb.ToString();
        }

        public event EventHandler Updated;
    }
}

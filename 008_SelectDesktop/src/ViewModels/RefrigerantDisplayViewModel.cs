/*
 * Groups refrigerants by classification for display, with each entry marked selected if its index
 * is in the given list. ExtractRefrigerantList flattens the groups back into one list of items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using Omu.ValueInjecter;
using SelectBusiness.Abstract.Refrigerants;

namespace SelectDesktop.ViewModels
{
    public class RefrigerantDisplayViewModel : DevExpress.Mvvm.BindableBase, IRefrigerantDisplay
    {
        public IEnumerable<IRefrigerantGroup> Groups { get; set; }

        public RefrigerantDisplayViewModel(List<RefrigerantViewModel> refrigerants, List<int> selectedRefrigerantIndexes)
        {
            createGroupings(refrigerants, selectedRefrigerantIndexes);
        }

        /// <summary>
        /// Builds one RefrigerantGroupViewModel per distinct classification and fills it with
        /// RefrigerantListItem entries. The result replaces Groups.
        /// </summary>
        private void createGroupings(List<RefrigerantViewModel> refrigerants, List<int> selectedRefrigerantIndexes)
        {
            var classifications = refrigerants.Select(r => r.Classification).Distinct().ToArray();

            // The classifications were taken before this sort. So the sort orders the items inside
            // each group, by SortOrder, rather than the order of the groups.
            refrigerants = refrigerants.OrderBy(x => x.Classification).ThenBy(x => x.SortOrder).ToList();

            var groups = new ObservableCollection<RefrigerantGroupViewModel>();


            foreach (var classification in classifications)
            {
                var group = new RefrigerantGroupViewModel();
                
                group.Classification = classification;
                var items = new ObservableCollection<RefrigerantListItem>();

                foreach (var item in refrigerants.Where(r => r.Classification == classification).ToList())
                {
                    // An item starts selected when its Index is in selectedRefrigerantIndexes. For
                    // example, with indexes [3, 7], the refrigerant with Index 7 is checked.
                    var listItem = new RefrigerantListItem(item, selectedRefrigerantIndexes.Contains(item.Index));
                    items.Add(listItem);
                }

                group.Refrigerants = items;
                groups.Add(group);                
            }

            Groups = groups;
        }

        /// <summary>
        /// Flattens items in group order. The casts throw InvalidCastException if Groups, which has
        /// a public setter, holds other IRefrigerantGroup or IRefrigerantListItem types.
        /// </summary>
        public ObservableCollection<RefrigerantListItem> ExtractRefrigerantList()
        {
            var refrigerants = new ObservableCollection<RefrigerantListItem>();
            foreach (RefrigerantGroupViewModel group in Groups)
            {
                foreach (RefrigerantListItem r in group.Refrigerants)
                {
                    refrigerants.Add(r);
                }
            }
            return refrigerants;
        }
    }
}

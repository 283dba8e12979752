/*
 * A selectable refrigerant entry built from a RefrigerantViewModel. It copies the name, index and
 * classification, and formats GWP as label text. It raises SelectedChanged whenever IsSelected is
 * assigned.
 */
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using System;

namespace SelectDesktop.ViewModels
{
    public class RefrigerantListItem : DevExpress.Mvvm.BindableBase, IRefrigerantListItem
    {
        private bool _isSelected;

        public event EventHandler SelectedChanged;

        public string Name { get; set; }
        public int RefrigerantIndex { get; set; }
        public string GWP { get; set; }
        public string Classification { get; set; }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value, () => IsSelected);
                if(SelectedChanged != null)
                {
                    SelectedChanged(this, EventArgs.Empty);
                }
            }
        }

        public RefrigerantListItem(RefrigerantViewModel refrigerant, bool isSelected)
        {
            Name = refrigerant.Name;
            RefrigerantIndex = refrigerant.Index;
            // GWP holds display text rather than the number; for example, a GWP of 1430 becomes
            // "GWP : 1430".
            GWP = $"GWP : {refrigerant.GWP}";
            Classification = refrigerant.Classification;
            _isSelected = isSelected;
        }
        /// <summary>
        /// Clear writes the field directly, so neither PropertyChanged nor SelectedChanged is
        /// raised.
        /// </summary>
        public void Clear()
        {
            _isSelected = false;
        }
    }
}

/*
 * View model for one family option; setting IsSelected notifies bindings and then raises
 * FamilyOptionUpdated, while UpdateIsSelected changes the value silently.
 */
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using System;

namespace SelectDesktop.ViewModels
{
	public class FamilyOptionViewModel : BindableBase, IFamilyViewModel
	{
		public event EventHandler FamilyOptionUpdated;

		public int Index { get; set; }
		public string Name { get; set; }
		public CategoryType CategoryType { get; set; }
		public FamilyKind FamilyKind { get; set; }
		public int SetIndex { get; set; }
		public bool IsUniqueSelection { get; set; }

		private bool _isSelected;
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				SetProperty(ref _isSelected, value, "IsSelected");

				// The event is raised on every set, even when the value is unchanged.
				if (FamilyOptionUpdated != null)
				{
					FamilyOptionUpdated(this, EventArgs.Empty);
				}
			}
		}

		public void UpdateIsSelected(bool isSelected)
		{
			// No property-change notification and no FamilyOptionUpdated, so bound views keep
			// showing the old value.
			_isSelected = isSelected;
		}
	}
}

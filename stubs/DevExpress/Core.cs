// Stand-in for DevExpress.Xpf.Core and DevExpress.Xpf.Ribbon: the window and tab types that
// 008_SelectDesktop uses, as thin classes on WPF's Window, TabControl and TabItem.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
	/// <summary>
	/// Adds nothing to WPF's Window in this stub, unlike DevExpress's DXWindow, which applies
	/// DevExpress themes and draws its own window frame.
	/// </summary>
	public class DXWindow : Window
	{
	}

	public class DXTabItem : TabItem
	{
	}

	public class TabControlSelectionChangedEventArgs : EventArgs
	{
		public TabControlSelectionChangedEventArgs(object oldSelectedItem, object newSelectedItem)
		{
			OldSelectedItem = oldSelectedItem;
			NewSelectedItem = newSelectedItem;
		}

		public object OldSelectedItem { get; }
		public object NewSelectedItem { get; }
	}

	public delegate void TabControlSelectionChangedEventHandler(object sender, TabControlSelectionChangedEventArgs e);

	public class DXTabControl : TabControl
	{
		/// <summary>Raised after the selected tab changed.</summary>
		public new event TabControlSelectionChangedEventHandler SelectionChanged;

		public DXTabItem SelectedTabItem
		{
			get { return SelectedItem as DXTabItem; }
			set { SelectedItem = value; }
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
			var oldItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
			var newItem = e.AddedItems.Count > 0 ? e.AddedItems[0] : null;
			SelectionChanged?.Invoke(this, new TabControlSelectionChangedEventArgs(oldItem, newItem));
		}
	}
}

namespace DevExpress.Xpf.Ribbon
{
	public class DXRibbonWindow : DevExpress.Xpf.Core.DXWindow
	{
	}
}

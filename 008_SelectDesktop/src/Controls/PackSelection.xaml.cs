/*
 * Lets the user add compressors to, or remove them from, the current pack through the bound
 * MainViewModel. Each compressor button carries its PackCompressorViewModel in Tag. The add
 * handlers first ask the current pack whether it can take that compressor; if it cannot, they show
 * the returned error instead of adding. The close button toggles the panel through the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for PackSelection.xaml
    /// </summary>
    public partial class PackSelection : UserControl
    {
        /// <summary>
        /// Every handler below uses this without a null check, so it must be bound before any
        /// button is clicked.
        /// </summary>
        public SelectDesktop.ViewModels.MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as SelectDesktop.ViewModels.MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SelectDesktop.ViewModels.MainViewModel), typeof(PackSelection));

        public PackSelection()
        {
            InitializeComponent();
            DataContext = this;
        }

        private void btnSelectionListAdd_Click(object sender, RoutedEventArgs e)
        {
            // The as-casts expect the sender to be an ExtendedButton whose Tag holds a
            // PackCompressorViewModel.
            var button = sender as Extensions.ExtendedButton;
            var pos = button.Tag as SelectBusiness.ViewModels.PackCompressorViewModel;

            // CanAddToSelection reports its reason as an int through this out value. The int is
            // cast to PackViewModel.SelectionErrorMessage for display.
            var errorMsg = 0;

            if (!ViewModel.CurrentPack.CanAddToSelection(pos, out errorMsg))
            {
                ViewModel.ShowPackSelectionListError((SelectBusiness.ViewModels.PackViewModel.SelectionErrorMessage)errorMsg);
                // Returning here keeps the rejected compressor out of the pack.
                return;
            }

            ViewModel.AddPackCompressor(pos);
        }

        /// <summary>
        /// Same check-then-add sequence as btnSelectionListAdd_Click, wired to a different button.
        /// </summary>
        private void btnPackItemAdd_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Extensions.ExtendedButton;
            var pos = button.Tag as SelectBusiness.ViewModels.PackCompressorViewModel;

            var errorMsg = 0;

            if (!ViewModel.CurrentPack.CanAddToSelection(pos, out errorMsg))
            {
                ViewModel.ShowPackSelectionListError((SelectBusiness.ViewModels.PackViewModel.SelectionErrorMessage)errorMsg);
                return;
            }

            ViewModel.AddPackCompressor(pos);
        }

        private void btnPackItemRemove_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Extensions.ExtendedButton;
            var pos = button.Tag as SelectBusiness.ViewModels.PackCompressorViewModel;

            // Removal runs without a pre-check, so any rule about what may be removed rests with
            // RemovePackCompressor.
            ViewModel.RemovePackCompressor(pos);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.TogglePackSelection();
        }
    }
}

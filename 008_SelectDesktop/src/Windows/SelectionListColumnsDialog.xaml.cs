using System.Windows;
using DevExpress.Xpf.Core;
using SelectDesktop.ViewModels;
using SelectBusiness.Concrete;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for SelectionListColumnsDialog.xaml
    /// </summary>
    public partial class SelectionListColumnsDialog : DXWindow
    {
        /// <summary>
        /// True if the dialog result is okay, false if the dialog is cancelled
        /// </summary>
        public bool IsOkay { get; private set; }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        public ColumnSelectorViewModel ViewModel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionListColumnsDialog" /> class.
        /// </summary>
        /// <param name="columns">The columns.</param>
        /// <param name="view">The product group.</param>
        public SelectionListColumnsDialog(SelectionListColumnsViewModel columns, ProductGroup view)
        {
            this.InitializeComponent();

            // The translator is fetched directly here, as in the ribbon window base, rather than
            // injected.
            this.ViewModel = new ColumnSelectorViewModel(columns, LanguageProvider.GetInstance(LanguageDataProvider.Instance), view);
            // Bindings resolve against the window, so view model members are reached through
            // ViewModel.
            this.DataContext = this;
        }

        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // An invalid selection leaves the dialog open with IsOkay still false; ErrorMessageText
            // says why.
            if (!this.ViewModel.HasValidSelection())
            {
                return;
            }

            // Only a valid selection reaches here, so callers can trust the columns when IsOkay is
            // true.
            this.IsOkay = true;
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

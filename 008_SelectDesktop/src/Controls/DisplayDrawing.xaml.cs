/*
 * Code-behind for the drawing view: it hides the toolbar overflow area and lets the user save the
 * drawing PDF or open a 3D-drawing web link, both through the bound MainViewModel.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for DisplayDrawing.xaml
    /// </summary>
    public partial class DisplayDrawing
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(DisplayDrawing));
        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public DisplayDrawing()
        {
            InitializeComponent();

            // for Binding Properties
            DataContext = this;
        }

        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            var toolBar = sender as System.Windows.Controls.ToolBar;
            // OverflowGrid is looked up in the toolbar's template; if the template has no such
            // part, nothing is hidden.
            var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
            {
                overflowGrid.Visibility = Visibility.Collapsed;
            }
        }

        private void btnOpenPdf_Click(object sender, RoutedEventArgs e)
        {
            // The save dialog only appears when a PDF exists; it starts in the last folder used
            // and overwrites an existing file only after confirmation.
            if (ViewModel.DrawingPdf != null)
            {
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = ViewModel.LastSaveDirectory;
                saveFileDialog.FileName = ViewModel.DrawingName;
                saveFileDialog.DefaultExt = ".pdf";
                saveFileDialog.Filter = @"*** pdf files (tb translated) *** (*.pdf)|*.pdf";
                saveFileDialog.OverwritePrompt = true;
                if (saveFileDialog.ShowDialog() == true)
                {
                    ViewModel.ExportDrawing(saveFileDialog.FileName);
                    // Keeps the text before the last backslash as the folder for the next save,
                    // e.g. C:\Docs\a.pdf gives C:\Docs.
                    ViewModel.LastSaveDirectory = saveFileDialog.FileName.Substring(0, saveFileDialog.FileName.LastIndexOf(@"\"));
                }
            }
        }

        private void btDownload3DFile_Click(object sender, RoutedEventArgs e)
        {
            // Opening the link is left entirely to the view model.
            ViewModel.Open3dDrawingWebLink();
        }
    }
}

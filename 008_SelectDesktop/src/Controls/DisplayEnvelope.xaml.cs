using System.Windows;
using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Envelope tab. The envelope image is drawn for the size of its panel, so the view model is
    /// told that size on load and on every resize.
    /// </summary>
    public partial class DisplayEnvelope : UserControl
    {
        public DisplayEnvelope()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateImage();
        }

        private void ImageContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateImage();
        }

        private void UpdateImage()
        {
            var viewModel = (DataContext as Display)?.ViewModel;
            if (viewModel != null)
            {
                viewModel.UpdateEnvelopeImage((int)imageContainer.ActualWidth, (int)imageContainer.ActualHeight);
            }
        }
    }
}

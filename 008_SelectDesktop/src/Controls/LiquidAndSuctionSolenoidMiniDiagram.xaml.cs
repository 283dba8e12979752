/*
 * Mini diagram control whose only state is a MainViewModel held in a dependency property so it can
 * be bound.
 */
using SelectDesktop.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace SelectDesktop.Controls
{
    public partial class LiquidAndSuctionSolenoidMiniDiagram : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
         DependencyProperty.Register(nameof(ViewModel), typeof(MainViewModel), typeof(LiquidAndSuctionSolenoidMiniDiagram));

        public MainViewModel ViewModel
        {
            get
            {
                // GetValue returns null while unset, and the as cast also yields null for a value
                // that is not a MainViewModel, so callers must allow for null.
                var obj = this.GetValue(ViewModelProperty);
                return obj as MainViewModel;
            }
            set
            {
                this.SetValue(ViewModelProperty, value);
            }
        }

        public LiquidAndSuctionSolenoidMiniDiagram()
        {
            this.InitializeComponent();
        }
        private void Icon_Click(object sender, MouseButtonEventArgs e)
        {
        }
    }
}

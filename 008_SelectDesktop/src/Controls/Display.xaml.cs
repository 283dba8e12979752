/*
 * Hosts a DevExpress tab control and keeps a visible tab selected. The starting tab comes from the
 * user setting SelectedTab, falling back to the DefaultTabId app setting, and SetTab selects any
 * tab by its XAML name. Visibility changes of any tab and the view model's ViewChanged event both
 * lead to EnsureVisibleTabSelected, which falls back to tabSelectionList when the current tab is
 * hidden. Selection changes are passed to the view model as SoundDataVisible.
 */
using System;
using System.Configuration;
using System.Windows;
using SelectDesktop.ViewModels;
using System.Windows.Controls;
using SelectDesktop.Properties;
using DevExpress.Xpf.Core;
using System.Windows.Threading;
using System.Windows.Input;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for Display.xaml
    /// </summary>
    public partial class Display
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(Display));
        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }
        /// <summary>
        /// One-shot timer created on Loaded; its first tick stops it and asks WPF to re-evaluate
        /// command CanExecute states.
        /// </summary>
        private DispatcherTimer _reloadTimer = null;

        public Display()
        {
            InitializeComponent();

            // The user's saved tab wins; when none is saved yet, the configured default is written
            // back so later starts find it there.
            var selectedTab = ConfigurationManager.AppSettings["DefaultTabId"];
            if (!string.IsNullOrEmpty(Settings.Default.SelectedTab))
            {
                selectedTab = Settings.Default.SelectedTab;
            }
            else
            {
                Settings.Default.SelectedTab = selectedTab;
                Settings.Default.Save();
            }
            SetTab(selectedTab);

            // Tabs can be hidden after construction, so each one is watched for visibility
            // changes.
            foreach (DXTabItem item in displayTabs.Items)
            {
                item.IsVisibleChanged += Tab_IsVisibleChanged;
            }

            // for Binding Properties
            DataContext = this;
        }
        void Tab_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            EnsureVisibleTabSelected();
        }

        private void ViewModel_ViewChanged(object sender, System.EventArgs e)
        {
            EnsureVisibleTabSelected();
        }

        private void EnsureVisibleTabSelected()
        {
            // Only the selected tab is checked; whenever it becomes hidden, tabSelectionList is
            // selected instead.
            if (displayTabs.SelectedTabItem.Visibility != Visibility.Visible)
            {
                SetTab("tabSelectionList");
            }
        }

        /// <summary>
        /// Runs once, one second after Loaded: stopping first keeps it from repeating, then
        /// InvalidateRequerySuggested makes bound commands query CanExecute again.
        /// </summary>
        private void reloadTimer_Tick(object sender, EventArgs e)
        {
            _reloadTimer.Stop();

            CommandManager.InvalidateRequerySuggested();
        }

        private void DXTabControl_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            if (ViewModel != null) ViewModel.SoundDataVisible = SoundTabSelected();
        }

        public bool SoundTabSelected()
        {
            return Equals(displayTabs.SelectedItem, tabSound);
        }

        public void SetDefaultTab()
        {
            SetTab(ConfigurationManager.AppSettings["DefaultTabId"]);
        }

        public void SetTab(string tabName)
        {
            // FindName resolves the tab by its name in the XAML namescope; a name that refers to
            // an element other than a DXTabItem makes the cast throw.
            var defaultTabItem = (DXTabItem)displayTabs.FindName(tabName);
            displayTabs.SelectedTabItem = defaultTabItem;
        }

        public string SelectedTab()
        {
            return displayTabs.SelectedTabItem.Name;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            EnsureVisibleTabSelected();

            // ViewChanged is subscribed only if a view model is already bound when the control
            // loads.
            if (ViewModel != null) ViewModel.ViewChanged += ViewModel_ViewChanged;
            _reloadTimer = new DispatcherTimer();
            _reloadTimer.Interval = new TimeSpan(0, 0, 1);
            _reloadTimer.Tick += reloadTimer_Tick;
            _reloadTimer.Start();
        }
    }
}

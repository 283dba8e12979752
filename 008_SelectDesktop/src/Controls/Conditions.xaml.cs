/*
 * Code-behind for a WPF user control that edits operating conditions through a MainViewModel held
 * in a dependency property. Most handlers forward button clicks to that view model: each preset
 * button first leaves system view, and each drop-down close button unchecks its toggle. The layout
 * of flcConditions is captured as XML at construction and used as the default for ResetLayout.
 * SaveLayout and RestoreLayout keep the layout in a file under the user's application data folder.
 * Restored XML passes through TryInsertAfterElement so that an older saved layout gains the
 * grpExtendedOperatingConditions element. Dialogs are modal, and their results are applied only
 * after they close.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using SelectBusiness;
using SelectDesktop.Extensions;
using SelectDesktop.ViewModels;
using SelectDesktop.Windows;
using DevExpress.Xpf.LayoutControl;
using SelectDesktop.Properties;
using SelectConfiguration;
using System.Text;

using System.Xml;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for Conditions.xaml
    /// </summary>
    public partial class Conditions : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the value stays null until the host sets it; the preset
        /// and pack handlers check for null before using it.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty
            = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(Conditions));

        /// <summary>
        /// Holds the XAML-defined layout, captured before any saved layout can be restored, so
        /// ResetLayout can go back to it.
        /// </summary>
        private string DefaultLayout { get; set; }

        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public Conditions()
        {
            InitializeComponent();
            // Pointing DataContext at the control itself makes XAML bindings reach the view model
            // through the ViewModel property.
            DataContext = this;
            // Must run after InitializeComponent, because flcConditions does not exist until then.
            DefaultLayout = GetLayoutXml();
        }

        private void btnLowTemp_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                // Leaves system view before the preset is applied; btnResetLosses_Click makes the
                // same call with false instead.
                if (ViewModel.SystemView)
                {
                    ViewModel.ClearSystemView(true);
                }

                ViewModel.SetToLowTempPreset();
            }
        }

        private void btnMediumTemp_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                if (ViewModel.SystemView)
                {
                    ViewModel.ClearSystemView(true);
                }

                ViewModel.SetToMediumTempPreset();
            }
        }

        private void btnHighTemp_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                if (ViewModel.SystemView)
                {
                    ViewModel.ClearSystemView(true);
                }

                ViewModel.SetToHighTempPreset();
            }
        }

        private void btnAsercom_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                if (ViewModel.SystemView)
                {
                    ViewModel.ClearSystemView(true);
                }

                ViewModel.SetToAsercomPreset();
            }
        }
        private void btnCalculatePack_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.CalculatePack();
            }
        }
        private void spnLoading_Spin_1(object sender, DevExpress.Xpf.Editors.SpinEventArgs e)
        {
            // Sets a floor of 10. Spinning down at or below 10 cancels the normal step and holds
            // 10. Spinning up from below 10 jumps straight to 10. For example, 4 spun up becomes
            // 10 rather than the next step. Only spin events are clamped here.
            if (!e.IsSpinUp && spnLoading.Value <= 10)
            {
                e.Handled = true;
                spnLoading.Value = 10;
            }

            if (e.IsSpinUp && spnLoading.Value < 10)
            {
                e.Handled = true;
                spnLoading.Value = 10;
            }
        }
        private void flcConditions_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A wider-than-tall area gives Vertical orientation. For example, 800×400 is Vertical
            // and 400×800 is Horizontal. Equal sides also fall to Horizontal.
            if (e.NewSize.Width > e.NewSize.Height)
            {
                flcConditions.Orientation = Orientation.Vertical;
            }
            else
            {
                flcConditions.Orientation = Orientation.Horizontal;
            }
        }

        private void btnCloseRefrigerants_Click(object sender, RoutedEventArgs e)
        {
            refrigerantsDropDown.IsChecked = false;
        }

        private void btnClearRefrigerants_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ClearSelectedRefrigerants();
        }

        private void btnClosePowerSupplies_Click(object sender, RoutedEventArgs e)
        {
            powerSuppliesDropDown.IsChecked = false;
        }

        private void btnClearPowerSupplies_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ClearSelectedPowerSupplies();
        }

        private void customLoadsPopup_Closed(object sender, EventArgs e)
        {
            // Closing the popup in any way saves the custom loads and then reports a status
            // update.
            ViewModel.SaveCustomLoads();
            ViewModel.StatusUpdated(true);
        }

        private void btnResetCustomLoads_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ResetCustomLoads();
        }

        private void btnCloseCustomLoads_Click(object sender, RoutedEventArgs e)
        {
            customLoadsDropDown.IsChecked = false;
        }

        private void compressorCycleDiagram_Click(object sender, EventArgs e)
        {
            ShowSystemDiagram();
        }

        private void ShowSystemDiagram()
        {
            // Runs modally. The dialog's SystemViewModel is pushed back only when IsOkay is set,
            // so a cancelled dialog changes nothing.
            var dialog = new SystemDiagramDialog(ViewModel);
            dialog.ShowDialog();

            if (dialog.IsOkay)
            {
                ViewModel.UpdateSystemView(dialog.SystemViewModel);
            }
        }

        public void ResetLayout()
        {
            // An empty or whitespace default leaves the current layout untouched.
            if (!string.IsNullOrWhiteSpace(DefaultLayout))
            {
                SetLayoutXml(DefaultLayout);
            }
        }

        public void SaveLayout()
        {
            // The path is built by plain string concatenation, so the LayoutPath setting must
            // carry its own separators. WriteAllText replaces any existing file.
            File.WriteAllText(System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.ApplicationData)
                                     + Config.GetSetting("LayoutPath") + "settings_layout.xml", GetLayoutXml());

        }

        public void RestoreLayout()
        {
            var filePath = System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.ApplicationData)
                                     + Config.GetSetting("LayoutPath") + "settings_layout.xml";

            if (File.Exists(filePath))
            {
                // An existing file is applied only when the LayoutSaved setting is true. Otherwise
                // the file is deleted, so it will not be found on a later restore.
                if (Settings.Default.LayoutSaved)
                {

                    SetLayoutXml(File.ReadAllText(filePath));
                }
                else
                {
                    File.Delete(filePath);
                }
            }
        }

        private string GetLayoutXml()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter xmlWriter = XmlWriter.Create(sb))
            {
                // Refreshes the layout so the serialized XML reflects the control's current
                // arrangement.
                flcConditions.UpdateLayout();
                flcConditions.WriteToXML(xmlWriter);
            }
            return sb.ToString();
        }

        private void SetLayoutXml(string layoutXml)
        {
            using (StringReader stringReader = new StringReader(layoutXml))
            {
                using (XmlReader xmlReader = XmlReader.Create(stringReader))
                {
                    // Adds missing elements before the layout control reads the XML.
                    var validatedReader = ValidateXml(xmlReader);
                    flcConditions.ReadFromXML(validatedReader);
                    flcConditions.UpdateLayout();
                }
            }
        }

        private XmlReader ValidateXml(XmlReader originalReader)
        {
            originalReader = TryInsertAfterElement(originalReader, "grpExtendedOperatingConditions", "grpOperatingConditions");
            return originalReader;
        }

        /// <summary>
        /// Loads the whole source into an XmlDocument and looks up Element nodes by their ID
        /// attribute with XPath. A new element with the given ID and Height (198 by default) is
        /// added as the anchor's next sibling only when the anchor exists and the target does not.
        /// For example, a saved layout that has grpOperatingConditions but lacks
        /// grpExtendedOperatingConditions gains it. A second pass over that output adds nothing,
        /// because hasElement is then true.
        /// </summary>
        private XmlReader TryInsertAfterElement(XmlReader source, string elementName, string insertAfterElementName, int elementHeight = 198)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(source);

            XmlNode insertAfterElement = doc.SelectSingleNode("//Element[@ID='" + insertAfterElementName + "']");
            bool hasElement = doc.SelectSingleNode("//Element[@ID='" + elementName + "']") != null;

            if (insertAfterElement != null && !hasElement)
            {
                XmlElement newElement = doc.CreateElement("Element");
                newElement.SetAttribute("ID", elementName);
                newElement.SetAttribute("Height", elementHeight.ToString());
                insertAfterElement.ParentNode.InsertAfter(newElement, insertAfterElement);
            }

            // Returns a fresh reader over the re-serialized document, separate from the source
            // reader that the caller's using block disposes.
            return XmlReader.Create(new StringReader(doc.OuterXml));
        }
        private void btnSystemDiagram_Click(object sender, RoutedEventArgs e)
        {
            ShowSystemDiagram();
        }

        private void btnResetLosses_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ClearSystemView(false);
        }

        private void btnCloseLosses_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SystemView = false;
        }
        private void BtnBoosterCycle_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The {LANG} placeholder in the configured link is replaced with the current
                // locale before the link is started. Any failure is logged and shown in a message
                // box instead of propagating.
                Process.Start(Config.GetSetting("Co2BoosterLink")
                    .Replace("{LANG}", ViewModel.GetCurrentLocale()));
            }
            catch (Exception a)
            {
                a.ToDebugLog();
                MessageBox.Show(a.Message);
            }
        }

        private void lblUseMinCondComparison_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the label toggles the comparison flag, in the same way as the three
            // handlers below.
            ViewModel.UseMinCondComparison = (!ViewModel.UseMinCondComparison);
        }

        private void lblUseEvapTempComparison_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ViewModel.UseEvapTempComparison = (!ViewModel.UseEvapTempComparison);
        }

        private void lblUseSubcoolingComparison_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ViewModel.UseSubcoolingComparison = (!ViewModel.UseSubcoolingComparison);
        }

        private void lblUseModelComparison_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ViewModel.UseModelComparison = (!ViewModel.UseModelComparison);
        }

        private void btnAdvanceSearch_Click(object sender, RoutedEventArgs e)
        {
            AdvanceSearchDialog dialog = new AdvanceSearchDialog(ViewModel);
            dialog.ShowDialog();

            // Results are applied only when the dialog asks for it and has a ResultView. Otherwise
            // ApplyResetOnExit passes null, which the clear button also uses to reset the
            // selection list. If neither flag is set, the list is left as it was.
            if (dialog.ApplyToSelectionList
                && dialog.ViewModel.ResultView != null)
            {
                ViewModel.ApplySearchResultToSelectionList(dialog.ViewModel.ResultView);
            }
            else if (dialog.ApplyResetOnExit)
            {
                ViewModel.ApplySearchResultToSelectionList(null);
            }
        }

        private void btnClearAdvanceSearch_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ApplySearchResultToSelectionList(null);
        }

        private void componentCycleDiagram_Click(object sender, EventArgs e)
        {
            ShowSystemDiagram();
        }
        private void btnObbemexPreset_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                if (ViewModel.SystemView)
                {
                    ViewModel.ClearSystemView(true);
                }

                ViewModel.SetToObbemexComponentPreset();
            }
        }
        private void btnPackAnnualRunningCost_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                // Both visibility flags are set before SetupPanelTitles, so the titles see the new
                // panels; the status is then reported with false.
                ViewModel.ShowPackAnnualRunningCost = true;
                ViewModel.ShowAnnualRunningCost = true;
                ViewModel.SetupPanelTitles();
                ViewModel.StatusUpdated(false);
            }
        }
    }
}

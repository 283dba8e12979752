/*
 * Builds the start screen that lets the user pick one of the calculators. The constructor loads
 * version text and turns on the Booster and Hybrid buttons only when the shared data manager
 * reports a successful load. Each button handler passes that same data manager and the current
 * language to a new child form, hides this form while the child runs modally, then shows it again
 * and keeps whatever language the child ended with. Closing this form exits the whole application.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FileReader.Concrete;
using R744Booster.Properties;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;

namespace R744Booster
{
    public partial class IntroForm : Form
    {
        /// <summary>
        /// One data manager is created per intro form and handed to every child form through Setup,
        /// so all calculators opened from here read the same loaded data.
        /// </summary>
        readonly ISelectDataManager _data = new SelectDataManager(SelectData.Instance);
        /// <summary>
        /// Passed into each child form before it opens and replaced with the child's
        /// CurrentLanguage after it closes, so a language chosen in one calculator carries over to
        /// the next.
        /// </summary>
        public string currLang = "en";

        public IntroForm()
        {
            try
            {
                InitializeComponent();
                // The buttons start disabled so that, if an exception is thrown before the load
                // check finishes, the catch block leaves them off.
                btnBooster.Enabled = false;
                btnHybrid.Enabled = false;
                if (_data.SuccessfullyLoaded)
                {
                    btnBooster.Enabled = true;
                    btnHybrid.Enabled = true;
                    lblDataVersion.Text = "Database " + _data.VersionInfo.DataFullVersionInfo;
                    var versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                    // The designer text is the template "Version major.minor.build", and each word
                    // is swapped for the matching file version part; a file version of 2.3.41
                    // gives "Version 2.3.41".
                    lblVersion.Text = lblVersion.Text.Replace("major", versionInfo.FileMajorPart.ToString())
                        .Replace("minor", versionInfo.FileMinorPart.ToString())
                        .Replace("build", versionInfo.FileBuildPart.ToString());
                }
                else
                {
                    btnBooster.Enabled = false;
                    btnHybrid.Enabled = false;
                    lblDataVersion.Text = "Error loading data";
                }
                // AutoSize recomputes the label's width once its text is set, so its left edge is
                // moved to keep its right edge level with the hidden label1, whose right edge is
                // 376 + 35 = 411.
                lblDataVersion.Left = label1.Right - lblDataVersion.Width;
            }
            catch (Exception ex)
            {
                // Any exception during setup is only reported here, and the form still opens.
                MessageBox.Show("Error: " + ex.Message + " StackTrace: " + ex.StackTrace, "Error");
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnBooster_Click(object sender, EventArgs e)
        {
            var booster = new BoosterMain(false);
            booster.Setup(_data);
            booster.SetLanguage(currLang);
            booster.FormDetail("Version " + lblVersion.Text,lblDataVersion.Text);
            // ShowDialog blocks until the child form closes, so this form stays hidden for the
            // whole session and is shown again only afterwards.
            Hide();
            booster.ShowDialog();
            Show();
            // Read after the dialog returns, so it holds the language the child form ended with.
            currLang = booster.CurrentLanguage;
        }

        private void btnHybrid_Click(object sender, EventArgs e)
        {
            var hybridForm = new HybridForm();
            hybridForm.Setup(_data);
            hybridForm.SetLanguage(currLang);
            hybridForm.FormDetail("Version " + lblVersion.Text, lblDataVersion.Text);
            Hide();
            hybridForm.ShowDialog();
            Show();
            currLang = hybridForm.CurrentLanguage;
        }

        private void btn2Stage_Click(object sender, EventArgs e)
        {
            var booster = new BoosterMain(true);
            booster.Setup(_data);
            booster.FormDetail("Version " + lblVersion.Text, lblDataVersion.Text);
            booster.ShowDialog();
            currLang = booster.CurrentLanguage;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The help PDF embedded in the resources is written to a new temporary path ending in
            // .pdf and opened with the program the shell associates with that extension.
            var path = Path.GetTempFileName() + ".pdf";
            File.WriteAllBytes(path, Resources.help);
            Process.Start(path);
        }

        private void lblVersion_Click(object sender, EventArgs e)
        {

        }

        private void IntroForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing this form ends the application, including any other open forms.
            Application.Exit();
        }
    }
}

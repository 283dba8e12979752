using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace R744Booster
{
    /// <summary>
    /// Edits the details of the current project (the customer block of the reports). The caller's
    /// CurrentProjectDetails object is filled in place; the project file stores it on save.
    /// </summary>
    public partial class ProjectDetails : Form
    {
        private CurrentProjectDetails cpd;
        string currLang = "en";

        public ProjectDetails(ref CurrentProjectDetails _cpd, ref string _currLang)
        {
            InitializeComponent();

            cpd = _cpd;
            this.currLang = _currLang;
        }

        private void ProjectDetails_Load(object sender, EventArgs e)
        {
            txtProjectName.Text     = cpd.currentProjectName;
            txtCustomerName.Text    = cpd.currentCustomerName;
            txtAddressLine1.Text    = cpd.currentProjectAddress1;
            txtAddressLine2.Text    = cpd.currentProjectAddress2;
            txtAddressLine3.Text    = cpd.currentProjectAddress3;
            txtPostalZipCode.Text   = cpd.currentProjectPostalZipCode;
            txtCountry.Text         = cpd.currentProjectCountry;
            txtContactPerson.Text   = cpd.currentProjectContact;
            txtEmailAddress.Text    = cpd.currentProjectEmail;
            txtTelephone.Text       = cpd.currentProjectTelephone;
            txtRemarks.Text         = cpd.currentProjectRemarks;

            if (currLang == "de" || currLang == "fr")
            {
                // As in UserDetails: the UI culture is set before the resource manager is built,
                // so the texts below come from the German or French resources.
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(currLang == "de" ? "de-DE" : "fr-FR");
                ComponentResourceManager res = new ComponentResourceManager(GetType());
                foreach (Control item in Controls)
                {
                    item.Text = res.GetString(string.Format("{0}.Text", item.Name)) ?? item.Text;
                }
                Text = res.GetString("$this.Text") ?? Text;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            cpd.currentProjectName            = txtProjectName.Text;
            cpd.currentCustomerName           = txtCustomerName.Text;
            cpd.currentProjectAddress1        = txtAddressLine1.Text;
            cpd.currentProjectAddress2        = txtAddressLine2.Text;
            cpd.currentProjectAddress3        = txtAddressLine3.Text;
            cpd.currentProjectPostalZipCode   = txtPostalZipCode.Text;
            cpd.currentProjectCountry         = txtCountry.Text;
            cpd.currentProjectContact         = txtContactPerson.Text;
            cpd.currentProjectEmail           = txtEmailAddress.Text;
            cpd.currentProjectTelephone       = txtTelephone.Text;
            cpd.currentProjectRemarks         = txtRemarks.Text;
            // OK tells the caller that the details were saved, so it can go on to the file or
            // report that needed them.
            DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

/*
 * Edits the contact details held in a CurrentUserDetails object handed in by the caller and saves
 * them to disk. On load the fields are filled from that object, and for German or French the UI
 * culture is switched and control texts are reloaded from the form's resources. Save copies the
 * fields back into the object, both as named properties and as a list of key:value strings. It
 * then writes the whole object as XML to userdetails.xml, in a folder named after the product
 * under the local application data folder, and closes the form. Cancel closes without touching the
 * object or the file.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using static R744Booster.OutputSummary;

namespace R744Booster
{
    public partial class UserDetails : Form
    {
        private CurrentUserDetails cud;
        /// <summary>
        /// Defaults to English; the constructor copies the caller's value into this field, so later
        /// changes to the caller's variable are not seen here.
        /// </summary>
        string currLang = "en";

        public UserDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load and Save both read and write cud, so this constructor supplies the object they work
        /// on.
        /// </summary>
        public UserDetails(ref CurrentUserDetails _cud, ref string _currLang)
        {
            InitializeComponent();

            cud = _cud;
            this.currLang = _currLang;
        }

        private void ProjectDetails_Load(object sender, EventArgs e)
        {
            txtContractorName.Text  = cud.currentUserName;
            txtAddressLine1.Text    = cud.currentUserAddress1;
            txtAddressLine2.Text    = cud.currentUserAddress2;
            txtAddressLine3.Text    = cud.currentUserAddress3;
            txtContactPerson.Text   = cud.currentUserContact;
            txtEmailAddress.Text    = cud.currentUserEmail;
            txtTelephone.Text       = cud.currentUserTelephone;
            txtPostalZipCode.Text   = cud.currentUserPostalZipCode;
            boxCountry.Text         = cud.currentUserCountry;

            // Only de and fr switch culture; any other value keeps the texts the designer applied.
            // Setting CurrentUICulture affects every later resource lookup on this thread, not
            // just this form. Because texts are applied after the fields are filled, any control
            // whose name has a Text resource in the new culture gets that text instead of its
            // current one.
            if (currLang == "de")
            {
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
                ComponentResourceManager res = new ComponentResourceManager(GetType());
                ApplyResourceToControl(res, this);
            }
            else if (currLang == "fr")
            {
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("fr-FR");
                ComponentResourceManager res = new ComponentResourceManager(GetType());
                ApplyResourceToControl(res, this);
            }
        }


        /// <summary>
        /// Walks the control tree depth first, handling a control's children before its own text.
        /// For each control it looks up the key name.Text, for example btnSave.Text, and keeps the
        /// current text when the key is missing. The type checks compare exact types, so subclasses
        /// of Label, Button, DataGridView or MenuStrip are not handled by those branches.
        /// </summary>
        static void ApplyResourceToControl(ComponentResourceManager res, System.Windows.Forms.Control control)
        {
            foreach (System.Windows.Forms.Control item in control.Controls)
            {
                ApplyResourceToControl(res, item);
                Type itemType = item.GetType();

                // Apply resource to the control
                string resource = res.GetString(string.Format("{0}.Text", item.Name));// Format the resource name with control name
                item.Text = resource ?? item.Text;

                if (item.GetType() == typeof(System.Windows.Forms.DataGridView))
                {
                    // Apply resource to Columns
                    foreach (System.Windows.Forms.DataGridViewColumn column in ((System.Windows.Forms.DataGridView)item).Columns)
                    {
                        // ApplyResources uses the column name as key prefix, so every localized
                        // property of the column is set, not only its header.
                        res.ApplyResources(column, column.Name);
                    }
                }
                if (item.GetType() == typeof(System.Windows.Forms.Label))
                {
                    System.Windows.Forms.Label label = ((System.Windows.Forms.Label)item);
                    if (label.Tag == "label-label")
                    {
                        // Apply resource to the label
                        resource = res.GetString(string.Format("{0}.Text", label.Name));// Format the resource name with control name
                        label.Text = resource ?? control.Text;
                    }
                }
                if (item.GetType() == typeof(System.Windows.Forms.Button))
                {
                    // Apply resource to the button
                    System.Windows.Forms.Button button = ((System.Windows.Forms.Button)item);
                    resource = res.GetString(string.Format("{0}.Text", button.Name));// Format the resource name with control name
                    button.Text = resource ?? control.Text;
                }
                if (item.GetType() == typeof(System.Windows.Forms.MenuStrip))
                {
                    // Menu items are covered to three levels: the top items, their drop-downs, and
                    // one further level below those.
                    foreach (System.Windows.Forms.ToolStripMenuItem toolStripMenuItem in ((System.Windows.Forms.MenuStrip)item).Items)
                    {
                        res.ApplyResources(toolStripMenuItem, toolStripMenuItem.Name);
                        foreach (System.Windows.Forms.ToolStripMenuItem subToolStripMenuItem in toolStripMenuItem.DropDownItems)
                        {
                            res.ApplyResources(subToolStripMenuItem, subToolStripMenuItem.Name);
                            if (subToolStripMenuItem.HasDropDownItems)
                            {
                                foreach (System.Windows.Forms.ToolStripMenuItem subSubToolStripMenuItem in subToolStripMenuItem.DropDownItems)
                                {
                                    res.ApplyResources(subSubToolStripMenuItem, subSubToolStripMenuItem.Name);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            String filenameUserDetails = "userdetails.xml";

            String currentLoginUser = WindowsIdentity.GetCurrent().Name;
            System.Collections.ArrayList usersList = new System.Collections.ArrayList();
            System.Collections.ArrayList userDetails = new System.Collections.ArrayList();

            userDetails = new System.Collections.ArrayList();

            userDetails.Add("UserName:" + WindowsIdentity.GetCurrent().Name);
            userDetails.Add("txtContractorName:" + txtContractorName.Text);
            userDetails.Add("txtAddressLine1:" + txtAddressLine1.Text);
            userDetails.Add("txtAddressLine2:" + txtAddressLine2.Text);
            userDetails.Add("txtAddressLine3:" + txtAddressLine3.Text);
            userDetails.Add("txtContactPerson:" + txtContactPerson.Text);
            userDetails.Add("txtEmailAddress:" + txtEmailAddress.Text);
            userDetails.Add("txtTelephone:" + txtTelephone.Text);
            userDetails.Add("txtPostalZipCode:" + txtPostalZipCode.Text);
            userDetails.Add("txtCountry:" + boxCountry.Text);

            // The list holds one entry, this user's details, and replaces whatever usersList held
            // before.
            usersList.Add(userDetails);
            cud.usersList = usersList;

            if (userDetails.Count > 0)
            {
                cud.currentLoginUser = currentLoginUser;
                cud.currentUserName = txtContractorName.Text;
                cud.currentUserAddress1 = txtAddressLine1.Text;
                cud.currentUserAddress2 = txtAddressLine2.Text;
                cud.currentUserAddress3 = txtAddressLine3.Text;
                cud.currentUserContact = txtContactPerson.Text;
                cud.currentUserEmail = txtEmailAddress.Text;
                cud.currentUserTelephone = txtTelephone.Text;
                cud.currentUserPostalZipCode = txtPostalZipCode.Text;
                cud.currentUserCountry = boxCountry.Text;
            }
            XmlSerializer xs_u = new XmlSerializer(typeof(CurrentUserDetails));

            // The target folder is built under the local application data path and created if
            // missing, because File.Create fails when the directory does not exist.
            filenameUserDetails = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + Application.ProductName;
            
            // Determine whether the directory exists.
            if (!Directory.Exists(filenameUserDetails))
            {
                Directory.CreateDirectory(filenameUserDetails);
            }

            String currentUserDetails = "userdetails.xml";
            filenameUserDetails = filenameUserDetails + "\\" + currentUserDetails;

            // Determine whether file exists and delete it if exists.
            if (File.Exists(filenameUserDetails))
            {
                File.Delete(filenameUserDetails);
            }
            // Because any existing file was deleted first, the new file starts empty and the XML
            // replaces the previous contents entirely.
            FileStream fsUserDetails = File.Create(filenameUserDetails);

            // Serializes the whole cud object, so both the named properties set above and
            // usersList are written.
            xs_u.Serialize(fsUserDetails, cud);
            fsUserDetails.Close();

            this.Close();
        }
    }
}

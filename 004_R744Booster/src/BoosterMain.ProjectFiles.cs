/*
 * Handles the booster form's file and report work: it puts the form into a scrolling panel,
 * switches input groups on and off, exports results to Excel and PDF, reads stored project and
 * user details, resets inputs to defaults, and saves and reopens project files with XmlSerializer.
 * On save, each NumericUpDown tagged "paramlist" in the LT, MT and PC containers becomes a
 * "Name:Value" string in a SaveXMLItem, together with the selected model names and the project and
 * user details. On open, those strings are split on ':' and written back into the controls of the
 * same name, and the saved grid selections are replayed through the grids' CellClick handlers. The
 * methods share form state: cpd and cud for details, inputParams for calculation inputs, the
 * per-grid HasBeenClicked flags, currentDocument, hasDocumentLoaded and _isDirty. Opening a file
 * calls refreshPage first, so anything the file does not supply keeps its default.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SpreadsheetLight;
using System.Xml.Serialization;
using System.Collections;
using System.Reflection;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using SelectBusiness.SelectObjects;

namespace R744Booster
{
    /// <summary>
    /// Form 형태의 주체이며 사용자 입력, 출력사항 처리 또한 worker 들(R744SystemCore)로 구성하여 validation 을 수행하고 
    /// 결과 값이 있을 시 화면출력 및 리포팅 출력을 함.
    /// 이 프로젝트가 주체이며 R744SystemCore가 core library가 되는 프로젝트임.
    /// </summary>
    public partial class BoosterMain : Form
    {
        #region CONSTRUCTOR

        /// <summary>
        /// Moves every control except menuStrip2 and panel1 into panel1, which fills the form with
        /// AutoScroll on, so the menu stays at the top while the rest scrolls inside the panel.
        /// Controls are matched by Name, so another control with either name would stay on the
        /// form.
        /// </summary>
        public void fixLayout()
        {
            // Layout is suspended on both containers so they are not laid out again after each
            // reparenting and docking change.
            this.menuStrip2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.menuStrip2.Parent = this;
            this.menuStrip2.Dock = DockStyle.Top;
            this.panel1.Parent = this;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.AutoScroll = true;

            // The loop runs over a copy of this.Controls because moving a control to another
            // parent removes it from this.Controls, and changing a collection while enumerating it
            // directly breaks the enumeration.
            foreach (Control c in new ArrayList(this.Controls))
            {
                if (c.Name != menuStrip2.Name && c.Name != panel1.Name)
                {
                    // Setting Parent moves the control into panel1, so from then on its Location
                    // is measured from panel1's corner and scrolls with the panel.
                    c.Parent = panel1;
                    panel1.Controls.Add(c);
                }
            }
        }

        /// <summary>
        /// Switches the LT-side inputs on or off as one group. Besides the fields with LT in their
        /// names, the group holds edSubcool, edMTevap, edReceiverPress and edMTdesuper, the
        /// radScrollLT/radStreamLT pair and both LT model grids, so disabling the LT side also
        /// locks those fields.
        /// </summary>
        private void enableDisableLTInputParameters(bool status)
        {
            edLTduty.Enabled = status;
            edLTevap.Enabled = status;
            edLTsuperheat.Enabled = status;
            edLTgain.Enabled = status;
            edSubcool.Enabled = status;
            edMTevap.Enabled = status;
            edReceiverPress.Enabled = status;
            edMTdesuper.Enabled = status;
            radScrollLT.Enabled = status;
            radStreamLT.Enabled = status;
            boxLTvariable.Enabled = status;
            boxLTfixed.Enabled = status;
        }

        /// <summary>
        /// Switches the MT-side inputs on or off together. The MT model grids are not part of this
        /// group, and edMTevap belongs to the LT group instead.
        /// </summary>
        private void enableDisableMTInputParameters(bool status)
        {
            edMTduty.Enabled = status;
            edMTsuperheat.Enabled = status;
            edMTgain.Enabled = status;
            edHighPress.Enabled = status;
            edCoolgas.Enabled = status;
            edHeatRecovery.Enabled = status;
        }

        #endregion //CONSTRUCTOR

        #region EXCELREPORT
        /// <summary>
        /// Menu entry for the Excel export; the checks and the dialog are in createExcelReporting.
        /// </summary>
        private void exportDataInExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            createExcelReporting();
        }

        /// <summary>
        /// Exports only while outputGroup is visible, which marks that a calculation has produced
        /// output; refreshPage hides it again. Otherwise the user gets a message and no dialog
        /// opens.
        /// </summary>
        private void createExcelReporting()
        {
            if (!outputGroup.Visible)
            {
                MessageBox.Show(Properties.Resources.ReportSelectFirstLTMT);
            }
            else
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "Excel files (*.xls or .xlsx)|.xls;*.xlsx";
                saveFileDialog1.FileName = "export.xlsx";
                if (saveFileDialog1.ShowDialog() != DialogResult.Cancel)
                {
                    // The workbook is built by exportTool from the form title and a caption that
                    // joins the product text with _softwareVersion and _dbVersion. It is built
                    // only after a file has been chosen, so cancelling does no export work.
                    SLDocument outDocument = exportTool.exportBooster2Excel(this.Text, ("Select R744 System Calculator " + _softwareVersion + " " + _dbVersion) ?? ""); ;
                    string fileNamePath = saveFileDialog1.FileName;
                    // Saving happens only when a path was chosen and exportTool returned a
                    // document; if either is missing the method ends without any message.
                    if (fileNamePath != "" && outDocument != null)
                    {
                        outDocument.SaveAs(fileNamePath);
                        MessageBox.Show(Properties.Resources.ReportSuccessfullySaved + ".");
                    }
                }
            }
        }
        #endregion //EXCELREPORT

        #region PDFREPORT
        /// <summary>
        /// Same precondition as the Excel export: no report unless outputGroup shows results. The
        /// PDF is produced from a template shipped beside the executable, with cud and cpd passed
        /// in for the user and project details.
        /// </summary>
        private void createPDFReporting()
        {
            if (!outputGroup.Visible)
            {
                MessageBox.Show(Properties.Resources.ReportSelectFirstLTMT);
            }
            else
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "Pdf file|*.pdf";
                if (saveFileDialog1.ShowDialog() != DialogResult.Cancel)
                {
                    // The wait cursor stays on for the template copy and the export, and it is set
                    // back to the default only after both streams are closed.
                    _cursorManager.Set(this, Cursors.WaitCursor);

                    // Taking the folder of the running assembly rather than the current directory
                    // keeps the template lookup independent of where the program was started.
                    string executingFolder = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // The template must exist under a Resources subfolder next to the assembly, or
                    // the FileStream below throws FileNotFoundException.
                    string templateFilePDFPath = executingFolder + @"\Resources\en_reporttemplate.pdf";


                    string fileNamePath = saveFileDialog1.FileName;
                    // The template is opened read-only and may be shared for reading. The output
                    // is opened with FileMode.Create, which overwrites an existing file, and with
                    // FileShare.None, so no other process can open it during the export. Both
                    // using blocks close their streams before the cursor is reset.
                    using (Stream sourceStream = new FileStream(templateFilePDFPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (Stream outStream = new FileStream(fileNamePath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        exportTool.exportBooster2PDF(cud, cpd, sourceStream, outStream, executingFolder);
                    }

                    _cursorManager.Set(this, Cursors.Default);
                    MessageBox.Show(Properties.Resources.ReportSuccessfullySaved);
                }
            }
        }
        #endregion //PDFREPORT

        #region DATABASE

        /// <summary>
        /// Fills cpd from projectdetails.xml, a relative path that is resolved against the
        /// process's current directory. The file holds a serialized ArrayList of "key:value"
        /// strings, and only their position matters: index 0 is the project name, 1 and 2 are
        /// address lines, then contact, email, telephone, remarks, postal zip code and country at
        /// index 8. Further entries are ignored, and without the file cpd is left untouched.
        /// </summary>
        private void loadProjectDetails()
        {
            string fileName = "projectdetails.xml";
            if (System.IO.File.Exists(fileName))
            {
                XmlSerializer xs = new XmlSerializer(typeof(ArrayList));
                StreamReader sr = new StreamReader(fileName);

                // Deserialiing the list
                ArrayList inputParamsList = (ArrayList)xs.Deserialize(sr);
                sr.Close();

                for (int i = 0; i < inputParamsList.Count; i++)
                {
                    // Splits on every colon and uses only segment [1], so a value must not contain
                    // a colon: "Remarks:see plan: B" keeps only "see plan". An entry with no colon
                    // gives a one-element array, and rowEntry[1] then throws
                    // IndexOutOfRangeException.
                    string[] rowEntry = inputParamsList[i].ToString().Split(':');
                    switch (i)
                    {
                        case 0:
                            cpd.currentProjectName = rowEntry[1].ToString();
                            break;
                        case 1:
                            cpd.currentProjectAddress1 = rowEntry[1].ToString();
                            break;
                        case 2:
                            cpd.currentProjectAddress2 = rowEntry[1].ToString();
                            break;
                        case 3:
                            cpd.currentProjectContact = rowEntry[1].ToString();
                            break;
                        case 4:
                            cpd.currentProjectEmail = rowEntry[1].ToString();
                            break;
                        case 5:
                            cpd.currentProjectTelephone = rowEntry[1].ToString();
                            break;
                        case 6:
                            cpd.currentProjectRemarks = rowEntry[1].ToString();
                            break;
                        case 7:
                            cpd.currentProjectPostalZipCode = rowEntry[1].ToString();
                            break;
                        case 8:
                            cpd.currentProjectCountry = rowEntry[1].ToString();
                            break;
                        default:
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Fills cud from the userdetails.xml entry that belongs to the current Windows account.
        /// The file deserializes to CurrentUserDetails, whose usersList holds one ArrayList of
        /// "key:value" strings per user. If the file is missing or no entry matches, cud keeps its
        /// previous values.
        /// </summary>
        private void loadUserDetails()
        {
            string fileName = "userdetails.xml";
            string user = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            // Builds the full path: the local application data folder, then a folder named after
            // Application.ProductName, then userdetails.xml.
            fileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + Application.ProductName;
            string userXmlFile = "userdetails.xml";
            fileName = fileName + "\\" + userXmlFile;
            ArrayList listUserDetails = new ArrayList();
            ArrayList userEntry = new ArrayList();
            ArrayList tmpUserEntry2 = new ArrayList();
            if (System.IO.File.Exists(fileName))
            {
                XmlSerializer xs = new XmlSerializer(typeof(CurrentUserDetails));
                StreamReader sr = new StreamReader(fileName);

                // Deserialiing the list
                CurrentUserDetails inputParamsList = (CurrentUserDetails)xs.Deserialize(sr);
                sr.Close();

                // Each stored user contributes at most its first 10 entries (indexes 0 to 9). The
                // login comparison uses ToUpper on both sides, so "Domain\User" and "DOMAIN\USER"
                // match. When several users match, the last one wins because tmpUserEntry2 is
                // overwritten on each match.
                for (int i = 0; i < inputParamsList.usersList.Count; i++)
                {
                    bool foundUser = false;
                    userEntry = new ArrayList();
                    CurrentUserDetails tmpUserEntry1 = new CurrentUserDetails();
                    ArrayList storedUserEntry = (ArrayList)inputParamsList.usersList[i];
                    for (int j = 0; j < storedUserEntry.Count; j++)
                    {
                        string[] rowEntry = storedUserEntry[j].ToString().Split(':');
                        switch (j)
                        {
                            case 0:
                                userEntry.Add(storedUserEntry[j]);
                                if (rowEntry[1].ToUpper().Equals(user.ToUpper())) foundUser = true;
                                break;
                            case 1:
                                userEntry.Add(storedUserEntry[j]);
                                break;
                            case 2:
                                userEntry.Add(storedUserEntry[j]);
                                break;
                            case 3:
                                userEntry.Add(storedUserEntry[j]);
                                break;
                            case 4:
                                userEntry.Add(storedUserEntry[j]);
                                break;
                            case 5:
                                userEntry.Add(storedUserEntry[j]);
                                break;
                            case 6:
                                userEntry.Add(storedUserEntry[j]);
                                break;
                            case 7:
                                userEntry.Add(storedUserEntry[j]);
                                break;
                            case 8:
                                userEntry.Add(storedUserEntry[j]);
                                break;
                            case 9:
                                userEntry.Add(storedUserEntry[j]);
                                break;
                            default:
                                break;
                        }
                    }
                    listUserDetails.Add(userEntry);
                    if (foundUser)
                    {
                        tmpUserEntry2 = userEntry;
                    }
                }
            }

            // Fields are applied only when a matching user was found. The mapping is by position:
            // login, user name, three address lines, contact, email, telephone, postal zip code
            // and country at index 9. Only the text between the first and second colon is kept.
            if (tmpUserEntry2.Count > 0)
            {
                for (int i = 0; i < tmpUserEntry2.Count; i++)
                {
                    string[] rowEntry = tmpUserEntry2[i].ToString().Split(':');
                    switch (i)
                    {
                        case 0:
                            cud.currentLoginUser = rowEntry[1].ToString();
                            break;
                        case 1:
                            cud.currentUserName = rowEntry[1].ToString();
                            break;
                        case 2:
                            cud.currentUserAddress1 = rowEntry[1].ToString();
                            break;
                        case 3:
                            cud.currentUserAddress2 = rowEntry[1].ToString();
                            break;
                        case 4:
                            cud.currentUserAddress3 = rowEntry[1].ToString();
                            break;
                        case 5:
                            cud.currentUserContact = rowEntry[1].ToString();
                            break;
                        case 6:
                            cud.currentUserEmail = rowEntry[1].ToString();
                            break;
                        case 7:
                            cud.currentUserTelephone = rowEntry[1].ToString();
                            break;
                        case 8:
                            cud.currentUserPostalZipCode = rowEntry[1].ToString();
                            break;
                        case 9:
                            cud.currentUserCountry = rowEntry[1].ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #endregion //DATABASE

        #region INPUT_DATA
        /// <summary>
        /// Refresh page to default state.
        /// </summary>
        private void refreshPage()
        {
            //refresh data / information
            loadDefaultValues();
            //reinit
            Setup(_data);
            //reset some flags and panels
            hasDocumentLoaded = false;
            // The parameter panel is hidden and its toggle button disabled.
            // updateLabelShowTempButton below then sets the button text to match the hidden panel.
            btnShowTemp.Enabled = false;
            tempPanel.Visible = false;

            // Hiding outputGroup also blocks the Excel and PDF exports, which refuse to run while
            // it is hidden. chkIncludePC stays disabled until openAndLoadProjectFile enables it
            // for suitable selections.
            outputGroup.Visible = false;
            grpPCCalcData.Visible = false;
            chkIncludePC.Enabled = false;

            updateLabelShowTempButton();

            // Numeric fields go back to their defaults, and inputParams is refreshed with them.
            reInitParametersFields();
            // An empty currentDocument together with hasDocumentLoaded being false marks the page
            // as not tied to any file.
            currentDocument = "";

            //set to null error widget managers
            mtSideManager.ClearError();
            // Along with the MT manager above, the LT and PC managers drop their error markers, so
            // no validation error from the previous inputs remains.
            ltSideManager.ClearError();
            pcSideManager.ClearError();

            // Cleared after the resets. The value changes above can raise ValueChanged on
            // NumericUpDown controls, and where the dirty tracker is attached that sets _isDirty.
            _isDirty = false;

            this.Refresh();
        }

        /// <summary>
        /// Restores the default inputs. Each value must lie within the control's Minimum and
        /// Maximum, because NumericUpDown.Value throws ArgumentOutOfRangeException otherwise.
        /// </summary>
        private void reInitParametersFields()
        {
            edLTduty.Value = 20;
            edLTevap.Value = -35;
            edLTsuperheat.Value = 10;
            edLTgain.Value = 0;
            edSubcool.Value = 0;
            edMTevap.Value = -5;
            edReceiverPress.Value = 40;
            edMTdesuper.Value = 0;
            edMTduty.Value = 100;
            // lblT8 mirrors edMTevap, so it is set right after edMTevap gets its default of -5 and
            // shows that value through formatNumber.
            lblT8.Text = formatNumber((double)edMTevap.Value, 2, 0);
            edMTsuperheat.Value = 10;
            edMTgain.Value = 0;
            edHighPress.Value = 90;
            edCoolgas.Value = 35;
            edHeatRecovery.Value = 0;

            edPCSuperheat.Value = 10;
            edPCPercentMassFlowRate.Value = 100;
            // Ends by copying every field into inputParams, so the tracked inputs match the
            // controls without waiting for change events.
            updateInputParameters();
        }

        /// <summary>
        /// Update input parameters object for tracking inputs by the user
        /// </summary>
        private void updateInputParameters()
        {
            // Copies each NumericUpDown value, cast from decimal to double, into inputParams.
            // Several pairs do not share a name: edLTgain feeds LT_SuctionSuperHeat, edSubcool
            // feeds LT_HXSubCooling, edMTgain feeds MT_SuctionSuperHeat, edHighPress feeds
            // GasCoolerOrCondensingPressure and edPCPercentMassFlowRate feeds
            // ParallelCompressionRatio. Renaming a control therefore needs the matching line here.
            inputParams.LT_RequiredEvapCapacity = (double)edLTduty.Value;
            inputParams.LT_EvaporatingTemperature = (double)edLTevap.Value;
            inputParams.LT_EvaporatorSuperHeat = (double)edLTsuperheat.Value;
            inputParams.LT_SuctionSuperHeat = (double)edLTgain.Value;
            inputParams.LT_HXSubCooling = (double)edSubcool.Value;
            inputParams.MT_EvaporatingTemperature = (double)edMTevap.Value;
            inputParams.ReceiverAbsPresssure = (double)edReceiverPress.Value;
            inputParams.DeSuperHeating = (double)edMTdesuper.Value;
            inputParams.MT_RequiredEvapCapacity = (double)edMTduty.Value;

            inputParams.MT_EvaporatorSuperHeat = (double)edMTsuperheat.Value;
            inputParams.MT_SuctionSuperHeat = (double)edMTgain.Value;
            inputParams.GasCoolerOrCondensingPressure = (double)edHighPress.Value;
            inputParams.CoolGasOrLiquidTemperature = (double)edCoolgas.Value;
            inputParams.HeatRecovery = (double)edHeatRecovery.Value;

            inputParams.PC_SuctionSuperHeat = (double)edPCSuperheat.Value;
            inputParams.ParallelCompressionRatio = (double)edPCPercentMassFlowRate.Value;
        }

        /// <summary>
        /// Only Side.LowTemp has any effect. The LT change handler is run directly with a null
        /// sender and null arguments, so it must accept nulls. Clearing both LT click flags means a
        /// later save writes no LT model selections, because saveFileDialog1_FileOk records a
        /// selection only when its flag is set.
        /// </summary>
        private void forceIgnoreSide(R744SystemCore.Side side)
        {
            if (side == R744SystemCore.Side.LowTemp)
            {
                edLTduty.Value = 0; // so that the widget manager detects it as ignored
                LTInputDataChanged(null, null);
                ltSideManager.removeModels();
                ltVariableHasBeenClicked = false;
                ltFixedHasBeenClicked = false;
            }
        }
        #endregion //INPUT_DATA

        #region PROJECT_FILE_HANDLING

        /// <summary>
        /// Update label of parameters show/hide button.
        /// </summary>
        private void updateLabelShowTempButton()
        {
            // The label follows tempPanel.Visible, so call this after every change to that
            // visibility.
            if (tempPanel.Visible)
            {
                btnShowTemp.Text = Properties.Resources.HideTemperatureLbl;
            }
            else
            {
                btnShowTemp.Text = Properties.Resources.ShowTemperatureLbl;
            }
        }

        /// <summary>
        /// Open project to load data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveDataToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Shows openFileDialog1 and loads only when the user confirms with OK.
            // openAndLoadProjectFile reads the chosen name back from openFileDialog1.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                openAndLoadProjectFile();
            }
        }

        /// <summary>
        /// File dialog (to save project file) Ok has been pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs when the save dialog is confirmed and gathers the whole page into one
            // SaveXMLItem. systemType and templateVersion 600 are exactly what
            // openAndLoadProjectFile checks before loading, so a change to either here needs the
            // same change there.
            SaveXMLItem items = new SaveXMLItem();

            // the list that will be serialized
            ArrayList thisParamsList = new ArrayList();
            ArrayList thisMTParamsList = new ArrayList();
            ArrayList thisPCParamsList = new ArrayList();

            items.systemType = Enums.System.Booster.ToString();
            items.templateVersion = 600;

            //LT min fixed inputs
            foreach (Control control in pnl_TLControls.Controls)
            {
                // Only direct children of pnl_TLControls are visited, since Controls is not
                // recursive. A control tagged "paramlist" is cast to NumericUpDown, so only
                // NumericUpDown controls may carry that tag. A control named X holding 20 is saved
                // as "X:20".
                if ((string)control.Tag == "paramlist")
                {
                    NumericUpDown edtBox = (NumericUpDown)control;
                    thisParamsList.Add(control.Name + ":" + edtBox.Value);
                }
            }
            items.listLTParam = thisParamsList;

            if (ltVariableHasBeenClicked)
            {
                // A row index at or beyond the model count is the extra row after the last model
                // and is stored as "None". Example: with three models in listLTvariable, rows 0 to
                // 2 save a model name and row 3 saves "None".
                if (boxLTvariable.CurrentRow.Index >= listLTvariable.Count)
                {
                    items.selLTVar = "None";
                }
                else
                {
                    // The selection is stored by the modelName of the row's comp as a BaseModel,
                    // and loading searches the grid for that same name.
                    items.selLTVar = (listLTvariable[boxLTvariable.CurrentRow.Index].comp as BaseModel).modelName;
                }
            }

            if (ltFixedHasBeenClicked)
            {
                if (boxLTfixed.CurrentRow.Index >= listLTfixed.Count)
                {
                    items.selLTFix = "None";
                }
                else
                {
                    items.selLTFix = (listLTfixed[boxLTfixed.CurrentRow.Index].comp as BaseModel).modelName;
                }
            }

            // Stored as text: "Scroll" when radScrollLT is checked, otherwise "Stream".
            items.selScrollStreamLT = radScrollLT.Checked ? "Scroll" : "Stream";

            //MT min fixed inputs
            foreach (Control control in grpMT.Controls)
            {
                // Same rules as the LT loop, applied to the direct children of grpMT.
                if ((string)control.Tag == "paramlist")
                {
                    NumericUpDown edtBox = (NumericUpDown)control;
                    thisMTParamsList.Add(control.Name + ":" + edtBox.Value);
                }
            }
            items.listMTParam = thisMTParamsList;

            // MT selections follow the same "None" or model-name scheme as the LT grids, and each
            // one is written only if its grid was clicked.
            if (mtVariableHasBeenClicked)
            {
                if (boxMTvariable.CurrentRow.Index >= listMTvariable.Count)
                {
                    items.selMTVar = "None";
                }
                else
                {
                    items.selMTVar = (listMTvariable[boxMTvariable.CurrentRow.Index].comp as BaseModel).modelName;
                }
            }
            if (mtFixedHasBeenClicked)
            {
                if (boxMTfixed.CurrentRow.Index >= listMTfixed.Count)
                {
                    items.selMTFix = "None";
                }
                else
                {
                    items.selMTFix = (listMTfixed[boxMTfixed.CurrentRow.Index].comp as BaseModel).modelName;
                }
            }

            // isPCChecked and summary.OverallSystemCop are written in every case. The PC
            // parameters and PC model selections are written only when parallel compression is on;
            // otherwise those SaveXMLItem fields are not set here.
            items.isParallelCompression = isPCChecked;
            items.overallSystemCOPwoPC = summary.OverallSystemCop;

            if (isPCChecked)
            {
                foreach (Control control in grpPCInputdata.Controls)
                {
                    if ((string)control.Tag == "paramlist")
                    {
                        NumericUpDown edtBox = (NumericUpDown)control;
                        thisPCParamsList.Add(control.Name + ":" + edtBox.Value);
                    }
                }

                items.listPCParam = thisPCParamsList;

                if (pcVariableHasBeenClicked)
                {
                    if (boxPCVar.CurrentRow.Index >= listPCVariable.Count)
                    {
                        items.selPCVar = "None";
                    }
                    else
                    {
                        items.selPCVar = (listPCVariable[boxPCVar.CurrentRow.Index].comp as BaseModel).modelName;
                    }
                }
                if (pcFixedHasBeenClicked)
                {
                    if (boxPCFixed.CurrentRow.Index >= listPCFixed.Count)
                    {
                        items.selPCFix = "None";
                    }
                    else
                    {
                        items.selPCFix = (listPCFixed[boxPCFixed.CurrentRow.Index].comp as BaseModel).modelName;
                    }
                }
            }

            // The project details go in as 11 plain values in a fixed order, and
            // openAndLoadProjectFile reads them back by index 0 to 10. This layout includes
            // currentCustomerName and currentProjectAddress3 and has no "key:" prefixes, so it
            // differs from projectdetails.xml.
            ArrayList tmpProjDetList = new ArrayList();
            tmpProjDetList.Add(cpd.currentProjectName);
            tmpProjDetList.Add(cpd.currentCustomerName);
            tmpProjDetList.Add(cpd.currentProjectAddress1);
            tmpProjDetList.Add(cpd.currentProjectAddress2);
            tmpProjDetList.Add(cpd.currentProjectAddress3);
            tmpProjDetList.Add(cpd.currentProjectContact);
            tmpProjDetList.Add(cpd.currentProjectEmail);
            tmpProjDetList.Add(cpd.currentProjectTelephone);
            tmpProjDetList.Add(cpd.currentProjectRemarks);
            tmpProjDetList.Add(cpd.currentProjectPostalZipCode);
            tmpProjDetList.Add(cpd.currentProjectCountry);

            // The user details go in as nine values, read back by index 0 to 8. Unlike
            // userdetails.xml there is no login entry, so index 0 here is the user name.
            ArrayList tmpLoginDetList = new ArrayList();
            tmpLoginDetList.Add(cud.currentUserName);
            tmpLoginDetList.Add(cud.currentUserAddress1);
            tmpLoginDetList.Add(cud.currentUserAddress2);
            tmpLoginDetList.Add(cud.currentUserAddress3);
            tmpLoginDetList.Add(cud.currentUserContact);
            tmpLoginDetList.Add(cud.currentUserEmail);
            tmpLoginDetList.Add(cud.currentUserTelephone);
            tmpLoginDetList.Add(cud.currentUserPostalZipCode);
            tmpLoginDetList.Add(cud.currentUserCountry);

            items.projectDetails = tmpProjDetList;
            items.userDetails = tmpLoginDetList;
            SaveValues(saveFileDialog1, items);
        }

        /// <summary>
        /// Save the data file.
        /// </summary>
        /// <param name="fileDialog"></param>
        /// <param name="s"></param>
        public void SaveValues(SaveFileDialog fileDialog, SaveXMLItem s)
        {
            // settingsList
            XmlSerializer xs = new XmlSerializer(typeof(SaveXMLItem));
            // File.Create creates the file or empties an existing one, so the previous content is
            // replaced. currentDocument, hasDocumentLoaded and _isDirty are updated only after
            // Serialize and Close return, so an exception while writing leaves them unchanged.
            string fileName = fileDialog.FileName;
            FileStream wr = System.IO.File.Create(fileName);
            xs.Serialize(wr, s);
            wr.Close();
            MessageBox.Show(Properties.Resources.ReportSuccessfullySaved);
            currentDocument = fileName;
            hasDocumentLoaded = true;
            _isDirty = false;
        }

        /// <summary>
        /// refreshPage runs first, so any value or selection the file lacks keeps its default, and
        /// the page is reset even when the file is then rejected. Numeric values are restored
        /// first, then the LT, MT and PC grid selections, then chkIncludePC.
        /// </summary>
        private void openAndLoadProjectFile()
        {
            _cursorManager.Set(this, Cursors.WaitCursor);

            refreshPage();

            XmlSerializer xs = new XmlSerializer(typeof(SaveXMLItem));
            StreamReader sr = new StreamReader(openFileDialog1.FileName);

            // Deserialiing the list
            SaveXMLItem inputParamsList = (SaveXMLItem)xs.Deserialize(sr);
            sr.Close();

            // A non-zero templateVersion must be exactly 600 and systemType must be Booster, or
            // loading stops with a message. A zero version counts as an older file: a warning is
            // shown and loading goes on.
            if (inputParamsList.templateVersion != 0)
            {
                if (!inputParamsList.templateVersion.Equals(600))
                {
                    MessageBox.Show(Properties.Resources.ProjectVersionNotMatch);
                    _cursorManager.Set(this, Cursors.Default);
                    // The cursor is restored before each early return, because the reset at the
                    // end of the method does not run then.
                    return;
                }
                if (!inputParamsList.systemType.Equals(Enums.System.Booster.ToString()))
                {
                    MessageBox.Show(string.Format(Properties.Resources.ProjectSystemNotMatch, Enums.System.Booster.ToString()));
                    _cursorManager.Set(this, Cursors.Default);
                    return;
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.ProjectOutOfDate);
            }
            // reading all params variables from each of the list fields
            var listLT = inputParamsList.listLTParam;
            var listMT = inputParamsList.listMTParam;
            var listPC = inputParamsList.listPCParam;

            ArrayList listProjectDet = inputParamsList.projectDetails;
            // Details are read only when the list has entries, and then all 11 indexes are read,
            // so a list of 1 to 10 entries throws ArgumentOutOfRangeException. Null entries become
            // empty strings.
            if (listProjectDet.Count > 0)
            {
                cpd.currentProjectName = (listProjectDet[0] == null) ? "" : listProjectDet[0].ToString();
                cpd.currentCustomerName = (listProjectDet[1] == null) ? "" : listProjectDet[1].ToString();
                cpd.currentProjectAddress1 = (listProjectDet[2] == null) ? "" : listProjectDet[2].ToString();
                cpd.currentProjectAddress2 = (listProjectDet[3] == null) ? "" : listProjectDet[3].ToString();
                cpd.currentProjectAddress3 = (listProjectDet[4] == null) ? "" : listProjectDet[4].ToString();
                cpd.currentProjectContact = (listProjectDet[5] == null) ? "" : listProjectDet[5].ToString();
                cpd.currentProjectEmail = (listProjectDet[6] == null) ? "" : listProjectDet[6].ToString();
                cpd.currentProjectTelephone = (listProjectDet[7] == null) ? "" : listProjectDet[7].ToString();
                cpd.currentProjectRemarks = (listProjectDet[8] == null) ? "" : listProjectDet[8].ToString();
                cpd.currentProjectPostalZipCode = (listProjectDet[9] == null) ? "" : listProjectDet[9].ToString();
                cpd.currentProjectCountry = (listProjectDet[10] == null) ? "" : listProjectDet[10].ToString();
            }

            ArrayList listUserDet = inputParamsList.userDetails;
            // Same rule for the user details, with nine indexes in the order
            // saveFileDialog1_FileOk writes them.
            if (listUserDet.Count > 0)
            {
                cud.currentUserName = (listUserDet[0] == null) ? "" : listUserDet[0].ToString();
                cud.currentUserAddress1 = (listUserDet[1] == null) ? "" : listUserDet[1].ToString();
                cud.currentUserAddress2 = (listUserDet[2] == null) ? "" : listUserDet[2].ToString();
                cud.currentUserAddress3 = (listUserDet[3] == null) ? "" : listUserDet[3].ToString();
                cud.currentUserContact = (listUserDet[4] == null) ? "" : listUserDet[4].ToString();
                cud.currentUserEmail = (listUserDet[5] == null) ? "" : listUserDet[5].ToString();
                cud.currentUserTelephone = (listUserDet[6] == null) ? "" : listUserDet[6].ToString();
                cud.currentUserPostalZipCode = (listUserDet[7] == null) ? "" : listUserDet[7].ToString();
                cud.currentUserCountry = (listUserDet[8] == null) ? "" : listUserDet[8].ToString();
            }

            // LT values are restored by name. Find also searches nested children, but the indexer
            // looks only at direct children of pnl_TLControls, which matches how the save loop
            // writes them. Names no longer on the panel are skipped, and a value outside the
            // control's range makes the assignment throw.
            for (int i = 0; i < listLT.Count; i++)
            {
                string[] rowEntry = listLT[i].ToString().Split(':');
                if (pnl_TLControls.Controls.Find(rowEntry[0].ToString(), true).Length != 0)
                {
                    ((NumericUpDown)pnl_TLControls.Controls[rowEntry[0]]).Value = decimal.Parse(rowEntry[1].ToString());
                }
            }

            // Same restore by name for grpMT.
            for (int i = 0; i < listMT.Count; i++)
            {
                string[] rowEntry = listMT[i].ToString().Split(':');
                if (grpMT.Controls.Find(rowEntry[0].ToString(), true).Length != 0)
                {
                    ((NumericUpDown)grpMT.Controls[rowEntry[0]]).Value = decimal.Parse(rowEntry[1].ToString());
                }
            }

            // Both radios are set from the single stored string; a missing value leaves both
            // unchecked.
            radScrollLT.Checked = inputParamsList.selScrollStreamLT == "Scroll";
            radStreamLT.Checked = inputParamsList.selScrollStreamLT == "Stream";

            // Each selection is replayed by calling the grid's CellClick handler with the saved
            // row and then moving CurrentCell, because setting CurrentCell from code does not
            // raise CellClick. A null value means the grid was not clicked before saving. If the
            // saved name matches no model, no row is selected and the flag stays false.
            if (inputParamsList.selLTVar != null)
            {
                if ("None" == inputParamsList.selLTVar)
                {
                    // "None" maps to row index listLTvariable.Count, the extra row after the
                    // models, so the grid needs that row or Rows throws.
                    boxLTvariable_CellClick(boxLTvariable, new DataGridViewCellEventArgs(0, listLTvariable.Count));
                    boxLTvariable.CurrentCell = boxLTvariable.Rows[listLTvariable.Count].Cells[0];
                }
                else
                {
                    for (int j = 0; j < listLTvariable.Count; j++)
                    {
                        if ((listLTvariable[j].comp as BaseModel).modelName == inputParamsList.selLTVar)
                        {
                            boxLTvariable_CellClick(boxLTvariable, new DataGridViewCellEventArgs(0, j));
                            boxLTvariable.CurrentCell = boxLTvariable.Rows[j].Cells[0];
                            ltVariableHasBeenClicked = true;
                            break;
                        }
                    }
                }
            }

            if (inputParamsList.selLTFix != null)
            {
                if ("None" == inputParamsList.selLTFix)
                {
                    boxLTfixed_CellClick(boxLTfixed, new DataGridViewCellEventArgs(0, listLTfixed.Count));
                    boxLTfixed.CurrentCell = boxLTfixed.Rows[listLTfixed.Count].Cells[0];
                }
                else
                {
                    for (int j = 0; j < listLTfixed.Count; j++)
                    {
                        if ((listLTfixed[j].comp as BaseModel).modelName == inputParamsList.selLTFix)
                        {
                            boxLTfixed_CellClick(boxLTfixed, new DataGridViewCellEventArgs(0, j));
                            boxLTfixed.CurrentCell = boxLTfixed.Rows[j].Cells[0];
                            ltFixedHasBeenClicked = true;
                            break;
                        }
                    }
                }
            }

            // The MT grids use the same replay. On the "None" path mtVariableHasBeenClicked is
            // also set, so a later save writes "None" again.
            if (inputParamsList.selMTVar != null)
            {
                if ("None" == inputParamsList.selMTVar)
                {
                    boxMTvariable_CellClick(boxMTvariable, new DataGridViewCellEventArgs(0, listMTvariable.Count)); // the last item index is used to determine whether none is selected, hack to make sure the last item must be NONE
                    boxMTvariable.CurrentCell = boxMTvariable.Rows[listMTvariable.Count].Cells[0]; // the last item index is used to determine whether none is selected, hack to make sure the last item must be NONE
                    mtVariableHasBeenClicked = true;
                }
                else
                {
                    for (int j = 0; j < listMTvariable.Count; j++)
                    {
                        if ((listMTvariable[j].comp as BaseModel).modelName == inputParamsList.selMTVar)
                        {
                            boxMTvariable_CellClick(boxMTvariable, new DataGridViewCellEventArgs(0, j));
                            boxMTvariable.CurrentCell = boxMTvariable.Rows[j].Cells[0];
                            mtVariableHasBeenClicked = true;
                            break;
                        }
                    }
                }
            }

            if (inputParamsList.selMTFix != null)
            {
                if ("None" == inputParamsList.selMTFix)
                {
                    boxMTfixed_CellClick(boxMTfixed, new DataGridViewCellEventArgs(0, listMTfixed.Count));
                    boxMTfixed.CurrentCell = boxMTfixed.Rows[listMTfixed.Count].Cells[0];
                    boxMTfixed.Refresh();
                }
                else
                {
                    for (int j = 0; j < listMTfixed.Count; j++)
                    {
                        if ((listMTfixed[j].comp as BaseModel).modelName == inputParamsList.selMTFix)
                        {
                            boxMTfixed_CellClick(boxMTfixed, new DataGridViewCellEventArgs(0, j));
                            boxMTfixed.CurrentCell = boxMTfixed.Rows[j].Cells[0];
                            mtFixedHasBeenClicked = true;
                            break;
                        }
                    }
                }
            }

            // PC is restored only when the file says parallel compression was on. isPCChecked is
            // set before the PC values and grids are restored, and the values use the same name
            // lookup on grpPCInputdata.
            if (inputParamsList.isParallelCompression)
            {
                isPCChecked = true;
                for (int i = 0; i < listPC.Count; i++)
                {
                    string[] rowEntry = listPC[i].ToString().Split(':');
                    if (grpPCInputdata.Controls.Find(rowEntry[0].ToString(), true).Length != 0)
                    {
                        ((NumericUpDown)grpPCInputdata.Controls[rowEntry[0]]).Value = decimal.Parse(rowEntry[1].ToString());
                    }
                }

                if (inputParamsList.selPCVar != null)
                {
                    if ("None" == inputParamsList.selPCVar)
                    {
                        boxPCVar_CellClick(boxPCVar, new DataGridViewCellEventArgs(0, listPCVariable.Count)); // the last item index is used to determine whether none is selected, hack to make sure the last item must be NONE
                        boxPCVar.CurrentCell = boxPCVar.Rows[listPCVariable.Count].Cells[0]; // the last item index is used to determine whether none is selected, hack to make sure the last item must be NONE
                    }
                    else
                    {
                        for (int j = 0; j < listPCVariable.Count; j++)
                        {
                            if ((listPCVariable[j].comp as BaseModel).modelName == inputParamsList.selPCVar)
                            {
                                boxPCVar_CellClick(boxPCVar, new DataGridViewCellEventArgs(0, j));
                                boxPCVar.CurrentCell = boxPCVar.Rows[j].Cells[0];
                                pcVariableHasBeenClicked = true;
                                break;
                            }
                        }
                    }
                }

                if (inputParamsList.selPCFix != null)
                {
                    if ("None" == inputParamsList.selPCFix)
                    {
                        boxPCFixed_CellClick(boxPCFixed, new DataGridViewCellEventArgs(0, listPCFixed.Count));
                        boxPCFixed.CurrentCell = boxPCFixed.Rows[listPCFixed.Count].Cells[0];
                    }
                    else
                    {
                        for (int j = 0; j < listPCFixed.Count; j++)
                        {
                            if ((listPCFixed[j].comp as BaseModel).modelName == inputParamsList.selPCFix)
                            {
                                boxPCFixed_CellClick(boxPCFixed, new DataGridViewCellEventArgs(0, j));
                                boxPCFixed.CurrentCell = boxPCFixed.Rows[j].Cells[0];
                                pcFixedHasBeenClicked = true;
                                break;
                            }
                        }
                    }
                }
            }

            // The include-PC option is enabled when the file has both MT selections and either
            // both LT selections or an LT side that boosterSystem reports as ignored. Example: a
            // file with selMTVar and selMTFix but no LT selections enables it only if the LT side
            // is ignored.
            chkIncludePC.Enabled = inputParamsList.selMTFix != null && inputParamsList.selMTVar != null &&
                ((inputParamsList.selLTVar != null && inputParamsList.selLTFix != null) ||
                boosterSystem.isSideIgnored(R744SystemCore.Side.LowTemp));

            // Checked is taken from the file even when the box has just been disabled.
            chkIncludePC.Checked = inputParamsList.isParallelCompression;

            // Set last, so a file rejected earlier leaves currentDocument empty, as refreshPage
            // set it.
            hasDocumentLoaded = true;
            currentDocument = openFileDialog1.FileName;
            _cursorManager.Set(this, Cursors.Default);
        }
        #endregion //PROJECT_FILE_HANDLING

        #region HANDLE_UNSAVED_CHANGES
        /// <summary>
        /// Each tracker sets _isDirty for any change in its kind of control.
        /// AssignHandlersForControlCollection attaches them, and refreshPage and SaveValues clear
        /// the flag.
        /// </summary>
        private void SimpleDirtyTracker_TextChanged(object sender, System.EventArgs e)
        {
            _isDirty = true;
        }
        private void SimpleDirtyTracker_CheckedChanged(object sender, System.EventArgs e)
        {
            _isDirty = true;
        }
        private void SimpleDirtyTracker_ValueChanged(object sender, System.EventArgs e)
        {
            _isDirty = true;
        }
        private void SimpleDirtyTracker_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            _isDirty = true;
        }
        #endregion //HANDLE_UNSAVED_CHANGES

        #region DEBUG
        private void label32_Click(object sender, EventArgs e)
        {

        }
        #endregion //DEBUG

        #region SIGNAL_HANDLERS

        /// <summary>
        /// Walks a control tree recursively and attaches the matching dirty tracker to each
        /// TextBox, CheckBox, NumericUpDown and DataGridView. Running it twice on the same tree
        /// attaches the handlers twice, which only sets the same flag again.
        /// </summary>
        private void AssignHandlersForControlCollection(Control.ControlCollection coll)
        {
            foreach (Control c in coll)
            {
                if (c is TextBox)
                {
                    (c as TextBox).TextChanged += new EventHandler(SimpleDirtyTracker_TextChanged);
                }
                if (c is CheckBox)
                {
                    (c as CheckBox).CheckedChanged += new EventHandler(SimpleDirtyTracker_CheckedChanged);
                }
                if (c is NumericUpDown)
                {
                    (c as NumericUpDown).ValueChanged += new EventHandler(SimpleDirtyTracker_ValueChanged);
                }
                if (c is DataGridView)
                {
                    (c as DataGridView).CellClick += new DataGridViewCellEventHandler(SimpleDirtyTracker_CellClick);
                }
                // This check is independent of the type tests above, so a container gets its own
                // handler and its children get theirs.
                if (c.HasChildren)
                {
                    AssignHandlersForControlCollection(c.Controls);
                }
            }
        }

        #region HELP_ABOUT_MENU
        /// <summary>
        /// Writes the embedded help resource to a temporary path and opens it with the shell's
        /// program for .pdf files. Path.GetTempFileName creates an empty file, and the PDF is
        /// written to that name with ".pdf" appended. Each click makes a new pair of files that
        /// this method does not remove.
        /// </summary>
        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            string path = Path.GetTempFileName() + ".pdf";
            File.WriteAllBytes(path, R744Booster.Properties.Resources.help);
            System.Diagnostics.Process.Start(path);
        }
        #endregion //HELP_ABOUT_MENU

        #region LANGUAGE_TOOLSTRIP

        /// <summary>
        /// On close, an IntroForm is created and given the current language through currLang;
        /// nothing else is done with that instance here.
        /// </summary>
        private void BoosterMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            IntroForm introForm = new IntroForm();
            introForm.currLang = CurrentLanguage;
        }
        #endregion //LANGUAGE_TOOLSTRIP
        #endregion //SIGNAL_HANDLERS

        /// <summary>
        /// Passes the PC temperature panel and its button to toggleDisplayOfParametersPanel.
        /// </summary>
        private void btnShowTempPC_Click(object sender, EventArgs e)
        {
            toggleDisplayOfParametersPanel(tempPanelPC, btnShowTempPC);
        }

        /// <summary>
        /// The designer's components container is disposed only when disposing is true and it
        /// exists; base.Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace R744Booster
{
    partial class BoosterMain
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BoosterMain));
            this.lblMFMT = new System.Windows.Forms.Label();
            this.lblMFV = new System.Windows.Forms.Label();
            this.lblMFsum = new System.Windows.Forms.Label();
            this.lblMFL = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.lblMTLoad = new System.Windows.Forms.Label();
            this.lblDes = new System.Windows.Forms.Label();
            this.lblDesuper = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.lblHeatRecover = new System.Windows.Forms.Label();
            this.lblT18 = new System.Windows.Forms.Label();
            this.lblCondTemp = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.lbTotalCapacity = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.tt_Point1 = new System.Windows.Forms.ToolTip(this.components);
            this.tip13 = new System.Windows.Forms.Panel();
            this.tip17 = new System.Windows.Forms.Panel();
            this.tip16 = new System.Windows.Forms.Panel();
            this.tip15 = new System.Windows.Forms.Panel();
            this.tip14 = new System.Windows.Forms.Panel();
            this.tip12 = new System.Windows.Forms.Panel();
            this.tip11 = new System.Windows.Forms.Panel();
            this.tip10 = new System.Windows.Forms.Panel();
            this.tip9 = new System.Windows.Forms.Panel();
            this.tip8 = new System.Windows.Forms.Panel();
            this.tip7 = new System.Windows.Forms.Panel();
            this.tip6 = new System.Windows.Forms.Panel();
            this.tip5 = new System.Windows.Forms.Panel();
            this.tip4 = new System.Windows.Forms.Panel();
            this.tip3 = new System.Windows.Forms.Panel();
            this.tip2 = new System.Windows.Forms.Panel();
            this.tip1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pnl_Circuit = new System.Windows.Forms.Panel();
            this.btnShowTemp = new System.Windows.Forms.Button();
            this.tempPanel = new System.Windows.Forms.Panel();
            this.lsTemp = new System.Windows.Forms.ListBox();
            this.pnlPC = new System.Windows.Forms.Panel();
            this.pctip13 = new System.Windows.Forms.Panel();
            this.pctip12 = new System.Windows.Forms.Panel();
            this.pctip11 = new System.Windows.Forms.Panel();
            this.pctip14 = new System.Windows.Forms.Panel();
            this.pctip15 = new System.Windows.Forms.Panel();
            this.pctip16 = new System.Windows.Forms.Panel();
            this.pctip17 = new System.Windows.Forms.Panel();
            this.pctip10 = new System.Windows.Forms.Panel();
            this.pctip9 = new System.Windows.Forms.Panel();
            this.pctip8 = new System.Windows.Forms.Panel();
            this.pctip7 = new System.Windows.Forms.Panel();
            this.pctip5 = new System.Windows.Forms.Panel();
            this.pctip1 = new System.Windows.Forms.Panel();
            this.pctip6 = new System.Windows.Forms.Panel();
            this.pctip1p = new System.Windows.Forms.Panel();
            this.pctip2p = new System.Windows.Forms.Panel();
            this.pctip2 = new System.Windows.Forms.Panel();
            this.pctip2m = new System.Windows.Forms.Panel();
            this.pctip3 = new System.Windows.Forms.Panel();
            this.pctip4 = new System.Windows.Forms.Panel();
            this.btnShowTempPC = new System.Windows.Forms.Button();
            this.tempPanelPC = new System.Windows.Forms.Panel();
            this.listTempPC = new System.Windows.Forms.ListBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.grpPCInputdata = new System.Windows.Forms.GroupBox();
            this.lb_pcError = new System.Windows.Forms.Label();
            this.boxPCFixed = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPCFpow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.boxPCVar = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPCVpow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.edPCPercentMassFlowRate = new System.Windows.Forms.NumericUpDown();
            this.lblPCSuperheat = new System.Windows.Forms.Label();
            this.lblPCPercentMFR = new System.Windows.Forms.Label();
            this.edPCSuperheat = new System.Windows.Forms.NumericUpDown();
            this.panel2 = new System.Windows.Forms.Panel();
            this.grpPCCalcData = new System.Windows.Forms.GroupBox();
            this.lblPCFixedSpeedCompressors = new System.Windows.Forms.Label();
            this.lblPCVariableSpeedCompressor = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.lblSystemCopPC = new System.Windows.Forms.Label();
            this.lblPCmfx = new System.Windows.Forms.Label();
            this.lblPCmfxVal = new System.Windows.Forms.Label();
            this.lblPCmfpc = new System.Windows.Forms.Label();
            this.lblPCmfpcVal = new System.Windows.Forms.Label();
            this.lblPCPowerInput = new System.Windows.Forms.Label();
            this.lblPCPowerInputVal = new System.Windows.Forms.Label();
            this.lblImprovement = new System.Windows.Forms.Label();
            this.lblImprovementVal = new System.Windows.Forms.Label();
            this.picPH = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkIncludePC = new System.Windows.Forms.CheckBox();
            this.grpLT = new System.Windows.Forms.GroupBox();
            this.pnl_TLControls = new System.Windows.Forms.Panel();
            this.lb_error = new System.Windows.Forms.Label();
            this.lb_NoLT = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radStreamLT = new System.Windows.Forms.RadioButton();
            this.radScrollLT = new System.Windows.Forms.RadioButton();
            this.edReceiverPress = new System.Windows.Forms.NumericUpDown();
            this.boxLTfixed = new System.Windows.Forms.DataGridView();
            this.colLTFmodel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTFcappy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTFpow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTqty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTtotcap = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.boxLTvariable = new System.Windows.Forms.DataGridView();
            this.colLTVmodel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTspeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTVcappy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTVpow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTmaxcap = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.edMTevap = new System.Windows.Forms.NumericUpDown();
            this.edLTevap = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.edSubcool = new System.Windows.Forms.NumericUpDown();
            this.edLTduty = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.edLTsuperheat = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.lbl12 = new System.Windows.Forms.Label();
            this.edMTdesuper = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.lbl13 = new System.Windows.Forms.Label();
            this.lbl14 = new System.Windows.Forms.Label();
            this.edLTgain = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblLTPackPercent = new System.Windows.Forms.Label();
            this.lblPackLoad = new System.Windows.Forms.Label();
            this.lblPackCappy = new System.Windows.Forms.Label();
            this.grpMT = new System.Windows.Forms.GroupBox();
            this.boxMTfixed = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMTFpow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.boxMTvariable = new System.Windows.Forms.DataGridView();
            this.colMTmodel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMTspeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMTcappy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMTcap = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMTmax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.edMTsuperheat = new System.Windows.Forms.NumericUpDown();
            this.lb_mtError = new System.Windows.Forms.Label();
            this.edHeatRecovery = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.lblT8 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.edMTduty = new System.Windows.Forms.NumericUpDown();
            this.edMTgain = new System.Windows.Forms.NumericUpDown();
            this.edHighPress = new System.Windows.Forms.NumericUpDown();
            this.edCoolgas = new System.Windows.Forms.NumericUpDown();
            this.panel5 = new System.Windows.Forms.Panel();
            this.outputGroup = new System.Windows.Forms.GroupBox();
            this.lblAvailableMTMassflowValue = new System.Windows.Forms.Label();
            this.lblAvailableMTMassflowDescr = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.lblAvailableLTMassflowValue = new System.Windows.Forms.Label();
            this.lblAvailableLTMassflowDescr = new System.Windows.Forms.Label();
            this.lblMFRmfsumr = new System.Windows.Forms.Label();
            this.lblMFRmfsumrVal = new System.Windows.Forms.Label();
            this.lb_MTEvapQ = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.lb_SystemCop = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.lb_MtCop = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.lb_LtCop = new System.Windows.Forms.Label();
            this.lb_CondTempLabel = new System.Windows.Forms.Label();
            this.lb_mtCondensingTemperature = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.lb_MtGasCooler = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.lb_MtHeatRecovery = new System.Windows.Forms.Label();
            this.label59 = new System.Windows.Forms.Label();
            this.lb_MtMassFlowMfSum = new System.Windows.Forms.Label();
            this.lblMFRmfl = new System.Windows.Forms.Label();
            this.lb_MtMassFlowMfl = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.lb_MtMassFlowMfv = new System.Windows.Forms.Label();
            this.label56 = new System.Windows.Forms.Label();
            this.lb_MtRequiredCapacity = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.lb_MtMaxLoadDescription = new System.Windows.Forms.Label();
            this.lb_MtPercentRequiredLoad = new System.Windows.Forms.Label();
            this.lb_MtAvailableCapactity = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.lblMFRmfmt = new System.Windows.Forms.Label();
            this.label47 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.lb_MtDeSuperheatingLoad = new System.Windows.Forms.Label();
            this.lb_MtMassFlowMfMt = new System.Windows.Forms.Label();
            this.lb_MtPowerInput = new System.Windows.Forms.Label();
            this.lb_MtCapacity = new System.Windows.Forms.Label();
            this.lb_MtFixedSpeedCompressors = new System.Windows.Forms.Label();
            this.lb_MtVariableSpeedCompressor = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.lb13 = new System.Windows.Forms.Label();
            this.lb_MaxLoadDesctiption = new System.Windows.Forms.Label();
            this.lb_LtPercentRequiredLoad = new System.Windows.Forms.Label();
            this.lb_LtAvailableCapactity = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.lb_LtSubcoolerLoad = new System.Windows.Forms.Label();
            this.lb_LtMassFlow = new System.Windows.Forms.Label();
            this.lb_LtPowerInput = new System.Windows.Forms.Label();
            this.lb_LtCapacity = new System.Windows.Forms.Label();
            this.lb_LtFixedSpeedCompressors = new System.Windows.Forms.Label();
            this.lb_LtVariableSpeedCompressor = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.menuStrip2 = new System.Windows.Forms.MenuStrip();
            this.fIleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveDataToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.savedataToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.saveDataAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPDFReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportDataInExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.currentProjectDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frenchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.germanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStripVersion = new System.Windows.Forms.StatusStrip();
            this.lblVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.pnl_Circuit.SuspendLayout();
            this.tempPanel.SuspendLayout();
            this.pnlPC.SuspendLayout();
            this.tempPanelPC.SuspendLayout();
            this.panel3.SuspendLayout();
            this.grpPCInputdata.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boxPCFixed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxPCVar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edPCPercentMassFlowRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edPCSuperheat)).BeginInit();
            this.panel2.SuspendLayout();
            this.grpPCCalcData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPH)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.grpLT.SuspendLayout();
            this.pnl_TLControls.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edReceiverPress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxLTfixed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxLTvariable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTevap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTevap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edSubcool)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTduty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTsuperheat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTdesuper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTgain)).BeginInit();
            this.grpMT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boxMTfixed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxMTvariable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTsuperheat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edHeatRecovery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTduty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTgain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edHighPress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edCoolgas)).BeginInit();
            this.panel5.SuspendLayout();
            this.outputGroup.SuspendLayout();
            this.menuStrip2.SuspendLayout();
            this.statusStripVersion.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMFMT
            // 
            resources.ApplyResources(this.lblMFMT, "lblMFMT");
            this.lblMFMT.BackColor = System.Drawing.SystemColors.Control;
            this.lblMFMT.Name = "lblMFMT";
            this.tt_Point1.SetToolTip(this.lblMFMT, resources.GetString("lblMFMT.ToolTip"));
            // 
            // lblMFV
            // 
            resources.ApplyResources(this.lblMFV, "lblMFV");
            this.lblMFV.Name = "lblMFV";
            this.tt_Point1.SetToolTip(this.lblMFV, resources.GetString("lblMFV.ToolTip"));
            // 
            // lblMFsum
            // 
            resources.ApplyResources(this.lblMFsum, "lblMFsum");
            this.lblMFsum.BackColor = System.Drawing.SystemColors.Control;
            this.lblMFsum.Name = "lblMFsum";
            this.tt_Point1.SetToolTip(this.lblMFsum, resources.GetString("lblMFsum.ToolTip"));
            // 
            // lblMFL
            // 
            resources.ApplyResources(this.lblMFL, "lblMFL");
            this.lblMFL.Name = "lblMFL";
            this.tt_Point1.SetToolTip(this.lblMFL, resources.GetString("lblMFL.ToolTip"));
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            this.tt_Point1.SetToolTip(this.label15, resources.GetString("label15.ToolTip"));
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            this.tt_Point1.SetToolTip(this.label16, resources.GetString("label16.ToolTip"));
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            this.tt_Point1.SetToolTip(this.label17, resources.GetString("label17.ToolTip"));
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            this.tt_Point1.SetToolTip(this.label23, resources.GetString("label23.ToolTip"));
            // 
            // lblMTLoad
            // 
            resources.ApplyResources(this.lblMTLoad, "lblMTLoad");
            this.lblMTLoad.Name = "lblMTLoad";
            this.tt_Point1.SetToolTip(this.lblMTLoad, resources.GetString("lblMTLoad.ToolTip"));
            // 
            // lblDes
            // 
            resources.ApplyResources(this.lblDes, "lblDes");
            this.lblDes.Name = "lblDes";
            this.tt_Point1.SetToolTip(this.lblDes, resources.GetString("lblDes.ToolTip"));
            // 
            // lblDesuper
            // 
            resources.ApplyResources(this.lblDesuper, "lblDesuper");
            this.lblDesuper.Name = "lblDesuper";
            this.tt_Point1.SetToolTip(this.lblDesuper, resources.GetString("lblDesuper.ToolTip"));
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            this.tt_Point1.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
            // 
            // lblHeatRecover
            // 
            resources.ApplyResources(this.lblHeatRecover, "lblHeatRecover");
            this.lblHeatRecover.Name = "lblHeatRecover";
            this.tt_Point1.SetToolTip(this.lblHeatRecover, resources.GetString("lblHeatRecover.ToolTip"));
            // 
            // lblT18
            // 
            resources.ApplyResources(this.lblT18, "lblT18");
            this.lblT18.Name = "lblT18";
            this.tt_Point1.SetToolTip(this.lblT18, resources.GetString("lblT18.ToolTip"));
            // 
            // lblCondTemp
            // 
            resources.ApplyResources(this.lblCondTemp, "lblCondTemp");
            this.lblCondTemp.Name = "lblCondTemp";
            this.tt_Point1.SetToolTip(this.lblCondTemp, resources.GetString("lblCondTemp.ToolTip"));
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            this.tt_Point1.SetToolTip(this.label24, resources.GetString("label24.ToolTip"));
            // 
            // lbTotalCapacity
            // 
            resources.ApplyResources(this.lbTotalCapacity, "lbTotalCapacity");
            this.lbTotalCapacity.Name = "lbTotalCapacity";
            this.tt_Point1.SetToolTip(this.lbTotalCapacity, resources.GetString("lbTotalCapacity.ToolTip"));
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            this.tt_Point1.SetToolTip(this.label34, resources.GetString("label34.ToolTip"));
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            this.tt_Point1.SetToolTip(this.label33, resources.GetString("label33.ToolTip"));
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            this.tt_Point1.SetToolTip(this.label27, resources.GetString("label27.ToolTip"));
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            this.tt_Point1.SetToolTip(this.label28, resources.GetString("label28.ToolTip"));
            // 
            // tt_Point1
            // 
            this.tt_Point1.Active = false;
            this.tt_Point1.IsBalloon = true;
            this.tt_Point1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // tip13
            // 
            resources.ApplyResources(this.tip13, "tip13");
            this.tip13.BackColor = System.Drawing.Color.Transparent;
            this.tip13.Name = "tip13";
            this.tt_Point1.SetToolTip(this.tip13, resources.GetString("tip13.ToolTip"));
            // 
            // tip17
            // 
            resources.ApplyResources(this.tip17, "tip17");
            this.tip17.BackColor = System.Drawing.Color.Transparent;
            this.tip17.Name = "tip17";
            this.tt_Point1.SetToolTip(this.tip17, resources.GetString("tip17.ToolTip"));
            // 
            // tip16
            // 
            resources.ApplyResources(this.tip16, "tip16");
            this.tip16.BackColor = System.Drawing.Color.Transparent;
            this.tip16.Name = "tip16";
            this.tt_Point1.SetToolTip(this.tip16, resources.GetString("tip16.ToolTip"));
            // 
            // tip15
            // 
            resources.ApplyResources(this.tip15, "tip15");
            this.tip15.BackColor = System.Drawing.Color.Transparent;
            this.tip15.Name = "tip15";
            this.tt_Point1.SetToolTip(this.tip15, resources.GetString("tip15.ToolTip"));
            // 
            // tip14
            // 
            resources.ApplyResources(this.tip14, "tip14");
            this.tip14.BackColor = System.Drawing.Color.Transparent;
            this.tip14.Name = "tip14";
            this.tt_Point1.SetToolTip(this.tip14, resources.GetString("tip14.ToolTip"));
            // 
            // tip12
            // 
            resources.ApplyResources(this.tip12, "tip12");
            this.tip12.BackColor = System.Drawing.Color.Transparent;
            this.tip12.Name = "tip12";
            this.tt_Point1.SetToolTip(this.tip12, resources.GetString("tip12.ToolTip"));
            // 
            // tip11
            // 
            resources.ApplyResources(this.tip11, "tip11");
            this.tip11.BackColor = System.Drawing.Color.Transparent;
            this.tip11.Name = "tip11";
            this.tt_Point1.SetToolTip(this.tip11, resources.GetString("tip11.ToolTip"));
            // 
            // tip10
            // 
            resources.ApplyResources(this.tip10, "tip10");
            this.tip10.BackColor = System.Drawing.Color.Transparent;
            this.tip10.Name = "tip10";
            this.tt_Point1.SetToolTip(this.tip10, resources.GetString("tip10.ToolTip"));
            // 
            // tip9
            // 
            resources.ApplyResources(this.tip9, "tip9");
            this.tip9.BackColor = System.Drawing.Color.Transparent;
            this.tip9.Name = "tip9";
            this.tt_Point1.SetToolTip(this.tip9, resources.GetString("tip9.ToolTip"));
            // 
            // tip8
            // 
            resources.ApplyResources(this.tip8, "tip8");
            this.tip8.BackColor = System.Drawing.Color.Transparent;
            this.tip8.Name = "tip8";
            this.tt_Point1.SetToolTip(this.tip8, resources.GetString("tip8.ToolTip"));
            // 
            // tip7
            // 
            resources.ApplyResources(this.tip7, "tip7");
            this.tip7.BackColor = System.Drawing.Color.Transparent;
            this.tip7.Name = "tip7";
            this.tt_Point1.SetToolTip(this.tip7, resources.GetString("tip7.ToolTip"));
            // 
            // tip6
            // 
            resources.ApplyResources(this.tip6, "tip6");
            this.tip6.BackColor = System.Drawing.Color.Transparent;
            this.tip6.Name = "tip6";
            this.tt_Point1.SetToolTip(this.tip6, resources.GetString("tip6.ToolTip"));
            // 
            // tip5
            // 
            resources.ApplyResources(this.tip5, "tip5");
            this.tip5.BackColor = System.Drawing.Color.Transparent;
            this.tip5.Name = "tip5";
            this.tt_Point1.SetToolTip(this.tip5, resources.GetString("tip5.ToolTip"));
            // 
            // tip4
            // 
            resources.ApplyResources(this.tip4, "tip4");
            this.tip4.BackColor = System.Drawing.Color.Transparent;
            this.tip4.Name = "tip4";
            this.tt_Point1.SetToolTip(this.tip4, resources.GetString("tip4.ToolTip"));
            // 
            // tip3
            // 
            resources.ApplyResources(this.tip3, "tip3");
            this.tip3.BackColor = System.Drawing.Color.Transparent;
            this.tip3.Name = "tip3";
            this.tt_Point1.SetToolTip(this.tip3, resources.GetString("tip3.ToolTip"));
            // 
            // tip2
            // 
            resources.ApplyResources(this.tip2, "tip2");
            this.tip2.BackColor = System.Drawing.Color.Transparent;
            this.tip2.Name = "tip2";
            this.tt_Point1.SetToolTip(this.tip2, resources.GetString("tip2.ToolTip"));
            // 
            // tip1
            // 
            resources.ApplyResources(this.tip1, "tip1");
            this.tip1.BackColor = System.Drawing.Color.Transparent;
            this.tip1.Name = "tip1";
            this.tt_Point1.SetToolTip(this.tip1, resources.GetString("tip1.ToolTip"));
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.panel1);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            this.tt_Point1.SetToolTip(this.groupBox2, resources.GetString("groupBox2.ToolTip"));
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.picPH);
            this.panel1.Controls.Add(this.lblTitle);
            this.panel1.Controls.Add(this.groupBox4);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Name = "panel1";
            this.tt_Point1.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.pnl_Circuit);
            this.panel4.Controls.Add(this.pnlPC);
            this.panel4.Name = "panel4";
            this.tt_Point1.SetToolTip(this.panel4, resources.GetString("panel4.ToolTip"));
            // 
            // pnl_Circuit
            // 
            resources.ApplyResources(this.pnl_Circuit, "pnl_Circuit");
            this.pnl_Circuit.Controls.Add(this.btnShowTemp);
            this.pnl_Circuit.Controls.Add(this.tempPanel);
            this.pnl_Circuit.Controls.Add(this.tip13);
            this.pnl_Circuit.Controls.Add(this.tip17);
            this.pnl_Circuit.Controls.Add(this.tip16);
            this.pnl_Circuit.Controls.Add(this.tip15);
            this.pnl_Circuit.Controls.Add(this.tip14);
            this.pnl_Circuit.Controls.Add(this.tip12);
            this.pnl_Circuit.Controls.Add(this.tip11);
            this.pnl_Circuit.Controls.Add(this.tip10);
            this.pnl_Circuit.Controls.Add(this.tip9);
            this.pnl_Circuit.Controls.Add(this.tip8);
            this.pnl_Circuit.Controls.Add(this.tip7);
            this.pnl_Circuit.Controls.Add(this.tip6);
            this.pnl_Circuit.Controls.Add(this.tip5);
            this.pnl_Circuit.Controls.Add(this.tip4);
            this.pnl_Circuit.Controls.Add(this.tip3);
            this.pnl_Circuit.Controls.Add(this.tip2);
            this.pnl_Circuit.Controls.Add(this.tip1);
            this.pnl_Circuit.Name = "pnl_Circuit";
            this.tt_Point1.SetToolTip(this.pnl_Circuit, resources.GetString("pnl_Circuit.ToolTip"));
            // 
            // btnShowTemp
            // 
            resources.ApplyResources(this.btnShowTemp, "btnShowTemp");
            this.btnShowTemp.Name = "btnShowTemp";
            this.tt_Point1.SetToolTip(this.btnShowTemp, resources.GetString("btnShowTemp.ToolTip"));
            this.btnShowTemp.UseVisualStyleBackColor = true;
            this.btnShowTemp.Click += new System.EventHandler(this.btnShowTemp_Click);
            // 
            // tempPanel
            // 
            resources.ApplyResources(this.tempPanel, "tempPanel");
            this.tempPanel.Controls.Add(this.lsTemp);
            this.tempPanel.Name = "tempPanel";
            this.tt_Point1.SetToolTip(this.tempPanel, resources.GetString("tempPanel.ToolTip"));
            // 
            // lsTemp
            // 
            resources.ApplyResources(this.lsTemp, "lsTemp");
            this.lsTemp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsTemp.FormattingEnabled = true;
            this.lsTemp.Name = "lsTemp";
            this.tt_Point1.SetToolTip(this.lsTemp, resources.GetString("lsTemp.ToolTip"));
            // 
            // pnlPC
            // 
            resources.ApplyResources(this.pnlPC, "pnlPC");
            this.pnlPC.Controls.Add(this.pctip13);
            this.pnlPC.Controls.Add(this.pctip12);
            this.pnlPC.Controls.Add(this.pctip11);
            this.pnlPC.Controls.Add(this.pctip14);
            this.pnlPC.Controls.Add(this.pctip15);
            this.pnlPC.Controls.Add(this.pctip16);
            this.pnlPC.Controls.Add(this.pctip17);
            this.pnlPC.Controls.Add(this.pctip10);
            this.pnlPC.Controls.Add(this.pctip9);
            this.pnlPC.Controls.Add(this.pctip8);
            this.pnlPC.Controls.Add(this.pctip7);
            this.pnlPC.Controls.Add(this.pctip5);
            this.pnlPC.Controls.Add(this.pctip1);
            this.pnlPC.Controls.Add(this.pctip6);
            this.pnlPC.Controls.Add(this.pctip1p);
            this.pnlPC.Controls.Add(this.pctip2p);
            this.pnlPC.Controls.Add(this.pctip2);
            this.pnlPC.Controls.Add(this.pctip2m);
            this.pnlPC.Controls.Add(this.pctip3);
            this.pnlPC.Controls.Add(this.pctip4);
            this.pnlPC.Controls.Add(this.btnShowTempPC);
            this.pnlPC.Controls.Add(this.tempPanelPC);
            this.pnlPC.Name = "pnlPC";
            this.tt_Point1.SetToolTip(this.pnlPC, resources.GetString("pnlPC.ToolTip"));
            // 
            // pctip13
            // 
            resources.ApplyResources(this.pctip13, "pctip13");
            this.pctip13.BackColor = System.Drawing.Color.Transparent;
            this.pctip13.Name = "pctip13";
            this.tt_Point1.SetToolTip(this.pctip13, resources.GetString("pctip13.ToolTip"));
            // 
            // pctip12
            // 
            resources.ApplyResources(this.pctip12, "pctip12");
            this.pctip12.BackColor = System.Drawing.Color.Transparent;
            this.pctip12.Name = "pctip12";
            this.tt_Point1.SetToolTip(this.pctip12, resources.GetString("pctip12.ToolTip"));
            // 
            // pctip11
            // 
            resources.ApplyResources(this.pctip11, "pctip11");
            this.pctip11.BackColor = System.Drawing.Color.Transparent;
            this.pctip11.Name = "pctip11";
            this.tt_Point1.SetToolTip(this.pctip11, resources.GetString("pctip11.ToolTip"));
            // 
            // pctip14
            // 
            resources.ApplyResources(this.pctip14, "pctip14");
            this.pctip14.BackColor = System.Drawing.Color.Transparent;
            this.pctip14.Name = "pctip14";
            this.tt_Point1.SetToolTip(this.pctip14, resources.GetString("pctip14.ToolTip"));
            // 
            // pctip15
            // 
            resources.ApplyResources(this.pctip15, "pctip15");
            this.pctip15.BackColor = System.Drawing.Color.Transparent;
            this.pctip15.Name = "pctip15";
            this.tt_Point1.SetToolTip(this.pctip15, resources.GetString("pctip15.ToolTip"));
            // 
            // pctip16
            // 
            resources.ApplyResources(this.pctip16, "pctip16");
            this.pctip16.BackColor = System.Drawing.Color.Transparent;
            this.pctip16.Name = "pctip16";
            this.tt_Point1.SetToolTip(this.pctip16, resources.GetString("pctip16.ToolTip"));
            // 
            // pctip17
            // 
            resources.ApplyResources(this.pctip17, "pctip17");
            this.pctip17.BackColor = System.Drawing.Color.Transparent;
            this.pctip17.Name = "pctip17";
            this.tt_Point1.SetToolTip(this.pctip17, resources.GetString("pctip17.ToolTip"));
            // 
            // pctip10
            // 
            resources.ApplyResources(this.pctip10, "pctip10");
            this.pctip10.BackColor = System.Drawing.Color.Transparent;
            this.pctip10.Name = "pctip10";
            this.tt_Point1.SetToolTip(this.pctip10, resources.GetString("pctip10.ToolTip"));
            // 
            // pctip9
            // 
            resources.ApplyResources(this.pctip9, "pctip9");
            this.pctip9.BackColor = System.Drawing.Color.Transparent;
            this.pctip9.Name = "pctip9";
            this.tt_Point1.SetToolTip(this.pctip9, resources.GetString("pctip9.ToolTip"));
            // 
            // pctip8
            // 
            resources.ApplyResources(this.pctip8, "pctip8");
            this.pctip8.BackColor = System.Drawing.Color.Transparent;
            this.pctip8.Name = "pctip8";
            this.tt_Point1.SetToolTip(this.pctip8, resources.GetString("pctip8.ToolTip"));
            // 
            // pctip7
            // 
            resources.ApplyResources(this.pctip7, "pctip7");
            this.pctip7.BackColor = System.Drawing.Color.Transparent;
            this.pctip7.Name = "pctip7";
            this.tt_Point1.SetToolTip(this.pctip7, resources.GetString("pctip7.ToolTip"));
            // 
            // pctip5
            // 
            resources.ApplyResources(this.pctip5, "pctip5");
            this.pctip5.BackColor = System.Drawing.Color.Transparent;
            this.pctip5.Name = "pctip5";
            this.tt_Point1.SetToolTip(this.pctip5, resources.GetString("pctip5.ToolTip"));
            // 
            // pctip1
            // 
            resources.ApplyResources(this.pctip1, "pctip1");
            this.pctip1.BackColor = System.Drawing.Color.Transparent;
            this.pctip1.Name = "pctip1";
            this.tt_Point1.SetToolTip(this.pctip1, resources.GetString("pctip1.ToolTip"));
            // 
            // pctip6
            // 
            resources.ApplyResources(this.pctip6, "pctip6");
            this.pctip6.BackColor = System.Drawing.Color.Transparent;
            this.pctip6.Name = "pctip6";
            this.tt_Point1.SetToolTip(this.pctip6, resources.GetString("pctip6.ToolTip"));
            // 
            // pctip1p
            // 
            resources.ApplyResources(this.pctip1p, "pctip1p");
            this.pctip1p.BackColor = System.Drawing.Color.Transparent;
            this.pctip1p.Name = "pctip1p";
            this.tt_Point1.SetToolTip(this.pctip1p, resources.GetString("pctip1p.ToolTip"));
            // 
            // pctip2p
            // 
            resources.ApplyResources(this.pctip2p, "pctip2p");
            this.pctip2p.BackColor = System.Drawing.Color.Transparent;
            this.pctip2p.Name = "pctip2p";
            this.tt_Point1.SetToolTip(this.pctip2p, resources.GetString("pctip2p.ToolTip"));
            // 
            // pctip2
            // 
            resources.ApplyResources(this.pctip2, "pctip2");
            this.pctip2.BackColor = System.Drawing.Color.Transparent;
            this.pctip2.Name = "pctip2";
            this.tt_Point1.SetToolTip(this.pctip2, resources.GetString("pctip2.ToolTip"));
            // 
            // pctip2m
            // 
            resources.ApplyResources(this.pctip2m, "pctip2m");
            this.pctip2m.BackColor = System.Drawing.Color.Transparent;
            this.pctip2m.Name = "pctip2m";
            this.tt_Point1.SetToolTip(this.pctip2m, resources.GetString("pctip2m.ToolTip"));
            // 
            // pctip3
            // 
            resources.ApplyResources(this.pctip3, "pctip3");
            this.pctip3.BackColor = System.Drawing.Color.Transparent;
            this.pctip3.Name = "pctip3";
            this.tt_Point1.SetToolTip(this.pctip3, resources.GetString("pctip3.ToolTip"));
            // 
            // pctip4
            // 
            resources.ApplyResources(this.pctip4, "pctip4");
            this.pctip4.BackColor = System.Drawing.Color.Transparent;
            this.pctip4.Name = "pctip4";
            this.tt_Point1.SetToolTip(this.pctip4, resources.GetString("pctip4.ToolTip"));
            // 
            // btnShowTempPC
            // 
            resources.ApplyResources(this.btnShowTempPC, "btnShowTempPC");
            this.btnShowTempPC.Name = "btnShowTempPC";
            this.tt_Point1.SetToolTip(this.btnShowTempPC, resources.GetString("btnShowTempPC.ToolTip"));
            this.btnShowTempPC.UseVisualStyleBackColor = true;
            this.btnShowTempPC.Click += new System.EventHandler(this.btnShowTempPC_Click);
            // 
            // tempPanelPC
            // 
            resources.ApplyResources(this.tempPanelPC, "tempPanelPC");
            this.tempPanelPC.Controls.Add(this.listTempPC);
            this.tempPanelPC.Name = "tempPanelPC";
            this.tt_Point1.SetToolTip(this.tempPanelPC, resources.GetString("tempPanelPC.ToolTip"));
            // 
            // listTempPC
            // 
            resources.ApplyResources(this.listTempPC, "listTempPC");
            this.listTempPC.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listTempPC.FormattingEnabled = true;
            this.listTempPC.Name = "listTempPC";
            this.tt_Point1.SetToolTip(this.listTempPC, resources.GetString("listTempPC.ToolTip"));
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.grpPCInputdata);
            this.panel3.Name = "panel3";
            this.tt_Point1.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // grpPCInputdata
            // 
            resources.ApplyResources(this.grpPCInputdata, "grpPCInputdata");
            this.grpPCInputdata.Controls.Add(this.lb_pcError);
            this.grpPCInputdata.Controls.Add(this.boxPCFixed);
            this.grpPCInputdata.Controls.Add(this.boxPCVar);
            this.grpPCInputdata.Controls.Add(this.edPCPercentMassFlowRate);
            this.grpPCInputdata.Controls.Add(this.lblPCSuperheat);
            this.grpPCInputdata.Controls.Add(this.lblPCPercentMFR);
            this.grpPCInputdata.Controls.Add(this.edPCSuperheat);
            this.grpPCInputdata.Name = "grpPCInputdata";
            this.grpPCInputdata.TabStop = false;
            this.tt_Point1.SetToolTip(this.grpPCInputdata, resources.GetString("grpPCInputdata.ToolTip"));
            // 
            // lb_pcError
            // 
            resources.ApplyResources(this.lb_pcError, "lb_pcError");
            this.lb_pcError.ForeColor = System.Drawing.Color.DarkRed;
            this.lb_pcError.Name = "lb_pcError";
            this.tt_Point1.SetToolTip(this.lb_pcError, resources.GetString("lb_pcError.ToolTip"));
            // 
            // boxPCFixed
            // 
            resources.ApplyResources(this.boxPCFixed, "boxPCFixed");
            this.boxPCFixed.AllowUserToAddRows = false;
            this.boxPCFixed.AllowUserToDeleteRows = false;
            this.boxPCFixed.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.boxPCFixed.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6,
            this.colPCFpow,
            this.dataGridViewTextBoxColumn7,
            this.Column1});
            this.boxPCFixed.MultiSelect = false;
            this.boxPCFixed.Name = "boxPCFixed";
            this.boxPCFixed.ReadOnly = true;
            this.boxPCFixed.RowHeadersVisible = false;
            this.boxPCFixed.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tt_Point1.SetToolTip(this.boxPCFixed, resources.GetString("boxPCFixed.ToolTip"));
            this.boxPCFixed.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.boxPCFixed_CellClick);
            this.boxPCFixed.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.boxPCFixed_CellPainting);
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.Frozen = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // colPCFpow
            // 
            resources.ApplyResources(this.colPCFpow, "colPCFpow");
            this.colPCFpow.Name = "colPCFpow";
            this.colPCFpow.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn7
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // boxPCVar
            // 
            resources.ApplyResources(this.boxPCVar, "boxPCVar");
            this.boxPCVar.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.boxPCVar.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn9,
            this.dataGridViewTextBoxColumn10,
            this.dataGridViewTextBoxColumn11,
            this.colPCVpow});
            this.boxPCVar.Name = "boxPCVar";
            this.boxPCVar.ReadOnly = true;
            this.boxPCVar.RowHeadersVisible = false;
            this.tt_Point1.SetToolTip(this.boxPCVar, resources.GetString("boxPCVar.ToolTip"));
            this.boxPCVar.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.boxPCVar_CellClick);
            this.boxPCVar.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.boxPCVar_CellPainting);
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.Frozen = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn9, "dataGridViewTextBoxColumn9");
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn10
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn10, "dataGridViewTextBoxColumn10");
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn11
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn11, "dataGridViewTextBoxColumn11");
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.ReadOnly = true;
            // 
            // colPCVpow
            // 
            resources.ApplyResources(this.colPCVpow, "colPCVpow");
            this.colPCVpow.Name = "colPCVpow";
            this.colPCVpow.ReadOnly = true;
            // 
            // edPCPercentMassFlowRate
            // 
            resources.ApplyResources(this.edPCPercentMassFlowRate, "edPCPercentMassFlowRate");
            this.edPCPercentMassFlowRate.DecimalPlaces = 2;
            this.edPCPercentMassFlowRate.Name = "edPCPercentMassFlowRate";
            this.edPCPercentMassFlowRate.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edPCPercentMassFlowRate, resources.GetString("edPCPercentMassFlowRate.ToolTip"));
            this.edPCPercentMassFlowRate.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.edPCPercentMassFlowRate.ValueChanged += new System.EventHandler(this.PCValueChanged);
            // 
            // lblPCSuperheat
            // 
            resources.ApplyResources(this.lblPCSuperheat, "lblPCSuperheat");
            this.lblPCSuperheat.Name = "lblPCSuperheat";
            this.lblPCSuperheat.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblPCSuperheat, resources.GetString("lblPCSuperheat.ToolTip"));
            // 
            // lblPCPercentMFR
            // 
            resources.ApplyResources(this.lblPCPercentMFR, "lblPCPercentMFR");
            this.lblPCPercentMFR.Name = "lblPCPercentMFR";
            this.lblPCPercentMFR.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblPCPercentMFR, resources.GetString("lblPCPercentMFR.ToolTip"));
            // 
            // edPCSuperheat
            // 
            resources.ApplyResources(this.edPCSuperheat, "edPCSuperheat");
            this.edPCSuperheat.DecimalPlaces = 2;
            this.edPCSuperheat.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.edPCSuperheat.Name = "edPCSuperheat";
            this.edPCSuperheat.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edPCSuperheat, resources.GetString("edPCSuperheat.ToolTip"));
            this.edPCSuperheat.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.edPCSuperheat.ValueChanged += new System.EventHandler(this.PCValueChanged);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.grpPCCalcData);
            this.panel2.Name = "panel2";
            this.tt_Point1.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // grpPCCalcData
            // 
            resources.ApplyResources(this.grpPCCalcData, "grpPCCalcData");
            this.grpPCCalcData.Controls.Add(this.lblPCFixedSpeedCompressors);
            this.grpPCCalcData.Controls.Add(this.lblPCVariableSpeedCompressor);
            this.grpPCCalcData.Controls.Add(this.label26);
            this.grpPCCalcData.Controls.Add(this.lblSystemCopPC);
            this.grpPCCalcData.Controls.Add(this.lblPCmfx);
            this.grpPCCalcData.Controls.Add(this.lblPCmfxVal);
            this.grpPCCalcData.Controls.Add(this.lblPCmfpc);
            this.grpPCCalcData.Controls.Add(this.lblPCmfpcVal);
            this.grpPCCalcData.Controls.Add(this.lblPCPowerInput);
            this.grpPCCalcData.Controls.Add(this.lblPCPowerInputVal);
            this.grpPCCalcData.Controls.Add(this.lblImprovement);
            this.grpPCCalcData.Controls.Add(this.lblImprovementVal);
            this.grpPCCalcData.Name = "grpPCCalcData";
            this.grpPCCalcData.TabStop = false;
            this.tt_Point1.SetToolTip(this.grpPCCalcData, resources.GetString("grpPCCalcData.ToolTip"));
            // 
            // lblPCFixedSpeedCompressors
            // 
            resources.ApplyResources(this.lblPCFixedSpeedCompressors, "lblPCFixedSpeedCompressors");
            this.lblPCFixedSpeedCompressors.Name = "lblPCFixedSpeedCompressors";
            this.tt_Point1.SetToolTip(this.lblPCFixedSpeedCompressors, resources.GetString("lblPCFixedSpeedCompressors.ToolTip"));
            // 
            // lblPCVariableSpeedCompressor
            // 
            resources.ApplyResources(this.lblPCVariableSpeedCompressor, "lblPCVariableSpeedCompressor");
            this.lblPCVariableSpeedCompressor.Name = "lblPCVariableSpeedCompressor";
            this.tt_Point1.SetToolTip(this.lblPCVariableSpeedCompressor, resources.GetString("lblPCVariableSpeedCompressor.ToolTip"));
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            this.label26.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label26, resources.GetString("label26.ToolTip"));
            // 
            // lblSystemCopPC
            // 
            resources.ApplyResources(this.lblSystemCopPC, "lblSystemCopPC");
            this.lblSystemCopPC.Name = "lblSystemCopPC";
            this.tt_Point1.SetToolTip(this.lblSystemCopPC, resources.GetString("lblSystemCopPC.ToolTip"));
            // 
            // lblPCmfx
            // 
            resources.ApplyResources(this.lblPCmfx, "lblPCmfx");
            this.lblPCmfx.Name = "lblPCmfx";
            this.lblPCmfx.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblPCmfx, resources.GetString("lblPCmfx.ToolTip"));
            // 
            // lblPCmfxVal
            // 
            resources.ApplyResources(this.lblPCmfxVal, "lblPCmfxVal");
            this.lblPCmfxVal.Name = "lblPCmfxVal";
            this.tt_Point1.SetToolTip(this.lblPCmfxVal, resources.GetString("lblPCmfxVal.ToolTip"));
            // 
            // lblPCmfpc
            // 
            resources.ApplyResources(this.lblPCmfpc, "lblPCmfpc");
            this.lblPCmfpc.Name = "lblPCmfpc";
            this.lblPCmfpc.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblPCmfpc, resources.GetString("lblPCmfpc.ToolTip"));
            // 
            // lblPCmfpcVal
            // 
            resources.ApplyResources(this.lblPCmfpcVal, "lblPCmfpcVal");
            this.lblPCmfpcVal.Name = "lblPCmfpcVal";
            this.tt_Point1.SetToolTip(this.lblPCmfpcVal, resources.GetString("lblPCmfpcVal.ToolTip"));
            // 
            // lblPCPowerInput
            // 
            resources.ApplyResources(this.lblPCPowerInput, "lblPCPowerInput");
            this.lblPCPowerInput.Name = "lblPCPowerInput";
            this.lblPCPowerInput.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblPCPowerInput, resources.GetString("lblPCPowerInput.ToolTip"));
            // 
            // lblPCPowerInputVal
            // 
            resources.ApplyResources(this.lblPCPowerInputVal, "lblPCPowerInputVal");
            this.lblPCPowerInputVal.Name = "lblPCPowerInputVal";
            this.tt_Point1.SetToolTip(this.lblPCPowerInputVal, resources.GetString("lblPCPowerInputVal.ToolTip"));
            // 
            // lblImprovement
            // 
            resources.ApplyResources(this.lblImprovement, "lblImprovement");
            this.lblImprovement.Name = "lblImprovement";
            this.lblImprovement.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblImprovement, resources.GetString("lblImprovement.ToolTip"));
            // 
            // lblImprovementVal
            // 
            resources.ApplyResources(this.lblImprovementVal, "lblImprovementVal");
            this.lblImprovementVal.Name = "lblImprovementVal";
            this.tt_Point1.SetToolTip(this.lblImprovementVal, resources.GetString("lblImprovementVal.ToolTip"));
            // 
            // picPH
            // 
            resources.ApplyResources(this.picPH, "picPH");
            this.picPH.ErrorImage = global::R744Booster.Properties.Resources.BoosterDiagramGraphLessthanbar;
            this.picPH.InitialImage = global::R744Booster.Properties.Resources.BoosterDiagramGraphAbovethanbar;
            this.picPH.Name = "picPH";
            this.picPH.TabStop = false;
            this.tt_Point1.SetToolTip(this.picPH, resources.GetString("picPH.ToolTip"));
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.BackColor = System.Drawing.Color.White;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblTitle, resources.GetString("lblTitle.ToolTip"));
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.chkIncludePC);
            this.groupBox4.Controls.Add(this.grpLT);
            this.groupBox4.Controls.Add(this.grpMT);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            this.tt_Point1.SetToolTip(this.groupBox4, resources.GetString("groupBox4.ToolTip"));
            // 
            // chkIncludePC
            // 
            resources.ApplyResources(this.chkIncludePC, "chkIncludePC");
            this.chkIncludePC.Name = "chkIncludePC";
            this.tt_Point1.SetToolTip(this.chkIncludePC, resources.GetString("chkIncludePC.ToolTip"));
            this.chkIncludePC.UseVisualStyleBackColor = true;
            this.chkIncludePC.CheckedChanged += new System.EventHandler(this.chkIncludePC_CheckedChanged);
            // 
            // grpLT
            // 
            resources.ApplyResources(this.grpLT, "grpLT");
            this.grpLT.BackColor = System.Drawing.Color.White;
            this.grpLT.Controls.Add(this.pnl_TLControls);
            this.grpLT.Controls.Add(this.lblLTPackPercent);
            this.grpLT.Controls.Add(this.lblPackLoad);
            this.grpLT.Controls.Add(this.lblPackCappy);
            this.grpLT.Name = "grpLT";
            this.grpLT.TabStop = false;
            this.tt_Point1.SetToolTip(this.grpLT, resources.GetString("grpLT.ToolTip"));
            // 
            // pnl_TLControls
            // 
            resources.ApplyResources(this.pnl_TLControls, "pnl_TLControls");
            this.pnl_TLControls.Controls.Add(this.lb_error);
            this.pnl_TLControls.Controls.Add(this.lb_NoLT);
            this.pnl_TLControls.Controls.Add(this.label9);
            this.pnl_TLControls.Controls.Add(this.groupBox1);
            this.pnl_TLControls.Controls.Add(this.edReceiverPress);
            this.pnl_TLControls.Controls.Add(this.boxLTfixed);
            this.pnl_TLControls.Controls.Add(this.boxLTvariable);
            this.pnl_TLControls.Controls.Add(this.edMTevap);
            this.pnl_TLControls.Controls.Add(this.edLTevap);
            this.pnl_TLControls.Controls.Add(this.label2);
            this.pnl_TLControls.Controls.Add(this.edSubcool);
            this.pnl_TLControls.Controls.Add(this.edLTduty);
            this.pnl_TLControls.Controls.Add(this.label30);
            this.pnl_TLControls.Controls.Add(this.edLTsuperheat);
            this.pnl_TLControls.Controls.Add(this.label3);
            this.pnl_TLControls.Controls.Add(this.lbl12);
            this.pnl_TLControls.Controls.Add(this.edMTdesuper);
            this.pnl_TLControls.Controls.Add(this.label4);
            this.pnl_TLControls.Controls.Add(this.lbl13);
            this.pnl_TLControls.Controls.Add(this.lbl14);
            this.pnl_TLControls.Controls.Add(this.edLTgain);
            this.pnl_TLControls.Controls.Add(this.label7);
            this.pnl_TLControls.Controls.Add(this.label10);
            this.pnl_TLControls.Controls.Add(this.label8);
            this.pnl_TLControls.Name = "pnl_TLControls";
            this.tt_Point1.SetToolTip(this.pnl_TLControls, resources.GetString("pnl_TLControls.ToolTip"));
            // 
            // lb_error
            // 
            resources.ApplyResources(this.lb_error, "lb_error");
            this.lb_error.ForeColor = System.Drawing.Color.DarkRed;
            this.lb_error.Name = "lb_error";
            this.tt_Point1.SetToolTip(this.lb_error, resources.GetString("lb_error.ToolTip"));
            // 
            // lb_NoLT
            // 
            resources.ApplyResources(this.lb_NoLT, "lb_NoLT");
            this.lb_NoLT.Name = "lb_NoLT";
            this.lb_NoLT.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lb_NoLT, resources.GetString("lb_NoLT.ToolTip"));
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.label9.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.radStreamLT);
            this.groupBox1.Controls.Add(this.radScrollLT);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.tt_Point1.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
            // 
            // radStreamLT
            // 
            resources.ApplyResources(this.radStreamLT, "radStreamLT");
            this.radStreamLT.Name = "radStreamLT";
            this.tt_Point1.SetToolTip(this.radStreamLT, resources.GetString("radStreamLT.ToolTip"));
            this.radStreamLT.UseVisualStyleBackColor = true;
            this.radStreamLT.CheckedChanged += new System.EventHandler(this.radStreamLT_CheckedChanged);
            // 
            // radScrollLT
            // 
            resources.ApplyResources(this.radScrollLT, "radScrollLT");
            this.radScrollLT.Checked = true;
            this.radScrollLT.Name = "radScrollLT";
            this.radScrollLT.TabStop = true;
            this.tt_Point1.SetToolTip(this.radScrollLT, resources.GetString("radScrollLT.ToolTip"));
            this.radScrollLT.UseVisualStyleBackColor = true;
            this.radScrollLT.CheckedChanged += new System.EventHandler(this.radScrollLT_CheckedChanged);
            // 
            // edReceiverPress
            // 
            resources.ApplyResources(this.edReceiverPress, "edReceiverPress");
            this.edReceiverPress.DecimalPlaces = 2;
            this.edReceiverPress.Name = "edReceiverPress";
            this.edReceiverPress.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edReceiverPress, resources.GetString("edReceiverPress.ToolTip"));
            this.edReceiverPress.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.edReceiverPress.ValueChanged += new System.EventHandler(this.LTInputDataChanged);
            // 
            // boxLTfixed
            // 
            resources.ApplyResources(this.boxLTfixed, "boxLTfixed");
            this.boxLTfixed.AllowUserToAddRows = false;
            this.boxLTfixed.AllowUserToDeleteRows = false;
            this.boxLTfixed.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.boxLTfixed.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLTFmodel,
            this.colLTFcappy,
            this.colLTFpow,
            this.colLTqty,
            this.colLTtotcap});
            this.boxLTfixed.MultiSelect = false;
            this.boxLTfixed.Name = "boxLTfixed";
            this.boxLTfixed.ReadOnly = true;
            this.boxLTfixed.RowHeadersVisible = false;
            this.boxLTfixed.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tt_Point1.SetToolTip(this.boxLTfixed, resources.GetString("boxLTfixed.ToolTip"));
            this.boxLTfixed.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.boxLTfixed_CellClick);
            this.boxLTfixed.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.boxLTfixed_CellPainting);
            // 
            // colLTFmodel
            // 
            this.colLTFmodel.Frozen = true;
            resources.ApplyResources(this.colLTFmodel, "colLTFmodel");
            this.colLTFmodel.Name = "colLTFmodel";
            this.colLTFmodel.ReadOnly = true;
            // 
            // colLTFcappy
            // 
            resources.ApplyResources(this.colLTFcappy, "colLTFcappy");
            this.colLTFcappy.Name = "colLTFcappy";
            this.colLTFcappy.ReadOnly = true;
            // 
            // colLTFpow
            // 
            resources.ApplyResources(this.colLTFpow, "colLTFpow");
            this.colLTFpow.Name = "colLTFpow";
            this.colLTFpow.ReadOnly = true;
            // 
            // colLTqty
            // 
            resources.ApplyResources(this.colLTqty, "colLTqty");
            this.colLTqty.Name = "colLTqty";
            this.colLTqty.ReadOnly = true;
            // 
            // colLTtotcap
            // 
            resources.ApplyResources(this.colLTtotcap, "colLTtotcap");
            this.colLTtotcap.Name = "colLTtotcap";
            this.colLTtotcap.ReadOnly = true;
            // 
            // boxLTvariable
            // 
            resources.ApplyResources(this.boxLTvariable, "boxLTvariable");
            this.boxLTvariable.AllowUserToAddRows = false;
            this.boxLTvariable.AllowUserToDeleteRows = false;
            this.boxLTvariable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.boxLTvariable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLTVmodel,
            this.colLTspeed,
            this.colLTVcappy,
            this.colLTVpow,
            this.colLTmaxcap});
            this.boxLTvariable.MultiSelect = false;
            this.boxLTvariable.Name = "boxLTvariable";
            this.boxLTvariable.ReadOnly = true;
            this.boxLTvariable.RowHeadersVisible = false;
            this.boxLTvariable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tt_Point1.SetToolTip(this.boxLTvariable, resources.GetString("boxLTvariable.ToolTip"));
            this.boxLTvariable.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.boxLTvariable_CellClick);
            this.boxLTvariable.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.boxLTvariable_CellPainting);
            // 
            // colLTVmodel
            // 
            this.colLTVmodel.Frozen = true;
            resources.ApplyResources(this.colLTVmodel, "colLTVmodel");
            this.colLTVmodel.Name = "colLTVmodel";
            this.colLTVmodel.ReadOnly = true;
            // 
            // colLTspeed
            // 
            resources.ApplyResources(this.colLTspeed, "colLTspeed");
            this.colLTspeed.Name = "colLTspeed";
            this.colLTspeed.ReadOnly = true;
            // 
            // colLTVcappy
            // 
            resources.ApplyResources(this.colLTVcappy, "colLTVcappy");
            this.colLTVcappy.Name = "colLTVcappy";
            this.colLTVcappy.ReadOnly = true;
            // 
            // colLTVpow
            // 
            resources.ApplyResources(this.colLTVpow, "colLTVpow");
            this.colLTVpow.Name = "colLTVpow";
            this.colLTVpow.ReadOnly = true;
            // 
            // colLTmaxcap
            // 
            resources.ApplyResources(this.colLTmaxcap, "colLTmaxcap");
            this.colLTmaxcap.Name = "colLTmaxcap";
            this.colLTmaxcap.ReadOnly = true;
            // 
            // edMTevap
            // 
            resources.ApplyResources(this.edMTevap, "edMTevap");
            this.edMTevap.DecimalPlaces = 2;
            this.edMTevap.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.edMTevap.Name = "edMTevap";
            this.edMTevap.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edMTevap, resources.GetString("edMTevap.ToolTip"));
            this.edMTevap.Value = new decimal(new int[] {
            5,
            0,
            0,
            -2147483648});
            this.edMTevap.ValueChanged += new System.EventHandler(this.edMTevap_ValueChanged);
            // 
            // edLTevap
            // 
            resources.ApplyResources(this.edLTevap, "edLTevap");
            this.edLTevap.DecimalPlaces = 2;
            this.edLTevap.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.edLTevap.Name = "edLTevap";
            this.edLTevap.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edLTevap, resources.GetString("edLTevap.ToolTip"));
            this.edLTevap.Value = new decimal(new int[] {
            35,
            0,
            0,
            -2147483648});
            this.edLTevap.ValueChanged += new System.EventHandler(this.LTInputDataChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // edSubcool
            // 
            resources.ApplyResources(this.edSubcool, "edSubcool");
            this.edSubcool.DecimalPlaces = 2;
            this.edSubcool.Name = "edSubcool";
            this.edSubcool.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edSubcool, resources.GetString("edSubcool.ToolTip"));
            this.edSubcool.ValueChanged += new System.EventHandler(this.LTInputDataChanged);
            // 
            // edLTduty
            // 
            resources.ApplyResources(this.edLTduty, "edLTduty");
            this.edLTduty.DecimalPlaces = 2;
            this.edLTduty.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.edLTduty.Name = "edLTduty";
            this.edLTduty.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edLTduty, resources.GetString("edLTduty.ToolTip"));
            this.edLTduty.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.edLTduty.ValueChanged += new System.EventHandler(this.LTInputDataChanged);
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            this.label30.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label30, resources.GetString("label30.ToolTip"));
            // 
            // edLTsuperheat
            // 
            resources.ApplyResources(this.edLTsuperheat, "edLTsuperheat");
            this.edLTsuperheat.DecimalPlaces = 2;
            this.edLTsuperheat.Name = "edLTsuperheat";
            this.edLTsuperheat.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edLTsuperheat, resources.GetString("edLTsuperheat.ToolTip"));
            this.edLTsuperheat.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.edLTsuperheat.ValueChanged += new System.EventHandler(this.LTInputDataChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // lbl12
            // 
            resources.ApplyResources(this.lbl12, "lbl12");
            this.lbl12.BackColor = System.Drawing.Color.White;
            this.lbl12.Name = "lbl12";
            this.tt_Point1.SetToolTip(this.lbl12, resources.GetString("lbl12.ToolTip"));
            // 
            // edMTdesuper
            // 
            resources.ApplyResources(this.edMTdesuper, "edMTdesuper");
            this.edMTdesuper.DecimalPlaces = 2;
            this.edMTdesuper.Name = "edMTdesuper";
            this.edMTdesuper.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edMTdesuper, resources.GetString("edMTdesuper.ToolTip"));
            this.edMTdesuper.ValueChanged += new System.EventHandler(this.MTInputDataChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // lbl13
            // 
            resources.ApplyResources(this.lbl13, "lbl13");
            this.lbl13.BackColor = System.Drawing.Color.White;
            this.lbl13.Name = "lbl13";
            this.tt_Point1.SetToolTip(this.lbl13, resources.GetString("lbl13.ToolTip"));
            // 
            // lbl14
            // 
            resources.ApplyResources(this.lbl14, "lbl14");
            this.lbl14.BackColor = System.Drawing.Color.White;
            this.lbl14.Name = "lbl14";
            this.tt_Point1.SetToolTip(this.lbl14, resources.GetString("lbl14.ToolTip"));
            // 
            // edLTgain
            // 
            resources.ApplyResources(this.edLTgain, "edLTgain");
            this.edLTgain.DecimalPlaces = 2;
            this.edLTgain.Name = "edLTgain";
            this.edLTgain.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edLTgain, resources.GetString("edLTgain.ToolTip"));
            this.edLTgain.ValueChanged += new System.EventHandler(this.LTInputDataChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.label7.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.label10.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            this.label10.Click += new System.EventHandler(this.label10_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.label8.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // lblLTPackPercent
            // 
            resources.ApplyResources(this.lblLTPackPercent, "lblLTPackPercent");
            this.lblLTPackPercent.Name = "lblLTPackPercent";
            this.tt_Point1.SetToolTip(this.lblLTPackPercent, resources.GetString("lblLTPackPercent.ToolTip"));
            // 
            // lblPackLoad
            // 
            resources.ApplyResources(this.lblPackLoad, "lblPackLoad");
            this.lblPackLoad.Name = "lblPackLoad";
            this.tt_Point1.SetToolTip(this.lblPackLoad, resources.GetString("lblPackLoad.ToolTip"));
            // 
            // lblPackCappy
            // 
            resources.ApplyResources(this.lblPackCappy, "lblPackCappy");
            this.lblPackCappy.Name = "lblPackCappy";
            this.tt_Point1.SetToolTip(this.lblPackCappy, resources.GetString("lblPackCappy.ToolTip"));
            // 
            // grpMT
            // 
            resources.ApplyResources(this.grpMT, "grpMT");
            this.grpMT.Controls.Add(this.boxMTfixed);
            this.grpMT.Controls.Add(this.boxMTvariable);
            this.grpMT.Controls.Add(this.edMTsuperheat);
            this.grpMT.Controls.Add(this.lb_mtError);
            this.grpMT.Controls.Add(this.edHeatRecovery);
            this.grpMT.Controls.Add(this.label13);
            this.grpMT.Controls.Add(this.lblT8);
            this.grpMT.Controls.Add(this.label1);
            this.grpMT.Controls.Add(this.label5);
            this.grpMT.Controls.Add(this.label6);
            this.grpMT.Controls.Add(this.label11);
            this.grpMT.Controls.Add(this.label12);
            this.grpMT.Controls.Add(this.label29);
            this.grpMT.Controls.Add(this.edMTduty);
            this.grpMT.Controls.Add(this.edMTgain);
            this.grpMT.Controls.Add(this.edHighPress);
            this.grpMT.Controls.Add(this.edCoolgas);
            this.grpMT.Name = "grpMT";
            this.grpMT.TabStop = false;
            this.tt_Point1.SetToolTip(this.grpMT, resources.GetString("grpMT.ToolTip"));
            // 
            // boxMTfixed
            // 
            resources.ApplyResources(this.boxMTfixed, "boxMTfixed");
            this.boxMTfixed.AllowUserToAddRows = false;
            this.boxMTfixed.AllowUserToDeleteRows = false;
            this.boxMTfixed.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.boxMTfixed.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.colMTFpow,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            this.boxMTfixed.MultiSelect = false;
            this.boxMTfixed.Name = "boxMTfixed";
            this.boxMTfixed.ReadOnly = true;
            this.boxMTfixed.RowHeadersVisible = false;
            this.boxMTfixed.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tt_Point1.SetToolTip(this.boxMTfixed, resources.GetString("boxMTfixed.ToolTip"));
            this.boxMTfixed.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.boxMTfixed_CellClick);
            this.boxMTfixed.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.boxMTfixed_CellPainting);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.Frozen = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // colMTFpow
            // 
            resources.ApplyResources(this.colMTFpow, "colMTFpow");
            this.colMTFpow.Name = "colMTFpow";
            this.colMTFpow.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // boxMTvariable
            // 
            resources.ApplyResources(this.boxMTvariable, "boxMTvariable");
            this.boxMTvariable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.boxMTvariable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colMTmodel,
            this.colMTspeed,
            this.colMTcappy,
            this.colMTcap,
            this.colMTmax});
            this.boxMTvariable.Name = "boxMTvariable";
            this.boxMTvariable.ReadOnly = true;
            this.boxMTvariable.RowHeadersVisible = false;
            this.tt_Point1.SetToolTip(this.boxMTvariable, resources.GetString("boxMTvariable.ToolTip"));
            this.boxMTvariable.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.boxMTvariable_CellClick);
            this.boxMTvariable.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.boxMTvariable_CellPainting);
            // 
            // colMTmodel
            // 
            this.colMTmodel.Frozen = true;
            resources.ApplyResources(this.colMTmodel, "colMTmodel");
            this.colMTmodel.Name = "colMTmodel";
            this.colMTmodel.ReadOnly = true;
            // 
            // colMTspeed
            // 
            resources.ApplyResources(this.colMTspeed, "colMTspeed");
            this.colMTspeed.Name = "colMTspeed";
            this.colMTspeed.ReadOnly = true;
            // 
            // colMTcappy
            // 
            resources.ApplyResources(this.colMTcappy, "colMTcappy");
            this.colMTcappy.Name = "colMTcappy";
            this.colMTcappy.ReadOnly = true;
            // 
            // colMTcap
            // 
            resources.ApplyResources(this.colMTcap, "colMTcap");
            this.colMTcap.Name = "colMTcap";
            this.colMTcap.ReadOnly = true;
            // 
            // colMTmax
            // 
            resources.ApplyResources(this.colMTmax, "colMTmax");
            this.colMTmax.Name = "colMTmax";
            this.colMTmax.ReadOnly = true;
            // 
            // edMTsuperheat
            // 
            resources.ApplyResources(this.edMTsuperheat, "edMTsuperheat");
            this.edMTsuperheat.DecimalPlaces = 2;
            this.edMTsuperheat.Name = "edMTsuperheat";
            this.edMTsuperheat.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edMTsuperheat, resources.GetString("edMTsuperheat.ToolTip"));
            this.edMTsuperheat.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.edMTsuperheat.ValueChanged += new System.EventHandler(this.MTInputDataChanged);
            // 
            // lb_mtError
            // 
            resources.ApplyResources(this.lb_mtError, "lb_mtError");
            this.lb_mtError.ForeColor = System.Drawing.Color.DarkRed;
            this.lb_mtError.Name = "lb_mtError";
            this.lb_mtError.Tag = "";
            this.tt_Point1.SetToolTip(this.lb_mtError, resources.GetString("lb_mtError.ToolTip"));
            // 
            // edHeatRecovery
            // 
            resources.ApplyResources(this.edHeatRecovery, "edHeatRecovery");
            this.edHeatRecovery.DecimalPlaces = 2;
            this.edHeatRecovery.Name = "edHeatRecovery";
            this.edHeatRecovery.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edHeatRecovery, resources.GetString("edHeatRecovery.ToolTip"));
            this.edHeatRecovery.ValueChanged += new System.EventHandler(this.MTInputDataChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.label13.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
            // 
            // lblT8
            // 
            resources.ApplyResources(this.lblT8, "lblT8");
            this.lblT8.Name = "lblT8";
            this.lblT8.Tag = "";
            this.tt_Point1.SetToolTip(this.lblT8, resources.GetString("lblT8.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.label5.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.label6.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.label11.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            this.label12.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label12, resources.GetString("label12.ToolTip"));
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            this.label29.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label29, resources.GetString("label29.ToolTip"));
            // 
            // edMTduty
            // 
            resources.ApplyResources(this.edMTduty, "edMTduty");
            this.edMTduty.DecimalPlaces = 2;
            this.edMTduty.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.edMTduty.Name = "edMTduty";
            this.edMTduty.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edMTduty, resources.GetString("edMTduty.ToolTip"));
            this.edMTduty.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.edMTduty.ValueChanged += new System.EventHandler(this.MTInputDataChanged);
            // 
            // edMTgain
            // 
            resources.ApplyResources(this.edMTgain, "edMTgain");
            this.edMTgain.DecimalPlaces = 2;
            this.edMTgain.Name = "edMTgain";
            this.edMTgain.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edMTgain, resources.GetString("edMTgain.ToolTip"));
            this.edMTgain.ValueChanged += new System.EventHandler(this.MTInputDataChanged);
            // 
            // edHighPress
            // 
            resources.ApplyResources(this.edHighPress, "edHighPress");
            this.edHighPress.DecimalPlaces = 2;
            this.edHighPress.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.edHighPress.Name = "edHighPress";
            this.edHighPress.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edHighPress, resources.GetString("edHighPress.ToolTip"));
            this.edHighPress.Value = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.edHighPress.ValueChanged += new System.EventHandler(this.MTInputDataChanged);
            // 
            // edCoolgas
            // 
            resources.ApplyResources(this.edCoolgas, "edCoolgas");
            this.edCoolgas.DecimalPlaces = 2;
            this.edCoolgas.Name = "edCoolgas";
            this.edCoolgas.Tag = "paramlist";
            this.tt_Point1.SetToolTip(this.edCoolgas, resources.GetString("edCoolgas.ToolTip"));
            this.edCoolgas.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.edCoolgas.ValueChanged += new System.EventHandler(this.MTInputDataChanged);
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.outputGroup);
            this.panel5.Name = "panel5";
            this.tt_Point1.SetToolTip(this.panel5, resources.GetString("panel5.ToolTip"));
            // 
            // outputGroup
            // 
            resources.ApplyResources(this.outputGroup, "outputGroup");
            this.outputGroup.Controls.Add(this.lblAvailableMTMassflowValue);
            this.outputGroup.Controls.Add(this.lblAvailableMTMassflowDescr);
            this.outputGroup.Controls.Add(this.label43);
            this.outputGroup.Controls.Add(this.label42);
            this.outputGroup.Controls.Add(this.lblAvailableLTMassflowValue);
            this.outputGroup.Controls.Add(this.lblAvailableLTMassflowDescr);
            this.outputGroup.Controls.Add(this.lblMFRmfsumr);
            this.outputGroup.Controls.Add(this.lblMFRmfsumrVal);
            this.outputGroup.Controls.Add(this.lb_MTEvapQ);
            this.outputGroup.Controls.Add(this.label18);
            this.outputGroup.Controls.Add(this.label32);
            this.outputGroup.Controls.Add(this.lb_SystemCop);
            this.outputGroup.Controls.Add(this.label22);
            this.outputGroup.Controls.Add(this.lb_MtCop);
            this.outputGroup.Controls.Add(this.label21);
            this.outputGroup.Controls.Add(this.lb_LtCop);
            this.outputGroup.Controls.Add(this.lb_CondTempLabel);
            this.outputGroup.Controls.Add(this.lb_mtCondensingTemperature);
            this.outputGroup.Controls.Add(this.label25);
            this.outputGroup.Controls.Add(this.lb_MtGasCooler);
            this.outputGroup.Controls.Add(this.label61);
            this.outputGroup.Controls.Add(this.lb_MtHeatRecovery);
            this.outputGroup.Controls.Add(this.label59);
            this.outputGroup.Controls.Add(this.lb_MtMassFlowMfSum);
            this.outputGroup.Controls.Add(this.lblMFRmfl);
            this.outputGroup.Controls.Add(this.lb_MtMassFlowMfl);
            this.outputGroup.Controls.Add(this.label53);
            this.outputGroup.Controls.Add(this.lb_MtMassFlowMfv);
            this.outputGroup.Controls.Add(this.label56);
            this.outputGroup.Controls.Add(this.lb_MtRequiredCapacity);
            this.outputGroup.Controls.Add(this.label40);
            this.outputGroup.Controls.Add(this.label41);
            this.outputGroup.Controls.Add(this.lb_MtMaxLoadDescription);
            this.outputGroup.Controls.Add(this.lb_MtPercentRequiredLoad);
            this.outputGroup.Controls.Add(this.lb_MtAvailableCapactity);
            this.outputGroup.Controls.Add(this.label45);
            this.outputGroup.Controls.Add(this.lblMFRmfmt);
            this.outputGroup.Controls.Add(this.label47);
            this.outputGroup.Controls.Add(this.label48);
            this.outputGroup.Controls.Add(this.lb_MtDeSuperheatingLoad);
            this.outputGroup.Controls.Add(this.lb_MtMassFlowMfMt);
            this.outputGroup.Controls.Add(this.lb_MtPowerInput);
            this.outputGroup.Controls.Add(this.lb_MtCapacity);
            this.outputGroup.Controls.Add(this.lb_MtFixedSpeedCompressors);
            this.outputGroup.Controls.Add(this.lb_MtVariableSpeedCompressor);
            this.outputGroup.Controls.Add(this.label55);
            this.outputGroup.Controls.Add(this.label39);
            this.outputGroup.Controls.Add(this.lb13);
            this.outputGroup.Controls.Add(this.lb_MaxLoadDesctiption);
            this.outputGroup.Controls.Add(this.lb_LtPercentRequiredLoad);
            this.outputGroup.Controls.Add(this.lb_LtAvailableCapactity);
            this.outputGroup.Controls.Add(this.label35);
            this.outputGroup.Controls.Add(this.label36);
            this.outputGroup.Controls.Add(this.label37);
            this.outputGroup.Controls.Add(this.label38);
            this.outputGroup.Controls.Add(this.lb_LtSubcoolerLoad);
            this.outputGroup.Controls.Add(this.lb_LtMassFlow);
            this.outputGroup.Controls.Add(this.lb_LtPowerInput);
            this.outputGroup.Controls.Add(this.lb_LtCapacity);
            this.outputGroup.Controls.Add(this.lb_LtFixedSpeedCompressors);
            this.outputGroup.Controls.Add(this.lb_LtVariableSpeedCompressor);
            this.outputGroup.Controls.Add(this.label31);
            this.outputGroup.Name = "outputGroup";
            this.outputGroup.TabStop = false;
            this.tt_Point1.SetToolTip(this.outputGroup, resources.GetString("outputGroup.ToolTip"));
            // 
            // lblAvailableMTMassflowValue
            // 
            resources.ApplyResources(this.lblAvailableMTMassflowValue, "lblAvailableMTMassflowValue");
            this.lblAvailableMTMassflowValue.Name = "lblAvailableMTMassflowValue";
            this.tt_Point1.SetToolTip(this.lblAvailableMTMassflowValue, resources.GetString("lblAvailableMTMassflowValue.ToolTip"));
            // 
            // lblAvailableMTMassflowDescr
            // 
            resources.ApplyResources(this.lblAvailableMTMassflowDescr, "lblAvailableMTMassflowDescr");
            this.lblAvailableMTMassflowDescr.Name = "lblAvailableMTMassflowDescr";
            this.lblAvailableMTMassflowDescr.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblAvailableMTMassflowDescr, resources.GetString("lblAvailableMTMassflowDescr.ToolTip"));
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            this.tt_Point1.SetToolTip(this.label43, resources.GetString("label43.ToolTip"));
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            this.label42.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label42, resources.GetString("label42.ToolTip"));
            // 
            // lblAvailableLTMassflowValue
            // 
            resources.ApplyResources(this.lblAvailableLTMassflowValue, "lblAvailableLTMassflowValue");
            this.lblAvailableLTMassflowValue.Name = "lblAvailableLTMassflowValue";
            this.tt_Point1.SetToolTip(this.lblAvailableLTMassflowValue, resources.GetString("lblAvailableLTMassflowValue.ToolTip"));
            // 
            // lblAvailableLTMassflowDescr
            // 
            resources.ApplyResources(this.lblAvailableLTMassflowDescr, "lblAvailableLTMassflowDescr");
            this.lblAvailableLTMassflowDescr.Name = "lblAvailableLTMassflowDescr";
            this.lblAvailableLTMassflowDescr.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblAvailableLTMassflowDescr, resources.GetString("lblAvailableLTMassflowDescr.ToolTip"));
            // 
            // lblMFRmfsumr
            // 
            resources.ApplyResources(this.lblMFRmfsumr, "lblMFRmfsumr");
            this.lblMFRmfsumr.Name = "lblMFRmfsumr";
            this.lblMFRmfsumr.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblMFRmfsumr, resources.GetString("lblMFRmfsumr.ToolTip"));
            // 
            // lblMFRmfsumrVal
            // 
            resources.ApplyResources(this.lblMFRmfsumrVal, "lblMFRmfsumrVal");
            this.lblMFRmfsumrVal.Name = "lblMFRmfsumrVal";
            this.tt_Point1.SetToolTip(this.lblMFRmfsumrVal, resources.GetString("lblMFRmfsumrVal.ToolTip"));
            // 
            // lb_MTEvapQ
            // 
            resources.ApplyResources(this.lb_MTEvapQ, "lb_MTEvapQ");
            this.lb_MTEvapQ.Name = "lb_MTEvapQ";
            this.tt_Point1.SetToolTip(this.lb_MTEvapQ, resources.GetString("lb_MTEvapQ.ToolTip"));
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            this.label18.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label18, resources.GetString("label18.ToolTip"));
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            this.label32.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label32, resources.GetString("label32.ToolTip"));
            this.label32.Click += new System.EventHandler(this.label32_Click);
            // 
            // lb_SystemCop
            // 
            resources.ApplyResources(this.lb_SystemCop, "lb_SystemCop");
            this.lb_SystemCop.Name = "lb_SystemCop";
            this.tt_Point1.SetToolTip(this.lb_SystemCop, resources.GetString("lb_SystemCop.ToolTip"));
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            this.label22.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label22, resources.GetString("label22.ToolTip"));
            // 
            // lb_MtCop
            // 
            resources.ApplyResources(this.lb_MtCop, "lb_MtCop");
            this.lb_MtCop.Name = "lb_MtCop";
            this.tt_Point1.SetToolTip(this.lb_MtCop, resources.GetString("lb_MtCop.ToolTip"));
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            this.label21.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label21, resources.GetString("label21.ToolTip"));
            // 
            // lb_LtCop
            // 
            resources.ApplyResources(this.lb_LtCop, "lb_LtCop");
            this.lb_LtCop.Name = "lb_LtCop";
            this.tt_Point1.SetToolTip(this.lb_LtCop, resources.GetString("lb_LtCop.ToolTip"));
            // 
            // lb_CondTempLabel
            // 
            resources.ApplyResources(this.lb_CondTempLabel, "lb_CondTempLabel");
            this.lb_CondTempLabel.Name = "lb_CondTempLabel";
            this.lb_CondTempLabel.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lb_CondTempLabel, resources.GetString("lb_CondTempLabel.ToolTip"));
            // 
            // lb_mtCondensingTemperature
            // 
            resources.ApplyResources(this.lb_mtCondensingTemperature, "lb_mtCondensingTemperature");
            this.lb_mtCondensingTemperature.Name = "lb_mtCondensingTemperature";
            this.tt_Point1.SetToolTip(this.lb_mtCondensingTemperature, resources.GetString("lb_mtCondensingTemperature.ToolTip"));
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            this.label25.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label25, resources.GetString("label25.ToolTip"));
            // 
            // lb_MtGasCooler
            // 
            resources.ApplyResources(this.lb_MtGasCooler, "lb_MtGasCooler");
            this.lb_MtGasCooler.Name = "lb_MtGasCooler";
            this.tt_Point1.SetToolTip(this.lb_MtGasCooler, resources.GetString("lb_MtGasCooler.ToolTip"));
            // 
            // label61
            // 
            resources.ApplyResources(this.label61, "label61");
            this.label61.Name = "label61";
            this.label61.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label61, resources.GetString("label61.ToolTip"));
            // 
            // lb_MtHeatRecovery
            // 
            resources.ApplyResources(this.lb_MtHeatRecovery, "lb_MtHeatRecovery");
            this.lb_MtHeatRecovery.Name = "lb_MtHeatRecovery";
            this.tt_Point1.SetToolTip(this.lb_MtHeatRecovery, resources.GetString("lb_MtHeatRecovery.ToolTip"));
            // 
            // label59
            // 
            resources.ApplyResources(this.label59, "label59");
            this.label59.Name = "label59";
            this.label59.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label59, resources.GetString("label59.ToolTip"));
            // 
            // lb_MtMassFlowMfSum
            // 
            resources.ApplyResources(this.lb_MtMassFlowMfSum, "lb_MtMassFlowMfSum");
            this.lb_MtMassFlowMfSum.Name = "lb_MtMassFlowMfSum";
            this.tt_Point1.SetToolTip(this.lb_MtMassFlowMfSum, resources.GetString("lb_MtMassFlowMfSum.ToolTip"));
            // 
            // lblMFRmfl
            // 
            resources.ApplyResources(this.lblMFRmfl, "lblMFRmfl");
            this.lblMFRmfl.Name = "lblMFRmfl";
            this.lblMFRmfl.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblMFRmfl, resources.GetString("lblMFRmfl.ToolTip"));
            // 
            // lb_MtMassFlowMfl
            // 
            resources.ApplyResources(this.lb_MtMassFlowMfl, "lb_MtMassFlowMfl");
            this.lb_MtMassFlowMfl.Name = "lb_MtMassFlowMfl";
            this.tt_Point1.SetToolTip(this.lb_MtMassFlowMfl, resources.GetString("lb_MtMassFlowMfl.ToolTip"));
            // 
            // label53
            // 
            resources.ApplyResources(this.label53, "label53");
            this.label53.Name = "label53";
            this.label53.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label53, resources.GetString("label53.ToolTip"));
            // 
            // lb_MtMassFlowMfv
            // 
            resources.ApplyResources(this.lb_MtMassFlowMfv, "lb_MtMassFlowMfv");
            this.lb_MtMassFlowMfv.Name = "lb_MtMassFlowMfv";
            this.tt_Point1.SetToolTip(this.lb_MtMassFlowMfv, resources.GetString("lb_MtMassFlowMfv.ToolTip"));
            // 
            // label56
            // 
            resources.ApplyResources(this.label56, "label56");
            this.label56.Name = "label56";
            this.label56.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label56, resources.GetString("label56.ToolTip"));
            // 
            // lb_MtRequiredCapacity
            // 
            resources.ApplyResources(this.lb_MtRequiredCapacity, "lb_MtRequiredCapacity");
            this.lb_MtRequiredCapacity.Name = "lb_MtRequiredCapacity";
            this.tt_Point1.SetToolTip(this.lb_MtRequiredCapacity, resources.GetString("lb_MtRequiredCapacity.ToolTip"));
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            this.label40.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label40, resources.GetString("label40.ToolTip"));
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Name = "label41";
            this.label41.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label41, resources.GetString("label41.ToolTip"));
            // 
            // lb_MtMaxLoadDescription
            // 
            resources.ApplyResources(this.lb_MtMaxLoadDescription, "lb_MtMaxLoadDescription");
            this.lb_MtMaxLoadDescription.Name = "lb_MtMaxLoadDescription";
            this.tt_Point1.SetToolTip(this.lb_MtMaxLoadDescription, resources.GetString("lb_MtMaxLoadDescription.ToolTip"));
            // 
            // lb_MtPercentRequiredLoad
            // 
            resources.ApplyResources(this.lb_MtPercentRequiredLoad, "lb_MtPercentRequiredLoad");
            this.lb_MtPercentRequiredLoad.Name = "lb_MtPercentRequiredLoad";
            this.tt_Point1.SetToolTip(this.lb_MtPercentRequiredLoad, resources.GetString("lb_MtPercentRequiredLoad.ToolTip"));
            // 
            // lb_MtAvailableCapactity
            // 
            resources.ApplyResources(this.lb_MtAvailableCapactity, "lb_MtAvailableCapactity");
            this.lb_MtAvailableCapactity.Name = "lb_MtAvailableCapactity";
            this.tt_Point1.SetToolTip(this.lb_MtAvailableCapactity, resources.GetString("lb_MtAvailableCapactity.ToolTip"));
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            this.label45.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label45, resources.GetString("label45.ToolTip"));
            // 
            // lblMFRmfmt
            // 
            resources.ApplyResources(this.lblMFRmfmt, "lblMFRmfmt");
            this.lblMFRmfmt.Name = "lblMFRmfmt";
            this.lblMFRmfmt.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lblMFRmfmt, resources.GetString("lblMFRmfmt.ToolTip"));
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.Name = "label47";
            this.label47.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label47, resources.GetString("label47.ToolTip"));
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.Name = "label48";
            this.label48.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label48, resources.GetString("label48.ToolTip"));
            // 
            // lb_MtDeSuperheatingLoad
            // 
            resources.ApplyResources(this.lb_MtDeSuperheatingLoad, "lb_MtDeSuperheatingLoad");
            this.lb_MtDeSuperheatingLoad.Name = "lb_MtDeSuperheatingLoad";
            this.tt_Point1.SetToolTip(this.lb_MtDeSuperheatingLoad, resources.GetString("lb_MtDeSuperheatingLoad.ToolTip"));
            // 
            // lb_MtMassFlowMfMt
            // 
            resources.ApplyResources(this.lb_MtMassFlowMfMt, "lb_MtMassFlowMfMt");
            this.lb_MtMassFlowMfMt.Name = "lb_MtMassFlowMfMt";
            this.tt_Point1.SetToolTip(this.lb_MtMassFlowMfMt, resources.GetString("lb_MtMassFlowMfMt.ToolTip"));
            // 
            // lb_MtPowerInput
            // 
            resources.ApplyResources(this.lb_MtPowerInput, "lb_MtPowerInput");
            this.lb_MtPowerInput.Name = "lb_MtPowerInput";
            this.tt_Point1.SetToolTip(this.lb_MtPowerInput, resources.GetString("lb_MtPowerInput.ToolTip"));
            // 
            // lb_MtCapacity
            // 
            resources.ApplyResources(this.lb_MtCapacity, "lb_MtCapacity");
            this.lb_MtCapacity.Name = "lb_MtCapacity";
            this.tt_Point1.SetToolTip(this.lb_MtCapacity, resources.GetString("lb_MtCapacity.ToolTip"));
            // 
            // lb_MtFixedSpeedCompressors
            // 
            resources.ApplyResources(this.lb_MtFixedSpeedCompressors, "lb_MtFixedSpeedCompressors");
            this.lb_MtFixedSpeedCompressors.Name = "lb_MtFixedSpeedCompressors";
            this.tt_Point1.SetToolTip(this.lb_MtFixedSpeedCompressors, resources.GetString("lb_MtFixedSpeedCompressors.ToolTip"));
            // 
            // lb_MtVariableSpeedCompressor
            // 
            resources.ApplyResources(this.lb_MtVariableSpeedCompressor, "lb_MtVariableSpeedCompressor");
            this.lb_MtVariableSpeedCompressor.Name = "lb_MtVariableSpeedCompressor";
            this.tt_Point1.SetToolTip(this.lb_MtVariableSpeedCompressor, resources.GetString("lb_MtVariableSpeedCompressor.ToolTip"));
            // 
            // label55
            // 
            resources.ApplyResources(this.label55, "label55");
            this.label55.Name = "label55";
            this.label55.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label55, resources.GetString("label55.ToolTip"));
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            this.label39.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label39, resources.GetString("label39.ToolTip"));
            // 
            // lb13
            // 
            resources.ApplyResources(this.lb13, "lb13");
            this.lb13.Name = "lb13";
            this.lb13.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.lb13, resources.GetString("lb13.ToolTip"));
            // 
            // lb_MaxLoadDesctiption
            // 
            resources.ApplyResources(this.lb_MaxLoadDesctiption, "lb_MaxLoadDesctiption");
            this.lb_MaxLoadDesctiption.Name = "lb_MaxLoadDesctiption";
            this.tt_Point1.SetToolTip(this.lb_MaxLoadDesctiption, resources.GetString("lb_MaxLoadDesctiption.ToolTip"));
            // 
            // lb_LtPercentRequiredLoad
            // 
            resources.ApplyResources(this.lb_LtPercentRequiredLoad, "lb_LtPercentRequiredLoad");
            this.lb_LtPercentRequiredLoad.Name = "lb_LtPercentRequiredLoad";
            this.tt_Point1.SetToolTip(this.lb_LtPercentRequiredLoad, resources.GetString("lb_LtPercentRequiredLoad.ToolTip"));
            // 
            // lb_LtAvailableCapactity
            // 
            resources.ApplyResources(this.lb_LtAvailableCapactity, "lb_LtAvailableCapactity");
            this.lb_LtAvailableCapactity.Name = "lb_LtAvailableCapactity";
            this.tt_Point1.SetToolTip(this.lb_LtAvailableCapactity, resources.GetString("lb_LtAvailableCapactity.ToolTip"));
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            this.label35.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label35, resources.GetString("label35.ToolTip"));
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            this.label36.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label36, resources.GetString("label36.ToolTip"));
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            this.label37.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label37, resources.GetString("label37.ToolTip"));
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            this.label38.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label38, resources.GetString("label38.ToolTip"));
            // 
            // lb_LtSubcoolerLoad
            // 
            resources.ApplyResources(this.lb_LtSubcoolerLoad, "lb_LtSubcoolerLoad");
            this.lb_LtSubcoolerLoad.Name = "lb_LtSubcoolerLoad";
            this.tt_Point1.SetToolTip(this.lb_LtSubcoolerLoad, resources.GetString("lb_LtSubcoolerLoad.ToolTip"));
            // 
            // lb_LtMassFlow
            // 
            resources.ApplyResources(this.lb_LtMassFlow, "lb_LtMassFlow");
            this.lb_LtMassFlow.Name = "lb_LtMassFlow";
            this.tt_Point1.SetToolTip(this.lb_LtMassFlow, resources.GetString("lb_LtMassFlow.ToolTip"));
            // 
            // lb_LtPowerInput
            // 
            resources.ApplyResources(this.lb_LtPowerInput, "lb_LtPowerInput");
            this.lb_LtPowerInput.Name = "lb_LtPowerInput";
            this.tt_Point1.SetToolTip(this.lb_LtPowerInput, resources.GetString("lb_LtPowerInput.ToolTip"));
            // 
            // lb_LtCapacity
            // 
            resources.ApplyResources(this.lb_LtCapacity, "lb_LtCapacity");
            this.lb_LtCapacity.Name = "lb_LtCapacity";
            this.tt_Point1.SetToolTip(this.lb_LtCapacity, resources.GetString("lb_LtCapacity.ToolTip"));
            // 
            // lb_LtFixedSpeedCompressors
            // 
            resources.ApplyResources(this.lb_LtFixedSpeedCompressors, "lb_LtFixedSpeedCompressors");
            this.lb_LtFixedSpeedCompressors.Name = "lb_LtFixedSpeedCompressors";
            this.tt_Point1.SetToolTip(this.lb_LtFixedSpeedCompressors, resources.GetString("lb_LtFixedSpeedCompressors.ToolTip"));
            // 
            // lb_LtVariableSpeedCompressor
            // 
            resources.ApplyResources(this.lb_LtVariableSpeedCompressor, "lb_LtVariableSpeedCompressor");
            this.lb_LtVariableSpeedCompressor.Name = "lb_LtVariableSpeedCompressor";
            this.tt_Point1.SetToolTip(this.lb_LtVariableSpeedCompressor, resources.GetString("lb_LtVariableSpeedCompressor.ToolTip"));
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            this.label31.Tag = "label-label";
            this.tt_Point1.SetToolTip(this.label31, resources.GetString("label31.ToolTip"));
            // 
            // menuStrip2
            // 
            resources.ApplyResources(this.menuStrip2, "menuStrip2");
            this.menuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fIleToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip2.Name = "menuStrip2";
            this.tt_Point1.SetToolTip(this.menuStrip2, resources.GetString("menuStrip2.ToolTip"));
            // 
            // fIleToolStripMenuItem
            // 
            this.fIleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openDataToolStripMenuItem,
            this.saveDataToolStripMenuItem1,
            this.savedataToolStripMenu,
            this.saveDataAsToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fIleToolStripMenuItem.Name = "fIleToolStripMenuItem";
            resources.ApplyResources(this.fIleToolStripMenuItem, "fIleToolStripMenuItem");
            // 
            // openDataToolStripMenuItem
            // 
            this.openDataToolStripMenuItem.Name = "openDataToolStripMenuItem";
            resources.ApplyResources(this.openDataToolStripMenuItem, "openDataToolStripMenuItem");
            this.openDataToolStripMenuItem.Click += new System.EventHandler(this.openDataToolStripMenuItem_Click);
            // 
            // saveDataToolStripMenuItem1
            // 
            this.saveDataToolStripMenuItem1.Name = "saveDataToolStripMenuItem1";
            resources.ApplyResources(this.saveDataToolStripMenuItem1, "saveDataToolStripMenuItem1");
            this.saveDataToolStripMenuItem1.Click += new System.EventHandler(this.saveDataToolStripMenuItem1_Click);
            // 
            // savedataToolStripMenu
            // 
            this.savedataToolStripMenu.Name = "savedataToolStripMenu";
            resources.ApplyResources(this.savedataToolStripMenu, "savedataToolStripMenu");
            this.savedataToolStripMenu.Click += new System.EventHandler(this.savedataToolStripMenu_Click);
            // 
            // saveDataAsToolStripMenuItem
            // 
            this.saveDataAsToolStripMenuItem.Name = "saveDataAsToolStripMenuItem";
            resources.ApplyResources(this.saveDataAsToolStripMenuItem, "saveDataAsToolStripMenuItem");
            this.saveDataAsToolStripMenuItem.Click += new System.EventHandler(this.saveDataAsToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printPDFReportToolStripMenuItem,
            this.exportDataInExcelToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
            // 
            // printPDFReportToolStripMenuItem
            // 
            this.printPDFReportToolStripMenuItem.Name = "printPDFReportToolStripMenuItem";
            resources.ApplyResources(this.printPDFReportToolStripMenuItem, "printPDFReportToolStripMenuItem");
            this.printPDFReportToolStripMenuItem.Click += new System.EventHandler(this.printPDFReportToolStripMenuItem_Click);
            // 
            // exportDataInExcelToolStripMenuItem
            // 
            this.exportDataInExcelToolStripMenuItem.Name = "exportDataInExcelToolStripMenuItem";
            resources.ApplyResources(this.exportDataInExcelToolStripMenuItem, "exportDataInExcelToolStripMenuItem");
            this.exportDataInExcelToolStripMenuItem.Click += new System.EventHandler(this.exportDataInExcelToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.currentProjectDetailsToolStripMenuItem,
            this.userDetailsToolStripMenuItem,
            this.languageToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            resources.ApplyResources(this.settingsToolStripMenuItem, "settingsToolStripMenuItem");
            // 
            // currentProjectDetailsToolStripMenuItem
            // 
            this.currentProjectDetailsToolStripMenuItem.Name = "currentProjectDetailsToolStripMenuItem";
            resources.ApplyResources(this.currentProjectDetailsToolStripMenuItem, "currentProjectDetailsToolStripMenuItem");
            this.currentProjectDetailsToolStripMenuItem.Click += new System.EventHandler(this.currentProjectDetailsToolStripMenuItem_Click);
            // 
            // userDetailsToolStripMenuItem
            // 
            this.userDetailsToolStripMenuItem.Name = "userDetailsToolStripMenuItem";
            resources.ApplyResources(this.userDetailsToolStripMenuItem, "userDetailsToolStripMenuItem");
            this.userDetailsToolStripMenuItem.Click += new System.EventHandler(this.userDetailsToolStripMenuItem_Click);
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.englishToolStripMenuItem,
            this.frenchToolStripMenuItem,
            this.germanToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            // 
            // frenchToolStripMenuItem
            // 
            this.frenchToolStripMenuItem.Name = "frenchToolStripMenuItem";
            resources.ApplyResources(this.frenchToolStripMenuItem, "frenchToolStripMenuItem");
            this.frenchToolStripMenuItem.Click += new System.EventHandler(this.frenchToolStripMenuItem_Click);
            // 
            // germanToolStripMenuItem
            // 
            this.germanToolStripMenuItem.Name = "germanToolStripMenuItem";
            resources.ApplyResources(this.germanToolStripMenuItem, "germanToolStripMenuItem");
            this.germanToolStripMenuItem.Click += new System.EventHandler(this.germanToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem1});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            resources.ApplyResources(this.helpToolStripMenuItem1, "helpToolStripMenuItem1");
            this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
            // 
            // statusStripVersion
            // 
            resources.ApplyResources(this.statusStripVersion, "statusStripVersion");
            this.statusStripVersion.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblVersion});
            this.statusStripVersion.Name = "statusStripVersion";
            this.tt_Point1.SetToolTip(this.statusStripVersion, resources.GetString("statusStripVersion.ToolTip"));
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Name = "lblVersion";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // BoosterMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.menuStrip2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.statusStripVersion);
            this.Controls.Add(this.lbTotalCapacity);
            this.Controls.Add(this.label34);
            this.Controls.Add(this.label33);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.lblMFMT);
            this.Controls.Add(this.lblCondTemp);
            this.Controls.Add(this.lblMFV);
            this.Controls.Add(this.lblT18);
            this.Controls.Add(this.lblMFsum);
            this.Controls.Add(this.lblHeatRecover);
            this.Controls.Add(this.lblMFL);
            this.Controls.Add(this.lblDesuper);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.lblDes);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.lblMTLoad);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.label27);
            this.Name = "BoosterMain";
            this.tt_Point1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BoosterMain_FormClosed);
            this.Load += new System.EventHandler(this.BoosterMain_Load);
            this.groupBox2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.pnl_Circuit.ResumeLayout(false);
            this.tempPanel.ResumeLayout(false);
            this.pnlPC.ResumeLayout(false);
            this.tempPanelPC.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.grpPCInputdata.ResumeLayout(false);
            this.grpPCInputdata.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boxPCFixed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxPCVar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edPCPercentMassFlowRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edPCSuperheat)).EndInit();
            this.panel2.ResumeLayout(false);
            this.grpPCCalcData.ResumeLayout(false);
            this.grpPCCalcData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPH)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.grpLT.ResumeLayout(false);
            this.grpLT.PerformLayout();
            this.pnl_TLControls.ResumeLayout(false);
            this.pnl_TLControls.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edReceiverPress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxLTfixed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxLTvariable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTevap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTevap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edSubcool)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTduty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTsuperheat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTdesuper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTgain)).EndInit();
            this.grpMT.ResumeLayout(false);
            this.grpMT.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boxMTfixed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxMTvariable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTsuperheat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edHeatRecovery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTduty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTgain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edHighPress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edCoolgas)).EndInit();
            this.panel5.ResumeLayout(false);
            this.outputGroup.ResumeLayout(false);
            this.outputGroup.PerformLayout();
            this.menuStrip2.ResumeLayout(false);
            this.menuStrip2.PerformLayout();
            this.statusStripVersion.ResumeLayout(false);
            this.statusStripVersion.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblMFMT;
        private System.Windows.Forms.Label lblMFV;
        private System.Windows.Forms.Label lblMFsum;
        private System.Windows.Forms.Label lblMFL;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label lblMTLoad;
        private System.Windows.Forms.Label lblDes;
        private System.Windows.Forms.Label lblDesuper;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lblHeatRecover;
        private System.Windows.Forms.Label lblT18;
        private System.Windows.Forms.Label lblCondTemp;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label lbTotalCapacity;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.ToolTip tt_Point1;
        private System.Windows.Forms.Panel tip13;
        private System.Windows.Forms.Panel tip17;
        private System.Windows.Forms.Panel tip16;
        private System.Windows.Forms.Panel tip15;
        private System.Windows.Forms.Panel tip14;
        private System.Windows.Forms.Panel tip12;
        private System.Windows.Forms.Panel tip11;
        private System.Windows.Forms.Panel tip10;
        private System.Windows.Forms.Panel tip9;
        private System.Windows.Forms.Panel tip8;
        private System.Windows.Forms.Panel tip7;
        private System.Windows.Forms.Panel tip6;
        private System.Windows.Forms.Panel tip5;
        private System.Windows.Forms.Panel tip4;
        private System.Windows.Forms.Panel tip3;
        private System.Windows.Forms.Panel tip2;
        private System.Windows.Forms.Panel tip1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel pnl_Circuit;
        private System.Windows.Forms.Button btnShowTemp;
        private System.Windows.Forms.Panel tempPanel;
        private System.Windows.Forms.ListBox lsTemp;
        private System.Windows.Forms.Panel pnlPC;
        private System.Windows.Forms.Panel pctip13;
        private System.Windows.Forms.Panel pctip12;
        private System.Windows.Forms.Panel pctip11;
        private System.Windows.Forms.Panel pctip14;
        private System.Windows.Forms.Panel pctip15;
        private System.Windows.Forms.Panel pctip16;
        private System.Windows.Forms.Panel pctip17;
        private System.Windows.Forms.Panel pctip10;
        private System.Windows.Forms.Panel pctip9;
        private System.Windows.Forms.Panel pctip8;
        private System.Windows.Forms.Panel pctip7;
        private System.Windows.Forms.Panel pctip5;
        private System.Windows.Forms.Panel pctip1;
        private System.Windows.Forms.Panel pctip6;
        private System.Windows.Forms.Panel pctip1p;
        private System.Windows.Forms.Panel pctip2p;
        private System.Windows.Forms.Panel pctip2;
        private System.Windows.Forms.Panel pctip2m;
        private System.Windows.Forms.Panel pctip3;
        private System.Windows.Forms.Panel pctip4;
        private System.Windows.Forms.Button btnShowTempPC;
        private System.Windows.Forms.Panel tempPanelPC;
        private System.Windows.Forms.ListBox listTempPC;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.GroupBox grpPCInputdata;
        private System.Windows.Forms.Label lb_pcError;
        private System.Windows.Forms.DataGridView boxPCFixed;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPCFpow;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridView boxPCVar;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPCVpow;
        private System.Windows.Forms.NumericUpDown edPCPercentMassFlowRate;
        private System.Windows.Forms.Label lblPCSuperheat;
        private System.Windows.Forms.Label lblPCPercentMFR;
        private System.Windows.Forms.NumericUpDown edPCSuperheat;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox grpPCCalcData;
        private System.Windows.Forms.Label lblPCFixedSpeedCompressors;
        private System.Windows.Forms.Label lblPCVariableSpeedCompressor;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label lblSystemCopPC;
        private System.Windows.Forms.Label lblPCmfx;
        private System.Windows.Forms.Label lblPCmfxVal;
        private System.Windows.Forms.Label lblPCmfpc;
        private System.Windows.Forms.Label lblPCmfpcVal;
        private System.Windows.Forms.Label lblPCPowerInput;
        private System.Windows.Forms.Label lblPCPowerInputVal;
        private System.Windows.Forms.Label lblImprovement;
        private System.Windows.Forms.Label lblImprovementVal;
        private System.Windows.Forms.PictureBox picPH;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox chkIncludePC;
        private System.Windows.Forms.GroupBox grpLT;
        private System.Windows.Forms.Panel pnl_TLControls;
        private System.Windows.Forms.Label lb_error;
        private System.Windows.Forms.Label lb_NoLT;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radStreamLT;
        private System.Windows.Forms.RadioButton radScrollLT;
        private System.Windows.Forms.NumericUpDown edReceiverPress;
        private System.Windows.Forms.DataGridView boxLTfixed;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTFmodel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTFcappy;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTFpow;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTqty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTtotcap;
        private System.Windows.Forms.DataGridView boxLTvariable;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTVmodel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTspeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTVcappy;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTVpow;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTmaxcap;
        private System.Windows.Forms.NumericUpDown edMTevap;
        private System.Windows.Forms.NumericUpDown edLTevap;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown edSubcool;
        private System.Windows.Forms.NumericUpDown edLTduty;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.NumericUpDown edLTsuperheat;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbl12;
        private System.Windows.Forms.NumericUpDown edMTdesuper;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lbl13;
        private System.Windows.Forms.Label lbl14;
        private System.Windows.Forms.NumericUpDown edLTgain;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblLTPackPercent;
        private System.Windows.Forms.Label lblPackLoad;
        private System.Windows.Forms.Label lblPackCappy;
        private System.Windows.Forms.GroupBox grpMT;
        private System.Windows.Forms.DataGridView boxMTfixed;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMTFpow;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridView boxMTvariable;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMTmodel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMTspeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMTcappy;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMTcap;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMTmax;
        private System.Windows.Forms.NumericUpDown edMTsuperheat;
        private System.Windows.Forms.Label lb_mtError;
        private System.Windows.Forms.NumericUpDown edHeatRecovery;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblT8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.NumericUpDown edMTduty;
        private System.Windows.Forms.NumericUpDown edMTgain;
        private System.Windows.Forms.NumericUpDown edHighPress;
        private System.Windows.Forms.NumericUpDown edCoolgas;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.GroupBox outputGroup;
        private System.Windows.Forms.Label lblAvailableMTMassflowValue;
        private System.Windows.Forms.Label lblAvailableMTMassflowDescr;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label lblAvailableLTMassflowValue;
        private System.Windows.Forms.Label lblAvailableLTMassflowDescr;
        private System.Windows.Forms.Label lblMFRmfsumr;
        private System.Windows.Forms.Label lblMFRmfsumrVal;
        private System.Windows.Forms.Label lb_MTEvapQ;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label lb_SystemCop;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label lb_MtCop;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label lb_LtCop;
        private System.Windows.Forms.Label lb_CondTempLabel;
        private System.Windows.Forms.Label lb_mtCondensingTemperature;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label lb_MtGasCooler;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.Label lb_MtHeatRecovery;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Label lb_MtMassFlowMfSum;
        private System.Windows.Forms.Label lblMFRmfl;
        private System.Windows.Forms.Label lb_MtMassFlowMfl;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label lb_MtMassFlowMfv;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label lb_MtRequiredCapacity;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label lb_MtMaxLoadDescription;
        private System.Windows.Forms.Label lb_MtPercentRequiredLoad;
        private System.Windows.Forms.Label lb_MtAvailableCapactity;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label lblMFRmfmt;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label lb_MtDeSuperheatingLoad;
        private System.Windows.Forms.Label lb_MtMassFlowMfMt;
        private System.Windows.Forms.Label lb_MtPowerInput;
        private System.Windows.Forms.Label lb_MtCapacity;
        private System.Windows.Forms.Label lb_MtFixedSpeedCompressors;
        private System.Windows.Forms.Label lb_MtVariableSpeedCompressor;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label lb13;
        private System.Windows.Forms.Label lb_MaxLoadDesctiption;
        private System.Windows.Forms.Label lb_LtPercentRequiredLoad;
        private System.Windows.Forms.Label lb_LtAvailableCapactity;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label lb_LtSubcoolerLoad;
        private System.Windows.Forms.Label lb_LtMassFlow;
        private System.Windows.Forms.Label lb_LtPowerInput;
        private System.Windows.Forms.Label lb_LtCapacity;
        private System.Windows.Forms.Label lb_LtFixedSpeedCompressors;
        private System.Windows.Forms.Label lb_LtVariableSpeedCompressor;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.MenuStrip menuStrip2;
        private System.Windows.Forms.ToolStripMenuItem fIleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveDataToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem savedataToolStripMenu;
        private System.Windows.Forms.ToolStripMenuItem saveDataAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPDFReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportDataInExcelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem currentProjectDetailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem userDetailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frenchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem germanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.StatusStrip statusStripVersion;
        private System.Windows.Forms.ToolStripStatusLabel lblVersion;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}

namespace R744Booster
{
    partial class HybridForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HybridForm));
            this.lblLSPower = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.lblLScop = new System.Windows.Forms.Label();
            this.lblT1 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.boxRefrig = new System.Windows.Forms.ComboBox();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.lblHSpower = new System.Windows.Forms.Label();
            this.lblHScop = new System.Windows.Forms.Label();
            this.lblHsHR = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.grpLT = new System.Windows.Forms.GroupBox();
            this.boxLTfixed = new System.Windows.Forms.DataGridView();
            this.colLTFmodel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTFcappy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTqty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTtotcap = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.boxLTvariable = new System.Windows.Forms.DataGridView();
            this.colLTVmodel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTspeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTVcappy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLTmaxcap = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radStreamLT = new System.Windows.Forms.RadioButton();
            this.radScrollLT = new System.Windows.Forms.RadioButton();
            this.lb_error = new System.Windows.Forms.Label();
            this.lblLTPackPercent = new System.Windows.Forms.Label();
            this.lblPackLoad = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblPackCappy = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.edLTgain = new System.Windows.Forms.NumericUpDown();
            this.edLTsuperheat = new System.Windows.Forms.NumericUpDown();
            this.edMTdesuper = new System.Windows.Forms.NumericUpDown();
            this.edLTduty = new System.Windows.Forms.NumericUpDown();
            this.edSubcool = new System.Windows.Forms.NumericUpDown();
            this.edLTevap = new System.Windows.Forms.NumericUpDown();
            this.edLtCondTemp = new System.Windows.Forms.NumericUpDown();
            this.edHXtd = new System.Windows.Forms.NumericUpDown();
            this.grpMT = new System.Windows.Forms.GroupBox();
            this.boxMTfixed = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.boxMTvariable = new System.Windows.Forms.DataGridView();
            this.colMTmodel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMTspeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMTcappy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMTmax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radStreamMT = new System.Windows.Forms.RadioButton();
            this.radScrollMT = new System.Windows.Forms.RadioButton();
            this.lb_mtError = new System.Windows.Forms.Label();
            this.edHeatRecovery = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.lblMTPackPercent = new System.Windows.Forms.Label();
            this.lblMTPackLoad = new System.Windows.Forms.Label();
            this.lblMTPackCappy = new System.Windows.Forms.Label();
            this.lblT7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.edMTsuperheat = new System.Windows.Forms.NumericUpDown();
            this.edMTduty = new System.Windows.Forms.NumericUpDown();
            this.edMTgain = new System.Windows.Forms.NumericUpDown();
            this.edMTCondTemp = new System.Windows.Forms.NumericUpDown();
            this.edMTsubcool = new System.Windows.Forms.NumericUpDown();
            this.LTresults = new System.Windows.Forms.TextBox();
            this.MTResults = new System.Windows.Forms.TextBox();
            this.packResults = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.tt_Point1 = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip2 = new System.Windows.Forms.MenuStrip();
            this.fIleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPDFReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportDataInExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.currentProjectDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.germanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frenchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label24 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.outputGroup = new System.Windows.Forms.GroupBox();
            this.label54 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.lb_SystemCop = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.lb_LtSubcoolerLoad = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.lb_LtMassFlow = new System.Windows.Forms.Label();
            this.lb_MtCop = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.lb_LtPowerInput = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.lb_LtAvailableCapactity = new System.Windows.Forms.Label();
            this.lb_LtCapacity = new System.Windows.Forms.Label();
            this.lb_LtCop = new System.Windows.Forms.Label();
            this.lb_LtPercentRequiredLoad = new System.Windows.Forms.Label();
            this.lb_LtFixedSpeedCompressors = new System.Windows.Forms.Label();
            this.lb_CondTempLabel = new System.Windows.Forms.Label();
            this.lb_MaxLoadDesctiption = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.lb_mtCondensingTemperature = new System.Windows.Forms.Label();
            this.lb13 = new System.Windows.Forms.Label();
            this.lb_LtVariableSpeedCompressor = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.lb_MtGasCooler = new System.Windows.Forms.Label();
            this.lb_MtVariableSpeedCompressor = new System.Windows.Forms.Label();
            this.lb_MtFixedSpeedCompressors = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.lb_MtCapacity = new System.Windows.Forms.Label();
            this.lb_MtPowerInput = new System.Windows.Forms.Label();
            this.lb_highStageRefrigerant = new System.Windows.Forms.Label();
            this.lb_MtMassFlowMfMt = new System.Windows.Forms.Label();
            this.lb_MtDeSuperheatingLoad = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.label47 = new System.Windows.Forms.Label();
            this.lb_MtHeatRecovery = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.label59 = new System.Windows.Forms.Label();
            this.lb_MtAvailableCapactity = new System.Windows.Forms.Label();
            this.lb_MtPercentRequiredLoad = new System.Windows.Forms.Label();
            this.lb_MtMassFlowMfSum = new System.Windows.Forms.Label();
            this.lb_MtMaxLoadDescription = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.lb_MtRequiredCapacity = new System.Windows.Forms.Label();
            this.lb_MtMassFlowMfv = new System.Windows.Forms.Label();
            this.label56 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pnl_Circuit = new System.Windows.Forms.Panel();
            this.lb_HighStageRefrigerantLabel = new System.Windows.Forms.Label();
            this.tip16 = new System.Windows.Forms.Panel();
            this.tip4_2 = new System.Windows.Forms.Panel();
            this.tip7_2 = new System.Windows.Forms.Panel();
            this.btnShowTemp = new System.Windows.Forms.Button();
            this.tempPanel = new System.Windows.Forms.Panel();
            this.lsTemp = new System.Windows.Forms.ListBox();
            this.tip13 = new System.Windows.Forms.Panel();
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBoxMain = new System.Windows.Forms.GroupBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.grpLT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boxLTfixed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxLTvariable)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edLTgain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTsuperheat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTdesuper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTduty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edSubcool)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTevap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLtCondTemp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edHXtd)).BeginInit();
            this.grpMT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boxMTfixed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxMTvariable)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edHeatRecovery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTsuperheat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTduty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTgain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTCondTemp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTsubcool)).BeginInit();
            this.menuStrip2.SuspendLayout();
            this.outputGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.pnl_Circuit.SuspendLayout();
            this.tempPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.groupBoxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLSPower
            // 
            resources.ApplyResources(this.lblLSPower, "lblLSPower");
            this.lblLSPower.Name = "lblLSPower";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // lblLScop
            // 
            resources.ApplyResources(this.lblLScop, "lblLScop");
            this.lblLScop.Name = "lblLScop";
            // 
            // lblT1
            // 
            resources.ApplyResources(this.lblT1, "lblT1");
            this.lblT1.Name = "lblT1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Tag = "label-label";
            // 
            // boxRefrig
            // 
            this.boxRefrig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.boxRefrig, "boxRefrig");
            this.boxRefrig.FormattingEnabled = true;
            this.boxRefrig.Name = "boxRefrig";
            this.boxRefrig.Tag = "paramlist";
            this.boxRefrig.SelectedIndexChanged += new System.EventHandler(this.boxRefrig_SelectedIndexChanged);
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // lblHSpower
            // 
            resources.ApplyResources(this.lblHSpower, "lblHSpower");
            this.lblHSpower.Name = "lblHSpower";
            // 
            // lblHScop
            // 
            resources.ApplyResources(this.lblHScop, "lblHScop");
            this.lblHScop.Name = "lblHScop";
            // 
            // lblHsHR
            // 
            resources.ApplyResources(this.lblHsHR, "lblHsHR");
            this.lblHsHR.Name = "lblHsHR";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // grpLT
            // 
            this.grpLT.Controls.Add(this.boxLTfixed);
            this.grpLT.Controls.Add(this.boxLTvariable);
            this.grpLT.Controls.Add(this.groupBox1);
            this.grpLT.Controls.Add(this.lb_error);
            this.grpLT.Controls.Add(this.lblLTPackPercent);
            this.grpLT.Controls.Add(this.lblPackLoad);
            this.grpLT.Controls.Add(this.label3);
            this.grpLT.Controls.Add(this.lblPackCappy);
            this.grpLT.Controls.Add(this.label4);
            this.grpLT.Controls.Add(this.label5);
            this.grpLT.Controls.Add(this.label30);
            this.grpLT.Controls.Add(this.label7);
            this.grpLT.Controls.Add(this.label8);
            this.grpLT.Controls.Add(this.label9);
            this.grpLT.Controls.Add(this.label10);
            this.grpLT.Controls.Add(this.edLTgain);
            this.grpLT.Controls.Add(this.edLTsuperheat);
            this.grpLT.Controls.Add(this.edMTdesuper);
            this.grpLT.Controls.Add(this.edLTduty);
            this.grpLT.Controls.Add(this.edSubcool);
            this.grpLT.Controls.Add(this.edLTevap);
            this.grpLT.Controls.Add(this.edLtCondTemp);
            this.grpLT.Controls.Add(this.edHXtd);
            resources.ApplyResources(this.grpLT, "grpLT");
            this.grpLT.Name = "grpLT";
            this.grpLT.TabStop = false;
            // 
            // boxLTfixed
            // 
            this.boxLTfixed.AllowUserToAddRows = false;
            this.boxLTfixed.AllowUserToDeleteRows = false;
            this.boxLTfixed.AllowUserToResizeColumns = false;
            this.boxLTfixed.AllowUserToResizeRows = false;
            this.boxLTfixed.BackgroundColor = System.Drawing.Color.White;
            this.boxLTfixed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.boxLTfixed.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.boxLTfixed.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLTFmodel,
            this.colLTFcappy,
            this.colLTqty,
            this.colLTtotcap});
            resources.ApplyResources(this.boxLTfixed, "boxLTfixed");
            this.boxLTfixed.MultiSelect = false;
            this.boxLTfixed.Name = "boxLTfixed";
            this.boxLTfixed.ReadOnly = true;
            this.boxLTfixed.RowHeadersVisible = false;
            this.boxLTfixed.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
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
            this.boxLTvariable.AllowUserToAddRows = false;
            this.boxLTvariable.AllowUserToDeleteRows = false;
            this.boxLTvariable.AllowUserToResizeColumns = false;
            this.boxLTvariable.AllowUserToResizeRows = false;
            this.boxLTvariable.BackgroundColor = System.Drawing.Color.White;
            this.boxLTvariable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.boxLTvariable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.boxLTvariable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLTVmodel,
            this.colLTspeed,
            this.colLTVcappy,
            this.colLTmaxcap});
            resources.ApplyResources(this.boxLTvariable, "boxLTvariable");
            this.boxLTvariable.MultiSelect = false;
            this.boxLTvariable.Name = "boxLTvariable";
            this.boxLTvariable.ReadOnly = true;
            this.boxLTvariable.RowHeadersVisible = false;
            this.boxLTvariable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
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
            // colLTmaxcap
            // 
            resources.ApplyResources(this.colLTmaxcap, "colLTmaxcap");
            this.colLTmaxcap.Name = "colLTmaxcap";
            this.colLTmaxcap.ReadOnly = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radStreamLT);
            this.groupBox1.Controls.Add(this.radScrollLT);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radStreamLT
            // 
            resources.ApplyResources(this.radStreamLT, "radStreamLT");
            this.radStreamLT.Name = "radStreamLT";
            this.radStreamLT.UseVisualStyleBackColor = true;
            this.radStreamLT.CheckedChanged += new System.EventHandler(this.radStreamLT_CheckedChanged);
            // 
            // radScrollLT
            // 
            resources.ApplyResources(this.radScrollLT, "radScrollLT");
            this.radScrollLT.Checked = true;
            this.radScrollLT.Name = "radScrollLT";
            this.radScrollLT.TabStop = true;
            this.radScrollLT.UseVisualStyleBackColor = true;
            this.radScrollLT.CheckedChanged += new System.EventHandler(this.radScrollLT_CheckedChanged);
            // 
            // lb_error
            // 
            resources.ApplyResources(this.lb_error, "lb_error");
            this.lb_error.ForeColor = System.Drawing.Color.DarkRed;
            this.lb_error.Name = "lb_error";
            // 
            // lblLTPackPercent
            // 
            resources.ApplyResources(this.lblLTPackPercent, "lblLTPackPercent");
            this.lblLTPackPercent.Name = "lblLTPackPercent";
            // 
            // lblPackLoad
            // 
            resources.ApplyResources(this.lblPackLoad, "lblPackLoad");
            this.lblPackLoad.Name = "lblPackLoad";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.Tag = "label-label";
            // 
            // lblPackCappy
            // 
            resources.ApplyResources(this.lblPackCappy, "lblPackCappy");
            this.lblPackCappy.Name = "lblPackCappy";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.Tag = "label-label";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.label5.Tag = "label-label";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            this.label30.Tag = "label-label";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.label7.Tag = "label-label";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.label8.Tag = "label-label";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.label9.Tag = "label-label";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.label10.Tag = "label-label";
            // 
            // edLTgain
            // 
            this.edLTgain.DecimalPlaces = 2;
            resources.ApplyResources(this.edLTgain, "edLTgain");
            this.edLTgain.Name = "edLTgain";
            this.edLTgain.Tag = "paramlist";
            this.edLTgain.ValueChanged += new System.EventHandler(this.LtInputDataChanged);
            // 
            // edLTsuperheat
            // 
            this.edLTsuperheat.DecimalPlaces = 2;
            resources.ApplyResources(this.edLTsuperheat, "edLTsuperheat");
            this.edLTsuperheat.Name = "edLTsuperheat";
            this.edLTsuperheat.Tag = "paramlist";
            this.edLTsuperheat.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.edLTsuperheat.ValueChanged += new System.EventHandler(this.LtInputDataChanged);
            // 
            // edMTdesuper
            // 
            this.edMTdesuper.DecimalPlaces = 2;
            resources.ApplyResources(this.edMTdesuper, "edMTdesuper");
            this.edMTdesuper.Name = "edMTdesuper";
            this.edMTdesuper.Tag = "paramlist";
            this.edMTdesuper.ValueChanged += new System.EventHandler(this.MtInputDataChanged);
            // 
            // edLTduty
            // 
            this.edLTduty.DecimalPlaces = 2;
            resources.ApplyResources(this.edLTduty, "edLTduty");
            this.edLTduty.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.edLTduty.Name = "edLTduty";
            this.edLTduty.Tag = "paramlist";
            this.edLTduty.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.edLTduty.ValueChanged += new System.EventHandler(this.LtInputDataChanged);
            // 
            // edSubcool
            // 
            this.edSubcool.DecimalPlaces = 2;
            resources.ApplyResources(this.edSubcool, "edSubcool");
            this.edSubcool.Name = "edSubcool";
            this.edSubcool.Tag = "paramlist";
            this.edSubcool.ValueChanged += new System.EventHandler(this.LtInputDataChanged);
            // 
            // edLTevap
            // 
            this.edLTevap.DecimalPlaces = 2;
            resources.ApplyResources(this.edLTevap, "edLTevap");
            this.edLTevap.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.edLTevap.Name = "edLTevap";
            this.edLTevap.Tag = "paramlist";
            this.edLTevap.Value = new decimal(new int[] {
            35,
            0,
            0,
            -2147483648});
            this.edLTevap.ValueChanged += new System.EventHandler(this.LtInputDataChanged);
            // 
            // edLtCondTemp
            // 
            this.edLtCondTemp.DecimalPlaces = 2;
            resources.ApplyResources(this.edLtCondTemp, "edLtCondTemp");
            this.edLtCondTemp.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.edLtCondTemp.Name = "edLtCondTemp";
            this.edLtCondTemp.Tag = "paramlist";
            this.edLtCondTemp.ValueChanged += new System.EventHandler(this.edLtCondTemp_ValueChanged);
            // 
            // edHXtd
            // 
            this.edHXtd.DecimalPlaces = 2;
            resources.ApplyResources(this.edHXtd, "edHXtd");
            this.edHXtd.Name = "edHXtd";
            this.edHXtd.Tag = "paramlist";
            this.edHXtd.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.edHXtd.ValueChanged += new System.EventHandler(this.LtInputDataChanged);
            // 
            // grpMT
            // 
            this.grpMT.Controls.Add(this.boxMTfixed);
            this.grpMT.Controls.Add(this.boxMTvariable);
            this.grpMT.Controls.Add(this.groupBox2);
            this.grpMT.Controls.Add(this.lb_mtError);
            this.grpMT.Controls.Add(this.edHeatRecovery);
            this.grpMT.Controls.Add(this.label13);
            this.grpMT.Controls.Add(this.lblMTPackPercent);
            this.grpMT.Controls.Add(this.lblMTPackLoad);
            this.grpMT.Controls.Add(this.lblMTPackCappy);
            this.grpMT.Controls.Add(this.lblT7);
            this.grpMT.Controls.Add(this.label6);
            this.grpMT.Controls.Add(this.label11);
            this.grpMT.Controls.Add(this.boxRefrig);
            this.grpMT.Controls.Add(this.label12);
            this.grpMT.Controls.Add(this.label14);
            this.grpMT.Controls.Add(this.label26);
            this.grpMT.Controls.Add(this.label27);
            this.grpMT.Controls.Add(this.edMTsuperheat);
            this.grpMT.Controls.Add(this.edMTduty);
            this.grpMT.Controls.Add(this.edMTgain);
            this.grpMT.Controls.Add(this.edMTCondTemp);
            this.grpMT.Controls.Add(this.edMTsubcool);
            this.grpMT.Controls.Add(this.label1);
            resources.ApplyResources(this.grpMT, "grpMT");
            this.grpMT.Name = "grpMT";
            this.grpMT.TabStop = false;
            // 
            // boxMTfixed
            // 
            this.boxMTfixed.AllowUserToAddRows = false;
            this.boxMTfixed.AllowUserToDeleteRows = false;
            this.boxMTfixed.AllowUserToResizeColumns = false;
            this.boxMTfixed.AllowUserToResizeRows = false;
            this.boxMTfixed.BackgroundColor = System.Drawing.Color.White;
            this.boxMTfixed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.boxMTfixed.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.boxMTfixed.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            resources.ApplyResources(this.boxMTfixed, "boxMTfixed");
            this.boxMTfixed.MultiSelect = false;
            this.boxMTfixed.Name = "boxMTfixed";
            this.boxMTfixed.ReadOnly = true;
            this.boxMTfixed.RowHeadersVisible = false;
            this.boxMTfixed.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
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
            this.boxMTvariable.AllowUserToResizeColumns = false;
            this.boxMTvariable.AllowUserToResizeRows = false;
            this.boxMTvariable.BackgroundColor = System.Drawing.Color.White;
            this.boxMTvariable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.boxMTvariable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.boxMTvariable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colMTmodel,
            this.colMTspeed,
            this.colMTcappy,
            this.colMTmax});
            resources.ApplyResources(this.boxMTvariable, "boxMTvariable");
            this.boxMTvariable.Name = "boxMTvariable";
            this.boxMTvariable.ReadOnly = true;
            this.boxMTvariable.RowHeadersVisible = false;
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
            // colMTmax
            // 
            resources.ApplyResources(this.colMTmax, "colMTmax");
            this.colMTmax.Name = "colMTmax";
            this.colMTmax.ReadOnly = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radStreamMT);
            this.groupBox2.Controls.Add(this.radScrollMT);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // radStreamMT
            // 
            resources.ApplyResources(this.radStreamMT, "radStreamMT");
            this.radStreamMT.Name = "radStreamMT";
            this.radStreamMT.UseVisualStyleBackColor = true;
            this.radStreamMT.CheckedChanged += new System.EventHandler(this.radStreamMT_CheckedChanged);
            // 
            // radScrollMT
            // 
            resources.ApplyResources(this.radScrollMT, "radScrollMT");
            this.radScrollMT.Checked = true;
            this.radScrollMT.Name = "radScrollMT";
            this.radScrollMT.TabStop = true;
            this.radScrollMT.UseVisualStyleBackColor = true;
            this.radScrollMT.CheckedChanged += new System.EventHandler(this.radScrollMT_CheckedChanged);
            // 
            // lb_mtError
            // 
            resources.ApplyResources(this.lb_mtError, "lb_mtError");
            this.lb_mtError.ForeColor = System.Drawing.Color.DarkRed;
            this.lb_mtError.Name = "lb_mtError";
            // 
            // edHeatRecovery
            // 
            this.edHeatRecovery.DecimalPlaces = 2;
            resources.ApplyResources(this.edHeatRecovery, "edHeatRecovery");
            this.edHeatRecovery.Name = "edHeatRecovery";
            this.edHeatRecovery.Tag = "paramlist";
            this.edHeatRecovery.ValueChanged += new System.EventHandler(this.MtInputDataChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.label13.Tag = "label-label";
            // 
            // lblMTPackPercent
            // 
            resources.ApplyResources(this.lblMTPackPercent, "lblMTPackPercent");
            this.lblMTPackPercent.Name = "lblMTPackPercent";
            // 
            // lblMTPackLoad
            // 
            resources.ApplyResources(this.lblMTPackLoad, "lblMTPackLoad");
            this.lblMTPackLoad.Name = "lblMTPackLoad";
            // 
            // lblMTPackCappy
            // 
            resources.ApplyResources(this.lblMTPackCappy, "lblMTPackCappy");
            this.lblMTPackCappy.Name = "lblMTPackCappy";
            // 
            // lblT7
            // 
            resources.ApplyResources(this.lblT7, "lblT7");
            this.lblT7.Name = "lblT7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.label6.Tag = "label-label";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.label11.Tag = "label-label";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            this.label12.Tag = "label-label";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            this.label14.Tag = "label-label";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            this.label26.Tag = "label-label";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            this.label27.Tag = "label-label";
            // 
            // edMTsuperheat
            // 
            this.edMTsuperheat.DecimalPlaces = 2;
            resources.ApplyResources(this.edMTsuperheat, "edMTsuperheat");
            this.edMTsuperheat.Name = "edMTsuperheat";
            this.edMTsuperheat.Tag = "paramlist";
            this.edMTsuperheat.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.edMTsuperheat.ValueChanged += new System.EventHandler(this.MtInputDataChanged);
            // 
            // edMTduty
            // 
            this.edMTduty.DecimalPlaces = 2;
            resources.ApplyResources(this.edMTduty, "edMTduty");
            this.edMTduty.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.edMTduty.Name = "edMTduty";
            this.edMTduty.Tag = "paramlist";
            this.edMTduty.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.edMTduty.ValueChanged += new System.EventHandler(this.MtInputDataChanged);
            // 
            // edMTgain
            // 
            this.edMTgain.DecimalPlaces = 2;
            resources.ApplyResources(this.edMTgain, "edMTgain");
            this.edMTgain.Name = "edMTgain";
            this.edMTgain.Tag = "paramlist";
            this.edMTgain.ValueChanged += new System.EventHandler(this.MtInputDataChanged);
            // 
            // edMTCondTemp
            // 
            this.edMTCondTemp.DecimalPlaces = 2;
            resources.ApplyResources(this.edMTCondTemp, "edMTCondTemp");
            this.edMTCondTemp.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.edMTCondTemp.Name = "edMTCondTemp";
            this.edMTCondTemp.Tag = "paramlist";
            this.edMTCondTemp.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.edMTCondTemp.ValueChanged += new System.EventHandler(this.MtInputDataChanged);
            // 
            // edMTsubcool
            // 
            this.edMTsubcool.DecimalPlaces = 2;
            resources.ApplyResources(this.edMTsubcool, "edMTsubcool");
            this.edMTsubcool.Name = "edMTsubcool";
            this.edMTsubcool.Tag = "paramlist";
            this.edMTsubcool.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.edMTsubcool.ValueChanged += new System.EventHandler(this.MtInputDataChanged);
            // 
            // LTresults
            // 
            resources.ApplyResources(this.LTresults, "LTresults");
            this.LTresults.Name = "LTresults";
            // 
            // MTResults
            // 
            resources.ApplyResources(this.MTResults, "MTResults");
            this.MTResults.Name = "MTResults";
            // 
            // packResults
            // 
            resources.ApplyResources(this.packResults, "packResults");
            this.packResults.Name = "packResults";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.BackColor = System.Drawing.Color.Transparent;
            this.label32.Name = "label32";
            this.label32.Tag = "label-label";
            // 
            // tt_Point1
            // 
            this.tt_Point1.IsBalloon = true;
            this.tt_Point1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // menuStrip2
            // 
            this.menuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fIleToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.menuStrip2, "menuStrip2");
            this.menuStrip2.Name = "menuStrip2";
            // 
            // fIleToolStripMenuItem
            // 
            this.fIleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newFileToolStripMenuItem,
            this.openFileToolStripMenuItem,
            this.saveFileToolStripMenuItem,
            this.saveFileAsToolStripMenuItem,
            this.exitFileToolStripMenuItem});
            this.fIleToolStripMenuItem.Name = "fIleToolStripMenuItem";
            resources.ApplyResources(this.fIleToolStripMenuItem, "fIleToolStripMenuItem");
            // 
            // newFileToolStripMenuItem
            // 
            this.newFileToolStripMenuItem.Name = "newFileToolStripMenuItem";
            resources.ApplyResources(this.newFileToolStripMenuItem, "newFileToolStripMenuItem");
            this.newFileToolStripMenuItem.Click += new System.EventHandler(this.newFileToolStripMenuItem_Click);
            // 
            // openFileToolStripMenuItem
            // 
            this.openFileToolStripMenuItem.Name = "openFileToolStripMenuItem";
            resources.ApplyResources(this.openFileToolStripMenuItem, "openFileToolStripMenuItem");
            this.openFileToolStripMenuItem.Click += new System.EventHandler(this.openFileToolStripMenuItem_Click);
            // 
            // saveFileToolStripMenuItem
            // 
            this.saveFileToolStripMenuItem.Name = "saveFileToolStripMenuItem";
            resources.ApplyResources(this.saveFileToolStripMenuItem, "saveFileToolStripMenuItem");
            this.saveFileToolStripMenuItem.Click += new System.EventHandler(this.saveFileToolStripMenuItem_Click);
            // 
            // saveFileAsToolStripMenuItem
            // 
            this.saveFileAsToolStripMenuItem.Name = "saveFileAsToolStripMenuItem";
            resources.ApplyResources(this.saveFileAsToolStripMenuItem, "saveFileAsToolStripMenuItem");
            this.saveFileAsToolStripMenuItem.Click += new System.EventHandler(this.saveFileAsToolStripMenuItem_Click);
            // 
            // exitFileToolStripMenuItem
            // 
            this.exitFileToolStripMenuItem.Name = "exitFileToolStripMenuItem";
            resources.ApplyResources(this.exitFileToolStripMenuItem, "exitFileToolStripMenuItem");
            this.exitFileToolStripMenuItem.Click += new System.EventHandler(this.exitFileToolStripMenuItem_Click);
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
            this.germanToolStripMenuItem,
            this.frenchToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            // 
            // germanToolStripMenuItem
            // 
            this.germanToolStripMenuItem.Name = "germanToolStripMenuItem";
            resources.ApplyResources(this.germanToolStripMenuItem, "germanToolStripMenuItem");
            this.germanToolStripMenuItem.Click += new System.EventHandler(this.germanToolStripMenuItem_Click);
            // 
            // frenchToolStripMenuItem
            // 
            this.frenchToolStripMenuItem.Name = "frenchToolStripMenuItem";
            resources.ApplyResources(this.frenchToolStripMenuItem, "frenchToolStripMenuItem");
            this.frenchToolStripMenuItem.Click += new System.EventHandler(this.frenchToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            this.label24.Tag = "label-label";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            this.label33.Tag = "label-label";
            // 
            // outputGroup
            // 
            this.outputGroup.Controls.Add(this.label54);
            this.outputGroup.Controls.Add(this.label44);
            this.outputGroup.Controls.Add(this.label38);
            this.outputGroup.Controls.Add(this.lb_SystemCop);
            this.outputGroup.Controls.Add(this.label37);
            this.outputGroup.Controls.Add(this.lb_LtSubcoolerLoad);
            this.outputGroup.Controls.Add(this.label50);
            this.outputGroup.Controls.Add(this.label36);
            this.outputGroup.Controls.Add(this.lb_LtMassFlow);
            this.outputGroup.Controls.Add(this.lb_MtCop);
            this.outputGroup.Controls.Add(this.label35);
            this.outputGroup.Controls.Add(this.lb_LtPowerInput);
            this.outputGroup.Controls.Add(this.label25);
            this.outputGroup.Controls.Add(this.lb_LtAvailableCapactity);
            this.outputGroup.Controls.Add(this.lb_LtCapacity);
            this.outputGroup.Controls.Add(this.lb_LtCop);
            this.outputGroup.Controls.Add(this.lb_LtPercentRequiredLoad);
            this.outputGroup.Controls.Add(this.lb_LtFixedSpeedCompressors);
            this.outputGroup.Controls.Add(this.lb_CondTempLabel);
            this.outputGroup.Controls.Add(this.lb_MaxLoadDesctiption);
            this.outputGroup.Controls.Add(this.label31);
            this.outputGroup.Controls.Add(this.lb_mtCondensingTemperature);
            this.outputGroup.Controls.Add(this.lb13);
            this.outputGroup.Controls.Add(this.lb_LtVariableSpeedCompressor);
            this.outputGroup.Controls.Add(this.label39);
            this.outputGroup.Controls.Add(this.label55);
            this.outputGroup.Controls.Add(this.lb_MtGasCooler);
            this.outputGroup.Controls.Add(this.lb_MtVariableSpeedCompressor);
            this.outputGroup.Controls.Add(this.lb_MtFixedSpeedCompressors);
            this.outputGroup.Controls.Add(this.label43);
            this.outputGroup.Controls.Add(this.lb_MtCapacity);
            this.outputGroup.Controls.Add(this.lb_MtPowerInput);
            this.outputGroup.Controls.Add(this.lb_highStageRefrigerant);
            this.outputGroup.Controls.Add(this.lb_MtMassFlowMfMt);
            this.outputGroup.Controls.Add(this.lb_MtDeSuperheatingLoad);
            this.outputGroup.Controls.Add(this.label61);
            this.outputGroup.Controls.Add(this.label48);
            this.outputGroup.Controls.Add(this.label47);
            this.outputGroup.Controls.Add(this.lb_MtHeatRecovery);
            this.outputGroup.Controls.Add(this.label46);
            this.outputGroup.Controls.Add(this.label45);
            this.outputGroup.Controls.Add(this.label59);
            this.outputGroup.Controls.Add(this.lb_MtAvailableCapactity);
            this.outputGroup.Controls.Add(this.lb_MtPercentRequiredLoad);
            this.outputGroup.Controls.Add(this.lb_MtMassFlowMfSum);
            this.outputGroup.Controls.Add(this.lb_MtMaxLoadDescription);
            this.outputGroup.Controls.Add(this.label41);
            this.outputGroup.Controls.Add(this.label53);
            this.outputGroup.Controls.Add(this.label40);
            this.outputGroup.Controls.Add(this.lb_MtRequiredCapacity);
            this.outputGroup.Controls.Add(this.lb_MtMassFlowMfv);
            this.outputGroup.Controls.Add(this.label56);
            resources.ApplyResources(this.outputGroup, "outputGroup");
            this.outputGroup.Name = "outputGroup";
            this.outputGroup.TabStop = false;
            this.outputGroup.Tag = "label-label";
            // 
            // label54
            // 
            resources.ApplyResources(this.label54, "label54");
            this.label54.Name = "label54";
            this.label54.Tag = "label-label";
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            this.label44.Tag = "label-label";
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            this.label38.Tag = "label-label";
            // 
            // lb_SystemCop
            // 
            resources.ApplyResources(this.lb_SystemCop, "lb_SystemCop");
            this.lb_SystemCop.Name = "lb_SystemCop";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            this.label37.Tag = "label-label";
            // 
            // lb_LtSubcoolerLoad
            // 
            resources.ApplyResources(this.lb_LtSubcoolerLoad, "lb_LtSubcoolerLoad");
            this.lb_LtSubcoolerLoad.Name = "lb_LtSubcoolerLoad";
            // 
            // label50
            // 
            resources.ApplyResources(this.label50, "label50");
            this.label50.Name = "label50";
            this.label50.Tag = "label-label";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // lb_LtMassFlow
            // 
            resources.ApplyResources(this.lb_LtMassFlow, "lb_LtMassFlow");
            this.lb_LtMassFlow.Name = "lb_LtMassFlow";
            // 
            // lb_MtCop
            // 
            resources.ApplyResources(this.lb_MtCop, "lb_MtCop");
            this.lb_MtCop.Name = "lb_MtCop";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            this.label35.Tag = "label-label";
            // 
            // lb_LtPowerInput
            // 
            resources.ApplyResources(this.lb_LtPowerInput, "lb_LtPowerInput");
            this.lb_LtPowerInput.Name = "lb_LtPowerInput";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            this.label25.Tag = "label-label";
            // 
            // lb_LtAvailableCapactity
            // 
            resources.ApplyResources(this.lb_LtAvailableCapactity, "lb_LtAvailableCapactity");
            this.lb_LtAvailableCapactity.Name = "lb_LtAvailableCapactity";
            // 
            // lb_LtCapacity
            // 
            resources.ApplyResources(this.lb_LtCapacity, "lb_LtCapacity");
            this.lb_LtCapacity.Name = "lb_LtCapacity";
            // 
            // lb_LtCop
            // 
            resources.ApplyResources(this.lb_LtCop, "lb_LtCop");
            this.lb_LtCop.Name = "lb_LtCop";
            // 
            // lb_LtPercentRequiredLoad
            // 
            resources.ApplyResources(this.lb_LtPercentRequiredLoad, "lb_LtPercentRequiredLoad");
            this.lb_LtPercentRequiredLoad.Name = "lb_LtPercentRequiredLoad";
            // 
            // lb_LtFixedSpeedCompressors
            // 
            resources.ApplyResources(this.lb_LtFixedSpeedCompressors, "lb_LtFixedSpeedCompressors");
            this.lb_LtFixedSpeedCompressors.Name = "lb_LtFixedSpeedCompressors";
            // 
            // lb_CondTempLabel
            // 
            resources.ApplyResources(this.lb_CondTempLabel, "lb_CondTempLabel");
            this.lb_CondTempLabel.Name = "lb_CondTempLabel";
            this.lb_CondTempLabel.Tag = "label-label";
            // 
            // lb_MaxLoadDesctiption
            // 
            resources.ApplyResources(this.lb_MaxLoadDesctiption, "lb_MaxLoadDesctiption");
            this.lb_MaxLoadDesctiption.Name = "lb_MaxLoadDesctiption";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            this.label31.Tag = "label-label";
            // 
            // lb_mtCondensingTemperature
            // 
            resources.ApplyResources(this.lb_mtCondensingTemperature, "lb_mtCondensingTemperature");
            this.lb_mtCondensingTemperature.Name = "lb_mtCondensingTemperature";
            // 
            // lb13
            // 
            resources.ApplyResources(this.lb13, "lb13");
            this.lb13.Name = "lb13";
            this.lb13.Tag = "label-label";
            // 
            // lb_LtVariableSpeedCompressor
            // 
            resources.ApplyResources(this.lb_LtVariableSpeedCompressor, "lb_LtVariableSpeedCompressor");
            this.lb_LtVariableSpeedCompressor.Name = "lb_LtVariableSpeedCompressor";
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            this.label39.Tag = "label-label";
            // 
            // label55
            // 
            resources.ApplyResources(this.label55, "label55");
            this.label55.Name = "label55";
            this.label55.Tag = "label-label";
            // 
            // lb_MtGasCooler
            // 
            resources.ApplyResources(this.lb_MtGasCooler, "lb_MtGasCooler");
            this.lb_MtGasCooler.Name = "lb_MtGasCooler";
            // 
            // lb_MtVariableSpeedCompressor
            // 
            resources.ApplyResources(this.lb_MtVariableSpeedCompressor, "lb_MtVariableSpeedCompressor");
            this.lb_MtVariableSpeedCompressor.Name = "lb_MtVariableSpeedCompressor";
            // 
            // lb_MtFixedSpeedCompressors
            // 
            resources.ApplyResources(this.lb_MtFixedSpeedCompressors, "lb_MtFixedSpeedCompressors");
            this.lb_MtFixedSpeedCompressors.Name = "lb_MtFixedSpeedCompressors";
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            this.label43.Tag = "label-label";
            // 
            // lb_MtCapacity
            // 
            resources.ApplyResources(this.lb_MtCapacity, "lb_MtCapacity");
            this.lb_MtCapacity.Name = "lb_MtCapacity";
            // 
            // lb_MtPowerInput
            // 
            resources.ApplyResources(this.lb_MtPowerInput, "lb_MtPowerInput");
            this.lb_MtPowerInput.Name = "lb_MtPowerInput";
            // 
            // lb_highStageRefrigerant
            // 
            resources.ApplyResources(this.lb_highStageRefrigerant, "lb_highStageRefrigerant");
            this.lb_highStageRefrigerant.Name = "lb_highStageRefrigerant";
            // 
            // lb_MtMassFlowMfMt
            // 
            resources.ApplyResources(this.lb_MtMassFlowMfMt, "lb_MtMassFlowMfMt");
            this.lb_MtMassFlowMfMt.Name = "lb_MtMassFlowMfMt";
            // 
            // lb_MtDeSuperheatingLoad
            // 
            resources.ApplyResources(this.lb_MtDeSuperheatingLoad, "lb_MtDeSuperheatingLoad");
            this.lb_MtDeSuperheatingLoad.Name = "lb_MtDeSuperheatingLoad";
            // 
            // label61
            // 
            resources.ApplyResources(this.label61, "label61");
            this.label61.Name = "label61";
            this.label61.Tag = "label-label";
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.Name = "label48";
            this.label48.Tag = "label-label";
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.Name = "label47";
            this.label47.Tag = "label-label";
            // 
            // lb_MtHeatRecovery
            // 
            resources.ApplyResources(this.lb_MtHeatRecovery, "lb_MtHeatRecovery");
            this.lb_MtHeatRecovery.Name = "lb_MtHeatRecovery";
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.Name = "label46";
            this.label46.Tag = "label-label";
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            this.label45.Tag = "label-label";
            // 
            // label59
            // 
            resources.ApplyResources(this.label59, "label59");
            this.label59.Name = "label59";
            this.label59.Tag = "label-label";
            // 
            // lb_MtAvailableCapactity
            // 
            resources.ApplyResources(this.lb_MtAvailableCapactity, "lb_MtAvailableCapactity");
            this.lb_MtAvailableCapactity.Name = "lb_MtAvailableCapactity";
            // 
            // lb_MtPercentRequiredLoad
            // 
            resources.ApplyResources(this.lb_MtPercentRequiredLoad, "lb_MtPercentRequiredLoad");
            this.lb_MtPercentRequiredLoad.Name = "lb_MtPercentRequiredLoad";
            // 
            // lb_MtMassFlowMfSum
            // 
            resources.ApplyResources(this.lb_MtMassFlowMfSum, "lb_MtMassFlowMfSum");
            this.lb_MtMassFlowMfSum.Name = "lb_MtMassFlowMfSum";
            // 
            // lb_MtMaxLoadDescription
            // 
            resources.ApplyResources(this.lb_MtMaxLoadDescription, "lb_MtMaxLoadDescription");
            this.lb_MtMaxLoadDescription.Name = "lb_MtMaxLoadDescription";
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Name = "label41";
            this.label41.Tag = "label-label";
            // 
            // label53
            // 
            resources.ApplyResources(this.label53, "label53");
            this.label53.Name = "label53";
            this.label53.Tag = "label-label";
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            this.label40.Tag = "label-label";
            // 
            // lb_MtRequiredCapacity
            // 
            resources.ApplyResources(this.lb_MtRequiredCapacity, "lb_MtRequiredCapacity");
            this.lb_MtRequiredCapacity.Name = "lb_MtRequiredCapacity";
            // 
            // lb_MtMassFlowMfv
            // 
            resources.ApplyResources(this.lb_MtMassFlowMfv, "lb_MtMassFlowMfv");
            this.lb_MtMassFlowMfv.Name = "lb_MtMassFlowMfv";
            // 
            // label56
            // 
            resources.ApplyResources(this.label56, "label56");
            this.label56.Name = "label56";
            this.label56.Tag = "label-label";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::R744Booster.Properties.Resources.p_h_hybrid1;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pnl_Circuit
            // 
            resources.ApplyResources(this.pnl_Circuit, "pnl_Circuit");
            this.pnl_Circuit.Controls.Add(this.lb_HighStageRefrigerantLabel);
            this.pnl_Circuit.Controls.Add(this.tip16);
            this.pnl_Circuit.Controls.Add(this.tip4_2);
            this.pnl_Circuit.Controls.Add(this.tip7_2);
            this.pnl_Circuit.Controls.Add(this.btnShowTemp);
            this.pnl_Circuit.Controls.Add(this.tempPanel);
            this.pnl_Circuit.Controls.Add(this.tip13);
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
            // 
            // lb_HighStageRefrigerantLabel
            // 
            resources.ApplyResources(this.lb_HighStageRefrigerantLabel, "lb_HighStageRefrigerantLabel");
            this.lb_HighStageRefrigerantLabel.BackColor = System.Drawing.Color.White;
            this.lb_HighStageRefrigerantLabel.Name = "lb_HighStageRefrigerantLabel";
            // 
            // tip16
            // 
            this.tip16.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip16, "tip16");
            this.tip16.Name = "tip16";
            // 
            // tip4_2
            // 
            this.tip4_2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip4_2, "tip4_2");
            this.tip4_2.Name = "tip4_2";
            // 
            // tip7_2
            // 
            this.tip7_2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip7_2, "tip7_2");
            this.tip7_2.Name = "tip7_2";
            // 
            // btnShowTemp
            // 
            resources.ApplyResources(this.btnShowTemp, "btnShowTemp");
            this.btnShowTemp.Name = "btnShowTemp";
            this.btnShowTemp.UseVisualStyleBackColor = true;
            this.btnShowTemp.Click += new System.EventHandler(this.btnShowTemp_Click);
            // 
            // tempPanel
            // 
            this.tempPanel.Controls.Add(this.lsTemp);
            resources.ApplyResources(this.tempPanel, "tempPanel");
            this.tempPanel.Name = "tempPanel";
            // 
            // lsTemp
            // 
            this.lsTemp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.lsTemp, "lsTemp");
            this.lsTemp.FormattingEnabled = true;
            this.lsTemp.Name = "lsTemp";
            // 
            // tip13
            // 
            this.tip13.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip13, "tip13");
            this.tip13.Name = "tip13";
            // 
            // tip15
            // 
            this.tip15.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip15, "tip15");
            this.tip15.Name = "tip15";
            // 
            // tip14
            // 
            this.tip14.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip14, "tip14");
            this.tip14.Name = "tip14";
            // 
            // tip12
            // 
            this.tip12.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip12, "tip12");
            this.tip12.Name = "tip12";
            // 
            // tip11
            // 
            this.tip11.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip11, "tip11");
            this.tip11.Name = "tip11";
            // 
            // tip10
            // 
            this.tip10.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip10, "tip10");
            this.tip10.Name = "tip10";
            // 
            // tip9
            // 
            this.tip9.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip9, "tip9");
            this.tip9.Name = "tip9";
            // 
            // tip8
            // 
            this.tip8.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip8, "tip8");
            this.tip8.Name = "tip8";
            // 
            // tip7
            // 
            this.tip7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip7, "tip7");
            this.tip7.Name = "tip7";
            // 
            // tip6
            // 
            this.tip6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip6, "tip6");
            this.tip6.Name = "tip6";
            // 
            // tip5
            // 
            this.tip5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip5, "tip5");
            this.tip5.Name = "tip5";
            // 
            // tip4
            // 
            this.tip4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip4, "tip4");
            this.tip4.Name = "tip4";
            // 
            // tip3
            // 
            this.tip3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip3, "tip3");
            this.tip3.Name = "tip3";
            // 
            // tip2
            // 
            this.tip2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip2, "tip2");
            this.tip2.Name = "tip2";
            // 
            // tip1
            // 
            this.tip1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tip1, "tip1");
            this.tip1.Name = "tip1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label33);
            this.panel1.Controls.Add(this.outputGroup);
            this.panel1.Controls.Add(this.label24);
            this.panel1.Controls.Add(this.grpLT);
            this.panel1.Controls.Add(this.label32);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.grpMT);
            this.panel1.Controls.Add(this.pnl_Circuit);
            this.panel1.Name = "panel1";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblVersion});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // lblVersion
            // 
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Name = "lblVersion";
            resources.ApplyResources(this.lblVersion, "lblVersion");
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this.panel1);
            resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.TabStop = false;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // saveFileDialog1
            // 
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // HybridForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblHSpower);
            this.Controls.Add(this.lblHScop);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.lblLSPower);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.lblLScop);
            this.Controls.Add(this.lblT1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblHsHR);
            this.Controls.Add(this.packResults);
            this.Controls.Add(this.LTresults);
            this.Controls.Add(this.MTResults);
            this.Controls.Add(this.menuStrip2);
            this.Controls.Add(this.groupBoxMain);
            this.Controls.Add(this.statusStrip1);
            this.Name = "HybridForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.HybridForm_Load);
            this.grpLT.ResumeLayout(false);
            this.grpLT.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boxLTfixed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxLTvariable)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edLTgain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTsuperheat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTdesuper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTduty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edSubcool)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLTevap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLtCondTemp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edHXtd)).EndInit();
            this.grpMT.ResumeLayout(false);
            this.grpMT.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boxMTfixed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.boxMTvariable)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edHeatRecovery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTsuperheat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTduty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTgain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTCondTemp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edMTsubcool)).EndInit();
            this.menuStrip2.ResumeLayout(false);
            this.menuStrip2.PerformLayout();
            this.outputGroup.ResumeLayout(false);
            this.outputGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.pnl_Circuit.ResumeLayout(false);
            this.pnl_Circuit.PerformLayout();
            this.tempPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBoxMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblLSPower;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label lblLScop;
        private System.Windows.Forms.Label lblT1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox boxRefrig;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label lblHSpower;
        private System.Windows.Forms.Label lblHScop;
        private System.Windows.Forms.Label lblHsHR;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox grpLT;
        private System.Windows.Forms.Label lblLTPackPercent;
        private System.Windows.Forms.Label lblPackLoad;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblPackCappy;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.DataGridView boxLTfixed;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown edLTgain;
        private System.Windows.Forms.NumericUpDown edLTsuperheat;
        private System.Windows.Forms.NumericUpDown edLTduty;
        private System.Windows.Forms.NumericUpDown edSubcool;
        private System.Windows.Forms.NumericUpDown edLTevap;
        private System.Windows.Forms.NumericUpDown edLtCondTemp;
        private System.Windows.Forms.NumericUpDown edHXtd;
        private System.Windows.Forms.DataGridView boxLTvariable;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radStreamLT;
        private System.Windows.Forms.RadioButton radScrollLT;
        private System.Windows.Forms.GroupBox grpMT;
        private System.Windows.Forms.NumericUpDown edHeatRecovery;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblMTPackPercent;
        private System.Windows.Forms.Label lblMTPackLoad;
        private System.Windows.Forms.Label lblMTPackCappy;
        private System.Windows.Forms.Label lblT7;
        private System.Windows.Forms.DataGridView boxMTfixed;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.DataGridView boxMTvariable;
        private System.Windows.Forms.NumericUpDown edMTdesuper;
        private System.Windows.Forms.NumericUpDown edMTsuperheat;
        private System.Windows.Forms.NumericUpDown edMTduty;
        private System.Windows.Forms.NumericUpDown edMTgain;
        private System.Windows.Forms.NumericUpDown edMTCondTemp;
        private System.Windows.Forms.NumericUpDown edMTsubcool;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radStreamMT;
        private System.Windows.Forms.RadioButton radScrollMT;
        private System.Windows.Forms.TextBox LTresults;
        private System.Windows.Forms.TextBox MTResults;
        private System.Windows.Forms.TextBox packResults;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.ToolTip tt_Point1;
        private System.Windows.Forms.Label lb_error;
        private System.Windows.Forms.Label lb_mtError;
        private System.Windows.Forms.MenuStrip menuStrip2;
        private System.Windows.Forms.ToolStripMenuItem fIleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem newFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem currentProjectDetailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem userDetailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frenchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem germanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPDFReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportDataInExcelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitFileToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTVmodel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTspeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTVcappy;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTmaxcap;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTFmodel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTFcappy;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTqty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLTtotcap;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMTmodel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMTspeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMTcappy;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMTmax;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel pnl_Circuit;
        private System.Windows.Forms.Label lb_HighStageRefrigerantLabel;
        private System.Windows.Forms.Panel tip16;
        private System.Windows.Forms.Panel tip4_2;
        private System.Windows.Forms.Panel tip7_2;
        private System.Windows.Forms.Button btnShowTemp;
        private System.Windows.Forms.Panel tempPanel;
        private System.Windows.Forms.ListBox lsTemp;
        private System.Windows.Forms.Panel tip13;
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
        private System.Windows.Forms.GroupBox outputGroup;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label lb_SystemCop;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label lb_MtCop;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label lb_LtCop;
        private System.Windows.Forms.Label lb_CondTempLabel;
        private System.Windows.Forms.Label lb_mtCondensingTemperature;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label lb_MtGasCooler;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label lb_highStageRefrigerant;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.Label lb_MtHeatRecovery;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Label lb_MtMassFlowMfSum;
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
        private System.Windows.Forms.Label label46;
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
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblVersion;
        private System.Windows.Forms.GroupBox groupBoxMain;
        private System.Windows.Forms.ToolStripMenuItem saveFileAsToolStripMenuItem;
    }
}

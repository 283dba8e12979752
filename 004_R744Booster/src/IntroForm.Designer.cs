namespace R744Booster
{
    partial class IntroForm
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntroForm));
            this.btnBooster = new System.Windows.Forms.Button();
            this.btnHybrid = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblDataVersion = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.VelledexIntroLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.VelledexIntroLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // btnBooster
            // 
            this.btnBooster.BackColor = System.Drawing.Color.Transparent;
            this.btnBooster.FlatAppearance.BorderSize = 0;
            this.btnBooster.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBooster.Image = ((System.Drawing.Image)(resources.GetObject("btnBooster.Image")));
            this.btnBooster.Location = new System.Drawing.Point(184, 285);
            this.btnBooster.Name = "btnBooster";
            this.btnBooster.Size = new System.Drawing.Size(160, 164);
            this.btnBooster.TabIndex = 0;
            this.btnBooster.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnBooster.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnBooster.UseVisualStyleBackColor = false;
            this.btnBooster.Click += new System.EventHandler(this.btnBooster_Click);
            // 
            // btnHybrid
            // 
            this.btnHybrid.BackColor = System.Drawing.Color.Transparent;
            this.btnHybrid.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnHybrid.FlatAppearance.BorderSize = 0;
            this.btnHybrid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHybrid.Image = ((System.Drawing.Image)(resources.GetObject("btnHybrid.Image")));
            this.btnHybrid.Location = new System.Drawing.Point(468, 285);
            this.btnHybrid.Name = "btnHybrid";
            this.btnHybrid.Size = new System.Drawing.Size(159, 164);
            this.btnHybrid.TabIndex = 1;
            this.btnHybrid.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnHybrid.UseVisualStyleBackColor = false;
            this.btnHybrid.Click += new System.EventHandler(this.btnHybrid_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(680, 500);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(92, 40);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblDataVersion
            // 
            this.lblDataVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDataVersion.AutoSize = true;
            this.lblDataVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblDataVersion.Location = new System.Drawing.Point(376, 532);
            this.lblDataVersion.Name = "lblDataVersion";
            this.lblDataVersion.Size = new System.Drawing.Size(35, 13);
            this.lblDataVersion.TabIndex = 132;
            this.lblDataVersion.Text = "label2";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Location = new System.Drawing.Point(12, 532);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(123, 13);
            this.lblVersion.TabIndex = 133;
            this.lblVersion.Text = "Version major.minor.build";
            this.lblVersion.Click += new System.EventHandler(this.lblVersion_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(376, 532);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 134;
            this.label1.Text = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.Visible = false;
            // 
            // button1
            // 
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(696, 13);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 135;
            this.button1.Text = "Help";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // VelledexIntroLogo
            // 
            this.VelledexIntroLogo.BackgroundImage = global::R744Booster.Properties.Resources.velledexIntro;
            this.VelledexIntroLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.VelledexIntroLogo.Location = new System.Drawing.Point(297, 31);
            this.VelledexIntroLogo.Name = "VelledexIntroLogo";
            this.VelledexIntroLogo.Size = new System.Drawing.Size(212, 133);
            this.VelledexIntroLogo.TabIndex = 136;
            this.VelledexIntroLogo.TabStop = false;
            // 
            // IntroForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(784, 552);
            this.Controls.Add(this.VelledexIntroLogo);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblDataVersion);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnHybrid);
            this.Controls.Add(this.btnBooster);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(800, 590);
            this.MinimumSize = new System.Drawing.Size(800, 590);
            this.Name = "IntroForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select R744 System Calculator";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.IntroForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.VelledexIntroLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnBooster;
        private System.Windows.Forms.Button btnHybrid;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblDataVersion;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.PictureBox VelledexIntroLogo;
    }
}

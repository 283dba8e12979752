namespace R744Booster
{
    partial class UserDetails
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDetails));
            this.label1 = new System.Windows.Forms.Label();
            this.txtContractorName = new System.Windows.Forms.TextBox();
            this.txtAddressLine1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAddressLine2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtContactPerson = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtEmailAddress = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtTelephone = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtPostalZipCode = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.boxCountry = new System.Windows.Forms.ComboBox();
            this.txtAddressLine3 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtContractorName
            // 
            resources.ApplyResources(this.txtContractorName, "txtContractorName");
            this.txtContractorName.Name = "txtContractorName";
            // 
            // txtAddressLine1
            // 
            resources.ApplyResources(this.txtAddressLine1, "txtAddressLine1");
            this.txtAddressLine1.Name = "txtAddressLine1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtAddressLine2
            // 
            resources.ApplyResources(this.txtAddressLine2, "txtAddressLine2");
            this.txtAddressLine2.Name = "txtAddressLine2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtContactPerson
            // 
            resources.ApplyResources(this.txtContactPerson, "txtContactPerson");
            this.txtContactPerson.Name = "txtContactPerson";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtEmailAddress
            // 
            resources.ApplyResources(this.txtEmailAddress, "txtEmailAddress");
            this.txtEmailAddress.Name = "txtEmailAddress";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtTelephone
            // 
            resources.ApplyResources(this.txtTelephone, "txtTelephone");
            this.txtTelephone.Name = "txtTelephone";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // txtPostalZipCode
            // 
            resources.ApplyResources(this.txtPostalZipCode, "txtPostalZipCode");
            this.txtPostalZipCode.Name = "txtPostalZipCode";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // boxCountry
            // 
            resources.ApplyResources(this.boxCountry, "boxCountry");
            this.boxCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.boxCountry.FormattingEnabled = true;
            this.boxCountry.Items.AddRange(new object[] {
            resources.GetString("boxCountry.Items"),
            resources.GetString("boxCountry.Items1"),
            resources.GetString("boxCountry.Items2"),
            resources.GetString("boxCountry.Items3"),
            resources.GetString("boxCountry.Items4"),
            resources.GetString("boxCountry.Items5"),
            resources.GetString("boxCountry.Items6"),
            resources.GetString("boxCountry.Items7"),
            resources.GetString("boxCountry.Items8"),
            resources.GetString("boxCountry.Items9"),
            resources.GetString("boxCountry.Items10"),
            resources.GetString("boxCountry.Items11"),
            resources.GetString("boxCountry.Items12"),
            resources.GetString("boxCountry.Items13"),
            resources.GetString("boxCountry.Items14"),
            resources.GetString("boxCountry.Items15"),
            resources.GetString("boxCountry.Items16"),
            resources.GetString("boxCountry.Items17"),
            resources.GetString("boxCountry.Items18"),
            resources.GetString("boxCountry.Items19"),
            resources.GetString("boxCountry.Items20"),
            resources.GetString("boxCountry.Items21"),
            resources.GetString("boxCountry.Items22"),
            resources.GetString("boxCountry.Items23"),
            resources.GetString("boxCountry.Items24"),
            resources.GetString("boxCountry.Items25"),
            resources.GetString("boxCountry.Items26"),
            resources.GetString("boxCountry.Items27"),
            resources.GetString("boxCountry.Items28"),
            resources.GetString("boxCountry.Items29"),
            resources.GetString("boxCountry.Items30"),
            resources.GetString("boxCountry.Items31"),
            resources.GetString("boxCountry.Items32"),
            resources.GetString("boxCountry.Items33"),
            resources.GetString("boxCountry.Items34"),
            resources.GetString("boxCountry.Items35"),
            resources.GetString("boxCountry.Items36"),
            resources.GetString("boxCountry.Items37"),
            resources.GetString("boxCountry.Items38"),
            resources.GetString("boxCountry.Items39"),
            resources.GetString("boxCountry.Items40"),
            resources.GetString("boxCountry.Items41"),
            resources.GetString("boxCountry.Items42"),
            resources.GetString("boxCountry.Items43"),
            resources.GetString("boxCountry.Items44"),
            resources.GetString("boxCountry.Items45"),
            resources.GetString("boxCountry.Items46"),
            resources.GetString("boxCountry.Items47"),
            resources.GetString("boxCountry.Items48"),
            resources.GetString("boxCountry.Items49"),
            resources.GetString("boxCountry.Items50"),
            resources.GetString("boxCountry.Items51"),
            resources.GetString("boxCountry.Items52"),
            resources.GetString("boxCountry.Items53"),
            resources.GetString("boxCountry.Items54"),
            resources.GetString("boxCountry.Items55"),
            resources.GetString("boxCountry.Items56"),
            resources.GetString("boxCountry.Items57"),
            resources.GetString("boxCountry.Items58"),
            resources.GetString("boxCountry.Items59"),
            resources.GetString("boxCountry.Items60"),
            resources.GetString("boxCountry.Items61"),
            resources.GetString("boxCountry.Items62"),
            resources.GetString("boxCountry.Items63"),
            resources.GetString("boxCountry.Items64"),
            resources.GetString("boxCountry.Items65"),
            resources.GetString("boxCountry.Items66"),
            resources.GetString("boxCountry.Items67"),
            resources.GetString("boxCountry.Items68"),
            resources.GetString("boxCountry.Items69"),
            resources.GetString("boxCountry.Items70"),
            resources.GetString("boxCountry.Items71"),
            resources.GetString("boxCountry.Items72"),
            resources.GetString("boxCountry.Items73"),
            resources.GetString("boxCountry.Items74"),
            resources.GetString("boxCountry.Items75"),
            resources.GetString("boxCountry.Items76"),
            resources.GetString("boxCountry.Items77"),
            resources.GetString("boxCountry.Items78"),
            resources.GetString("boxCountry.Items79"),
            resources.GetString("boxCountry.Items80"),
            resources.GetString("boxCountry.Items81"),
            resources.GetString("boxCountry.Items82"),
            resources.GetString("boxCountry.Items83"),
            resources.GetString("boxCountry.Items84"),
            resources.GetString("boxCountry.Items85"),
            resources.GetString("boxCountry.Items86"),
            resources.GetString("boxCountry.Items87"),
            resources.GetString("boxCountry.Items88"),
            resources.GetString("boxCountry.Items89"),
            resources.GetString("boxCountry.Items90"),
            resources.GetString("boxCountry.Items91"),
            resources.GetString("boxCountry.Items92"),
            resources.GetString("boxCountry.Items93"),
            resources.GetString("boxCountry.Items94"),
            resources.GetString("boxCountry.Items95"),
            resources.GetString("boxCountry.Items96"),
            resources.GetString("boxCountry.Items97"),
            resources.GetString("boxCountry.Items98"),
            resources.GetString("boxCountry.Items99"),
            resources.GetString("boxCountry.Items100"),
            resources.GetString("boxCountry.Items101"),
            resources.GetString("boxCountry.Items102"),
            resources.GetString("boxCountry.Items103"),
            resources.GetString("boxCountry.Items104"),
            resources.GetString("boxCountry.Items105"),
            resources.GetString("boxCountry.Items106"),
            resources.GetString("boxCountry.Items107"),
            resources.GetString("boxCountry.Items108"),
            resources.GetString("boxCountry.Items109"),
            resources.GetString("boxCountry.Items110"),
            resources.GetString("boxCountry.Items111"),
            resources.GetString("boxCountry.Items112"),
            resources.GetString("boxCountry.Items113"),
            resources.GetString("boxCountry.Items114"),
            resources.GetString("boxCountry.Items115"),
            resources.GetString("boxCountry.Items116"),
            resources.GetString("boxCountry.Items117"),
            resources.GetString("boxCountry.Items118"),
            resources.GetString("boxCountry.Items119"),
            resources.GetString("boxCountry.Items120"),
            resources.GetString("boxCountry.Items121"),
            resources.GetString("boxCountry.Items122"),
            resources.GetString("boxCountry.Items123"),
            resources.GetString("boxCountry.Items124"),
            resources.GetString("boxCountry.Items125"),
            resources.GetString("boxCountry.Items126"),
            resources.GetString("boxCountry.Items127"),
            resources.GetString("boxCountry.Items128"),
            resources.GetString("boxCountry.Items129"),
            resources.GetString("boxCountry.Items130"),
            resources.GetString("boxCountry.Items131"),
            resources.GetString("boxCountry.Items132"),
            resources.GetString("boxCountry.Items133"),
            resources.GetString("boxCountry.Items134"),
            resources.GetString("boxCountry.Items135"),
            resources.GetString("boxCountry.Items136"),
            resources.GetString("boxCountry.Items137"),
            resources.GetString("boxCountry.Items138"),
            resources.GetString("boxCountry.Items139"),
            resources.GetString("boxCountry.Items140"),
            resources.GetString("boxCountry.Items141"),
            resources.GetString("boxCountry.Items142"),
            resources.GetString("boxCountry.Items143"),
            resources.GetString("boxCountry.Items144"),
            resources.GetString("boxCountry.Items145"),
            resources.GetString("boxCountry.Items146"),
            resources.GetString("boxCountry.Items147"),
            resources.GetString("boxCountry.Items148"),
            resources.GetString("boxCountry.Items149"),
            resources.GetString("boxCountry.Items150"),
            resources.GetString("boxCountry.Items151"),
            resources.GetString("boxCountry.Items152"),
            resources.GetString("boxCountry.Items153"),
            resources.GetString("boxCountry.Items154"),
            resources.GetString("boxCountry.Items155"),
            resources.GetString("boxCountry.Items156"),
            resources.GetString("boxCountry.Items157"),
            resources.GetString("boxCountry.Items158"),
            resources.GetString("boxCountry.Items159"),
            resources.GetString("boxCountry.Items160"),
            resources.GetString("boxCountry.Items161"),
            resources.GetString("boxCountry.Items162"),
            resources.GetString("boxCountry.Items163"),
            resources.GetString("boxCountry.Items164"),
            resources.GetString("boxCountry.Items165"),
            resources.GetString("boxCountry.Items166"),
            resources.GetString("boxCountry.Items167"),
            resources.GetString("boxCountry.Items168"),
            resources.GetString("boxCountry.Items169"),
            resources.GetString("boxCountry.Items170"),
            resources.GetString("boxCountry.Items171"),
            resources.GetString("boxCountry.Items172"),
            resources.GetString("boxCountry.Items173"),
            resources.GetString("boxCountry.Items174"),
            resources.GetString("boxCountry.Items175"),
            resources.GetString("boxCountry.Items176"),
            resources.GetString("boxCountry.Items177"),
            resources.GetString("boxCountry.Items178"),
            resources.GetString("boxCountry.Items179"),
            resources.GetString("boxCountry.Items180"),
            resources.GetString("boxCountry.Items181"),
            resources.GetString("boxCountry.Items182"),
            resources.GetString("boxCountry.Items183"),
            resources.GetString("boxCountry.Items184"),
            resources.GetString("boxCountry.Items185"),
            resources.GetString("boxCountry.Items186"),
            resources.GetString("boxCountry.Items187"),
            resources.GetString("boxCountry.Items188"),
            resources.GetString("boxCountry.Items189"),
            resources.GetString("boxCountry.Items190"),
            resources.GetString("boxCountry.Items191"),
            resources.GetString("boxCountry.Items192"),
            resources.GetString("boxCountry.Items193"),
            resources.GetString("boxCountry.Items194"),
            resources.GetString("boxCountry.Items195"),
            resources.GetString("boxCountry.Items196"),
            resources.GetString("boxCountry.Items197"),
            resources.GetString("boxCountry.Items198"),
            resources.GetString("boxCountry.Items199"),
            resources.GetString("boxCountry.Items200"),
            resources.GetString("boxCountry.Items201"),
            resources.GetString("boxCountry.Items202"),
            resources.GetString("boxCountry.Items203"),
            resources.GetString("boxCountry.Items204"),
            resources.GetString("boxCountry.Items205"),
            resources.GetString("boxCountry.Items206"),
            resources.GetString("boxCountry.Items207"),
            resources.GetString("boxCountry.Items208"),
            resources.GetString("boxCountry.Items209"),
            resources.GetString("boxCountry.Items210"),
            resources.GetString("boxCountry.Items211"),
            resources.GetString("boxCountry.Items212"),
            resources.GetString("boxCountry.Items213"),
            resources.GetString("boxCountry.Items214"),
            resources.GetString("boxCountry.Items215"),
            resources.GetString("boxCountry.Items216"),
            resources.GetString("boxCountry.Items217"),
            resources.GetString("boxCountry.Items218"),
            resources.GetString("boxCountry.Items219"),
            resources.GetString("boxCountry.Items220"),
            resources.GetString("boxCountry.Items221"),
            resources.GetString("boxCountry.Items222"),
            resources.GetString("boxCountry.Items223"),
            resources.GetString("boxCountry.Items224"),
            resources.GetString("boxCountry.Items225"),
            resources.GetString("boxCountry.Items226"),
            resources.GetString("boxCountry.Items227"),
            resources.GetString("boxCountry.Items228"),
            resources.GetString("boxCountry.Items229"),
            resources.GetString("boxCountry.Items230"),
            resources.GetString("boxCountry.Items231"),
            resources.GetString("boxCountry.Items232"),
            resources.GetString("boxCountry.Items233"),
            resources.GetString("boxCountry.Items234")});
            this.boxCountry.Name = "boxCountry";
            // 
            // txtAddressLine3
            // 
            resources.ApplyResources(this.txtAddressLine3, "txtAddressLine3");
            this.txtAddressLine3.Name = "txtAddressLine3";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // UserDetails
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.txtAddressLine3);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.boxCountry);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtPostalZipCode);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtTelephone);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtEmailAddress);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtContactPerson);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtAddressLine2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtAddressLine1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtContractorName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserDetails";
            this.Load += new System.EventHandler(this.ProjectDetails_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtContractorName;
        private System.Windows.Forms.TextBox txtAddressLine1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtAddressLine2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtContactPerson;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtEmailAddress;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtTelephone;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtPostalZipCode;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox boxCountry;
        private System.Windows.Forms.TextBox txtAddressLine3;
        private System.Windows.Forms.Label label10;
    }
}

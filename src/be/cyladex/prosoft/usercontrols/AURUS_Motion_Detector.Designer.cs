namespace be.cyladex.prosoft.usercontrols
{
    partial class AURUS_Motion_Detector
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AURUS_Motion_Detector));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.fncSelector1 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.cmbLinkedToInterface = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.rdbLinkWithOtherSense = new System.Windows.Forms.RadioButton();
            this.rdbMotionDetector = new System.Windows.Forms.RadioButton();
            this.lblLightLevel = new System.Windows.Forms.Label();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
            this.lblTime = new System.Windows.Forms.Label();
            this.checkBoxStarLightFollowsMotion = new System.Windows.Forms.CheckBox();
            this.dudLight = new be.cyladex.nbtbase.usercontrols.GoodDomainUpDownCounter();
            this.lblStarLightTime = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.fncSelector1, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.cmbLinkedToInterface, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.rdbLinkWithOtherSense, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.rdbMotionDetector, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblLightLevel, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.dateTimePicker1, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.dateTimePicker2, 2, 8);
            this.tableLayoutPanel1.Controls.Add(this.lblTime, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxStarLightFollowsMotion, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.dudLight, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblStarLightTime, 1, 8);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
            // 
            // fncSelector1
            // 
            resources.ApplyResources(this.fncSelector1, "fncSelector1");
            this.fncSelector1.ColorVisible = true;
            this.fncSelector1.DelayVisible = false;
            this.fncSelector1.FadeEnabled = false;
            this.fncSelector1.FncSelectorMode = default(be.cyladex.nbtfile.usercontrols.FncSelectorMode);
            this.fncSelector1.LayOut = "Service";
            this.fncSelector1.LevelVisible = false;
            this.fncSelector1.Name = "fncSelector1";
            this.tableLayoutPanel1.SetRowSpan(this.fncSelector1, 2);
            this.toolTip1.SetToolTip(this.fncSelector1, resources.GetString("fncSelector1.ToolTip"));
            this.fncSelector1.Load += new System.EventHandler(this.fncSelector1_Load);
            // 
            // cmbLinkedToInterface
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.cmbLinkedToInterface, 2);
            resources.ApplyResources(this.cmbLinkedToInterface, "cmbLinkedToInterface");
            this.cmbLinkedToInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLinkedToInterface.FormattingEnabled = true;
            this.cmbLinkedToInterface.Name = "cmbLinkedToInterface";
            this.cmbLinkedToInterface.SelectedItem = null;
            this.cmbLinkedToInterface.SelectedKey = -1;
            this.toolTip1.SetToolTip(this.cmbLinkedToInterface, resources.GetString("cmbLinkedToInterface.ToolTip"));
            // 
            // rdbLinkWithOtherSense
            // 
            resources.ApplyResources(this.rdbLinkWithOtherSense, "rdbLinkWithOtherSense");
            this.tableLayoutPanel1.SetColumnSpan(this.rdbLinkWithOtherSense, 2);
            this.rdbLinkWithOtherSense.Name = "rdbLinkWithOtherSense";
            this.rdbLinkWithOtherSense.TabStop = true;
            this.toolTip1.SetToolTip(this.rdbLinkWithOtherSense, resources.GetString("rdbLinkWithOtherSense.ToolTip"));
            this.rdbLinkWithOtherSense.UseVisualStyleBackColor = true;
            this.rdbLinkWithOtherSense.CheckedChanged += new System.EventHandler(this.rdbLinkWithOtherSense_CheckedChanged);
            // 
            // rdbMotionDetector
            // 
            resources.ApplyResources(this.rdbMotionDetector, "rdbMotionDetector");
            this.tableLayoutPanel1.SetColumnSpan(this.rdbMotionDetector, 2);
            this.rdbMotionDetector.Name = "rdbMotionDetector";
            this.rdbMotionDetector.TabStop = true;
            this.toolTip1.SetToolTip(this.rdbMotionDetector, resources.GetString("rdbMotionDetector.ToolTip"));
            this.rdbMotionDetector.UseVisualStyleBackColor = true;
            this.rdbMotionDetector.CheckedChanged += new System.EventHandler(this.rdbMotionDetector_CheckedChanged);
            // 
            // lblLightLevel
            // 
            resources.ApplyResources(this.lblLightLevel, "lblLightLevel");
            this.lblLightLevel.Name = "lblLightLevel";
            this.lblLightLevel.Click += new System.EventHandler(this.lblLightLevel_Click);
            // 
            // dateTimePicker1
            // 
            resources.ApplyResources(this.dateTimePicker1, "dateTimePicker1");
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker1.MaxDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker1.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.ShowUpDown = true;
            this.toolTip1.SetToolTip(this.dateTimePicker1, resources.GetString("dateTimePicker1.ToolTip"));
            this.dateTimePicker1.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            // 
            // dateTimePicker2
            // 
            resources.ApplyResources(this.dateTimePicker2, "dateTimePicker2");
            this.dateTimePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker2.MaxDate = new System.DateTime(2000, 2, 1, 0, 0, 0, 0);
            this.dateTimePicker2.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.ShowUpDown = true;
            this.toolTip1.SetToolTip(this.dateTimePicker2, resources.GetString("dateTimePicker2.ToolTip"));
            this.dateTimePicker2.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker2.ValueChanged += new System.EventHandler(this.dateTimePicker2_ValueChanged);
            // 
            // lblTime
            // 
            resources.ApplyResources(this.lblTime, "lblTime");
            this.lblTime.Name = "lblTime";
            this.lblTime.Click += new System.EventHandler(this.lblTime_Click);
            // 
            // checkBoxStarLightFollowsMotion
            // 
            resources.ApplyResources(this.checkBoxStarLightFollowsMotion, "checkBoxStarLightFollowsMotion");
            this.checkBoxStarLightFollowsMotion.Name = "checkBoxStarLightFollowsMotion";
            this.checkBoxStarLightFollowsMotion.UseVisualStyleBackColor = true;
            this.checkBoxStarLightFollowsMotion.CheckedChanged += new System.EventHandler(this.checkBoxStarLightFollowsMotion_CheckedChanged);
            // 
            // dudLight
            // 
            resources.ApplyResources(this.dudLight, "dudLight");
            this.dudLight.LinkEnteredTextWithIndex = false;
            this.dudLight.LinkEnteredTextWithItem = false;
            this.dudLight.Name = "dudLight";
            this.toolTip1.SetToolTip(this.dudLight, resources.GetString("dudLight.ToolTip"));
            // 
            // lblStarLightTime
            // 
            resources.ApplyResources(this.lblStarLightTime, "lblStarLightTime");
            this.lblStarLightTime.Name = "lblStarLightTime";
            this.lblStarLightTime.Click += new System.EventHandler(this.label1_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 15000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // AURUS_Motion_Detector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AURUS_Motion_Detector";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton rdbMotionDetector;
        private System.Windows.Forms.RadioButton rdbLinkWithOtherSense;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbLinkedToInterface;
        private be.cyladex.nbtbase.usercontrols.GoodDomainUpDownCounter dudLight;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblLightLevel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblStarLightTime;
        private System.Windows.Forms.DateTimePicker dateTimePicker2;
        private System.Windows.Forms.CheckBox checkBoxStarLightFollowsMotion;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private be.cyladex.nbtfile.usercontrols.FncSelector fncSelector1;
    }
}

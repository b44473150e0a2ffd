namespace be.cyladex.prosoft.forms
{
    partial class FormServus
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServus));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lsvOutput = new System.Windows.Forms.ListView();
            this.FncName = new System.Windows.Forms.ColumnHeader();
            this.Function = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnLight = new System.Windows.Forms.Button();
            this.btnMotor = new System.Windows.Forms.Button();
            this.btnSensor = new System.Windows.Forms.Button();
            this.btnVideo = new System.Windows.Forms.Button();
            this.btnDevice = new System.Windows.Forms.Button();
            this.btnMood = new System.Windows.Forms.Button();
            this.btnRegime = new System.Windows.Forms.Button();
            this.btnAudio = new System.Windows.Forms.Button();
            this.btnRoom = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnForward = new System.Windows.Forms.Button();
            this.lsvRoom = new System.Windows.Forms.ListView();
            this.Rooms = new System.Windows.Forms.ColumnHeader();
            this.sort = new System.Windows.Forms.ColumnHeader();
            this.chbSelectedOnly = new System.Windows.Forms.CheckBox();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.chbPwd = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.chbReadOnly = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.grbParlefonie = new System.Windows.Forms.GroupBox();
            this.cmbRingTone = new System.Windows.Forms.ComboBox();
            this.lblRingTone = new System.Windows.Forms.Label();
            this.nudMinRings = new System.Windows.Forms.NumericUpDown();
            this.lblMinRings = new System.Windows.Forms.Label();
            this.nudRingVolume = new System.Windows.Forms.NumericUpDown();
            this.lblRingVolume = new System.Windows.Forms.Label();
            this.nudCaptureDelay = new System.Windows.Forms.NumericUpDown();
            this.lblCaptureDelay = new System.Windows.Forms.Label();
            this.cmbTunerSound = new System.Windows.Forms.ComboBox();
            this.lblTunerSound = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.grbParlefonie.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinRings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRingVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCaptureDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lsvOutput
            // 
            this.lsvOutput.CheckBoxes = true;
            this.lsvOutput.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.FncName,
            this.Function,
            this.columnHeader1});
            this.lsvOutput.FullRowSelect = true;
            this.lsvOutput.HideSelection = false;
            resources.ApplyResources(this.lsvOutput, "lsvOutput");
            this.lsvOutput.MultiSelect = false;
            this.lsvOutput.Name = "lsvOutput";
            this.lsvOutput.SmallImageList = this.imageList1;
            this.lsvOutput.UseCompatibleStateImageBehavior = false;
            this.lsvOutput.View = System.Windows.Forms.View.Details;
            this.lsvOutput.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lsvOutput_ItemChecked);
            this.lsvOutput.SelectedIndexChanged += new System.EventHandler(this.lsvOutput_SelectedIndexChanged);
            this.lsvOutput.Enter += new System.EventHandler(this.lsvOutput_Enter);
            // 
            // FncName
            // 
            resources.ApplyResources(this.FncName, "FncName");
            // 
            // Function
            // 
            resources.ApplyResources(this.Function, "Function");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "SECUR08.ICO");
            this.imageList1.Images.SetKeyName(1, "noppes.gif");
            // 
            // btnLight
            // 
            resources.ApplyResources(this.btnLight, "btnLight");
            this.btnLight.Name = "btnLight";
            this.btnLight.Tag = "0";
            this.btnLight.Click += new System.EventHandler(this.btnOutp_Click);
            // 
            // btnMotor
            // 
            resources.ApplyResources(this.btnMotor, "btnMotor");
            this.btnMotor.Name = "btnMotor";
            this.btnMotor.Tag = "1";
            this.btnMotor.Click += new System.EventHandler(this.btnOutp_Click);
            // 
            // btnSensor
            // 
            resources.ApplyResources(this.btnSensor, "btnSensor");
            this.btnSensor.Name = "btnSensor";
            this.btnSensor.Tag = "2";
            this.btnSensor.Click += new System.EventHandler(this.btnOutp_Click);
            // 
            // btnVideo
            // 
            resources.ApplyResources(this.btnVideo, "btnVideo");
            this.btnVideo.Name = "btnVideo";
            this.btnVideo.Tag = "3";
            this.btnVideo.Click += new System.EventHandler(this.btnOutp_Click);
            // 
            // btnDevice
            // 
            resources.ApplyResources(this.btnDevice, "btnDevice");
            this.btnDevice.Name = "btnDevice";
            this.btnDevice.Tag = "4";
            this.btnDevice.Click += new System.EventHandler(this.btnOutp_Click);
            // 
            // btnMood
            // 
            resources.ApplyResources(this.btnMood, "btnMood");
            this.btnMood.Name = "btnMood";
            this.btnMood.Tag = "5";
            this.btnMood.Click += new System.EventHandler(this.btnOutp_Click);
            // 
            // btnRegime
            // 
            resources.ApplyResources(this.btnRegime, "btnRegime");
            this.btnRegime.Name = "btnRegime";
            this.btnRegime.Tag = "6";
            this.btnRegime.Click += new System.EventHandler(this.btnOutp_Click);
            // 
            // btnAudio
            // 
            resources.ApplyResources(this.btnAudio, "btnAudio");
            this.btnAudio.Name = "btnAudio";
            this.btnAudio.Tag = "7";
            this.btnAudio.Click += new System.EventHandler(this.btnOutp_Click);
            // 
            // btnRoom
            // 
            resources.ApplyResources(this.btnRoom, "btnRoom");
            this.btnRoom.Name = "btnRoom";
            this.btnRoom.Click += new System.EventHandler(this.btnRoom_Click);
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnForward
            // 
            resources.ApplyResources(this.btnForward, "btnForward");
            this.btnForward.Name = "btnForward";
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            // 
            // lsvRoom
            // 
            this.lsvRoom.CheckBoxes = true;
            this.lsvRoom.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Rooms,
            this.sort});
            this.lsvRoom.FullRowSelect = true;
            this.lsvRoom.HideSelection = false;
            resources.ApplyResources(this.lsvRoom, "lsvRoom");
            this.lsvRoom.MultiSelect = false;
            this.lsvRoom.Name = "lsvRoom";
            this.lsvRoom.SmallImageList = this.imageList1;
            this.lsvRoom.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lsvRoom.UseCompatibleStateImageBehavior = false;
            this.lsvRoom.View = System.Windows.Forms.View.Details;
            this.lsvRoom.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lsvRoom_ItemChecked);
            this.lsvRoom.SelectedIndexChanged += new System.EventHandler(this.lsvRoom_SelectedIndexChanged);
            // 
            // Rooms
            // 
            resources.ApplyResources(this.Rooms, "Rooms");
            // 
            // sort
            // 
            resources.ApplyResources(this.sort, "sort");
            // 
            // chbSelectedOnly
            // 
            resources.ApplyResources(this.chbSelectedOnly, "chbSelectedOnly");
            this.chbSelectedOnly.Name = "chbSelectedOnly";
            this.chbSelectedOnly.CheckedChanged += new System.EventHandler(this.chbSelectedOnly_CheckedChanged);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // chbPwd
            // 
            resources.ApplyResources(this.chbPwd, "chbPwd");
            this.chbPwd.Name = "chbPwd";
            this.chbPwd.CheckedChanged += new System.EventHandler(this.chbPwd_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lsvRoom);
            this.groupBox1.Controls.Add(this.lsvOutput);
            this.groupBox1.Controls.Add(this.btnForward);
            this.groupBox1.Controls.Add(this.btnBack);
            this.groupBox1.Controls.Add(this.btnRoom);
            this.groupBox1.Controls.Add(this.btnAudio);
            this.groupBox1.Controls.Add(this.btnRegime);
            this.groupBox1.Controls.Add(this.btnMood);
            this.groupBox1.Controls.Add(this.btnDevice);
            this.groupBox1.Controls.Add(this.btnVideo);
            this.groupBox1.Controls.Add(this.btnSensor);
            this.groupBox1.Controls.Add(this.btnMotor);
            this.groupBox1.Controls.Add(this.btnLight);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.chbReadOnly);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.chbSelectedOnly);
            this.tabPage1.Controls.Add(this.chbPwd);
            this.tabPage1.Controls.Add(this.btnDown);
            this.tabPage1.Controls.Add(this.btnUp);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // chbReadOnly
            // 
            resources.ApplyResources(this.chbReadOnly, "chbReadOnly");
            this.chbReadOnly.Name = "chbReadOnly";
            this.chbReadOnly.UseVisualStyleBackColor = true;
            this.chbReadOnly.CheckedChanged += new System.EventHandler(this.chbReadOnly_CheckedChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.grbParlefonie);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // grbParlefonie
            // 
            this.grbParlefonie.Controls.Add(this.cmbTunerSound);
            this.grbParlefonie.Controls.Add(this.lblTunerSound);
            this.grbParlefonie.Controls.Add(this.cmbRingTone);
            this.grbParlefonie.Controls.Add(this.lblRingTone);
            this.grbParlefonie.Controls.Add(this.nudMinRings);
            this.grbParlefonie.Controls.Add(this.lblMinRings);
            this.grbParlefonie.Controls.Add(this.nudRingVolume);
            this.grbParlefonie.Controls.Add(this.lblRingVolume);
            this.grbParlefonie.Controls.Add(this.nudCaptureDelay);
            this.grbParlefonie.Controls.Add(this.lblCaptureDelay);
            resources.ApplyResources(this.grbParlefonie, "grbParlefonie");
            this.grbParlefonie.Name = "grbParlefonie";
            this.grbParlefonie.TabStop = false;
            // 
            // cmbRingTone
            // 
            this.cmbRingTone.FormattingEnabled = true;
            this.cmbRingTone.Items.AddRange(new object[] {
            resources.GetString("cmbRingTone.Items"),
            resources.GetString("cmbRingTone.Items1")});
            resources.ApplyResources(this.cmbRingTone, "cmbRingTone");
            this.cmbRingTone.Name = "cmbRingTone";
            this.cmbRingTone.SelectedIndexChanged += new System.EventHandler(this.cmbRingTone_SelectedIndexChanged);
            // 
            // lblRingTone
            // 
            resources.ApplyResources(this.lblRingTone, "lblRingTone");
            this.lblRingTone.Name = "lblRingTone";
            // 
            // nudMinRings
            // 
            resources.ApplyResources(this.nudMinRings, "nudMinRings");
            this.nudMinRings.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudMinRings.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudMinRings.Name = "nudMinRings";
            this.nudMinRings.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudMinRings.ValueChanged += new System.EventHandler(this.nudMinRings_ValueChanged);
            // 
            // lblMinRings
            // 
            resources.ApplyResources(this.lblMinRings, "lblMinRings");
            this.lblMinRings.Name = "lblMinRings";
            // 
            // nudRingVolume
            // 
            resources.ApplyResources(this.nudRingVolume, "nudRingVolume");
            this.nudRingVolume.Name = "nudRingVolume";
            this.nudRingVolume.ValueChanged += new System.EventHandler(this.nudRingVolume_ValueChanged);
            // 
            // lblRingVolume
            // 
            resources.ApplyResources(this.lblRingVolume, "lblRingVolume");
            this.lblRingVolume.Name = "lblRingVolume";
            // 
            // nudCaptureDelay
            // 
            this.nudCaptureDelay.DecimalPlaces = 2;
            this.nudCaptureDelay.Increment = new decimal(new int[] { 25, 0, 0, 131072 });
            resources.ApplyResources(this.nudCaptureDelay, "nudCaptureDelay");
            this.nudCaptureDelay.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudCaptureDelay.Name = "nudCaptureDelay";
            this.nudCaptureDelay.ValueChanged += new System.EventHandler(this.nudCaptureDelay_ValueChanged);
            // 
            // lblCaptureDelay
            // 
            resources.ApplyResources(this.lblCaptureDelay, "lblCaptureDelay");
            this.lblCaptureDelay.Name = "lblCaptureDelay";
            // 
            // cmbTunerSound
            // 
            this.cmbTunerSound.FormattingEnabled = true;
            this.cmbTunerSound.Items.AddRange(new object[] {
            resources.GetString("cmbTunerSound.Items"),
            resources.GetString("cmbTunerSound.Items1"),
            resources.GetString("cmbTunerSound.Items2")});
            resources.ApplyResources(this.cmbTunerSound, "cmbTunerSound");
            this.cmbTunerSound.Name = "cmbTunerSound";
            this.cmbTunerSound.SelectedIndexChanged += new System.EventHandler(this.cmbTunerSound_SelectedIndexChanged);
            // 
            // lblTunerSound
            // 
            resources.ApplyResources(this.lblTunerSound, "lblTunerSound");
            this.lblTunerSound.Name = "lblTunerSound";
            // 
            // FormServus
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormServus";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormServus_Load);
            this.groupBox1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.grbParlefonie.ResumeLayout(false);
            this.grbParlefonie.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinRings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRingVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCaptureDelay)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ListView lsvOutput;
        private System.Windows.Forms.ColumnHeader FncName;
        private System.Windows.Forms.ColumnHeader Function;
        private System.Windows.Forms.Button btnLight;
        private System.Windows.Forms.Button btnMotor;
        private System.Windows.Forms.Button btnSensor;
        private System.Windows.Forms.Button btnVideo;
        private System.Windows.Forms.Button btnDevice;
        private System.Windows.Forms.Button btnMood;
        private System.Windows.Forms.Button btnRegime;
        private System.Windows.Forms.Button btnAudio;
        private System.Windows.Forms.Button btnRoom;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnForward;
        private System.Windows.Forms.ListView lsvRoom;
        private System.Windows.Forms.ColumnHeader Rooms;
        private System.Windows.Forms.ColumnHeader sort;
        private System.Windows.Forms.CheckBox chbSelectedOnly;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.CheckBox chbPwd;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox grbParlefonie;
        private System.Windows.Forms.Label lblCaptureDelay;
        private System.Windows.Forms.NumericUpDown nudCaptureDelay;
        private System.Windows.Forms.Label lblRingVolume;
        private System.Windows.Forms.NumericUpDown nudRingVolume;
        private System.Windows.Forms.ComboBox cmbRingTone;
        private System.Windows.Forms.Label lblRingTone;
        private System.Windows.Forms.NumericUpDown nudMinRings;
        private System.Windows.Forms.Label lblMinRings;
        private System.Windows.Forms.CheckBox chbReadOnly;
        private System.Windows.Forms.ComboBox cmbTunerSound;
        private System.Windows.Forms.Label lblTunerSound;
    }
}

namespace be.cyladex.prosoft.forms
{
    partial class FormTouchScreen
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTouchScreen));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabFavorites = new System.Windows.Forms.TabPage();
            this.auruS_TFT_Favorites1 = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorites();
            this.favorite2 = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite();
            this.favorite4 = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite();
            this.favorite6 = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite();
            this.favorite8 = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite();
            this.favorite1 = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite();
            this.favorite3 = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite();
            this.favorite5 = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite();
            this.favorite7 = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite();
            this.tabItems = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dtgRooms = new be.cyladex.nbtfile.userControls.RowDragDataGridView();
            this.RoomVisible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RoomName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtgRegimes = new be.cyladex.nbtfile.userControls.RowDragDataGridView();
            this.RegimeVisible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RegimeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlItems = new System.Windows.Forms.Panel();
            this.dtgItems = new be.cyladex.nbtfile.userControls.RowDragDataGridView();
            this.ItemVisible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemProtect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ItemReadOnly = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ItemTooltip = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtgRegimeItems = new be.cyladex.nbtfile.userControls.RowDragDataGridView();
            this.RegimeItemVisible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RegimeItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RegimeItemProtect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RegimeItemReadOnly = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RegimeItemTooltip = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlIcons2 = new System.Windows.Forms.Panel();
            this.pnlIcons = new be.cyladex.prosoft.usercontrols.RenderPanel();
            this.rdbClock = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton();
            this.rdbLight = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton();
            this.rdbHeatCool = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton();
            this.rdbAudio = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton();
            this.rdbCamera = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton();
            this.rdbSensors = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton();
            this.rdbMotors = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton();
            this.rdbMoods = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton();
            this.rdbDevices = new be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton();
            this.tabSettings = new System.Windows.Forms.TabPage();
            this.tlpSettings = new System.Windows.Forms.TableLayoutPanel();
            this.grbGeneralSettings = new System.Windows.Forms.GroupBox();
            this.chbThermostatSettings = new System.Windows.Forms.CheckBox();
            this.grbScreensaver = new System.Windows.Forms.GroupBox();
            this.tlpScreenSaver = new System.Windows.Forms.TableLayoutPanel();
            this.lblScreenSaverType = new System.Windows.Forms.Label();
            this.cmbScreenSaver = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.tlpClockScreenSaver = new System.Windows.Forms.TableLayoutPanel();
            this.cmbDateFormat = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.lblDateFormat = new System.Windows.Forms.Label();
            this.cmbTimeFormat = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.lblTimeFormat = new System.Windows.Forms.Label();
            this.grbVideoDoorPhone = new System.Windows.Forms.GroupBox();
            this.tlpCameraCaptures = new System.Windows.Forms.TableLayoutPanel();
            this.lblTo = new System.Windows.Forms.TextBox();
            this.txbMail = new System.Windows.Forms.TextBox();
            this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.tabControl1.SuspendLayout();
            this.tabFavorites.SuspendLayout();
            this.auruS_TFT_Favorites1.SuspendLayout();
            this.tabItems.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgRooms)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtgRegimes)).BeginInit();
            this.pnlItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtgRegimeItems)).BeginInit();
            this.pnlIcons2.SuspendLayout();
            this.pnlIcons.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.tlpSettings.SuspendLayout();
            this.grbGeneralSettings.SuspendLayout();
            this.grbScreensaver.SuspendLayout();
            this.tlpScreenSaver.SuspendLayout();
            this.tlpClockScreenSaver.SuspendLayout();
            this.grbVideoDoorPhone.SuspendLayout();
            this.tlpCameraCaptures.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.AllowDrop = true;
            this.tabControl1.Controls.Add(this.tabFavorites);
            this.tabControl1.Controls.Add(this.tabItems);
            this.tabControl1.Controls.Add(this.tabSettings);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabFavorites
            // 
            resources.ApplyResources(this.tabFavorites, "tabFavorites");
            this.tabFavorites.Controls.Add(this.auruS_TFT_Favorites1);
            this.tabFavorites.Name = "tabFavorites";
            this.tabFavorites.UseVisualStyleBackColor = true;
            // 
            // auruS_TFT_Favorites1
            // 
            this.auruS_TFT_Favorites1.Controls.Add(this.favorite2);
            this.auruS_TFT_Favorites1.Controls.Add(this.favorite4);
            this.auruS_TFT_Favorites1.Controls.Add(this.favorite6);
            this.auruS_TFT_Favorites1.Controls.Add(this.favorite8);
            this.auruS_TFT_Favorites1.Controls.Add(this.favorite1);
            this.auruS_TFT_Favorites1.Controls.Add(this.favorite3);
            this.auruS_TFT_Favorites1.Controls.Add(this.favorite5);
            this.auruS_TFT_Favorites1.Controls.Add(this.favorite7);
            resources.ApplyResources(this.auruS_TFT_Favorites1, "auruS_TFT_Favorites1");
            this.auruS_TFT_Favorites1.Name = "auruS_TFT_Favorites1";
            // 
            // favorite2
            // 
            this.favorite2.BackColor = System.Drawing.Color.Transparent;
            this.favorite2.Icon = 1;
            this.favorite2.IsLeft = false;
            resources.ApplyResources(this.favorite2, "favorite2");
            this.favorite2.Name = "favorite2";
            this.favorite2.UseVisualStyleBackColor = false;
            // 
            // favorite4
            // 
            this.favorite4.BackColor = System.Drawing.Color.Transparent;
            this.favorite4.Icon = 1;
            this.favorite4.IsLeft = false;
            resources.ApplyResources(this.favorite4, "favorite4");
            this.favorite4.Name = "favorite4";
            this.favorite4.UseVisualStyleBackColor = false;
            // 
            // favorite6
            // 
            this.favorite6.BackColor = System.Drawing.Color.Transparent;
            this.favorite6.Icon = 1;
            this.favorite6.IsLeft = false;
            resources.ApplyResources(this.favorite6, "favorite6");
            this.favorite6.Name = "favorite6";
            this.favorite6.UseVisualStyleBackColor = false;
            // 
            // favorite8
            // 
            this.favorite8.BackColor = System.Drawing.Color.Transparent;
            this.favorite8.Icon = 1;
            this.favorite8.IsLeft = false;
            resources.ApplyResources(this.favorite8, "favorite8");
            this.favorite8.Name = "favorite8";
            this.favorite8.UseVisualStyleBackColor = false;
            // 
            // favorite1
            // 
            this.favorite1.BackColor = System.Drawing.Color.Transparent;
            this.favorite1.Icon = 1;
            this.favorite1.IsLeft = true;
            resources.ApplyResources(this.favorite1, "favorite1");
            this.favorite1.Name = "favorite1";
            this.favorite1.UseVisualStyleBackColor = false;
            // 
            // favorite3
            // 
            this.favorite3.BackColor = System.Drawing.Color.Transparent;
            this.favorite3.Icon = 1;
            this.favorite3.IsLeft = true;
            resources.ApplyResources(this.favorite3, "favorite3");
            this.favorite3.Name = "favorite3";
            this.favorite3.UseVisualStyleBackColor = false;
            // 
            // favorite5
            // 
            this.favorite5.BackColor = System.Drawing.Color.Transparent;
            this.favorite5.Icon = 1;
            this.favorite5.IsLeft = true;
            resources.ApplyResources(this.favorite5, "favorite5");
            this.favorite5.Name = "favorite5";
            this.favorite5.UseVisualStyleBackColor = false;
            // 
            // favorite7
            // 
            this.favorite7.BackColor = System.Drawing.Color.Transparent;
            this.favorite7.Icon = 1;
            this.favorite7.IsLeft = true;
            resources.ApplyResources(this.favorite7, "favorite7");
            this.favorite7.Name = "favorite7";
            this.favorite7.UseVisualStyleBackColor = false;
            // 
            // tabItems
            // 
            this.tabItems.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.tabItems, "tabItems");
            this.tabItems.Name = "tabItems";
            this.tabItems.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.dtgRooms);
            this.splitContainer1.Panel1.Controls.Add(this.dtgRegimes);
            this.splitContainer1.Panel2.Controls.Add(this.pnlItems);
            // 
            // dtgRooms
            // 
            this.dtgRooms.AllowDrop = true;
            this.dtgRooms.AllowUserToAddRows = false;
            this.dtgRooms.AllowUserToDeleteRows = false;
            this.dtgRooms.AllowUserToResizeColumns = false;
            this.dtgRooms.AllowUserToResizeRows = false;
            this.dtgRooms.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgRooms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgRooms.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RoomVisible,
            this.RoomName});
            this.dtgRooms.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.dtgRooms, "dtgRooms");
            this.dtgRooms.MultiSelect = false;
            this.dtgRooms.Name = "dtgRooms";
            this.dtgRooms.RowHeadersVisible = false;
            this.dtgRooms.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgRooms.SelectionChanged += new System.EventHandler(this.dtgRooms_SelectionChanged);
            // 
            // RoomVisible
            // 
            this.RoomVisible.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.RoomVisible.DataPropertyName = "RoomVisible";
            resources.ApplyResources(this.RoomVisible, "RoomVisible");
            this.RoomVisible.Name = "RoomVisible";
            // 
            // RoomName
            // 
            this.RoomName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.RoomName.DataPropertyName = "RoomName";
            resources.ApplyResources(this.RoomName, "RoomName");
            this.RoomName.Name = "RoomName";
            this.RoomName.ReadOnly = true;
            // 
            // dtgRegimes
            // 
            this.dtgRegimes.AllowDrop = true;
            this.dtgRegimes.AllowUserToAddRows = false;
            this.dtgRegimes.AllowUserToDeleteRows = false;
            this.dtgRegimes.AllowUserToResizeColumns = false;
            this.dtgRegimes.AllowUserToResizeRows = false;
            this.dtgRegimes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgRegimes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgRegimes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RegimeVisible,
            this.RegimeName});
            this.dtgRegimes.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.dtgRegimes, "dtgRegimes");
            this.dtgRegimes.MultiSelect = false;
            this.dtgRegimes.Name = "dtgRegimes";
            this.dtgRegimes.RowHeadersVisible = false;
            this.dtgRegimes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgRegimes.SelectionChanged += new System.EventHandler(this.dtgRegimes_SelectionChanged);
            // 
            // RegimeVisible
            // 
            this.RegimeVisible.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.RegimeVisible.DataPropertyName = "RoomVisible";
            resources.ApplyResources(this.RegimeVisible, "RegimeVisible");
            this.RegimeVisible.Name = "RegimeVisible";
            // 
            // RegimeName
            // 
            this.RegimeName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.RegimeName.DataPropertyName = "RoomName";
            resources.ApplyResources(this.RegimeName, "RegimeName");
            this.RegimeName.Name = "RegimeName";
            this.RegimeName.ReadOnly = true;
            // 
            // pnlItems
            // 
            this.pnlItems.Controls.Add(this.dtgItems);
            this.pnlItems.Controls.Add(this.dtgRegimeItems);
            this.pnlItems.Controls.Add(this.pnlIcons2);
            resources.ApplyResources(this.pnlItems, "pnlItems");
            this.pnlItems.Name = "pnlItems";
            // 
            // dtgItems
            // 
            this.dtgItems.AllowDrop = true;
            this.dtgItems.AllowUserToAddRows = false;
            this.dtgItems.AllowUserToDeleteRows = false;
            this.dtgItems.AllowUserToResizeColumns = false;
            this.dtgItems.AllowUserToResizeRows = false;
            this.dtgItems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ItemVisible,
            this.ItemName,
            this.ItemProtect,
            this.ItemReadOnly,
            this.ItemTooltip});
            resources.ApplyResources(this.dtgItems, "dtgItems");
            this.dtgItems.MultiSelect = false;
            this.dtgItems.Name = "dtgItems";
            this.dtgItems.RowHeadersVisible = false;
            this.dtgItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // ItemVisible
            // 
            this.ItemVisible.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.ItemVisible.DataPropertyName = "Visible";
            resources.ApplyResources(this.ItemVisible, "ItemVisible");
            this.ItemVisible.Name = "ItemVisible";
            // 
            // ItemName
            // 
            this.ItemName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ItemName.DataPropertyName = "ItemName";
            resources.ApplyResources(this.ItemName, "ItemName");
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            // 
            // ItemProtect
            // 
            this.ItemProtect.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.ItemProtect.DataPropertyName = "PwdProtect";
            resources.ApplyResources(this.ItemProtect, "ItemProtect");
            this.ItemProtect.Name = "ItemProtect";
            // 
            // ItemReadOnly
            // 
            this.ItemReadOnly.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.ItemReadOnly.DataPropertyName = "ReadOnly";
            resources.ApplyResources(this.ItemReadOnly, "ItemReadOnly");
            this.ItemReadOnly.Name = "ItemReadOnly";
            // 
            // ItemTooltip
            // 
            this.ItemTooltip.DataPropertyName = "ItemToolTip";
            resources.ApplyResources(this.ItemTooltip, "ItemTooltip");
            this.ItemTooltip.Name = "ItemTooltip";
            // 
            // dtgRegimeItems
            // 
            this.dtgRegimeItems.AllowDrop = true;
            this.dtgRegimeItems.AllowUserToAddRows = false;
            this.dtgRegimeItems.AllowUserToDeleteRows = false;
            this.dtgRegimeItems.AllowUserToResizeColumns = false;
            this.dtgRegimeItems.AllowUserToResizeRows = false;
            this.dtgRegimeItems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgRegimeItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgRegimeItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RegimeItemVisible,
            this.RegimeItemName,
            this.RegimeItemProtect,
            this.RegimeItemReadOnly,
            this.RegimeItemTooltip});
            resources.ApplyResources(this.dtgRegimeItems, "dtgRegimeItems");
            this.dtgRegimeItems.MultiSelect = false;
            this.dtgRegimeItems.Name = "dtgRegimeItems";
            this.dtgRegimeItems.RowHeadersVisible = false;
            this.dtgRegimeItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // RegimeItemVisible
            // 
            this.RegimeItemVisible.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.RegimeItemVisible.DataPropertyName = "Visible";
            resources.ApplyResources(this.RegimeItemVisible, "RegimeItemVisible");
            this.RegimeItemVisible.Name = "RegimeItemVisible";
            // 
            // RegimeItemName
            // 
            this.RegimeItemName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.RegimeItemName.DataPropertyName = "ItemName";
            resources.ApplyResources(this.RegimeItemName, "RegimeItemName");
            this.RegimeItemName.Name = "RegimeItemName";
            this.RegimeItemName.ReadOnly = true;
            // 
            // RegimeItemProtect
            // 
            this.RegimeItemProtect.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.RegimeItemProtect.DataPropertyName = "PwdProtect";
            resources.ApplyResources(this.RegimeItemProtect, "RegimeItemProtect");
            this.RegimeItemProtect.Name = "RegimeItemProtect";
            // 
            // RegimeItemReadOnly
            // 
            this.RegimeItemReadOnly.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.RegimeItemReadOnly.DataPropertyName = "ReadOnly";
            resources.ApplyResources(this.RegimeItemReadOnly, "RegimeItemReadOnly");
            this.RegimeItemReadOnly.Name = "RegimeItemReadOnly";
            // 
            // RegimeItemTooltip
            // 
            this.RegimeItemTooltip.DataPropertyName = "ItemToolTip";
            resources.ApplyResources(this.RegimeItemTooltip, "RegimeItemTooltip");
            this.RegimeItemTooltip.Name = "RegimeItemTooltip";
            // 
            // pnlIcons2
            // 
            this.pnlIcons2.Controls.Add(this.pnlIcons);
            resources.ApplyResources(this.pnlIcons2, "pnlIcons2");
            this.pnlIcons2.MinimumSize = new System.Drawing.Size(272, 272);
            this.pnlIcons2.Name = "pnlIcons2";
            // 
            // pnlIcons
            // 
            resources.ApplyResources(this.pnlIcons, "pnlIcons");
            this.pnlIcons.Controls.Add(this.rdbClock);
            this.pnlIcons.Controls.Add(this.rdbLight);
            this.pnlIcons.Controls.Add(this.rdbHeatCool);
            this.pnlIcons.Controls.Add(this.rdbAudio);
            this.pnlIcons.Controls.Add(this.rdbCamera);
            this.pnlIcons.Controls.Add(this.rdbSensors);
            this.pnlIcons.Controls.Add(this.rdbMotors);
            this.pnlIcons.Controls.Add(this.rdbMoods);
            this.pnlIcons.Controls.Add(this.rdbDevices);
            this.pnlIcons.MaximumSize = new System.Drawing.Size(272, 272);
            this.pnlIcons.MinimumSize = new System.Drawing.Size(272, 272);
            this.pnlIcons.Name = "pnlIcons";
            // 
            // rdbClock
            // 
            resources.ApplyResources(this.rdbClock, "rdbClock");
            this.rdbClock.BackColor = System.Drawing.Color.Transparent;
            this.rdbClock.Icon = 9;
            this.rdbClock.Name = "rdbClock";
            this.rdbClock.TabStop = true;
            this.rdbClock.UseVisualStyleBackColor = false;
            this.rdbClock.CheckedChanged += new System.EventHandler(this.rdbIcon_CheckedChanged);
            // 
            // rdbLight
            // 
            resources.ApplyResources(this.rdbLight, "rdbLight");
            this.rdbLight.BackColor = System.Drawing.Color.Transparent;
            this.rdbLight.Icon = 1;
            this.rdbLight.Name = "rdbLight";
            this.rdbLight.UseVisualStyleBackColor = true;
            this.rdbLight.CheckedChanged += new System.EventHandler(this.rdbIcon_CheckedChanged);
            // 
            // rdbHeatCool
            // 
            resources.ApplyResources(this.rdbHeatCool, "rdbHeatCool");
            this.rdbHeatCool.BackColor = System.Drawing.Color.Transparent;
            this.rdbHeatCool.Icon = 10;
            this.rdbHeatCool.Name = "rdbHeatCool";
            this.rdbHeatCool.UseVisualStyleBackColor = true;
            this.rdbHeatCool.CheckedChanged += new System.EventHandler(this.rdbIcon_CheckedChanged);
            // 
            // rdbAudio
            // 
            resources.ApplyResources(this.rdbAudio, "rdbAudio");
            this.rdbAudio.BackColor = System.Drawing.Color.Transparent;
            this.rdbAudio.Icon = 6;
            this.rdbAudio.Name = "rdbAudio";
            this.rdbAudio.UseVisualStyleBackColor = true;
            this.rdbAudio.CheckedChanged += new System.EventHandler(this.rdbIcon_CheckedChanged);
            // 
            // rdbCamera
            // 
            resources.ApplyResources(this.rdbCamera, "rdbCamera");
            this.rdbCamera.BackColor = System.Drawing.Color.Transparent;
            this.rdbCamera.Icon = 7;
            this.rdbCamera.Name = "rdbCamera";
            this.rdbCamera.UseVisualStyleBackColor = true;
            this.rdbCamera.CheckedChanged += new System.EventHandler(this.rdbIcon_CheckedChanged);
            // 
            // rdbSensors
            // 
            resources.ApplyResources(this.rdbSensors, "rdbSensors");
            this.rdbSensors.BackColor = System.Drawing.Color.Transparent;
            this.rdbSensors.Icon = 5;
            this.rdbSensors.Name = "rdbSensors";
            this.rdbSensors.UseVisualStyleBackColor = true;
            this.rdbSensors.CheckedChanged += new System.EventHandler(this.rdbIcon_CheckedChanged);
            // 
            // rdbMotors
            // 
            resources.ApplyResources(this.rdbMotors, "rdbMotors");
            this.rdbMotors.BackColor = System.Drawing.Color.Transparent;
            this.rdbMotors.Icon = 4;
            this.rdbMotors.Name = "rdbMotors";
            this.rdbMotors.UseVisualStyleBackColor = true;
            this.rdbMotors.CheckedChanged += new System.EventHandler(this.rdbIcon_CheckedChanged);
            // 
            // rdbMoods
            // 
            resources.ApplyResources(this.rdbMoods, "rdbMoods");
            this.rdbMoods.BackColor = System.Drawing.Color.Transparent;
            this.rdbMoods.Icon = 3;
            this.rdbMoods.Name = "rdbMoods";
            this.rdbMoods.UseVisualStyleBackColor = true;
            this.rdbMoods.CheckedChanged += new System.EventHandler(this.rdbIcon_CheckedChanged);
            // 
            // rdbDevices
            // 
            resources.ApplyResources(this.rdbDevices, "rdbDevices");
            this.rdbDevices.BackColor = System.Drawing.Color.Transparent;
            this.rdbDevices.Icon = 2;
            this.rdbDevices.Name = "rdbDevices";
            this.rdbDevices.UseVisualStyleBackColor = true;
            this.rdbDevices.CheckedChanged += new System.EventHandler(this.rdbIcon_CheckedChanged);
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.tlpSettings);
            resources.ApplyResources(this.tabSettings, "tabSettings");
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.UseVisualStyleBackColor = true;
            // 
            // tlpSettings
            // 
            resources.ApplyResources(this.tlpSettings, "tlpSettings");
            this.tlpSettings.Controls.Add(this.grbGeneralSettings, 0, 0);
            this.tlpSettings.Controls.Add(this.grbScreensaver, 0, 1);
            this.tlpSettings.Controls.Add(this.grbVideoDoorPhone, 0, 2);
            this.tlpSettings.Name = "tlpSettings";
            // 
            // grbGeneralSettings
            // 
            resources.ApplyResources(this.grbGeneralSettings, "grbGeneralSettings");
            this.grbGeneralSettings.Controls.Add(this.chbThermostatSettings);
            this.grbGeneralSettings.Name = "grbGeneralSettings";
            this.grbGeneralSettings.TabStop = false;
            // 
            // chbThermostatSettings
            // 
            resources.ApplyResources(this.chbThermostatSettings, "chbThermostatSettings");
            this.chbThermostatSettings.Name = "chbThermostatSettings";
            this.chbThermostatSettings.UseVisualStyleBackColor = true;
            this.chbThermostatSettings.CheckedChanged += new System.EventHandler(this.chbThermostatSettings_CheckedChanged);
            // 
            // grbScreensaver
            // 
            resources.ApplyResources(this.grbScreensaver, "grbScreensaver");
            this.grbScreensaver.Controls.Add(this.tlpScreenSaver);
            this.grbScreensaver.Name = "grbScreensaver";
            this.grbScreensaver.TabStop = false;
            // 
            // tlpScreenSaver
            // 
            resources.ApplyResources(this.tlpScreenSaver, "tlpScreenSaver");
            this.tlpScreenSaver.Controls.Add(this.lblScreenSaverType, 0, 0);
            this.tlpScreenSaver.Controls.Add(this.cmbScreenSaver, 2, 0);
            this.tlpScreenSaver.Controls.Add(this.tlpClockScreenSaver, 0, 1);
            this.tlpScreenSaver.Name = "tlpScreenSaver";
            // 
            // lblScreenSaverType
            // 
            resources.ApplyResources(this.lblScreenSaverType, "lblScreenSaverType");
            this.lblScreenSaverType.Name = "lblScreenSaverType";
            // 
            // cmbScreenSaver
            // 
            resources.ApplyResources(this.cmbScreenSaver, "cmbScreenSaver");
            this.cmbScreenSaver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbScreenSaver.FormattingEnabled = true;
            this.cmbScreenSaver.Name = "cmbScreenSaver";
            this.cmbScreenSaver.SelectedItem = null;
            this.cmbScreenSaver.SelectedKey = -1;
            this.cmbScreenSaver.SelectedIndexChanged += new System.EventHandler(this.cmbScreenSaver_SelectedIndexChanged);
            // 
            // tlpClockScreenSaver
            // 
            resources.ApplyResources(this.tlpClockScreenSaver, "tlpClockScreenSaver");
            this.tlpScreenSaver.SetColumnSpan(this.tlpClockScreenSaver, 3);
            this.tlpClockScreenSaver.Controls.Add(this.cmbDateFormat, 2, 1);
            this.tlpClockScreenSaver.Controls.Add(this.lblDateFormat, 0, 1);
            this.tlpClockScreenSaver.Controls.Add(this.cmbTimeFormat, 2, 0);
            this.tlpClockScreenSaver.Controls.Add(this.lblTimeFormat, 0, 0);
            this.tlpClockScreenSaver.Name = "tlpClockScreenSaver";
            // 
            // cmbDateFormat
            // 
            resources.ApplyResources(this.cmbDateFormat, "cmbDateFormat");
            this.cmbDateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDateFormat.FormattingEnabled = true;
            this.cmbDateFormat.Name = "cmbDateFormat";
            this.cmbDateFormat.SelectedItem = null;
            this.cmbDateFormat.SelectedKey = -1;
            this.cmbDateFormat.SelectedIndexChanged += new System.EventHandler(this.cmbDateFormat_SelectedIndexChanged);
            // 
            // lblDateFormat
            // 
            resources.ApplyResources(this.lblDateFormat, "lblDateFormat");
            this.lblDateFormat.Name = "lblDateFormat";
            // 
            // cmbTimeFormat
            // 
            resources.ApplyResources(this.cmbTimeFormat, "cmbTimeFormat");
            this.cmbTimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimeFormat.FormattingEnabled = true;
            this.cmbTimeFormat.Name = "cmbTimeFormat";
            this.cmbTimeFormat.SelectedItem = null;
            this.cmbTimeFormat.SelectedKey = -1;
            this.cmbTimeFormat.SelectedIndexChanged += new System.EventHandler(this.cmbTimeFormat_SelectedIndexChanged);
            // 
            // lblTimeFormat
            // 
            resources.ApplyResources(this.lblTimeFormat, "lblTimeFormat");
            this.lblTimeFormat.Name = "lblTimeFormat";
            // 
            // grbVideoDoorPhone
            // 
            resources.ApplyResources(this.grbVideoDoorPhone, "grbVideoDoorPhone");
            this.grbVideoDoorPhone.Controls.Add(this.tlpCameraCaptures);
            this.grbVideoDoorPhone.Name = "grbVideoDoorPhone";
            this.grbVideoDoorPhone.TabStop = false;
            // 
            // tlpCameraCaptures
            // 
            resources.ApplyResources(this.tlpCameraCaptures, "tlpCameraCaptures");
            this.tlpCameraCaptures.Controls.Add(this.lblTo, 0, 0);
            this.tlpCameraCaptures.Controls.Add(this.txbMail, 0, 1);
            this.tlpCameraCaptures.Name = "tlpCameraCaptures";
            // 
            // lblTo
            // 
            this.lblTo.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblTo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.lblTo, "lblTo");
            this.lblTo.MinimumSize = new System.Drawing.Size(0, 26);
            this.lblTo.Name = "lblTo";
            this.lblTo.ReadOnly = true;
            // 
            // txbMail
            // 
            resources.ApplyResources(this.txbMail, "txbMail");
            this.txbMail.MinimumSize = new System.Drawing.Size(4, 20);
            this.txbMail.Name = "txbMail";
            this.txbMail.Leave += new System.EventHandler(this.txbMail_Leave);
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.Name = "okCancelPanel1";
            // 
            // FormTouchScreen
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.okCancelPanel1);
            this.MinimizeBox = false;
            this.Name = "FormTouchScreen";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tabControl1.ResumeLayout(false);
            this.tabFavorites.ResumeLayout(false);
            this.auruS_TFT_Favorites1.ResumeLayout(false);
            this.tabItems.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgRooms)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtgRegimes)).EndInit();
            this.pnlItems.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtgRegimeItems)).EndInit();
            this.pnlIcons2.ResumeLayout(false);
            this.pnlIcons2.PerformLayout();
            this.pnlIcons.ResumeLayout(false);
            this.pnlIcons.PerformLayout();
            this.tabSettings.ResumeLayout(false);
            this.tabSettings.PerformLayout();
            this.tlpSettings.ResumeLayout(false);
            this.tlpSettings.PerformLayout();
            this.grbGeneralSettings.ResumeLayout(false);
            this.grbGeneralSettings.PerformLayout();
            this.grbScreensaver.ResumeLayout(false);
            this.grbScreensaver.PerformLayout();
            this.tlpScreenSaver.ResumeLayout(false);
            this.tlpScreenSaver.PerformLayout();
            this.tlpClockScreenSaver.ResumeLayout(false);
            this.tlpClockScreenSaver.PerformLayout();
            this.grbVideoDoorPhone.ResumeLayout(false);
            this.grbVideoDoorPhone.PerformLayout();
            this.tlpCameraCaptures.ResumeLayout(false);
            this.tlpCameraCaptures.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabFavorites;
        private System.Windows.Forms.TabPage tabItems;
        private be.cyladex.nbtfile.userControls.RowDragDataGridView dtgRooms;
        private be.cyladex.nbtfile.userControls.RowDragDataGridView dtgRegimes;
        private be.cyladex.nbtbase.usercontrols.OKCancelPanel okCancelPanel1;
        private be.cyladex.nbtfile.userControls.RowDragDataGridView dtgItems;
        private be.cyladex.nbtfile.userControls.RowDragDataGridView dtgRegimeItems;
        private System.Windows.Forms.Panel pnlItems;
        private be.cyladex.prosoft.usercontrols.RenderPanel pnlIcons;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton rdbAudio;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton rdbCamera;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton rdbSensors;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton rdbMotors;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton rdbMoods;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton rdbDevices;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton rdbLight;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite favorite1;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite favorite8;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite favorite6;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite favorite4;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite favorite3;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite favorite5;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite favorite7;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorite favorite2;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Favorites auruS_TFT_Favorites1;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton rdbHeatCool;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pnlIcons2;
        private System.Windows.Forms.DataGridViewCheckBoxColumn RoomVisible;
        private System.Windows.Forms.DataGridViewTextBoxColumn RoomName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn RegimeVisible;
        private System.Windows.Forms.DataGridViewTextBoxColumn RegimeName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ItemVisible;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ItemProtect;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ItemReadOnly;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemTooltip;
        private System.Windows.Forms.DataGridViewCheckBoxColumn RegimeItemVisible;
        private System.Windows.Forms.DataGridViewTextBoxColumn RegimeItemName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn RegimeItemProtect;
        private System.Windows.Forms.DataGridViewCheckBoxColumn RegimeItemReadOnly;
        private System.Windows.Forms.DataGridViewTextBoxColumn RegimeItemTooltip;
        private System.Windows.Forms.TabPage tabSettings;
        private System.Windows.Forms.GroupBox grbScreensaver;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbScreenSaver;
        private System.Windows.Forms.Label lblDateFormat;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbDateFormat;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbTimeFormat;
        private System.Windows.Forms.Label lblTimeFormat;
        private System.Windows.Forms.GroupBox grbVideoDoorPhone;
        private System.Windows.Forms.TableLayoutPanel tlpSettings;
        private System.Windows.Forms.GroupBox grbGeneralSettings;
        private System.Windows.Forms.CheckBox chbThermostatSettings;
        private System.Windows.Forms.TextBox txbMail;
        private System.Windows.Forms.TextBox lblTo;
        private System.Windows.Forms.Label lblScreenSaverType;
        private System.Windows.Forms.TableLayoutPanel tlpScreenSaver;
        private System.Windows.Forms.TableLayoutPanel tlpClockScreenSaver;
        private System.Windows.Forms.TableLayoutPanel tlpCameraCaptures;
        private be.cyladex.prosoft.usercontrols.AURUS_TFT_Icon_RadioButton rdbClock;
    }
}

using System;
using System.Windows.Forms;
using be.cyladex.prosoft.forms.gui;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.forms
{
    partial class FormOutputDef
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOutputDef));
            this.txbName = new System.Windows.Forms.TextBox();
            this.txbAdress = new System.Windows.Forms.TextBox();
            this.normalOutputLoadList = new OutputLoadList();
            this.daliOutputLoadList = new OutputLoadList();
            this.grbOutputType = new System.Windows.Forms.GroupBox();
            this.cmbInterfaceOptions = new System.Windows.Forms.ComboBox();
            this.btnOut16 = new System.Windows.Forms.Button();
            this.btnOut15 = new System.Windows.Forms.Button();
            this.btnOut14 = new System.Windows.Forms.Button();
            this.btnOut13 = new System.Windows.Forms.Button();
            this.btnOut12 = new System.Windows.Forms.Button();
            this.btnOut11 = new System.Windows.Forms.Button();
            this.btnOut10 = new System.Windows.Forms.Button();
            this.btnOut9 = new System.Windows.Forms.Button();
            this.btnOut8 = new System.Windows.Forms.Button();
            this.btnOut7 = new System.Windows.Forms.Button();
            this.btnOut6 = new System.Windows.Forms.Button();
            this.btnOut5 = new System.Windows.Forms.Button();
            this.btnOut4 = new System.Windows.Forms.Button();
            this.btnOut3 = new System.Windows.Forms.Button();
            this.btnOut2 = new System.Windows.Forms.Button();
            this.btnOut1 = new System.Windows.Forms.Button();
            this.pnlDaliDimmers = new System.Windows.Forms.Panel();
            this.dudDaliRange = new System.Windows.Forms.DomainUpDown();
            this.lblReserverRange = new System.Windows.Forms.Label();
            this.rdbUseForDali = new System.Windows.Forms.RadioButton();
            this.rdbUseForDSI = new System.Windows.Forms.RadioButton();
            this.rdbUseForDmx = new System.Windows.Forms.RadioButton();
            this.grbDaliDimmers = new System.Windows.Forms.GroupBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAddDimmer = new System.Windows.Forms.Button();
            this.lsbDaliDimmers = new System.Windows.Forms.ListBox();
            this.picOutputType = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grbOption = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlOputputList = new CustomPanel();
            this.grbInterfaceData = new System.Windows.Forms.GroupBox();
            this.cmbBusnr = new System.Windows.Forms.ComboBox();
            this.cmbCentrale = new System.Windows.Forms.ComboBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblCentrale = new System.Windows.Forms.Label();
            this.lblInterfaceName = new System.Windows.Forms.Label();
            this.grbDaliDimmer = new System.Windows.Forms.GroupBox();
            this.pnlDaliDimmerOutput = new System.Windows.Forms.Panel();
            this.pnlDaliDimmerProperties = new System.Windows.Forms.Panel();
            this.rdbSingleBallast = new System.Windows.Forms.RadioButton();
            this.pnlBallastList = new System.Windows.Forms.Panel();
            this.dtgBallasts = new System.Windows.Forms.DataGridView();
            this.colBallastAddedToDim = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colBallastID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBallastName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDimIdForBallast = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rdbDaliGroup = new System.Windows.Forms.RadioButton();
            this.pnlDxmDimmerProperties = new System.Windows.Forms.Panel();
            this.cmbDmxAddress = new System.Windows.Forms.ComboBox();
            this.lblDmxAddress = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grbFanCoil = new System.Windows.Forms.GroupBox();
            this.fanCoilDefinition1 = new FanCoilDefinition();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.motorDefinition1 = new MotorDefinition();
            this.grbOutputType.SuspendLayout();
            this.pnlDaliDimmers.SuspendLayout();
            this.grbDaliDimmers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOutputType)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.pnlOputputList.SuspendLayout();
            this.grbInterfaceData.SuspendLayout();
            this.grbDaliDimmer.SuspendLayout();
            this.pnlDaliDimmerOutput.SuspendLayout();
            this.pnlDaliDimmerProperties.SuspendLayout();
            this.pnlBallastList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgBallasts)).BeginInit();
            this.pnlDxmDimmerProperties.SuspendLayout();
            this.grbFanCoil.SuspendLayout();
            this.SuspendLayout();
            // 
            // txbName
            // 
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            this.txbName.Leave += new System.EventHandler(this.txbName_Leave);
            // 
            // txbAdress
            // 
            resources.ApplyResources(this.txbAdress, "txbAdress");
            this.txbAdress.Name = "txbAdress";
            this.txbAdress.Leave += new System.EventHandler(this.txbAdress_Leave);
            // 
            // normalOutputLoadList
            // 
            this.normalOutputLoadList.ActiveOutput = null;
            this.normalOutputLoadList.ActiveOutputLoadItem = null;
            resources.ApplyResources(this.normalOutputLoadList, "normalOutputLoadList");
            this.normalOutputLoadList.HightLightConrolOnFocus = true;
            this.normalOutputLoadList.LoadCount = 16;
            this.normalOutputLoadList.Name = "normalOutputLoadList";
            // 
            // daliOutputLoadList
            // 
            this.daliOutputLoadList.ActiveOutput = null;
            resources.ApplyResources(this.daliOutputLoadList, "daliOutputLoadList");
            this.daliOutputLoadList.HightLightConrolOnFocus = false;
            this.daliOutputLoadList.LoadCount = 1;
            this.daliOutputLoadList.Name = "daliOutputLoadList";
            // 
            // grbOutputType
            // 
            this.grbOutputType.Controls.Add(this.cmbInterfaceOptions);
            this.grbOutputType.Controls.Add(this.btnOut16);
            this.grbOutputType.Controls.Add(this.btnOut15);
            this.grbOutputType.Controls.Add(this.btnOut14);
            this.grbOutputType.Controls.Add(this.btnOut13);
            this.grbOutputType.Controls.Add(this.btnOut12);
            this.grbOutputType.Controls.Add(this.btnOut11);
            this.grbOutputType.Controls.Add(this.btnOut10);
            this.grbOutputType.Controls.Add(this.btnOut9);
            this.grbOutputType.Controls.Add(this.btnOut8);
            this.grbOutputType.Controls.Add(this.btnOut7);
            this.grbOutputType.Controls.Add(this.btnOut6);
            this.grbOutputType.Controls.Add(this.btnOut5);
            this.grbOutputType.Controls.Add(this.btnOut4);
            this.grbOutputType.Controls.Add(this.btnOut3);
            this.grbOutputType.Controls.Add(this.btnOut2);
            this.grbOutputType.Controls.Add(this.btnOut1);
            this.grbOutputType.Controls.Add(this.pnlDaliDimmers);
            this.grbOutputType.Controls.Add(this.picOutputType);
            resources.ApplyResources(this.grbOutputType, "grbOutputType");
            this.grbOutputType.Name = "grbOutputType";
            this.grbOutputType.TabStop = false;
            // 
            // cmbInterfaceOptions
            // 
            this.cmbInterfaceOptions.DropDownWidth = 350;
            this.cmbInterfaceOptions.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInterfaceOptions, "cmbInterfaceOptions");
            this.cmbInterfaceOptions.Name = "cmbInterfaceOptions";
            this.cmbInterfaceOptions.SelectedValueChanged += new System.EventHandler(this.cmbInterfaceOptions_SelectedValueChanged);
            // 
            // btnOut16
            // 
            this.btnOut16.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut16, "btnOut16");
            this.btnOut16.Name = "btnOut16";
            this.btnOut16.UseVisualStyleBackColor = false;
            this.btnOut16.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut16.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut15
            // 
            this.btnOut15.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut15, "btnOut15");
            this.btnOut15.Name = "btnOut15";
            this.btnOut15.UseVisualStyleBackColor = false;
            this.btnOut15.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut15.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut14
            // 
            this.btnOut14.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut14, "btnOut14");
            this.btnOut14.Name = "btnOut14";
            this.btnOut14.UseVisualStyleBackColor = false;
            this.btnOut14.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut14.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut13
            // 
            this.btnOut13.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut13, "btnOut13");
            this.btnOut13.Name = "btnOut13";
            this.btnOut13.UseVisualStyleBackColor = false;
            this.btnOut13.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut13.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut12
            // 
            this.btnOut12.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut12, "btnOut12");
            this.btnOut12.Name = "btnOut12";
            this.btnOut12.UseVisualStyleBackColor = false;
            this.btnOut12.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut12.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut11
            // 
            this.btnOut11.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut11, "btnOut11");
            this.btnOut11.Name = "btnOut11";
            this.btnOut11.UseVisualStyleBackColor = false;
            this.btnOut11.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut11.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut10
            // 
            this.btnOut10.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut10, "btnOut10");
            this.btnOut10.Name = "btnOut10";
            this.btnOut10.UseVisualStyleBackColor = false;
            this.btnOut10.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut10.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut9
            // 
            this.btnOut9.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut9, "btnOut9");
            this.btnOut9.Name = "btnOut9";
            this.btnOut9.UseVisualStyleBackColor = false;
            this.btnOut9.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut9.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut8
            // 
            this.btnOut8.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut8, "btnOut8");
            this.btnOut8.Name = "btnOut8";
            this.btnOut8.UseVisualStyleBackColor = false;
            this.btnOut8.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut8.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut7
            // 
            this.btnOut7.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut7, "btnOut7");
            this.btnOut7.Name = "btnOut7";
            this.btnOut7.UseVisualStyleBackColor = false;
            this.btnOut7.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut7.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut6
            // 
            this.btnOut6.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut6, "btnOut6");
            this.btnOut6.Name = "btnOut6";
            this.btnOut6.UseVisualStyleBackColor = false;
            this.btnOut6.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut6.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut5
            // 
            this.btnOut5.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut5, "btnOut5");
            this.btnOut5.Name = "btnOut5";
            this.btnOut5.UseVisualStyleBackColor = false;
            this.btnOut5.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut5.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut4
            // 
            this.btnOut4.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut4, "btnOut4");
            this.btnOut4.Name = "btnOut4";
            this.btnOut4.UseVisualStyleBackColor = false;
            this.btnOut4.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut4.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut3
            // 
            this.btnOut3.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut3, "btnOut3");
            this.btnOut3.Name = "btnOut3";
            this.btnOut3.UseVisualStyleBackColor = false;
            this.btnOut3.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut3.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut2
            // 
            this.btnOut2.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut2, "btnOut2");
            this.btnOut2.Name = "btnOut2";
            this.btnOut2.UseVisualStyleBackColor = false;
            this.btnOut2.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut2.Enter += new System.EventHandler(this.control_Enter);
            // 
            // btnOut1
            // 
            this.btnOut1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnOut1, "btnOut1");
            this.btnOut1.Name = "btnOut1";
            this.btnOut1.UseVisualStyleBackColor = false;
            this.btnOut1.Click += new System.EventHandler(this.btnOut_click);
            this.btnOut1.Enter += new System.EventHandler(this.control_Enter);
            // 
            // pnlDaliDimmers
            // 
            this.pnlDaliDimmers.Controls.Add(this.dudDaliRange);
            this.pnlDaliDimmers.Controls.Add(this.lblReserverRange);
            this.pnlDaliDimmers.Controls.Add(this.rdbUseForDali);
            this.pnlDaliDimmers.Controls.Add(this.rdbUseForDSI);
            this.pnlDaliDimmers.Controls.Add(this.rdbUseForDmx);
            this.pnlDaliDimmers.Controls.Add(this.grbDaliDimmers);
            resources.ApplyResources(this.pnlDaliDimmers, "pnlDaliDimmers");
            this.pnlDaliDimmers.Name = "pnlDaliDimmers";
            // 
            // dudDaliRange
            // 
            resources.ApplyResources(this.dudDaliRange, "dudDaliRange");
            this.dudDaliRange.Name = "dudDaliRange";
            this.dudDaliRange.SelectedItemChanged += new System.EventHandler(this.dudDaliRange_SelectedItemChanged);
            // 
            // lblReserverRange
            // 
            resources.ApplyResources(this.lblReserverRange, "lblReserverRange");
            this.lblReserverRange.Name = "lblReserverRange";
            // 
            // rdbUseForDali
            // 
            resources.ApplyResources(this.rdbUseForDali, "rdbUseForDali");
            this.rdbUseForDali.Name = "rdbUseForDali";
            this.rdbUseForDali.TabStop = true;
            this.rdbUseForDali.UseVisualStyleBackColor = true;
            this.rdbUseForDali.CheckedChanged += new System.EventHandler(this.rdbUseForDali_CheckedChanged);
            // 
            // rdbUseForDSI
            // 
            resources.ApplyResources(this.rdbUseForDSI, "rdbUseForDSI");
            this.rdbUseForDSI.Name = "rdbUseForDSI";
            this.rdbUseForDSI.TabStop = true;
            this.rdbUseForDSI.UseVisualStyleBackColor = true;
            this.rdbUseForDSI.CheckedChanged += new System.EventHandler(this.rdbUseForDSI_CheckedChanged);
            // 
            // rdbUseForDmx
            // 
            resources.ApplyResources(this.rdbUseForDmx, "rdbUseForDmx");
            this.rdbUseForDmx.Name = "rdbUseForDmx";
            this.rdbUseForDmx.TabStop = true;
            this.rdbUseForDmx.UseVisualStyleBackColor = true;
            this.rdbUseForDmx.CheckedChanged += new System.EventHandler(this.rdbUseForDmx_CheckedChanged);
            // 
            // grbDaliDimmers
            // 
            this.grbDaliDimmers.Controls.Add(this.btnDelete);
            this.grbDaliDimmers.Controls.Add(this.btnAddDimmer);
            this.grbDaliDimmers.Controls.Add(this.lsbDaliDimmers);
            resources.ApplyResources(this.grbDaliDimmers, "grbDaliDimmers");
            this.grbDaliDimmers.Name = "grbDaliDimmers";
            this.grbDaliDimmers.TabStop = false;
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAddDimmer
            // 
            resources.ApplyResources(this.btnAddDimmer, "btnAddDimmer");
            this.btnAddDimmer.Name = "btnAddDimmer";
            this.btnAddDimmer.UseVisualStyleBackColor = true;
            this.btnAddDimmer.Click += new System.EventHandler(this.btnAddDimmer_Click);
            // 
            // lsbDaliDimmers
            // 
            resources.ApplyResources(this.lsbDaliDimmers, "lsbDaliDimmers");
            this.lsbDaliDimmers.FormattingEnabled = true;
            this.lsbDaliDimmers.Name = "lsbDaliDimmers";
            this.lsbDaliDimmers.SelectedIndexChanged += new System.EventHandler(this.lsbDaliDimmers_SelectedIndexChanged);
            // 
            // picOutputType
            // 
            resources.ApplyResources(this.picOutputType, "picOutputType");
            this.picOutputType.Name = "picOutputType";
            this.picOutputType.TabStop = false;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grbOption
            // 
            resources.ApplyResources(this.grbOption, "grbOption");
            this.grbOption.Name = "grbOption";
            this.grbOption.TabStop = false;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.pnlOputputList);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pnlOputputList
            // 
            resources.ApplyResources(this.pnlOputputList, "pnlOputputList");
            this.pnlOputputList.Controls.Add(this.normalOutputLoadList);
            this.pnlOputputList.Name = "pnlOputputList";
            // 
            // grbInterfaceData
            // 
            this.grbInterfaceData.Controls.Add(this.cmbBusnr);
            this.grbInterfaceData.Controls.Add(this.cmbCentrale);
            this.grbInterfaceData.Controls.Add(this.lblAddress);
            this.grbInterfaceData.Controls.Add(this.lblCentrale);
            this.grbInterfaceData.Controls.Add(this.lblInterfaceName);
            this.grbInterfaceData.Controls.Add(this.txbName);
            this.grbInterfaceData.Controls.Add(this.txbAdress);
            resources.ApplyResources(this.grbInterfaceData, "grbInterfaceData");
            this.grbInterfaceData.Name = "grbInterfaceData";
            this.grbInterfaceData.TabStop = false;
            // 
            // cmbBusnr
            // 
            this.cmbBusnr.FormattingEnabled = true;
            resources.ApplyResources(this.cmbBusnr, "cmbBusnr");
            this.cmbBusnr.Name = "cmbBusnr";
            this.cmbBusnr.SelectedIndexChanged += new System.EventHandler(this.cmbBusnr_SelectedIndexChanged);
            this.cmbBusnr.TextChanged += new System.EventHandler(this.cmbBusnr_TextChanged);
            this.cmbBusnr.Leave += new System.EventHandler(this.cmbBusnr_Leave);
            // 
            // cmbCentrale
            // 
            this.cmbCentrale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbCentrale, "cmbCentrale");
            this.cmbCentrale.FormattingEnabled = true;
            this.cmbCentrale.Name = "cmbCentrale";
            // 
            // lblAddress
            // 
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // lblCentrale
            // 
            resources.ApplyResources(this.lblCentrale, "lblCentrale");
            this.lblCentrale.Name = "lblCentrale";
            // 
            // lblInterfaceName
            // 
            resources.ApplyResources(this.lblInterfaceName, "lblInterfaceName");
            this.lblInterfaceName.Name = "lblInterfaceName";
            // 
            // grbDaliDimmer
            // 
            this.grbDaliDimmer.Controls.Add(this.pnlDaliDimmerOutput);
            this.grbDaliDimmer.Controls.Add(this.pnlDaliDimmerProperties);
            this.grbDaliDimmer.Controls.Add(this.pnlDxmDimmerProperties);
            resources.ApplyResources(this.grbDaliDimmer, "grbDaliDimmer");
            this.grbDaliDimmer.Name = "grbDaliDimmer";
            this.grbDaliDimmer.TabStop = false;
            // 
            // pnlDaliDimmerOutput
            // 
            this.pnlDaliDimmerOutput.Controls.Add(this.daliOutputLoadList);
            resources.ApplyResources(this.pnlDaliDimmerOutput, "pnlDaliDimmerOutput");
            this.pnlDaliDimmerOutput.Name = "pnlDaliDimmerOutput";
            // 
            // pnlDaliDimmerProperties
            // 
            this.pnlDaliDimmerProperties.Controls.Add(this.rdbSingleBallast);
            this.pnlDaliDimmerProperties.Controls.Add(this.pnlBallastList);
            this.pnlDaliDimmerProperties.Controls.Add(this.rdbDaliGroup);
            resources.ApplyResources(this.pnlDaliDimmerProperties, "pnlDaliDimmerProperties");
            this.pnlDaliDimmerProperties.Name = "pnlDaliDimmerProperties";
            // 
            // rdbSingleBallast
            // 
            resources.ApplyResources(this.rdbSingleBallast, "rdbSingleBallast");
            this.rdbSingleBallast.Name = "rdbSingleBallast";
            this.rdbSingleBallast.TabStop = true;
            this.rdbSingleBallast.UseVisualStyleBackColor = true;
            this.rdbSingleBallast.CheckedChanged += new System.EventHandler(this.rdbSingleBallast_CheckedChanged);
            // 
            // pnlBallastList
            // 
            this.pnlBallastList.Controls.Add(this.dtgBallasts);
            resources.ApplyResources(this.pnlBallastList, "pnlBallastList");
            this.pnlBallastList.Name = "pnlBallastList";
            // 
            // dtgBallasts
            // 
            this.dtgBallasts.AllowUserToAddRows = false;
            this.dtgBallasts.AllowUserToDeleteRows = false;
            this.dtgBallasts.AllowUserToResizeColumns = false;
            this.dtgBallasts.AllowUserToResizeRows = false;
            this.dtgBallasts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgBallasts.ColumnHeadersVisible = false;
            this.dtgBallasts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colBallastAddedToDim,
            this.colBallastID,
            this.colBallastName,
            this.colDimIdForBallast});
            resources.ApplyResources(this.dtgBallasts, "dtgBallasts");
            this.dtgBallasts.MultiSelect = false;
            this.dtgBallasts.Name = "dtgBallasts";
            this.dtgBallasts.RowHeadersVisible = false;
            this.dtgBallasts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgBallasts.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtgBallasts_CellFormatting);
            this.dtgBallasts.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgBallastList_CellValueChanged);
            this.dtgBallasts.CurrentCellDirtyStateChanged += new System.EventHandler(this.dtgBallastList_CurrentCellDirtyStateChanged);
            // 
            // colBallastAddedToDim
            // 
            this.colBallastAddedToDim.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colBallastAddedToDim, "colBallastAddedToDim");
            this.colBallastAddedToDim.Name = "colBallastAddedToDim";
            this.colBallastAddedToDim.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // colBallastID
            // 
            this.colBallastID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colBallastID, "colBallastID");
            this.colBallastID.Name = "colBallastID";
            this.colBallastID.ReadOnly = true;
            this.colBallastID.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // colBallastName
            // 
            this.colBallastName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colBallastName, "colBallastName");
            this.colBallastName.Name = "colBallastName";
            this.colBallastName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // colDimIdForBallast
            // 
            this.colDimIdForBallast.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colDimIdForBallast, "colDimIdForBallast");
            this.colDimIdForBallast.Name = "colDimIdForBallast";
            this.colDimIdForBallast.ReadOnly = true;
            // 
            // rdbDaliGroup
            // 
            resources.ApplyResources(this.rdbDaliGroup, "rdbDaliGroup");
            this.rdbDaliGroup.Name = "rdbDaliGroup";
            this.rdbDaliGroup.TabStop = true;
            this.rdbDaliGroup.UseVisualStyleBackColor = true;
            this.rdbDaliGroup.CheckedChanged += new System.EventHandler(this.rdbDaliGroup_CheckedChanged);
            // 
            // pnlDxmDimmerProperties
            // 
            this.pnlDxmDimmerProperties.Controls.Add(this.cmbDmxAddress);
            this.pnlDxmDimmerProperties.Controls.Add(this.lblDmxAddress);
            resources.ApplyResources(this.pnlDxmDimmerProperties, "pnlDxmDimmerProperties");
            this.pnlDxmDimmerProperties.Name = "pnlDxmDimmerProperties";
            // 
            // cmbDmxAddress
            // 
            this.cmbDmxAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDmxAddress.FormattingEnabled = true;
            resources.ApplyResources(this.cmbDmxAddress, "cmbDmxAddress");
            this.cmbDmxAddress.Name = "cmbDmxAddress";
            this.cmbDmxAddress.SelectedIndexChanged += new System.EventHandler(this.cmbDMXAddress_SelectedIndexChanged);
            // 
            // lblDmxAddress
            // 
            resources.ApplyResources(this.lblDmxAddress, "lblDmxAddress");
            this.lblDmxAddress.Name = "lblDmxAddress";
            // 
            // grbFanCoil
            // 
            this.grbFanCoil.Controls.Add(this.fanCoilDefinition1);
            resources.ApplyResources(this.grbFanCoil, "grbFanCoil");
            this.grbFanCoil.Name = "grbFanCoil";
            this.grbFanCoil.TabStop = false;
            // 
            // fanCoilDefinition1
            // 
            resources.ApplyResources(this.fanCoilDefinition1, "fanCoilDefinition1");
            this.fanCoilDefinition1.Name = "fanCoilDefinition1";
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // motorDefinition1
            // 
            resources.ApplyResources(this.motorDefinition1, "motorDefinition1");
            this.motorDefinition1.Name = "motorDefinition1";
            this.motorDefinition1.New_Button_Clicked += new be.cyladex.nbtfile.usercontrols.FncSelectorHandler(this.fncSelector_New_Button_Clicked);
            this.motorDefinition1.Edit_Button_Clicked += new be.cyladex.nbtfile.usercontrols.FncSelectorHandler(this.fncSelector_Edit_Button_Clicked);
            // 
            // FormOutputDef
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grbInterfaceData);
            this.Controls.Add(this.grbOption);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grbOutputType);
            this.Controls.Add(this.grbDaliDimmer);
            this.Controls.Add(this.grbFanCoil);
            this.Controls.Add(this.motorDefinition1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOutputDef";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormOutputDef_FormClosing);
            this.Shown += new System.EventHandler(this.FormOutputDef_Shown);
            this.grbOutputType.ResumeLayout(false);
            this.pnlDaliDimmers.ResumeLayout(false);
            this.pnlDaliDimmers.PerformLayout();
            this.grbDaliDimmers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picOutputType)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.pnlOputputList.ResumeLayout(false);
            this.grbInterfaceData.ResumeLayout(false);
            this.grbInterfaceData.PerformLayout();
            this.grbDaliDimmer.ResumeLayout(false);
            this.pnlDaliDimmerOutput.ResumeLayout(false);
            this.pnlDaliDimmerProperties.ResumeLayout(false);
            this.pnlDaliDimmerProperties.PerformLayout();
            this.pnlBallastList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgBallasts)).EndInit();
            this.pnlDxmDimmerProperties.ResumeLayout(false);
            this.pnlDxmDimmerProperties.PerformLayout();
            this.grbFanCoil.ResumeLayout(false);
            this.grbFanCoil.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private OutputLoadList normalOutputLoadList;
        private OutputLoadList daliOutputLoadList;
        private TextBox txbName;
        private TextBox txbAdress;
        private GroupBox grbOutputType;
        private PictureBox picOutputType;
        private Button btnOK;
        private Button btnCancel;
        private Button btnOut8;
        private Button btnOut7;
        private Button btnOut6;
        private Button btnOut5;
        private Button btnOut4;
        private Button btnOut3;
        private Button btnOut2;
        private Button btnOut1;
        private GroupBox grbOption;
        private GroupBox groupBox1;
        private GroupBox grbInterfaceData;
        private Label lblAddress;
        private Label lblCentrale;
        private Label lblInterfaceName;
        private ComboBox cmbCentrale;
        private ComboBox cmbBusnr;
        private GroupBox grbDaliDimmers;
        private Panel pnlDaliDimmers;
        private ListBox lsbDaliDimmers;
        private Button btnDelete;
        private Button btnAddDimmer;
        private GroupBox grbDaliDimmer;
        private Panel pnlBallastList;
        private RadioButton rdbDaliGroup;
        private RadioButton rdbSingleBallast;
        private RadioButton rdbUseForDali;
        private RadioButton rdbUseForDSI;
        private RadioButton rdbUseForDmx;
        private DataGridView dtgBallasts;
        private Panel pnlDxmDimmerProperties;
        private ComboBox cmbDmxAddress;
        private Label lblDmxAddress;
        private Panel pnlDaliDimmerProperties;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private ToolTip toolTip1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private GroupBox grbFanCoil;
        private FanCoilDefinition fanCoilDefinition1;
        private MotorDefinition motorDefinition1;
        private CustomPanel pnlOputputList;
        private Button btnOut9;
        private Button btnOut16;
        private Button btnOut15;
        private Button btnOut14;
        private Button btnOut13;
        private Button btnOut12;
        private Button btnOut11;
        private Button btnOut10;
        private Panel pnlDaliDimmerOutput;
        private DataGridViewCheckBoxColumn colBallastAddedToDim;
        private DataGridViewTextBoxColumn colBallastID;
        private DataGridViewTextBoxColumn colBallastName;
        private DataGridViewTextBoxColumn colDimIdForBallast;
        private ComboBox cmbInterfaceOptions;
        private DomainUpDown dudDaliRange;
        private Label lblReserverRange;
    }
}

namespace be.cyladex.prosoft.forms
{
  partial class FormList
  {
    /// <summary>
    /// Vereiste ontwerpervariabele.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    #region Windows Form Designer-code

    /// <summary>
    /// Ondersteuning voor Designer - gebruik de code-editor niet om
    /// deze methode te wijzigen.
    /// </summary>
    private void InitializeComponent()
    {
	    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormList));
	    this.cmbList = new be.cyladex.nbtbase.usercontrols.TTLineSeparatedComboBox();
	    this.btnOK = new System.Windows.Forms.Button();
	    this.groupBox1 = new System.Windows.Forms.GroupBox();
	    this.btnDelete = new System.Windows.Forms.Button();
	    this.btnCopie = new System.Windows.Forms.Button();
	    this.btnEdit = new System.Windows.Forms.Button();
	    this.btnNew = new System.Windows.Forms.Button();
	    this.dtgList = new System.Windows.Forms.DataGridView();
	    this.grbInterfaces = new System.Windows.Forms.GroupBox();
	    this.lblType = new System.Windows.Forms.Label();
	    this.grbTestOnline = new System.Windows.Forms.GroupBox();
	    this.dudLevel = new System.Windows.Forms.DomainUpDown();
	    this.lblLevelVal = new System.Windows.Forms.Label();
	    this.lblLevel = new System.Windows.Forms.Label();
	    this.btnLevel = new System.Windows.Forms.Button();
	    this.groupBox1.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.dtgList)).BeginInit();
	    this.grbInterfaces.SuspendLayout();
	    this.grbTestOnline.SuspendLayout();
	    this.SuspendLayout();
	    // 
	    // cmbList
	    // 
	    this.cmbList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
	    this.cmbList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	    this.cmbList.FormattingEnabled = true;
	    resources.ApplyResources(this.cmbList, "cmbList");
	    this.cmbList.Name = "cmbList";
	    this.cmbList.SelectedItem = null;
	    this.cmbList.SelectedKey = -1;
        this.cmbList.SelectedIndexChanged += new System.EventHandler(this.cmbList_SelectedIndexChanged);
	    // 
	    // btnOK
	    // 
	    this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	    resources.ApplyResources(this.btnOK, "btnOK");
	    this.btnOK.Name = "btnOK";
	    this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
	    // 
	    // groupBox1
	    // 
	    this.groupBox1.Controls.Add(this.btnDelete);
	    this.groupBox1.Controls.Add(this.btnCopie);
	    this.groupBox1.Controls.Add(this.btnEdit);
	    this.groupBox1.Controls.Add(this.btnNew);
	    resources.ApplyResources(this.groupBox1, "groupBox1");
	    this.groupBox1.Name = "groupBox1";
	    this.groupBox1.TabStop = false;
	    this.groupBox1.UseCompatibleTextRendering = true;
	    // 
	    // btnDelete
	    // 
	    resources.ApplyResources(this.btnDelete, "btnDelete");
	    this.btnDelete.Name = "btnDelete";
	    this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
	    // 
	    // btnCopie
	    // 
	    resources.ApplyResources(this.btnCopie, "btnCopie");
	    this.btnCopie.Name = "btnCopie";
	    this.btnCopie.Click += new System.EventHandler(this.btnCopie_Click);
	    // 
	    // btnEdit
	    // 
	    resources.ApplyResources(this.btnEdit, "btnEdit");
	    this.btnEdit.Name = "btnEdit";
	    this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
	    // 
	    // btnNew
	    // 
	    resources.ApplyResources(this.btnNew, "btnNew");
	    this.btnNew.Name = "btnNew";
	    this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
	    // 
	    // dtgList
	    // 
	    this.dtgList.AllowUserToAddRows = false;
	    this.dtgList.AllowUserToDeleteRows = false;
	    this.dtgList.AllowUserToResizeRows = false;
	    this.dtgList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
	    this.dtgList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
	    this.dtgList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
	    resources.ApplyResources(this.dtgList, "dtgList");
	    this.dtgList.MultiSelect = false;
	    this.dtgList.Name = "dtgList";
	    this.dtgList.ReadOnly = true;
	    this.dtgList.RowHeadersVisible = false;
	    this.dtgList.RowTemplate.Height = 18; // Mono draws no cell text in a row lower than 18 px at this font
	    this.dtgList.RowTemplate.ReadOnly = true;
	    this.dtgList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
	    this.dtgList.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgList_CellDoubleClick);
	    this.dtgList.SelectionChanged += new System.EventHandler(this.dtgList_SelectionChanged);
	    this.dtgList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dtgList_KeyPress);
	    // 
	    // grbInterfaces
	    // 
	    this.grbInterfaces.Controls.Add(this.lblType);
	    this.grbInterfaces.Controls.Add(this.dtgList);
	    this.grbInterfaces.Controls.Add(this.cmbList);
	    resources.ApplyResources(this.grbInterfaces, "grbInterfaces");
	    this.grbInterfaces.Name = "grbInterfaces";
	    this.grbInterfaces.TabStop = false;
	    // 
	    // lblType
	    // 
	    resources.ApplyResources(this.lblType, "lblType");
	    this.lblType.Name = "lblType";
	    // 
	    // grbTestOnline
	    // 
	    this.grbTestOnline.Controls.Add(this.dudLevel);
	    this.grbTestOnline.Controls.Add(this.lblLevelVal);
	    this.grbTestOnline.Controls.Add(this.lblLevel);
	    this.grbTestOnline.Controls.Add(this.btnLevel);
	    resources.ApplyResources(this.grbTestOnline, "grbTestOnline");
	    this.grbTestOnline.Name = "grbTestOnline";
	    this.grbTestOnline.TabStop = false;
	    // 
	    // dudLevel
	    // 
	    resources.ApplyResources(this.dudLevel, "dudLevel");
	    this.dudLevel.Name = "dudLevel";
	    this.dudLevel.ReadOnly = true;
	    // 
	    // lblLevelVal
	    // 
	    resources.ApplyResources(this.lblLevelVal, "lblLevelVal");
	    this.lblLevelVal.Name = "lblLevelVal";
	    // 
	    // lblLevel
	    // 
	    resources.ApplyResources(this.lblLevel, "lblLevel");
	    this.lblLevel.Name = "lblLevel";
	    // 
	    // btnLevel
	    // 
	    resources.ApplyResources(this.btnLevel, "btnLevel");
	    this.btnLevel.Name = "btnLevel";
	    this.btnLevel.Click += new System.EventHandler(this.btnLevel_Click);
	    // 
	    // FormList
	    // 
	    this.AcceptButton = this.btnEdit;
	    resources.ApplyResources(this, "$this");
	    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	    this.CancelButton = this.btnOK;
	    this.Controls.Add(this.grbTestOnline);
	    this.Controls.Add(this.grbInterfaces);
	    this.Controls.Add(this.groupBox1);
	    this.Controls.Add(this.btnOK);
	    this.ForeColor = System.Drawing.SystemColors.ControlText;
	    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
	    this.KeyPreview = true;
	    this.MaximizeBox = false;
	    this.MinimizeBox = false;
	    this.Name = "FormList";
	    this.ShowIcon = false;
	    this.ShowInTaskbar = false;
	    this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormList_FormClosing);
	    this.Load += new System.EventHandler(this.FormList_Load);
	    this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormList_KeyDown);
	    this.groupBox1.ResumeLayout(false);
	    ((System.ComponentModel.ISupportInitialize)(this.dtgList)).EndInit();
	    this.grbInterfaces.ResumeLayout(false);
	    this.grbTestOnline.ResumeLayout(false);
	    this.grbTestOnline.PerformLayout();
	    this.ResumeLayout(false);
    }

	#endregion

	  private be.cyladex.nbtbase.usercontrols.TTLineSeparatedComboBox cmbList;
	  private System.Windows.Forms.Button btnOK;
	  private System.Windows.Forms.GroupBox groupBox1;
	  private System.Windows.Forms.Button btnNew;
	  private System.Windows.Forms.Button btnEdit;
	  private System.Windows.Forms.Button btnDelete;
	  private System.Windows.Forms.DataGridView dtgList;

	  private System.Windows.Forms.GroupBox grbInterfaces;

	  private System.Windows.Forms.Label lblType;
	  private System.Windows.Forms.Button btnCopie;

	  private System.Windows.Forms.GroupBox grbTestOnline;
	  private System.Windows.Forms.Button btnLevel;
	  private System.Windows.Forms.Label lblLevel;
	  private System.Windows.Forms.Label lblLevelVal;
	  private System.Windows.Forms.DomainUpDown dudLevel;
    
  }
}

using System.Resources;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms.gui.OutputOptions
{
	partial class DefaultPowerFetDimmerOptions : UserControl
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultPowerFetDimmerOptions));
            this.cmbAdvCurveType = new be.cyladex.nbtfile.usercontrols.ImageComboBox();
            this.rbTrailingEdge = new System.Windows.Forms.RadioButton();
            this.rbLeadingEdge = new System.Windows.Forms.RadioButton();
            this.lblCurveType = new System.Windows.Forms.Label();
            this.lblLampType = new System.Windows.Forms.Label();
            this.cmbLampType = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.nudMinDimLevel = new be.cyladex.nbtbase.usercontrols.TTNumericUpDown();
            this.lblMinDimLevel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinDimLevel)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbAdvCurveType
            // 
            this.cmbAdvCurveType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbAdvCurveType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAdvCurveType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbAdvCurveType, "cmbAdvCurveType");
            this.cmbAdvCurveType.Name = "cmbAdvCurveType";
            this.cmbAdvCurveType.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbAdvCurveType_DrawItem);
            this.cmbAdvCurveType.SelectedIndexChanged += new System.EventHandler(this.cmbAdvCurveType_SelectedIndexChanged);
            // 
            // rbTrailingEdge
            // 
            resources.ApplyResources(this.rbTrailingEdge, "rbTrailingEdge");
            this.rbTrailingEdge.Name = "rbTrailingEdge";
            this.rbTrailingEdge.TabStop = true;
            this.rbTrailingEdge.UseVisualStyleBackColor = true;
            this.rbTrailingEdge.CheckedChanged += new System.EventHandler(this.rbTrailingEdge_CheckedChanged);
            // 
            // rbLeadingEdge
            // 
            resources.ApplyResources(this.rbLeadingEdge, "rbLeadingEdge");
            this.rbLeadingEdge.Name = "rbLeadingEdge";
            this.rbLeadingEdge.TabStop = true;
            this.rbLeadingEdge.UseVisualStyleBackColor = true;
            this.rbLeadingEdge.CheckedChanged += new System.EventHandler(this.rbLeadingEdge_CheckedChanged);
            // 
            // lblCurveType
            // 
            resources.ApplyResources(this.lblCurveType, "lblCurveType");
            this.lblCurveType.Name = "lblCurveType";
            // 
            // lblLampType
            // 
            resources.ApplyResources(this.lblLampType, "lblLampType");
            this.lblLampType.Name = "lblLampType";
            // 
            // cmbLampType
            // 
            this.cmbLampType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLampType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLampType, "cmbLampType");
            this.cmbLampType.Name = "cmbLampType";
            this.cmbLampType.SelectedItem = null;
            this.cmbLampType.SelectedKey = -1;
            this.cmbLampType.SelectedIndexChanged += new System.EventHandler(this.cmbLampType_SelectedIndexChanged);
            // 
            // nudMinDimLevel
            // 
            this.nudMinDimLevel.DecimalPlaces = 1;
            this.nudMinDimLevel.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.nudMinDimLevel, "nudMinDimLevel");
            this.nudMinDimLevel.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudMinDimLevel.Name = "nudMinDimLevel";
            this.nudMinDimLevel.Unit = "V";
            this.nudMinDimLevel.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudMinDimLevel.ValueChanged += new System.EventHandler(this.nudMinDimLevel_ValueChanged);
            this.nudMinDimLevel.VisibleChanged += new System.EventHandler(this.nudMinDimLevel_VisibleChanged);
            // 
            // lblMinDimLevel
            // 
            resources.ApplyResources(this.lblMinDimLevel, "lblMinDimLevel");
            this.lblMinDimLevel.Name = "lblMinDimLevel";
            // 
            // DefaultPowerFetDimmerOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbAdvCurveType);
            this.Controls.Add(this.rbTrailingEdge);
            this.Controls.Add(this.rbLeadingEdge);
            this.Controls.Add(this.lblCurveType);
            this.Controls.Add(this.lblLampType);
            this.Controls.Add(this.cmbLampType);
            this.Controls.Add(this.nudMinDimLevel);
            this.Controls.Add(this.lblMinDimLevel);
            this.Name = "DefaultPowerFetDimmerOptions";
            ((System.ComponentModel.ISupportInitialize)(this.nudMinDimLevel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private be.cyladex.nbtfile.usercontrols.ImageComboBox cmbAdvCurveType;
        private RadioButton rbTrailingEdge;
        private RadioButton rbLeadingEdge;
        private Label lblCurveType;
        private Label lblLampType;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbLampType;
        private be.cyladex.nbtbase.usercontrols.TTNumericUpDown nudMinDimLevel;
        private Label lblMinDimLevel;
    }
}

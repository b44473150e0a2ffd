namespace be.cyladex.prosoft.forms.gui.OutputOptions
{
    partial class DefaultCoupledDimmerOptions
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultCoupledDimmerOptions));
            this.nudMinDimLevel = new be.cyladex.nbtbase.usercontrols.TTNumericUpDown();
            this.lblMinDimLevel = new System.Windows.Forms.Label();
            this.chbNormalDimmer = new System.Windows.Forms.RadioButton();
            this.chbFluorescent = new System.Windows.Forms.RadioButton();
            this.txbPower = new System.Windows.Forms.TextBox();
            this.lblPower = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinDimLevel)).BeginInit();
            this.SuspendLayout();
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
            // chbNormalDimmer
            // 
            resources.ApplyResources(this.chbNormalDimmer, "chbNormalDimmer");
            this.chbNormalDimmer.Name = "chbNormalDimmer";
            this.chbNormalDimmer.UseVisualStyleBackColor = true;
            this.chbNormalDimmer.CheckedChanged += new System.EventHandler(this.chbNormalDimmer_CheckedChanged);
            // 
            // chbFluorescent
            // 
            resources.ApplyResources(this.chbFluorescent, "chbFluorescent");
            this.chbFluorescent.Checked = true;
            this.chbFluorescent.Name = "chbFluorescent";
            this.chbFluorescent.TabStop = true;
            this.chbFluorescent.UseVisualStyleBackColor = true;
            this.chbFluorescent.CheckedChanged += new System.EventHandler(this.chbFluorescent_CheckedChanged);
            // 
            // txbPower
            // 
            resources.ApplyResources(this.txbPower, "txbPower");
            this.txbPower.Name = "txbPower";
            this.txbPower.Leave += new System.EventHandler(this.txbPower_Leave);
            // 
            // lblPower
            // 
            resources.ApplyResources(this.lblPower, "lblPower");
            this.lblPower.Name = "lblPower";
            // 
            // DefaultCoupledDimmerOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txbPower);
            this.Controls.Add(this.lblPower);
            this.Controls.Add(this.chbNormalDimmer);
            this.Controls.Add(this.chbFluorescent);
            this.Controls.Add(this.nudMinDimLevel);
            this.Controls.Add(this.lblMinDimLevel);
            this.Name = "DefaultCoupledDimmerOptions";
            ((System.ComponentModel.ISupportInitialize)(this.nudMinDimLevel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private be.cyladex.nbtbase.usercontrols.TTNumericUpDown nudMinDimLevel;
        private System.Windows.Forms.Label lblMinDimLevel;
        private System.Windows.Forms.RadioButton chbNormalDimmer;
        private System.Windows.Forms.RadioButton chbFluorescent;
        private System.Windows.Forms.TextBox txbPower;
        private System.Windows.Forms.Label lblPower;
    }
}

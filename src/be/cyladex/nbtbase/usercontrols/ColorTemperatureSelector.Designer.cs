namespace be.cyladex.nbtbase.usercontrols
{
    partial class ColorTemperatureSelector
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorTemperatureSelector));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.pnlDetail = new System.Windows.Forms.Panel();
			this.pnlPreview = new System.Windows.Forms.Panel();
			this.txtColorTemperature = new System.Windows.Forms.TextBox();
			this.lblSelectedColor = new System.Windows.Forms.Label();
			this.colorTemperatureGradient = new be.cyladex.nbtbase.usercontrols.ColorTemperatureGradient();
			this.pnlLabel = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1.SuspendLayout();
			this.pnlDetail.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.pnlDetail, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.colorTemperatureGradient, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.pnlLabel, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// pnlDetail
			// 
			this.pnlDetail.Controls.Add(this.pnlPreview);
			this.pnlDetail.Controls.Add(this.txtColorTemperature);
			this.pnlDetail.Controls.Add(this.lblSelectedColor);
			resources.ApplyResources(this.pnlDetail, "pnlDetail");
			this.pnlDetail.Name = "pnlDetail";
			// 
			// pnlPreview
			// 
			resources.ApplyResources(this.pnlPreview, "pnlPreview");
			this.pnlPreview.Name = "pnlPreview";
			// 
			// txtColorTemperature
			// 
			resources.ApplyResources(this.txtColorTemperature, "txtColorTemperature");
			this.txtColorTemperature.Name = "txtColorTemperature";
			this.txtColorTemperature.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtColorTemperature_KeyDown);
			// 
			// lblSelectedColor
			// 
			resources.ApplyResources(this.lblSelectedColor, "lblSelectedColor");
			this.lblSelectedColor.Name = "lblSelectedColor";
			// 
			// colorTemperatureGradient
			// 
			this.colorTemperatureGradient.ColorTemperatureInKelvin = 0;
			resources.ApplyResources(this.colorTemperatureGradient, "colorTemperatureGradient");
			this.colorTemperatureGradient.LeftLabel = "warm tones";
			this.colorTemperatureGradient.Name = "colorTemperatureGradient";
			this.colorTemperatureGradient.RightLabel = "cool tones";
			this.colorTemperatureGradient.SelectionViewWidth = 16;
			// 
			// pnlLabel
			// 
			resources.ApplyResources(this.pnlLabel, "pnlLabel");
			this.pnlLabel.Name = "pnlLabel";
			this.pnlLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlLabel_Paint);
			// 
			// ColorTemperatureSelector
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "ColorTemperatureSelector";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.pnlDetail.ResumeLayout(false);
			this.pnlDetail.PerformLayout();
			this.ResumeLayout(false);

        }

        #endregion

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ColorTemperatureGradient colorTemperatureGradient;
        private System.Windows.Forms.Panel pnlDetail;
        private System.Windows.Forms.Panel pnlPreview;
        private System.Windows.Forms.TextBox txtColorTemperature;
        private System.Windows.Forms.Label lblSelectedColor;
        private System.Windows.Forms.Panel pnlLabel;
	}
}

namespace be.cyladex.nbtfile.userControls
{
    partial class DualFncSelector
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
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DualFncSelector));
            this.tlpFunctionSelectors = new System.Windows.Forms.TableLayoutPanel();
            this.grbShort = new System.Windows.Forms.GroupBox();
            this.fncSelector1 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.grbLong = new System.Windows.Forms.GroupBox();
            this.fncSelector2 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.tlpFunctionSelectors.SuspendLayout();
            this.grbShort.SuspendLayout();
            this.grbLong.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpFunctionSelectors
            // 
            resources.ApplyResources(this.tlpFunctionSelectors, "tlpFunctionSelectors");
            this.tlpFunctionSelectors.Controls.Add(this.grbShort, 0, 0);
            this.tlpFunctionSelectors.Controls.Add(this.grbLong, 0, 1);
            this.tlpFunctionSelectors.Name = "tlpFunctionSelectors";
            // 
            // grbShort
            // 
            this.grbShort.Controls.Add(this.fncSelector1);
            resources.ApplyResources(this.grbShort, "grbShort");
            this.grbShort.Name = "grbShort";
            this.grbShort.TabStop = false;
            // 
            // fncSelector1
            // 
            resources.ApplyResources(this.fncSelector1, "fncSelector1");
            this.fncSelector1.ColorVisible = false;
            this.fncSelector1.DelayVisible = false;
            this.fncSelector1.FadeEnabled = true;
            this.fncSelector1.LayOut = "normal";
            this.fncSelector1.LevelVisible = false;
            this.fncSelector1.FncSelectorMode = be.cyladex.nbtfile.usercontrols.FncSelectorMode.Short;
            this.fncSelector1.Name = "fncSelector1";
            // 
            // grbLong
            // 
            this.grbLong.Controls.Add(this.fncSelector2);
            resources.ApplyResources(this.grbLong, "grbLong");
            this.grbLong.Name = "grbLong";
            this.grbLong.TabStop = false;
            // 
            // fncSelector2
            // 
            resources.ApplyResources(this.fncSelector2, "fncSelector2");
            this.fncSelector2.ColorVisible = false;
            this.fncSelector2.DelayVisible = false;
            this.fncSelector2.FadeEnabled = true;
            this.fncSelector2.LayOut = "normal";
            this.fncSelector2.LevelVisible = false;
            this.fncSelector2.FncSelectorMode = be.cyladex.nbtfile.usercontrols.FncSelectorMode.Long;
            this.fncSelector2.Name = "fncSelector2";
            // 
            // DualFncSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpFunctionSelectors);
            this.Name = "DualFncSelector";
            this.tlpFunctionSelectors.ResumeLayout(false);
            this.grbShort.ResumeLayout(false);
            this.grbShort.PerformLayout();
            this.grbLong.ResumeLayout(false);
            this.grbLong.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpFunctionSelectors;
        private System.Windows.Forms.GroupBox grbShort;
        private be.cyladex.nbtfile.usercontrols.FncSelector fncSelector1;
        private System.Windows.Forms.GroupBox grbLong;
        private be.cyladex.nbtfile.usercontrols.FncSelector fncSelector2;

    }
}
